/*
 * Creates the PQ110 parser structures. A record specification decodes waveform trigger settings
 * into advanced record properties, and a record entry turns the selected channel groups word into
 * record flags. Two block readers skip the middle record end blocks of circular recordings.
 * PQ110Parser asks for the circular readers when an interval starts. The record entry fills
 * SelectedChannelGroups and OnlyVoltageHarmonicsIncludedInRecording, which
 * PQ110ChannelDefinitionParser reads.
 */
using Elsalix.PowerView.Common;
using Elsalix.PowerView.Connections;
using Elsalix.PowerView.PQ;
using System.Linq;
using System.Runtime.InteropServices;

namespace Elsalix.PowerView.Instrument
{
    internal class PQ110Structs : PQ100Structs
    {

        #region Overriden methods

        /// <summary>
        /// Get instance of the PQ110RecSpec
        /// </summary>
        /// <returns></returns>
        public override NativeData GetRecSpec()
        {
            return new PQ110RecSpec();
        }

        /// <summary>
        /// Get instance of the PQ110RecEntry
        /// </summary>
        /// <returns></returns>
        public override NativeData GetRecEntry()
        {
            return new PQ110RecEntry();
        }

        /// <summary>
        /// Used by PQ110Parser when an extended interval starts in a circular record that still
        /// expects intervals.
        /// </summary>
        public override INativeData GetCircularIpMiddleRecEnd()
        {
            return new PQ110CircularIpMiddleRecEnd();
        }

        /// <summary>
        /// EN50160 counterpart, used when an EN50160 interval starts.
        /// </summary>
        public override INativeData GetCircularEN50160IpMiddleRecEnd()
        {
            return new PQ110CircularEN50160IpMiddleRecEnd();
        }

        #endregion

        #region Nested classes

        /// <summary>
        /// Parser class determines all possible quantities which can be recorded
        /// using this instrument
        /// </summary>
        protected class PQ110RecSpec : PQ100RecSpec
        {
            #region Overridden methods

            /// <summary>
            /// Returns the shared PQ110Constants table instance, not a new one per record.
            /// </summary>
            protected override IQuantityLookupTables GetQuantityLookupTables()
            {
                return PQ110Constants.QuantityLookupTables;
            }

            /// <summary>
            /// Passes the record properties so the channel parser can read the channel-group flags
            /// set by PQ110RecEntry.
            /// </summary>
            protected override IChannelDefinitionParser CreateChannelDefinitionParser(IntermediateData pqIntermediateData, IQuantityLookupTables lookupTables)
            {
                return new PQ110ChannelDefinitionParser(pqIntermediateData.Properties, pqIntermediateData.Settings, lookupTables);
            }

            protected override void GenerateSpecData(IntermediateData pqIntermediateData)
            {
                // Trigger details are derived only for triggered or transient waveform snapshots;
                // the base implementation runs afterwards in every case.
                if (pqIntermediateData.Properties.MainType == RecordMainType.WaveformSnapshot)
                {
                    if ((pqIntermediateData.Properties.SubType == RecordSubType.Triggered) 
                        ||(pqIntermediateData.Properties.SubType == RecordSubType.Transient))
                    {
                        // Bits 4 to 15 of trigSel hold the trigger channel code and bits 0 to 3
                        // the trigger source, so trigSel 0x0123 gives channel code 0x12 and source
                        // bits 3.
                        ushort triggerSourceCombinedWithBuffer = (ushort)((this.REC_SPEC_PP.wfRec.trigSel & 0xfff0) >> 4);
                        TriggerSource triggerSource = TriggerSource.Alarms;

                        if (pqIntermediateData.Properties.SubType == RecordSubType.Transient)
                        {
                            triggerSource = GetTransientTriggerSources(REC_SPEC_PP.wfRec.trigSel);
                        }
                        else
                        {
                            triggerSource = GetWaveformTriggerSources(REC_SPEC_PP.wfRec.trigSel);
                        }

                        // The channel code is resolved to a quantity, and that quantity's
                        // category, phase type and phase number select the channel definition that
                        // supplies the conversion constants.
                        QuantityInfo quantityInfomration = stateData.Scaling.ChannelCodeParser.GetQuantityInfo(triggerSourceCombinedWithBuffer, pqIntermediateData.Settings.PhaseType);
                        PQChannelDefinition channelDefinition = pqIntermediateData.GetChannelDefinition(Elsalix.PowerView.PQ.PQConversion.GetQuantityCategory(quantityInfomration.QuantityType), quantityInfomration.PhaseType, quantityInfomration.PhaseNumber);

                        ConversionConstants constants;
                        if (channelDefinition != null)
                        {
                            constants = channelDefinition.ConversionConstants;
                        }
                        else
                        {
                            // Default constants are used when the record has no matching channel
                            // definition, so the trigger value is still converted.
                            constants = new ConversionConstants();
                        }

                        // The raw signed trigger value is scaled to actual units; the threshold is
                        // stored in tenths, so 235 becomes 23.5.
                        float value = (float)stateData.Scaling.ConvertToActualWfValueSigned(REC_SPEC_PP.wfRec.trigVal, ScalingData.FromIntermediateData(pqIntermediateData, quantityInfomration), constants);
                        float threshold = REC_SPEC_PP.wfRec.trigSetVal / 10f;

                        // Sample position counts 1024 samples per buffer, so buffer 2 sample 100
                        // gives 2148; the same number is stored both as text and in
                        // TriggerSamplePosition.
                        pqIntermediateData.Properties.AdvancedProperties.Add("Trigger.SamplePosition", (REC_SPEC_PP.wfRec.trigBuffer * 1024 + REC_SPEC_PP.wfRec.trigSample).ToString());
                        pqIntermediateData.Properties.AdvancedProperties.Add("Trigger.Source", EnumHelper<TriggerSource>.ToString(triggerSource));
                        pqIntermediateData.Properties.AdvancedProperties.Add("Trigger.Value" , value.ToString());
                        pqIntermediateData.Properties.AdvancedProperties.Add("WF_REC_SPEC.pretriglen", REC_SPEC_PP.wfRec.pretrigLen.ToString());
                        pqIntermediateData.Properties.AdvancedProperties.Add("WF_REC_SPEC.trigSel", REC_SPEC_PP.wfRec.trigSel.ToString());
                        pqIntermediateData.Properties.AdvancedProperties.Add("WF_REC_SPEC.trigVal", REC_SPEC_PP.wfRec.trigVal.ToString());
                        pqIntermediateData.Properties.AdvancedProperties.Add("WF_REC_SPEC.trigSetVal", REC_SPEC_PP.wfRec.trigSetVal.ToString());

                        pqIntermediateData.Properties.AdvancedProperties.TriggerSamplePosition = REC_SPEC_PP.wfRec.trigBuffer * 1024 + REC_SPEC_PP.wfRec.trigSample;
                        pqIntermediateData.Properties.AdvancedProperties.TriggerSource = triggerSource;
                        pqIntermediateData.Properties.AdvancedProperties.TriggerQuantity = quantityInfomration;
                        pqIntermediateData.Properties.AdvancedProperties.TriggerValue = value;
                        pqIntermediateData.Properties.AdvancedProperties.TriggerThresholdValue = threshold;
                    }
                }

                base.GenerateSpecData(pqIntermediateData);
            }

            /// <summary>
            /// Only the low four bits are examined; zero means Alarms, otherwise FlagsMapper maps
            /// the WF_TRIG_LIMIT bit to Events and the WF_TRGI_DIR bit to Manual.
            /// </summary>
            private TriggerSource GetWaveformTriggerSources(ushort source)
            {
                /// trigger source bits
                source = (ushort)(source & 0xF);

                if (source == 0)
                {
                    return TriggerSource.Alarms;
                }
                else
                {
                    return FlagsMapper.Map<TriggerSource>
                        (
                            source,
                            Fmap.Get<TriggerSource>((uint)REC_TRIG_SEL.WF_TRIG_LIMIT, TriggerSource.Events),
                            Fmap.Get<TriggerSource>((uint)REC_TRIG_SEL.WF_TRGI_DIR, TriggerSource.Manual)
                        );
                }
            }

            /// <summary>
            /// Any nonzero low nibble yields DiffVoltage and zero yields Alarms; the method is
            /// virtual, so a derived specification can decode transient sources differently.
            /// </summary>
            protected virtual TriggerSource GetTransientTriggerSources(ushort source)
            {
                /// trigger source bits
                source = (ushort)(source & 0xF);

                if (source == 0)
                {
                    return TriggerSource.Alarms;
                }
                else
                {
                    return TriggerSource.DiffVoltage;
                }
            }

            #endregion
        }

        /// <summary>
        /// Parser class determines properties of normal record.
        /// </summary>
        protected class PQ110RecEntry : PQ100RecEntry
        {

            #region Overriden methods
            /// <summary>
            /// Runs the PQ100 property parsing first. For records other than general recordings and
            /// waveform snapshots, it then replaces SelectedChannelGroups with flags built from the
            /// entry's selected_channel_groups word, each set settings bit adding its paired
            /// RecordSubType flag, and derives the voltage-harmonics-only flag from the
            /// REC_INC_VIHARM bit.
            /// </summary>
            protected override void GetMiscProperties(IntermediateData pqIntermediateData)
            {
                base.GetMiscProperties(pqIntermediateData);

                if(pqIntermediateData.Properties.MainType == RecordMainType.GeneralRecording 
                    || pqIntermediateData.Properties.MainType == RecordMainType.WaveformSnapshot)
                {
                    // Skipped record types keep whatever channel-group values the base method set.
                    return;
                }

                ushort selectedChannelGroups = this.REC_ENTRY_PP.selected_channel_groups;

                pqIntermediateData.Properties.SelectedChannelGroups = FlagsMapper.Map<RecordSubType>
                    (
                    selectedChannelGroups,
                    Fmap.Get<RecordSubType>((uint)PQ110Constants.REC_INC_VCF, RecordSubType.IHarmonics),
                    Fmap.Get<RecordSubType>((uint)PQ110Constants.REC_INC_FLICK, RecordSubType.Flicker),
                    Fmap.Get<RecordSubType>((uint)PQ110Constants.REC_INC_HARM, RecordSubType.Power),
                    Fmap.Get<RecordSubType>((uint)PQ110Constants.REC_INC_IHARM, RecordSubType.Harmonics),
                    Fmap.Get<RecordSubType>((uint)PQ110Constants.REC_INC_VIHARM, RecordSubType.Harmonics),
                    Fmap.Get<RecordSubType>((uint)PQ110Constants.REC_INC_PWR_ENG, RecordSubType.Triggered),
                    Fmap.Get<RecordSubType>((uint)PQ110Constants.REC_INC_SIG, RecordSubType.Signaling),
                    Fmap.Get<RecordSubType>((uint)PQ110Constants.REC_INC_SYM, RecordSubType.Symmetry),
                    Fmap.Get<RecordSubType>((uint)PQ110Constants.REC_START_MAN_AUTO, RecordSubType.UIF),
                    Fmap.Get<RecordSubType>((uint)PQ110Constants.REC_CIRC_FLASH, RecordSubType.Flicker)
                    );

                bool onlyVH = (selectedChannelGroups & PQ110Constants.REC_INC_VIHARM) == PQ110Constants.REC_INC_VIHARM;
                pqIntermediateData.Properties.OnlyVoltageHarmonicsIncludedInRecording = onlyVH;
            }

            #endregion
        }

        /// <summary>
        /// Reads past the middle record end block of a circular extended-interval recording without
        /// keeping its contents; the block size depends on the record's channel count.
        /// </summary>
        protected class PQ110CircularIpMiddleRecEnd : INativeData
        {
            #region Private methods

            /// <summary>
            /// Fixed header plus 8 bytes per channel plus a 2-byte CRC, so 12 channels add 96 + 2
            /// bytes to the IP_START_EXT size.
            /// </summary>
            protected virtual int GetBlockSize(IntermediateData pqIntermediateData)
            {
                return Marshal.SizeOf(typeof(PQ100Native.IP_START_EXT)) +
                       (int)pqIntermediateData.Properties.NumberOfChannels * 8 +
                       2; // CRC16
            }

            #endregion

            #region Implementation of INativeData

            public ParserResult GetParserResult(ParserExceptionHandling parserExceptionHandling, 
                                                BinaryQueue receiveBuffer,
                                                StateData stateData,
                                                IntermediateData pqIntermediateData,
                                                PQDataSingleRecord pqDataSingleRecord)
            {
                // A cookie mismatch is returned as it is; on CookieNotFound, PQ110Parser continues
                // with the base transition without setting circularMiddleRecEndParsed.
                ParserResult cResult = CookieHelper.Check(45498, receiveBuffer, parserExceptionHandling);
                if (cResult != ParserResult.Success)
                {
                    return cResult;
                }

                int blockSize = GetBlockSize(pqIntermediateData);

                // When the whole block is not yet buffered, NotEnoughDataForObject is returned
                // before any of the block is skipped.
                if (receiveBuffer.Length < blockSize)
                {
                    return ParserResult.NotEnoughDataForObject;
                }

                // Length and CRC bookkeeping runs over the block before Skip removes its bytes
                // from the buffer.
                NativeData.UpdateDataLengthAndCRC(receiveBuffer, stateData, blockSize);
                receiveBuffer.Skip(blockSize);

                return ParserResult.Success;
            }

            #endregion
        }

        /// <summary>
        /// EN50160 variant; only the block size differs.
        /// </summary>
        protected class PQ110CircularEN50160IpMiddleRecEnd : PQ110CircularIpMiddleRecEnd
        {
            #region Private methods

            protected override int GetBlockSize(IntermediateData pqIntermediateData)
            {
                // IP_START_PQ header plus 2 bytes per channel plus the 2-byte CRC, so 12 channels
                // add 24 + 2 bytes.
                return Marshal.SizeOf(typeof(PQ100Native.IP_START_PQ)) +
                       (int)pqIntermediateData.Properties.NumberOfChannels * 2 +
                       2; // CRC16
            }

            #endregion
        }

        #endregion
    }
}
