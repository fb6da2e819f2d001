/*
 * Supplies parser objects for the native record structs of one instrument data format, through
 * factory overrides of BaseStructs, and turns each parsed struct into application data. Every
 * parser names its struct in GetNativeType and receives the marshalled value in AcceptRawObject.
 * It then writes header data into an IntermediateData (ReturnPqData) or download data into a
 * PQDataSingleRecord (ReturnPqRecord). The header path needs REC_ENTRY before REC_SPEC, because
 * the spec parser reads the main type, sub-type, wiring, nominal frequency and voltage ratios that
 * the entry parser stores. During data download, REC_START allocates channels and resets counters,
 * IP start parsers add time-axis points, and IP record parsers each store one channel's values and
 * advance the channel counter, so value structs are matched to ChannelDefinitions by position
 * alone. The position counters are read and written through stateData.
 */
using System;

namespace Elsalix.PowerView.Instrument
{
    /// <summary>
    /// Maps each BaseStructs request to the nested parser for this format; requests this format has
    /// no struct for throw NotImplementedException.
    /// </summary>
    internal class PQ92Structs : BaseStructs
    {
        /// <summary>
        /// Every factory here that returns a parser builds a fresh instance, so no two callers hold
        /// the same struct field.
        /// </summary>
        public override NativeData GetRecEntry()
        {
            return new PQ92Structs.BaseRecEntry();
        }

        public override NativeData GetRecSpec()
        {
            return new PQ92Structs.BaseRecSpec();
        }

        public override NativeData GetRecStart()
        {
            return new PQ92Structs.BaseRecStart();
        }

        public override NativeData GetRecEnd()
        {
            return new PQ92Structs.BaseRecEnd();
        }

        public override NativeData GetRecVEvent()
        {
            return new PQ92Structs.BaseRecVEvent();
        }

        public override NativeData GetIpStart()
        {
            return new PQ92Structs.BaseIpStart();
        }

        public override NativeData GetIpStartExt()
        {
            return new PQ92Structs.BaseIpStartExt();
        }

        public override NativeData GetIpStartEN50160()
        {
            return new PQ92Structs.BaseIpStartEN50160();
        }

        public override NativeData GetIpRec()
        {
            return new PQ92Structs.BaseIpRec();
        }

        public override NativeData GetIpRecExt()
        {
            return new PQ92Structs.BaseIpRecExt();
        }

        public override NativeData GetIpRecEN50160()
        {
            return new PQ92Structs.BaseIpRecEN50160();
        }

        public override NativeData GetInstData()
        {
            return new PQ92Structs.BaseInstData();
        }

        /// <summary>
        /// Throws on every call, so callers must take another path before asking this format for
        /// extended instrument data.
        /// </summary>
        public override NativeData GetInstDataExt()
        {
            throw new NotImplementedException("Extended inst. data is not supported for firmware under 10.");
        }

        public override NativeData GetWfStart()
        {
            return new PQ92Structs.BaseWfStart();
        }

        public override NativeData GetPowLogEn()
        {
            return new PQ92Structs.BasePowLogEn();
        }

        /// <summary>
        /// Gives the byte length of one record-list item as the marshalled size of REC_ENTRY plus
        /// that of REC_SPEC; it changes whenever either struct's layout changes.
        /// </summary>
        public override ushort GetSingleRecordListItemLength()
        {
            PQ92Native.REC_ENTRY recEntry = new PQ92Native.REC_ENTRY();
            PQ92Native.REC_SPEC recSpec = new PQ92Native.REC_SPEC();
            // The sum is cast to ushort outside a checked context, so a total above 65535 would
            // wrap rather than throw.
            return (ushort) (System.Runtime.InteropServices.Marshal.SizeOf(
                (object) recEntry) + System.Runtime.InteropServices.Marshal.SizeOf((object) recSpec));
        }

        /// <summary>
        /// Both circular IP requests throw on every call for this format.
        /// </summary>
        public override INativeData GetCircularIpMiddleRecEnd()
        {
            throw new NotImplementedException("Circular ip not implemented for fw versions under 11.");
        }

        public override INativeData GetCircularEN50160IpMiddleRecEnd()
        {
            throw new NotImplementedException("Circular ip not implemented for fw versions under 11.");
        }

        /// <summary>
        /// Converts the instrument identification struct into a PQInstrument and stores it as
        /// InstrumentUsed; BaseRecEntry reuses the same conversion for the identity fields carried
        /// in each record entry.
        /// </summary>
        protected class BaseInstData : NativeData
        {
            private PQ92Native.INSTDATA INSTDATA;

            protected override Type GetNativeType()
            {
                return typeof(PQ92Native.INSTDATA);
            }

            /// <summary>
            /// The object must be of the type GetNativeType names, otherwise the unboxing cast
            /// throws InvalidCastException; the same holds for every AcceptRawObject in this file.
            /// </summary>
            protected override void AcceptRawObject(object rawObject)
            {
                this.INSTDATA = (PQ92Native.INSTDATA) rawObject;
            }

            protected override void ReturnPqData(Elsalix.PowerView.PQ.IntermediateData pqIntermediateData)
            {
                pqIntermediateData.InstrumentUsed = this.GetInstrumentData(this.INSTDATA);
            }

            protected override void ReturnPqRecord(Elsalix.PowerView.PQ.IntermediateData pqIntermediateData,
                Elsalix.PowerView.PQ.PQDataSingleRecord pqDataSingleRecord)
            {
                throw new NotImplementedException();
            }

            protected override ushort Cookie()
            {
                return 0;
            }

            /// <summary>
            /// Copies the identity fields directly and keeps both versions twice, as raw numbers
            /// and as major.minor strings. Family and Name are derived last, from the instrument
            /// object once all other fields, Description included, have been assigned.
            /// </summary>
            public virtual Elsalix.PowerView.PQ.PQInstrument GetInstrumentData(PQ92Native.INSTDATA INSTDATA)
            {
                Elsalix.PowerView.PQ.PQInstrument pqInstrument = new Elsalix.PowerView.PQ.PQInstrument();
                pqInstrument.Model = INSTDATA.instrument;
                pqInstrument.Company = INSTDATA.firm_data;
                pqInstrument.SerialNumber = INSTDATA.serial_no;
                pqInstrument.UserData = INSTDATA.user_data;
                // The connection time is the local clock at conversion, not a value read from the
                // struct.
                pqInstrument.LastConnected = DateTime.Now;
                pqInstrument.HardwareVersionSimple = (ulong) INSTDATA.hw_version;
                pqInstrument.FirmwareVersionSimple = (ulong) INSTDATA.fw_version;
                // The stored version holds major and minor as tens and units: integer division and
                // remainder by 10 split it, so hw_version 23 gives "2.3" and 105 gives "10.5".
                pqInstrument.HardwareVersionExtended =
                    string.Format("{0:D}.{1:D}", (object) ((int) INSTDATA.hw_version / 10),
                        (object) ((int) INSTDATA.hw_version % 10));
                pqInstrument.FirmwareVersionExtended =
                    string.Format("{0:D}.{1:D}", (object) ((int) INSTDATA.fw_version / 10),
                        (object) ((int) INSTDATA.fw_version % 10));
                pqInstrument.DateManufactured = INSTDATA.production_date.GetDateTime();
                pqInstrument.Description = "";
                pqInstrument.Family = InstrumentProperties.GetInstrumentFamily(pqInstrument);
                pqInstrument.Name = InstrumentProperties.GetDefaultInstrumentName(pqInstrument);
                return pqInstrument;
            }
        }

        /// <summary>
        /// Parses a record-list entry into the record header: main and sub type, complexity, sync
        /// type, stop cause, times, size, wiring, ratios, frequency, instrument and clamp data.
        /// Derived parsers can override the virtual steps, while GetPQIntermediateData fixes their
        /// order.
        /// </summary>
        protected class BaseRecEntry : NativeData
        {
            /// <summary>
            /// Protected, so derived parsers for other formats can read the same entry fields.
            /// </summary>
            protected PQ92Native.REC_ENTRY REC_ENTRY;

            protected override Type GetNativeType()
            {
                return typeof(PQ92Native.REC_ENTRY);
            }

            protected override void AcceptRawObject(object rawObject)
            {
                this.REC_ENTRY = (PQ92Native.REC_ENTRY) rawObject;
            }

            protected override void ReturnPqData(Elsalix.PowerView.PQ.IntermediateData pqIntermediateData)
            {
                // The entry number is the record number currently held in stateData.
                this.GetPQIntermediateData(pqIntermediateData, this.stateData.currentRecordNo);
            }

            protected override void ReturnPqRecord(Elsalix.PowerView.PQ.IntermediateData pqIntermediateData,
                Elsalix.PowerView.PQ.PQDataSingleRecord pqDataSingleRecord)
            {
                throw new NotImplementedException();
            }

            protected override ushort Cookie()
            {
                return 0;
            }

            /// <summary>
            /// Keeps bits 8–11, 13 and 14 of rec_type (28416 is 0x6F00) and looks the result up in
            /// the table; for example rec_type 0x0503 masks to 0x0500 = 1280, which maps to IP.
            /// </summary>
            protected Elsalix.PowerView.PQ.RecordMainType GetRecordMainType()
            {
                uint maskedPadded = this.REC_ENTRY.rec_type & 28416U;
                return Elsalix.PowerView.Common.FlagsMapper.MapSingleExact<Elsalix.PowerView.PQ.RecordMainType>(
                    maskedPadded, new Elsalix.PowerView.Common.IFlagMap<Elsalix.PowerView.PQ.RecordMainType>[8]
                    {
                        Elsalix.PowerView.Common.Fmap.Get(256U, Elsalix.PowerView.PQ.RecordMainType.IP),
                        Elsalix.PowerView.Common.Fmap.Get(1280U, Elsalix.PowerView.PQ.RecordMainType.IP),
                        Elsalix.PowerView.Common.Fmap.Get(512U, Elsalix.PowerView.PQ.RecordMainType.WaveformSnapshot),
                        Elsalix.PowerView.Common.Fmap.Get(768U, Elsalix.PowerView.PQ.RecordMainType.IP),
                        Elsalix.PowerView.Common.Fmap.Get(1792U, Elsalix.PowerView.PQ.RecordMainType.IP),
                        Elsalix.PowerView.Common.Fmap.Get(32768U, Elsalix.PowerView.PQ.RecordMainType.WaveformSnapshot),
                        Elsalix.PowerView.Common.Fmap.Get(8192U, Elsalix.PowerView.PQ.RecordMainType.VoltageEventTable),
                        Elsalix.PowerView.Common.Fmap.Get(16384U, Elsalix.PowerView.PQ.RecordMainType.IP)
                    });
            }

            /// <summary>
            /// Reads bits 4–7 and 12 of rec_type (4336 is 0x10F0). The first table holds codes that
            /// do not depend on the main type; the second table runs only when the first yields
            /// None and depends on the main type, so Properties.MainType must already be set.
            /// </summary>
            protected Elsalix.PowerView.PQ.RecordSubType GetRecordSubType(Elsalix.PowerView.PQ.IntermediateData
                pqIntermediateData)
            {
                uint maskedPacked = this.REC_ENTRY.rec_type & 4336U;
                Elsalix.PowerView.PQ.RecordSubType recordSubType =
                    Elsalix.PowerView.Common.FlagsMapper.MapSingleExact<Elsalix.PowerView.PQ.RecordSubType>(maskedPacked,
                        new Elsalix.PowerView.Common.IFlagMap<Elsalix.PowerView.PQ.RecordSubType>[4]
                        {
                            Elsalix.PowerView.Common.Fmap.Get(16U, Elsalix.PowerView.PQ.RecordSubType.General),
                            Elsalix.PowerView.Common.Fmap.Get(32U, Elsalix.PowerView.PQ.RecordSubType.General),
                            Elsalix.PowerView.Common.Fmap.Get(48U, Elsalix.PowerView.PQ.RecordSubType.General),
                            Elsalix.PowerView.Common.Fmap.Get(96U, Elsalix.PowerView.PQ.RecordSubType.UIF)
                        });
                if (recordSubType == Elsalix.PowerView.PQ.RecordSubType.None)
                {
                    // Example: masked value 64 is General for a waveform snapshot but Inrush for
                    // any other main type, and 80 is EN50160 for waveforms but General otherwise.
                    if (pqIntermediateData.Properties.MainType == Elsalix.PowerView.PQ.RecordMainType.WaveformSnapshot)
                        recordSubType = Elsalix.PowerView.Common.FlagsMapper.MapSingleExact<Elsalix.PowerView.PQ.RecordSubType>(
                            maskedPacked, new Elsalix.PowerView.Common.IFlagMap<Elsalix.PowerView.PQ.RecordSubType>[4]
                            {
                                Elsalix.PowerView.Common.Fmap.Get(64U, Elsalix.PowerView.PQ.RecordSubType.General),
                                Elsalix.PowerView.Common.Fmap.Get(80U, Elsalix.PowerView.PQ.RecordSubType.EN50160),
                                Elsalix.PowerView.Common.Fmap.Get(4096U, Elsalix.PowerView.PQ.RecordSubType.Signaling),
                                Elsalix.PowerView.Common.Fmap.Get(0U, Elsalix.PowerView.PQ.RecordSubType.Power)
                            });
                    else
                        recordSubType = Elsalix.PowerView.Common.FlagsMapper
                            .MapSingleExact<Elsalix.PowerView.PQ.RecordSubType>(maskedPacked,
                                new Elsalix.PowerView.Common.IFlagMap<Elsalix.PowerView.PQ.RecordSubType>[3]
                                {
                                    Elsalix.PowerView.Common.Fmap.Get(64U, Elsalix.PowerView.PQ.RecordSubType.Inrush),
                                    Elsalix.PowerView.Common.Fmap.Get(80U, Elsalix.PowerView.PQ.RecordSubType.General),
                                    Elsalix.PowerView.Common.Fmap.Get(0U, Elsalix.PowerView.PQ.RecordSubType.None)
                                });
                }

                return recordSubType;
            }

            /// <summary>
            /// Maps the stopType bit flags with FlagsMapper.Map rather than MapSingleExact, then
            /// logs the raw code and the result. The top three bits and bit 4 are all listed as
            /// Undefined, and bits 2 and 3 both map to MemoryFull.
            /// </summary>
            protected virtual Elsalix.PowerView.PQ.RecordStopCause GetStopCause(Elsalix.PowerView.PQ.IntermediateData
                pqIntermediateData)
            {
                Elsalix.PowerView.PQ.RecordStopCause recordStopCause =
                    Elsalix.PowerView.Common.FlagsMapper.Map<Elsalix.PowerView.PQ.RecordStopCause>(
                        this.REC_ENTRY.stopType,
                        new Elsalix.PowerView.Common.IFlagMap<Elsalix.PowerView.PQ.RecordStopCause>[9]
                        {
                            Elsalix.PowerView.Common.Fmap.Get(32768U, Elsalix.PowerView.PQ.RecordStopCause.Undefined),
                            Elsalix.PowerView.Common.Fmap.Get(16384U, Elsalix.PowerView.PQ.RecordStopCause.Undefined),
                            Elsalix.PowerView.Common.Fmap.Get(8192U, Elsalix.PowerView.PQ.RecordStopCause.Undefined),
                            Elsalix.PowerView.Common.Fmap.Get(2U, Elsalix.PowerView.PQ.RecordStopCause.ManualStop),
                            Elsalix.PowerView.Common.Fmap.Get(1U, Elsalix.PowerView.PQ.RecordStopCause.ProgrammedStop),
                            Elsalix.PowerView.Common.Fmap.Get(4U, Elsalix.PowerView.PQ.RecordStopCause.MemoryFull),
                            Elsalix.PowerView.Common.Fmap.Get(8U, Elsalix.PowerView.PQ.RecordStopCause.MemoryFull),
                            Elsalix.PowerView.Common.Fmap.Get(16U, Elsalix.PowerView.PQ.RecordStopCause.Undefined),
                            Elsalix.PowerView.Common.Fmap.Get(32U, Elsalix.PowerView.PQ.RecordStopCause.BatteryLow)
                        });
                // The stop code is written as four hex digits, so a stopType of 2 logs as 0002
                // followed by the mapped cause.
                Elsalix.PowerView.Common.Log.WriteLine((object) this,
                    new string[1]
                    {
                        string.Format("STOP CAUSE: {0:X4}, {1}", (object) this.REC_ENTRY.stopType,
                            (object) recordStopCause.ToString())
                    });
                return recordStopCause;
            }

            /// <summary>
            /// Waveform snapshots get NotApplicable; otherwise the two lowest rec_type bits decide.
            /// </summary>
            protected virtual Elsalix.PowerView.PQ.RecordComplexity GetRecordComplexity(
                Elsalix.PowerView.PQ.IntermediateData pqIntermediateData)
            {
                if (pqIntermediateData.Properties.MainType == Elsalix.PowerView.PQ.RecordMainType.WaveformSnapshot)
                    return Elsalix.PowerView.PQ.RecordComplexity.NotApplicable;
                // The low bits 0 give Simple, 1 Extended, 3 Standard and 2 Unknown; rec_type
                // 0x0503 ends in binary 11, so it is Standard.
                switch ((int) this.REC_ENTRY.rec_type & 3)
                {
                    case 0:
                        return Elsalix.PowerView.PQ.RecordComplexity.Simple;
                    case 1:
                        return Elsalix.PowerView.PQ.RecordComplexity.Extended;
                    case 3:
                        return Elsalix.PowerView.PQ.RecordComplexity.Standard;
                    default:
                        return Elsalix.PowerView.PQ.RecordComplexity.Unknown;
                }
            }

            /// <summary>
            /// Only bit 0 of rec_type matters: set means Unsynchronized, clear means synchronized
            /// with the RTC start. GetRecordComplexity uses the same bit, so Extended (1) and
            /// Standard (3) records come out Unsynchronized and Simple (0) records come out
            /// synchronized.
            /// </summary>
            protected virtual Elsalix.PowerView.PQ.RecordSyncType GetRecordSyncType(
                Elsalix.PowerView.PQ.IntermediateData pqIntermediateData)
            {
                return ((int) this.REC_ENTRY.rec_type & 1) != 1
                    ? Elsalix.PowerView.PQ.RecordSyncType.SyncWithRTCstart
                    : Elsalix.PowerView.PQ.RecordSyncType.Unsynchronized;
            }

            /// <summary>
            /// Builds one voltage ratio and one current ratio from the entry and adds them for
            /// phases 1, 2 and 3 in that order. List index 0 is therefore phase 1, and
            /// GetInrushTriggerLevel relies on that order.
            /// </summary>
            protected virtual void GenerateRangesAndRatios(Elsalix.PowerView.PQ.IntermediateData pqIntermediateData)
            {
                Elsalix.PowerView.PQ.PQChannelRatio voltageChannelRatio =
                    this.GetVoltageChannelRatio(this.REC_ENTRY);
                Elsalix.PowerView.PQ.PQChannelRatio currentChannelRatio =
                    this.GetCurrentChannelRatio(this.REC_ENTRY);
                for (int index = 1; index <= 3; ++index)
                {
                    currentChannelRatio.PhaseNumber = index;
                    pqIntermediateData.Settings.CurrentRatios.Add(currentChannelRatio);
                    // Each list entry needs its own object: without the deep copy all three
                    // entries would be one instance and would end with PhaseNumber 3. The copy
                    // made after phase 3 is discarded.
                    currentChannelRatio = currentChannelRatio.GetUniqueDeepCopy();
                    voltageChannelRatio.PhaseNumber = index;
                    pqIntermediateData.Settings.VoltageRatios.Add(voltageChannelRatio);
                    voltageChannelRatio = voltageChannelRatio.GetUniqueDeepCopy();
                }
            }

            /// <summary>
            /// The range comes from meastype and the ratio from ct, both through the scaling object
            /// in stateData; the voltage counterpart below uses meastype and vt.
            /// </summary>
            private Elsalix.PowerView.PQ.PQChannelRatio GetCurrentChannelRatio(PQ92Native.REC_ENTRY REC_ENTRY)
            {
                return new Elsalix.PowerView.PQ.PQChannelRatio()
                {
                    Range = this.stateData.Scaling.GetCurrentRangeFromMeastype(REC_ENTRY.meastype),
                    Ratio = this.stateData.Scaling.GetCurrentRatio(REC_ENTRY.ct)
                };
            }

            private Elsalix.PowerView.PQ.PQChannelRatio GetVoltageChannelRatio(PQ92Native.REC_ENTRY REC_ENTRY)
            {
                return new Elsalix.PowerView.PQ.PQChannelRatio()
                {
                    Range = this.stateData.Scaling.GetVoltageRangeFromMeastype(REC_ENTRY.meastype),
                    Ratio = this.stateData.Scaling.GetVoltageRatio(REC_ENTRY.vt)
                };
            }

            /// <summary>
            /// Bit 15 of meastype selects 60 Hz when set and 50 Hz when clear; the float literals
            /// widen exactly to double.
            /// </summary>
            protected virtual double GetNominalFrequency(Elsalix.PowerView.PQ.IntermediateData pqIntermediateData)
            {
                return ((int) this.REC_ENTRY.meastype & 32768) > 0 ? 60f : 50f;
            }

            /// <summary>
            /// Looks up each phase's current range by phase number, so it must run after
            /// GenerateRangesAndRatios has filled CurrentRatios.
            /// </summary>
            protected virtual void GenerateClampDataList(Elsalix.PowerView.PQ.IntermediateData pqIntermediateData)
            {
                for (int index = 1; index <= 3; ++index)
                {
                    Elsalix.PowerView.PQ.PQClampData singleClampData = this.stateData.Scaling.ClampDataCalculator
                        .GetSingleClampData(this.REC_ENTRY.Iclamp, this.REC_ENTRY.ct,
                            this.REC_ENTRY.hw_version,
                            pqIntermediateData.Settings.GetCurrentRatioByPhaseNumber(index).Range);
                    singleClampData.PhaseNumber = index;
                    pqIntermediateData.Settings.ClampData.Add(singleClampData);
                }
            }

            /// <summary>
            /// Reuses BaseInstData's conversion on an INSTDATA assembled from the entry's own
            /// identity fields.
            /// </summary>
            protected virtual Elsalix.PowerView.PQ.PQInstrument GetInstrumentData()
            {
                return new PQ92Structs.BaseInstData().GetInstrumentData(this.GetNativeInstData());
            }

            protected virtual PQ92Native.INSTDATA GetNativeInstData()
            {
                // production_date is a default-constructed PROD_DATE because the entry supplies
                // none, so DateManufactured is whatever that default value converts to.
                return new PQ92Native.INSTDATA()
                {
                    production_date = new PQ92Native.PROD_DATE(),
                    firm_data = this.REC_ENTRY.firm_data,
                    fw_version = this.REC_ENTRY.fw_version,
                    hw_version = this.REC_ENTRY.hw_version,
                    instrument = this.REC_ENTRY.instrument,
                    serial_no = this.REC_ENTRY.serial_no,
                    user_data = this.REC_ENTRY.user_data
                };
            }

            /// <summary>
            /// Fills the header in a fixed order. Settings and properties are created fresh first,
            /// then the main type is set, which complexity and sub type read. Times, wiring, ratios
            /// and frequency follow, and instrument, entry numbers, clamp data and the misc step
            /// come last.
            /// </summary>
            protected virtual void GetPQIntermediateData(Elsalix.PowerView.PQ.IntermediateData pqIntermediateData,
                int recordNo)
            {
                // Replaces Settings and Properties with new objects, so anything stored there
                // earlier for this IntermediateData is discarded, and every later step writes into
                // the fresh objects.
                this.InitializeSettingsAndProperties(pqIntermediateData);
                Elsalix.PowerView.Common.Log.DebugWriteLine((object) this,
                    new string[1] {"Trying to parse single record entry"});
                // Must be set before GetRecordComplexity and GetRecordSubType, which both branch
                // on MainType.
                pqIntermediateData.Properties.MainType = this.GetRecordMainType();
                pqIntermediateData.EntryNumber = recordNo;
                pqIntermediateData.Properties.RecordComplexity = this.GetRecordComplexity(pqIntermediateData);
                pqIntermediateData.Properties.SubType = this.GetRecordSubType(pqIntermediateData);
                pqIntermediateData.Settings.SyncType = this.GetRecordSyncType(pqIntermediateData);
                pqIntermediateData.Properties.StopCause = this.GetStopCause(pqIntermediateData);
                // Programmed times carry whole seconds only (millisecond part 0), while the actual
                // times below add the stored millisecond parts.
                pqIntermediateData.Properties.ProgramStartTime =
                    Elsalix.PowerView.Common.UnixTime.ConvertToDateTime(this.REC_ENTRY.prgStartTime, 0U);
                pqIntermediateData.Properties.ProgramStopTime =
                    Elsalix.PowerView.Common.UnixTime.ConvertToDateTime(this.REC_ENTRY.prgStopTime, 0U);
                pqIntermediateData.Properties.ActualStartTime =
                    Elsalix.PowerView.Common.UnixTime.ConvertToDateTime(this.REC_ENTRY.actStartTime,
                        (uint) this.REC_ENTRY.actStartMs);
                pqIntermediateData.Properties.ActualStopTime =
                    Elsalix.PowerView.Common.UnixTime.ConvertToDateTime(this.REC_ENTRY.actStopTime,
                        (uint) this.REC_ENTRY.actStopMs);
                // The downloaded times start equal to the actual times; the end-time estimate and
                // the waveform start parser may later change the actual times without touching
                // these copies.
                pqIntermediateData.Properties.DownloadedStartTime = pqIntermediateData.Properties.ActualStartTime;
                pqIntermediateData.Properties.DownloadedStopTime = pqIntermediateData.Properties.ActualStopTime;
                // The size is the distance between the entry's end and start data pointers.
                pqIntermediateData.TotalRecordSize = (ulong) (this.REC_ENTRY.dptrEnd - this.REC_ENTRY.dptrStart);
                pqIntermediateData.Settings.WiringConfiguration =
                    this.stateData.Scaling.GetWiringConfigurationFromMeastype(this.REC_ENTRY.meastype);
                // Reads the WiringConfiguration just derived from meastype.
                pqIntermediateData.Settings.PhaseWiring = this.GetPhaseWiring(pqIntermediateData);
                this.GenerateRangesAndRatios(pqIntermediateData);
                // BaseRecSpec.GenerateInrushData reads this value later and shortens inrush
                // intervals when it is 60.
                pqIntermediateData.Settings.NominalFrequency = this.GetNominalFrequency(pqIntermediateData);
                pqIntermediateData.Properties.DateCreated = pqIntermediateData.Properties.ActualStartTime;
                // InstrumentUsed and ActualInstrumentUsed end up referring to the same
                // PQInstrument object.
                pqIntermediateData.InstrumentUsed = this.GetInstrumentData();
                pqIntermediateData.Properties.ActualInstrumentUsed = pqIntermediateData.InstrumentUsed;
                // The displayed entry number is computed by instrument-specific properties, so
                // InstrumentUsed and EntryNumber must be set before this call.
                pqIntermediateData.Properties.DownloadedAsEntryNo =
                    InstrumentProperties.FromInstrument(pqIntermediateData.InstrumentUsed)
                        .GetDisplayRecordEntryNumber(pqIntermediateData);
                pqIntermediateData.Properties.EntryNumber = pqIntermediateData.EntryNumber;
                Elsalix.PowerView.Common.Log.DebugWriteLine((object) this,
                    new string[1] {"GetPQIntermediateData6"});
                // Runs after GenerateRangesAndRatios because each clamp lookup needs that phase's
                // current range.
                this.GenerateClampDataList(pqIntermediateData);
                this.GetMiscProperties(pqIntermediateData);
            }


            /// <summary>
            /// A FourWire configuration gives FourWire phase wiring; every other configuration
            /// gives TwoWire.
            /// </summary>
            protected virtual Elsalix.PowerView.PQ.PhaseWiring GetPhaseWiring(Elsalix.PowerView.PQ.IntermediateData
                pqIntermediateData)
            {
                return pqIntermediateData.Settings.WiringConfiguration ==
                       Elsalix.PowerView.PQ.WiringConfiguration.FourWire
                    ? Elsalix.PowerView.PQ.PhaseWiring.FourWire
                    : Elsalix.PowerView.PQ.PhaseWiring.TwoWire;
            }

            /// <summary>
            /// Does nothing here; derived parsers override it to add properties after every other
            /// header field is set.
            /// </summary>
            protected virtual void GetMiscProperties(Elsalix.PowerView.PQ.IntermediateData pqIntermediateData)
            {
            }

            protected virtual void InitializeSettingsAndProperties(Elsalix.PowerView.PQ.IntermediateData
                pqIntermediateData)
            {
                pqIntermediateData.Settings = new Elsalix.PowerView.PQ.PQRecordSetting();
                pqIntermediateData.Properties = new Elsalix.PowerView.PQ.PQRecordProperties();
            }
        }

        /// <summary>
        /// Parses the record specification into channel definitions and interval settings. It reads
        /// MainType, SubType, WiringConfiguration, NominalFrequency and VoltageRatios, so
        /// BaseRecEntry must already have filled the same IntermediateData.
        /// </summary>
        protected class BaseRecSpec : NativeData
        {
            /// <summary>
            /// Inrush interval lengths indexed by inRec.interval (0–3); GenerateInrushData divides
            /// them by 1000 and scales the result by 5/6 when the nominal frequency is 60.
            /// </summary>
            private readonly double[] IntervalDurations = new double[]
            {
                10.0,
                20.0,
                100.0,
                200.0
            };

            private PQ92Native.REC_SPEC REC_SPEC;

            protected override Type GetNativeType()
            {
                return typeof(PQ92Native.REC_SPEC);
            }

            protected override void AcceptRawObject(object rawObject)
            {
                this.REC_SPEC = (PQ92Native.REC_SPEC) rawObject;
            }

            /// <summary>
            /// Order matters: channel definitions and spec data come first, then the interval
            /// count. The end-time estimate comes last because it needs both NumberOfIntervals and
            /// IntervalDuration.
            /// </summary>
            protected override void ReturnPqData(Elsalix.PowerView.PQ.IntermediateData pqIntermediateData)
            {
                Elsalix.PowerView.Common.Log.WriteLine((object) this,
                    "Rec.no.=", this.stateData.currentRecordNo.ToString());
                this.GenerateChannelDefinitions(pqIntermediateData);
                this.GenerateSpecData(pqIntermediateData);
                this.GetNumberOfIntervals(pqIntermediateData);
                this.EstimateRecordEndTimeIfNeeded(pqIntermediateData);
            }

            protected override void ReturnPqRecord(Elsalix.PowerView.PQ.IntermediateData pqIntermediateData,
                Elsalix.PowerView.PQ.PQDataSingleRecord pqDataSingleRecord)
            {
                throw new NotImplementedException();
            }

            protected override ushort Cookie()
            {
                return 0;
            }

            /// <summary>
            /// Waveforms take the count from wfRec.len, inrush records from inRec.ipnumber and all
            /// other records from ipRec.ipnumber.
            /// </summary>
            protected virtual void GetNumberOfIntervals(Elsalix.PowerView.PQ.IntermediateData pqIntermediateData)
            {
                if (pqIntermediateData.Properties.MainType == Elsalix.PowerView.PQ.RecordMainType.WaveformSnapshot)
                    pqIntermediateData.Properties.NumberOfIntervals = (ulong) this.REC_SPEC.wfRec.len;
                else if (pqIntermediateData.Properties.SubType == Elsalix.PowerView.PQ.RecordSubType.Inrush)
                    pqIntermediateData.Properties.NumberOfIntervals = (ulong) this.REC_SPEC.inRec.ipnumber;
                else
                    pqIntermediateData.Properties.NumberOfIntervals = (ulong) this.REC_SPEC.ipRec.ipnumber;
            }

            /// <summary>
            /// Builds waveform channels from the low byte of wfRec.sel: bits 0–3 select voltage
            /// channels and bits 4–7 current channels, in that order. Phase number, gain, offset
            /// and noise correction come from index phase−1 of the wfRec arrays.
            /// </summary>
            protected virtual Elsalix.PowerView.PQ.PQChannelDefinition[] GetWfChannelDefinitions(
                Elsalix.PowerView.PQ.IntermediateData pqIntermediateData)
            {
                if (Elsalix.PowerView.Common.Log.DebuggingEnabled)
                    Elsalix.PowerView.Common.Log.LogStruct((object) this, this.REC_SPEC.wfRec.GetType(),
                        (object) this.REC_SPEC.wfRec);
                // Keeps bits 0–7 of sel; the two loops below shift this value right and consume
                // four bits each.
                ushort num1 = (ushort) ((int) this.REC_SPEC.wfRec.sel & (int) byte.MaxValue);
                // Shifting right by 4 after the OR drops the low nibble, so num2 is just bits 4–7
                // of sel; for example sel 0x37 gives num1 0x37 and num2 3.
                ushort num2 = (ushort) ((int) ((uint) ((int) num1 >> 4 | (int) num1) >> 4) & 15);
                int index1 = 0;
                byte numberOfPhases = 0;
                Elsalix.PowerView.PQ.PhaseType phaseType;
                // Voltage channels are typed Totals for four-wire wiring and Phase otherwise; the
                // current channels below are always Phase.
                if (pqIntermediateData.Settings.WiringConfiguration ==
                    Elsalix.PowerView.PQ.WiringConfiguration.FourWire)
                    phaseType = Elsalix.PowerView.PQ.PhaseType.Totals;
                else
                    phaseType = Elsalix.PowerView.PQ.PhaseType.Phase;
                // The array length comes from chNum, not from the selected bits; if more bits are
                // set than chNum allows, the index runs past the array and throws
                // IndexOutOfRangeException.
                Elsalix.PowerView.PQ.PQChannelDefinition[] pqChannelDefinitionArray =
                    new Elsalix.PowerView.PQ.PQChannelDefinition[(int) this.REC_SPEC.wfRec.chNum];
                pqIntermediateData.Properties.NumberOfChannels = (ulong) pqChannelDefinitionArray.Length;
                // A waveform record is counted as holding a single snapshot.
                pqIntermediateData.Properties.NumberOfConsecutiveWf = 1U;
                for (int index2 = 0; index2 < pqChannelDefinitionArray.Length; ++index2)
                    pqChannelDefinitionArray[index2] = this.CreateNewChannelDefinition();
                ushort[] voltageGains = this.REC_SPEC.wfRec.GetVoltageGains();
                ushort[] currentGains = this.REC_SPEC.wfRec.GetCurrentGains();
                ushort[] currentOffsets = this.REC_SPEC.wfRec.GetCurrentOffsets();
                ushort[] noiseThresholds = this.REC_SPEC.wfRec.GetCurrentNoiseThresholds();
                ushort[] voltageOffsets = this.REC_SPEC.wfRec.GetVoltageOffsets();
                ushort[] voltageNoiseThresholds =
                    this.REC_SPEC.wfRec.GetVoltageNoiseThresholds();
                // For sel 0x37 this loop yields voltage channels for phases 1, 2 and 3 at indices
                // 0–2, and the next loop yields currents for phases 1 and 2 at indices 3 and 4, so
                // chNum must be at least 5.
                for (byte index2 = 1; (int) index2 <= 4; ++index2)
                {
                    if (((int) num1 & 1) > 0)
                    {
                        Elsalix.PowerView.PQ.QuantityInfo quantityInfo = new Elsalix.PowerView.PQ.QuantityInfo(
                            Elsalix.PowerView.PQ.QuantityType.Voltage, phaseType);
                        // Bit 3, the fourth voltage selection, still takes a slot but gets no
                        // phase number or conversion constants, only a logged warning.
                        if ((int) index2 < 4)
                        {
                            quantityInfo = quantityInfo.SetPhaseNumber((int) index2);
                            pqChannelDefinitionArray[index1].ConversionConstants.Gain =
                                (double) voltageGains[(int) index2 - 1];
                            pqChannelDefinitionArray[index1].ConversionConstants.Offset =
                                (double) voltageOffsets[(int) index2 - 1];
                            pqChannelDefinitionArray[index1].ConversionConstants.NoiseCorrection =
                                (double) voltageNoiseThresholds[(int) index2 - 1];
                        }
                        else
                            Elsalix.PowerView.Common.Log.WriteLine((object) this,
                                "Warning! Un channel in PQ+ ???");
                        pqChannelDefinitionArray[index1].QuantityInfo = quantityInfo;
                        ++index1;
                    }

                    // Shifting even when the bit is clear keeps bit positions aligned with phases;
                    // after four shifts num1 holds the current selection.
                    num1 >>= 1;
                }

                // Only the first three gains of each array are logged.
                Elsalix.PowerView.Common.Log.DebugWriteLine((object) this,
                    string.Format("Conv.Consts: GainU({0},{1},{2}), GainI({3},{4},{5})",
                        (object) voltageGains[0], (object) voltageGains[1], (object) voltageGains[2],
                        (object) currentGains[0], (object) currentGains[1], (object) currentGains[2]));
                for (byte index2 = 1; (int) index2 <= 4; ++index2)
                {
                    if (((int) num1 & 1) > 0)
                    {
                        Elsalix.PowerView.PQ.QuantityInfo quantityInfo = new Elsalix.PowerView.PQ.QuantityInfo(
                            Elsalix.PowerView.PQ.QuantityType.Current, Elsalix.PowerView.PQ.PhaseType.Phase);
                        if ((int) index2 < 4)
                        {
                            quantityInfo = quantityInfo.SetPhaseNumber((int) index2);
                            pqChannelDefinitionArray[index1].ConversionConstants.Gain =
                                (double) currentGains[(int) index2 - 1];
                            pqChannelDefinitionArray[index1].ConversionConstants.Offset =
                                (double) currentOffsets[(int) index2 - 1];
                            pqChannelDefinitionArray[index1].ConversionConstants.NoiseCorrection =
                                (double) noiseThresholds[(int) index2 - 1];
                        }
                        else
                            Elsalix.PowerView.Common.Log.WriteLine((object) this,
                                "Warning! In channel in PQ+ ???");
                        pqChannelDefinitionArray[index1].QuantityInfo = quantityInfo;
                        ++index1;
                    }

                    num1 >>= 1;
                }

                // Counts the set bits in sel bits 4–7, the same bits the current loop used; num2 =
                // 3 gives two phases.
                for (byte index2 = 1; (int) index2 <= 4; ++index2)
                {
                    if (((int) num2 & 1) > 0)
                        ++numberOfPhases;
                    num2 >>= 1;
                }

                // Runs after every QuantityInfo has been assigned, because the default unit is
                // chosen per definition.
                for (int index2 = 0; index2 < pqChannelDefinitionArray.Length; ++index2)
                    pqChannelDefinitionArray[index2].SetDefaultUnit(pqIntermediateData);
                pqIntermediateData.NumberOfPhases = numberOfPhases;
                return pqChannelDefinitionArray;
            }

            /// <summary>
            /// Both overloads call the virtual parameterless factory, so a channel type chosen by a
            /// derived parser applies here as well.
            /// </summary>
            protected Elsalix.PowerView.PQ.PQChannelDefinition CreateNewChannelDefinition(
                Elsalix.PowerView.PQ.QuantityInfo qInfo)
            {
                Elsalix.PowerView.PQ.PQChannelDefinition channelDefinition =
                    this.CreateNewChannelDefinition();
                channelDefinition.QuantityInfo = qInfo;
                return channelDefinition;
            }

            protected Elsalix.PowerView.PQ.PQChannelDefinition CreateNewChannelDefinition(
                Elsalix.PowerView.PQ.QuantityInfo qInfo, Elsalix.PowerView.PQ.UnitInfo uInfo)
            {
                Elsalix.PowerView.PQ.PQChannelDefinition channelDefinition =
                    this.CreateNewChannelDefinition();
                channelDefinition.QuantityInfo = qInfo;
                channelDefinition.UnitInfo = uInfo;
                return channelDefinition;
            }

            /// <summary>
            /// Derived parsers can supply other lookup tables, which GetIpChannelDefinitions passes
            /// to the channel definition parser.
            /// </summary>
            protected virtual IQuantityLookupTables GetQuantityLookupTables()
            {
                return PQ92Constants.QuantityLookupTables;
            }

            /// <summary>
            /// Used by GetWfChannelDefinitions and both overloads above; derived parsers override
            /// it to produce another definition type.
            /// </summary>
            protected virtual Elsalix.PowerView.PQ.PQChannelDefinition CreateNewChannelDefinition()
            {
                return new PQ92ChannelDefinition();
            }

            /// <summary>
            /// Lets derived parsers supply another parser; the default one is built from the record
            /// settings and the lookup tables.
            /// </summary>
            protected virtual IChannelDefinitionParser CreateChannelDefinitionParser(
                Elsalix.PowerView.PQ.IntermediateData pqIntermediateData, IQuantityLookupTables lookupTables)
            {
                return new BaseChannelDefinitionParser(pqIntermediateData.Settings, lookupTables);
            }

            /// <summary>
            /// Decodes the RMS and harmonic selection words into channel definitions in a fixed
            /// order: totals, then per-phase RMS quantities, then, phase by phase, the held-back
            /// RMS bits followed by voltage and current harmonics. IP value structs are later
            /// matched to this array by position, so the order here must match the order in which
            /// values arrive.
            /// </summary>
            protected virtual Elsalix.PowerView.PQ.PQChannelDefinition[] GetIpChannelDefinitions(
                Elsalix.PowerView.PQ.IntermediateData pqIntermediateData)
            {
                Elsalix.PowerView.PQ.PQChannelDefinition[] ipChannelDefinitions;
                ushort[] chanDefs1;
                ushort[] chanDefs2;
                int index1 = 0;
                // Inrush records read inRec and all others read ipRec; the array size is harmChSel
                // plus rmsChSel from that same struct.
                if (pqIntermediateData.Properties.SubType == Elsalix.PowerView.PQ.RecordSubType.Inrush)
                {
                    ipChannelDefinitions =
                        new Elsalix.PowerView.PQ.PQChannelDefinition[this.REC_SPEC.inRec.harmChSel +
                                                                    this.REC_SPEC.inRec.rmsChSel];
                    chanDefs1 = this.REC_SPEC.inRec.ipsel.GetRmsChannelFlags();
                    chanDefs2 = this.REC_SPEC.inRec.ipsel.GetHarmChannelFlags();
                    if (Elsalix.PowerView.Common.Log.DebuggingEnabled)
                        Elsalix.PowerView.Common.Log.LogStruct(
                            (object) this, this.REC_SPEC.inRec.GetType(),
                            (object) this.REC_SPEC.inRec);
                    Elsalix.PowerView.Common.Log.DebugWriteLine(
                        (object) this, "Number of Ip channels: ",
                        this.REC_SPEC.inRec.ipnumber.ToString());
                }
                else
                {
                    ipChannelDefinitions =
                        new Elsalix.PowerView.PQ.PQChannelDefinition[this.REC_SPEC.ipRec.harmChSel +
                                                                    this.REC_SPEC.ipRec.rmsChSel];
                    chanDefs1 = this.REC_SPEC.ipRec.ipsel.GetRmsChannelFlags();
                    chanDefs2 = this.REC_SPEC.ipRec.ipsel.GetHarmChannelFlags();
                    if (Elsalix.PowerView.Common.Log.DebuggingEnabled)
                        Elsalix.PowerView.Common.Log.LogStruct(
                            (object) this, this.REC_SPEC.ipRec.GetType(),
                            (object) this.REC_SPEC.ipRec);
                    Elsalix.PowerView.Common.Log.DebugWriteLine(
                        (object) this, "Number of Ip channels: ",
                        this.REC_SPEC.ipRec.ipnumber.ToString());
                }

                if (Elsalix.PowerView.Common.Log.DebuggingEnabled)
                {
                    Elsalix.PowerView.Common.Log.DisplayHexAndBits((object) this, "Rms", chanDefs1);
                    Elsalix.PowerView.Common.Log.DisplayHexAndBits((object) this, "Harm", chanDefs2);
                }

                // NumberOfChannels reflects the declared counts, not the number of bits actually
                // found below.
                pqIntermediateData.Properties.NumberOfChannels = (ulong) ipChannelDefinitions.Length;
                // These are created directly as PQ92ChannelDefinition, so an override of
                // CreateNewChannelDefinition does not change them.
                for (int index2 = 0; index2 < ipChannelDefinitions.Length; ++index2)
                    ipChannelDefinitions[index2] = (Elsalix.PowerView.PQ.PQChannelDefinition) new PQ92ChannelDefinition();
                IChannelDefinitionParser definitionParser =
                    this.CreateChannelDefinitionParser(pqIntermediateData, this.GetQuantityLookupTables());
                // RMS words 0 and 1 hold totals, and bit n of word w becomes offset 16·w + n; for
                // example bits 0 and 2 of word 1 give offsets 16 and 18.
                for (uint index2 = 0; index2 < 2U; ++index2)
                {
                    ushort chanDef = chanDefs1[(int) index2];
                    int indexOffset = (int) index2 * 16;
                    // The loop stops as soon as the remaining bits are zero, so a zero word adds
                    // nothing and offsets advance only up to the highest set bit.
                    while (chanDef > (ushort) 0)
                    {
                        if (((int) chanDef & 1) > 0)
                        {
                            ipChannelDefinitions[index1].QuantityInfo =
                                definitionParser.GetTotalsQuantityInfo(indexOffset);
                            ++index1;
                        }

                        chanDef >>= 1;
                        ++indexOffset;
                    }
                }

                // Phase p reads RMS words 2p and 2p+1, so phases 1–3 use words 2–7 and chanDefs1
                // must hold at least 8 words.
                for (byte phaseNumber = 1; (int) phaseNumber <= 3; ++phaseNumber)
                {
                    for (uint index3 = 0; index3 < 2U; ++index3)
                    {
                        ushort chanDef = chanDefs1[(int) phaseNumber * 2 + (int) index3];
                        // Of the first word of each phase, only bits 0, 1, 8 and 11–15 are taken
                        // here (63747 is 0xF903); the rest are taken in the loop further down.
                        if (index3 == 0U)
                            chanDef &= (ushort) 63747;
                        int indexOffset = (int) index3 * 16;
                        while (chanDef > (ushort) 0)
                        {
                            if (((int) chanDef & 1) > 0)
                            {
                                ipChannelDefinitions[index1].QuantityInfo = definitionParser
                                    .GetPhaseQuantityInfo(indexOffset, phaseNumber);
                                ++index1;
                            }

                            chanDef >>= 1;
                            ++indexOffset;
                        }
                    }
                }

                // Works phase by phase: first the RMS bits held back above, then that phase's
                // voltage harmonics, then its current harmonics, so these channels are grouped by
                // phase.
                for (byte phaseNumber = 1; (int) phaseNumber <= 3; ++phaseNumber)
                {
                    for (uint index3 = 0; index3 < 1U; ++index3)
                    {
                        ushort chanDef = chanDefs1[(int) phaseNumber * 2];
                        // 1788 is 0x06FC (bits 2–7, 9 and 10), exactly the bits the 0xF903 mask
                        // excluded, so the two passes together cover all 16 bits of the word once.
                        chanDef &= (ushort) 1788;
                        // Starting at 0 keeps each bit's own position as its offset, so bit 2
                        // gives offset 2.
                        int indexOffset = 0;
                        while (chanDef > (ushort) 0)
                        {
                            if (((int) chanDef & 1) > 0)
                            {
                                ipChannelDefinitions[index1].QuantityInfo = definitionParser
                                    .GetPhaseQuantityInfo(indexOffset, phaseNumber);
                                ++index1;
                            }

                            chanDef >>= 1;
                            ++indexOffset;
                        }
                    }

                    // Harmonic words (p−1)·8 to (p−1)·8+3 select voltage harmonics with offsets
                    // 0–63; phase 3 ends at word 23, so chanDefs2 must hold 24 words.
                    for (uint index3 = 0; index3 < 4U; ++index3)
                    {
                        ushort chanDef = chanDefs2[((int) phaseNumber - 1) * 8 + (int) index3];
                        int indexOffset = (int) index3 * 16;
                        while (chanDef > (ushort) 0)
                        {
                            if (((int) chanDef & 1) > 0)
                            {
                                ipChannelDefinitions[index1].QuantityInfo =
                                    definitionParser.GetVoltageHarmonicQuantityInfo(phaseNumber, indexOffset);
                                ++index1;
                            }

                            chanDef >>= 1;
                            ++indexOffset;
                        }
                    }

                    // Words (p−1)·8+4 to (p−1)·8+7 select current harmonics; subtracting 4
                    // restarts the offset at 0, so bit 5 of word 6 gives offset 37.
                    for (uint index3 = 4U; index3 < 8U; ++index3)
                    {
                        ushort chanDef = chanDefs2[((int) phaseNumber - 1) * 8 + (int) index3];
                        int indexOffset = ((int) index3 - 4) * 16;
                        while (chanDef > (ushort) 0)
                        {
                            if (((int) chanDef & 1) > 0)
                            {
                                ipChannelDefinitions[index1].QuantityInfo =
                                    definitionParser.GetCurrentHarmonicQuantityInfo(phaseNumber, indexOffset);
                                ++index1;
                            }

                            chanDef >>= 1;
                            ++indexOffset;
                        }
                    }
                }

                // Runs after all slots are filled and only logs.
                this.CheckChannelDefinitionsIntegrity(pqIntermediateData, ipChannelDefinitions,
                    (object) this.REC_SPEC.ipRec, (object) this.REC_SPEC.inRec, chanDefs1, chanDefs2);
                return ipChannelDefinitions;
            }

            /// <summary>
            /// Logs a warning for each definition whose quantity type is None or Unknown. It throws
            /// nothing, and of its parameters it reads only chanDefs.
            /// </summary>
            protected void CheckChannelDefinitionsIntegrity(Elsalix.PowerView.PQ.IntermediateData pqIntermediateData,
                Elsalix.PowerView.PQ.PQChannelDefinition[] chanDefs, object IP_REC, object IN_REC, ushort[] rms,
                ushort[] harm)
            {
                for (int index = 0; index < chanDefs.Length; ++index)
                {
                    if (chanDefs[index].QuantityInfo.QuantityType == Elsalix.PowerView.PQ.QuantityType.None ||
                        chanDefs[index].QuantityInfo.QuantityType == Elsalix.PowerView.PQ.QuantityType.Unknown)
                        Elsalix.PowerView.Common.Log.WriteLine((object) this,
                            "WARNING! Quantity type not recognized while parsing REC_SPEC: channel no. ",
                            index.ToString());
                }
            }

            /// <summary>
            /// Waveform snapshots take their definitions from wfRec; every other main type takes
            /// them from the IP selection words.
            /// </summary>
            protected virtual void GenerateChannelDefinitions(Elsalix.PowerView.PQ.IntermediateData pqIntermediateData)
            {
                if (pqIntermediateData.Properties.MainType == Elsalix.PowerView.PQ.RecordMainType.WaveformSnapshot)
                    pqIntermediateData.ChannelDefinitions = this.GetWfChannelDefinitions(pqIntermediateData);
                else
                    pqIntermediateData.ChannelDefinitions = this.GetIpChannelDefinitions(pqIntermediateData);
            }

            /// <summary>
            /// Only IP and VoltageEventTable records get interval settings; the inrush sub-type
            /// picks the inrush fields, and waveform snapshots pass through the switch untouched.
            /// </summary>
            protected virtual void GenerateSpecData(Elsalix.PowerView.PQ.IntermediateData pqIntermediateData)
            {
                switch (pqIntermediateData.Properties.MainType)
                {
                    case Elsalix.PowerView.PQ.RecordMainType.IP:
                    case Elsalix.PowerView.PQ.RecordMainType.VoltageEventTable:
                        if (pqIntermediateData.Properties.SubType == Elsalix.PowerView.PQ.RecordSubType.Inrush)
                        {
                            this.GenerateInrushData(pqIntermediateData);
                            break;
                        }

                        this.GenerateIpData(pqIntermediateData);
                        break;
                }
            }

            /// <summary>
            /// Converts the stored integers of ipRec: the interval length is divided by 1000 and
            /// rounded, the percentages are in tenths and the nominal voltage is in tenths.
            /// </summary>
            protected virtual void GenerateIpData(Elsalix.PowerView.PQ.IntermediateData pqIntermediateData)
            {
                // Math.Round rounds halves to even, so iplen 2500 gives 2, 3500 gives 4 and 600000
                // gives 600.
                pqIntermediateData.Settings.IntervalDuration =
                    System.Math.Round((double) this.REC_SPEC.ipRec.iplen / 1000.0);
                // Tenths: swellPerc 1100 gives 110.0.
                pqIntermediateData.Settings.SwellPercentage = (double) this.REC_SPEC.ipRec.swellPerc / 10.0;
                pqIntermediateData.Settings.DipPercentage = (double) this.REC_SPEC.ipRec.dipPerc / 10.0;
                pqIntermediateData.Settings.InterruptPercentage = (double) this.REC_SPEC.ipRec.interPerc / 10.0;
                // The division happens in float before widening, so 2301 becomes 230.1f, which as
                // a double is about 230.1000061 rather than 230.1.
                pqIntermediateData.Settings.NominalVoltage =
                    (double) (this.REC_SPEC.ipRec.unom / 10f);
            }

            /// <summary>
            /// Acts only when the stop time is missing, meaning it equals MinUnixDateTime or
            /// DateTime.MinValue.
            /// </summary>
            protected virtual void EstimateRecordEndTimeIfNeeded(Elsalix.PowerView.PQ.IntermediateData pqIntermediateData)
            {
                if (pqIntermediateData.Properties.ActualStopTime != Elsalix.PowerView.Common.UnixTime.MinUnixDateTime &&
                    pqIntermediateData.Properties.ActualStopTime != DateTime.MinValue)
                    return;

                // Without an interval count, an interval length or a start time no estimate is
                // possible, so the record gets the widest span: start at DateTime.MinValue and
                // stop at the current local time.
                if (pqIntermediateData.Properties.NumberOfIntervals == 0UL ||
                    pqIntermediateData.Settings.IntervalDuration == 0.0 ||
                    pqIntermediateData.Properties.ActualStartTime == Elsalix.PowerView.Common.UnixTime.MinUnixDateTime)
                {
                    Elsalix.PowerView.Common.Log.DebugWriteLine((object) this, "Current record: ",
                        pqIntermediateData.EntryNumber.ToString(), ", type = ",
                        pqIntermediateData.Properties.MainType.ToString());
                    Elsalix.PowerView.Common.Log.DebugWriteLine((object) this,
                        new string[1] {"Skipped estimating record end time"});
                    Elsalix.PowerView.Common.Log.DebugWriteLine((object) this, "Number of intervals: ",
                        pqIntermediateData.Properties.NumberOfIntervals.ToString());
                    Elsalix.PowerView.Common.Log.DebugWriteLine((object) this, "IntervalDuration: ",
                        pqIntermediateData.Settings.IntervalDuration.ToString());
                    Elsalix.PowerView.Common.Log.DebugWriteLine((object) this, "ActualStartTime",
                        pqIntermediateData.Properties.ActualStartTime.ToString());
                    Elsalix.PowerView.Common.Log.DebugWriteLine((object) this, "ActualStopTime",
                        pqIntermediateData.Properties.ActualStopTime.ToString());
                    pqIntermediateData.Properties.ActualStartTime = DateTime.MinValue;
                    pqIntermediateData.Properties.ActualStopTime = DateTime.Now;
                }
                else
                {
                    // The stop time is start plus intervals × duration seconds; 1440 intervals of
                    // 60 s add 86400 s, one day.
                    TimeSpan timeSpan = TimeSpan.FromSeconds((double) pqIntermediateData.Properties.NumberOfIntervals *
                                                             pqIntermediateData.Settings.IntervalDuration);
                    pqIntermediateData.Properties.ActualStopTime =
                        pqIntermediateData.Properties.ActualStartTime.Add(timeSpan);
                    // ORs in a flag, so the stored cause keeps its original value and also records
                    // that the end was estimated.
                    pqIntermediateData.Properties.StopCause |= Elsalix.PowerView.PQ.RecordStopCause.RecordEndTimeEstimated;
                }
            }

            /// <summary>
            /// Reads NominalFrequency, so BaseRecEntry must have set it. Trigger sources are added
            /// before the level, because the level depends on whether a voltage source is among
            /// them.
            /// </summary>
            protected virtual void GenerateInrushData(Elsalix.PowerView.PQ.IntermediateData pqIntermediateData)
            {
                pqIntermediateData.Settings.InrushPretriggerIntervals =
                    (ulong) this.REC_SPEC.inRec.pretrig_len;
                // Interval code 1 gives 20 / 1000 = 0.02 s, and at 60 Hz × 0.8333… (5/6) about
                // 0.0167 s; a code above 3 indexes past the table and throws
                // IndexOutOfRangeException.
                pqIntermediateData.Settings.IntervalDuration =
                    this.IntervalDurations[(int) this.REC_SPEC.inRec.interval] / 1000.0;
                // The exact comparison with 60.0 works because the base GetNominalFrequency
                // returns exactly 50 or 60.
                if (pqIntermediateData.Settings.NominalFrequency == 60.0)
                    pqIntermediateData.Settings.IntervalDuration *= 0.8333333333333334;
                pqIntermediateData.Settings.InrushTotalIntervals =
                    (ulong) this.REC_SPEC.inRec.ipnumber;
                pqIntermediateData.Settings.InrushTriggerSources.AddRange(this.GetTriggerSources(pqIntermediateData,
                    this.REC_SPEC.inRec.trig_sel));
                pqIntermediateData.Settings.InrushTriggerLevel = this.GetInrushTriggerLevel(pqIntermediateData,
                    this.REC_SPEC.inRec.trig_level);
                // Bit 15 of trig_sel set means a falling trigger; clear means rising.
                pqIntermediateData.Settings.InrushTriggerDirection =
                    ((int) this.REC_SPEC.inRec.trig_sel & 32768) == 32768
                        ? Elsalix.PowerView.PQ.TriggerDirection.Fall
                        : Elsalix.PowerView.PQ.TriggerDirection.Rise;
            }

            /// <summary>
            /// Yields no sources here, so GetInrushTriggerLevel takes its non-voltage branch unless
            /// a derived parser overrides this method.
            /// </summary>
            protected virtual System.Collections.Generic.IEnumerable<Elsalix.PowerView.PQ.QuantityInfo>
                GetTriggerSources(
                    Elsalix.PowerView.PQ.IntermediateData pqIntermediateData, ushort trigSel)
            {
                yield break;
            }

            /// <summary>
            /// With a voltage trigger source, the raw value is scaled by 10 / range of
            /// VoltageRatios[1], with a further division by 10 on the 150 range; otherwise it is
            /// value / 100. For value 3000, range 600 gives 50, range 150 gives 20 and no voltage
            /// source gives 30.
            /// </summary>
            protected virtual double GetInrushTriggerLevel(
                Elsalix.PowerView.PQ.IntermediateData intermediateData, ushort value)
            {
                Elsalix.PowerView.PQ.PQRecordSetting settings = intermediateData.Settings;
                if (settings.InrushTriggerSources.Find((System.Predicate<Elsalix.PowerView.PQ.QuantityInfo>) (q =>
                    q.QuantityType == Elsalix.PowerView.PQ.QuantityType.Voltage)) != (Elsalix.PowerView.PQ.QuantityInfo) null)
                {
                    // Index 1 is the phase 2 entry, given the phase order GenerateRangesAndRatios
                    // adds in, so the list needs at least two entries.
                    Elsalix.PowerView.PQ.PQChannelRatio voltageRatio = settings.VoltageRatios[1];
                    double num = 10.0 / voltageRatio.Range;
                    if (voltageRatio.Range == 150.0)
                        num /= 10.0;
                    return (double) value * num;
                }

                return (double) value / 100.0;
            }
        }

        /// <summary>
        /// Handles the record-start struct of a data download: sets the time representation,
        /// allocates channels and resets counters, and for inrush records builds the whole time
        /// axis from the trigger time.
        /// </summary>
        protected class BaseRecStart : NativeData
        {
            private PQ92Native.REC_START REC_START;

            protected override Type GetNativeType()
            {
                return typeof(PQ92Native.REC_START);
            }

            protected override void AcceptRawObject(object rawObject)
            {
                this.REC_START = (PQ92Native.REC_START) rawObject;
            }

            protected override void ReturnPqData(Elsalix.PowerView.PQ.IntermediateData pqIntermediateData)
            {
                throw new NotImplementedException();
            }

            protected override void ReturnPqRecord(Elsalix.PowerView.PQ.IntermediateData pqIntermediateData,
                Elsalix.PowerView.PQ.PQDataSingleRecord pqDataSingleRecord)
            {
                this.GetPqIntermediateData(pqIntermediateData, pqDataSingleRecord);
            }

            protected override ushort Cookie()
            {
                return 56016;
            }

            protected virtual void GetPqIntermediateData(Elsalix.PowerView.PQ.IntermediateData pqIntermediateData,
                Elsalix.PowerView.PQ.PQDataSingleRecord pqDataSingleRecord)
            {
                if (pqIntermediateData.Properties.MainType == Elsalix.PowerView.PQ.RecordMainType.WaveformSnapshot &&
                    !pqIntermediateData.Properties.IsRecordTriggered)
                    pqIntermediateData.DateTimeRepresentation = Elsalix.PowerView.PQ.Representation.Undefined;
                else
                    pqIntermediateData.DateTimeRepresentation = Elsalix.PowerView.PQ.Representation.ActualValues;
                // AllocateChannels receives the IntermediateData, which by now holds the channel
                // definitions built by BaseRecSpec.
                this.AllocateChannels(pqIntermediateData, pqDataSingleRecord);
                // Resets the counters that the IP record parsers and the event parser advance, so
                // the first value struct after this start maps to channel 0.
                this.stateData.currentChannelNo = 0;
                this.stateData.currentEventNo = 0;
                // Non-inrush records stop here; their time-axis points come from the IP start
                // parsers.
                if (pqIntermediateData.Properties.SubType != Elsalix.PowerView.PQ.RecordSubType.Inrush)
                    return;

                pqIntermediateData.Properties.InrushTriggerTime =
                    Elsalix.PowerView.Common.UnixTime.ConvertToDateTime(this.REC_START.time,
                        (uint) this.REC_START.ms);
                pqDataSingleRecord.PQRecordProperties.InrushTriggerTime =
                    pqIntermediateData.Properties.InrushTriggerTime;
                double intervalDuration = pqIntermediateData.Settings.IntervalDuration;
                int inrushTotalIntervals = (int) pqIntermediateData.Settings.InrushTotalIntervals;
                int triggerIntervals = (int) pqIntermediateData.Settings.InrushPretriggerIntervals;
                DateTime inrushTriggerTime = pqIntermediateData.Properties.InrushTriggerTime;
                for (int index = 0; index < inrushTotalIntervals; ++index)
                {
                    // Interval i lies (i − pretrigger + 1) × duration seconds from the trigger.
                    // With 10 pretrigger intervals of 0.02 s, interval 0 is at −0.18 s, interval 9
                    // at the trigger time and interval 10 at +0.02 s.
                    double s = ((double) index - (double) triggerIntervals + 1.0) * intervalDuration;
                    pqDataSingleRecord.AddSingleIpCommonAxisDataItem(index, inrushTriggerTime.AddSeconds(s));
                }
            }

            /// <summary>
            /// Virtual, so derived parsers can change how channels are allocated; the base passes
            /// the whole IntermediateData to the record.
            /// </summary>
            protected virtual void AllocateChannels(Elsalix.PowerView.PQ.IntermediateData pqIntermediateData,
                Elsalix.PowerView.PQ.PQDataSingleRecord pqDataSingleRecord)
            {
                pqDataSingleRecord.AllocateChannels(pqIntermediateData);
            }
        }

        /// <summary>
        /// Accepts the record-end struct but produces no data in either path.
        /// </summary>
        protected class BaseRecEnd : NativeData
        {
            private PQ92Native.REC_END REC_END;

            protected override Type GetNativeType()
            {
                return typeof(PQ92Native.REC_END);
            }

            protected override void AcceptRawObject(object rawObject)
            {
                this.REC_END = (PQ92Native.REC_END) rawObject;
            }

            protected override void ReturnPqData(Elsalix.PowerView.PQ.IntermediateData pqIntermediateData)
            {
            }

            protected override void ReturnPqRecord(Elsalix.PowerView.PQ.IntermediateData pqIntermediateData,
                Elsalix.PowerView.PQ.PQDataSingleRecord pqDataSingleRecord)
            {
            }

            protected override ushort Cookie()
            {
                return 45498;
            }
        }

        /// <summary>
        /// Turns each voltage event struct into a PQEvent appended to ListOfVEvents.
        /// </summary>
        protected class BaseRecVEvent : NativeData
        {
            /// <summary>
            /// Protected, so derived parsers can read the event fields.
            /// </summary>
            protected PQ92Native.REC_VEVENT REC_VEVENT;

            protected override Type GetNativeType()
            {
                return typeof(PQ92Native.REC_VEVENT);
            }

            protected override void AcceptRawObject(object rawObject)
            {
                this.REC_VEVENT = (PQ92Native.REC_VEVENT) rawObject;
            }

            protected override void ReturnPqData(Elsalix.PowerView.PQ.IntermediateData pqIntermediateData)
            {
            }

            protected override void ReturnPqRecord(Elsalix.PowerView.PQ.IntermediateData pqIntermediateData,
                Elsalix.PowerView.PQ.PQDataSingleRecord pqDataSingleRecord)
            {
                this.GetVEvents(pqIntermediateData, pqDataSingleRecord);
            }

            protected override ushort Cookie()
            {
                return 51966;
            }

            /// <summary>
            /// Adds exactly one event per struct.
            /// </summary>
            protected virtual void GetVEvents(Elsalix.PowerView.PQ.IntermediateData pqIntermediateData,
                Elsalix.PowerView.PQ.PQDataSingleRecord pqDataSingleRecord)
            {
                Elsalix.PowerView.PQ.PQEvent singleEvent = this.GetSingleEvent(pqIntermediateData);
                pqIntermediateData.ListOfVEvents.Add(singleEvent);
            }

            /// <summary>
            /// Copies the raw type code, decodes the event type and phase from it, converts the
            /// start and end times with milliseconds, scales the value, builds the name and counts
            /// the event in stateData.
            /// </summary>
            protected virtual Elsalix.PowerView.PQ.PQEvent GetSingleEvent(Elsalix.PowerView.PQ.IntermediateData
                pqIntermediateData)
            {
                Elsalix.PowerView.PQ.PQEvent pqEvent = new Elsalix.PowerView.PQ.PQEvent();
                ushort vveventType = this.REC_VEVENT.type;
                pqEvent.TypeCode = (ulong) vveventType;
                pqEvent.IsSingleHarmonic = false;
                // Type is assigned before IsEventTypePhase is read on the next step; events that
                // are not phase events get phase 0 and an Undefined phase type.
                pqEvent.Type = this.GetEventType(vveventType);
                if (pqEvent.IsEventTypePhase)
                {
                    pqEvent.PhaseNo = this.GetPhaseNo(vveventType);
                    pqEvent.PhaseType = Elsalix.PowerView.PQ.PhaseType.Phase;
                }
                else
                {
                    pqEvent.PhaseNo = (byte) 0;
                    pqEvent.PhaseType = Elsalix.PowerView.PQ.PhaseType.Undefined;
                }

                pqEvent.StartTime = Elsalix.PowerView.Common.UnixTime.ConvertToDateTime(this.REC_VEVENT.start_time, (uint) this.REC_VEVENT.start_ms);
                pqEvent.EndTime = Elsalix.PowerView.Common.UnixTime.ConvertToDateTime(this.REC_VEVENT.end_time, (uint) this.REC_VEVENT.end_ms);
                // An end time equal to MinUnixDateTime is replaced by DateTime.MaxValue, so the
                // event is treated as open-ended.
                if (pqEvent.EndTime == Elsalix.PowerView.Common.UnixTime.MinUnixDateTime)
                    pqEvent.EndTime = DateTime.MaxValue;
                pqEvent.RecordedValue = this.GetRecordedValue(this.REC_VEVENT.val);
                // The name joins the string forms of the event's quantity type and its event type
                // with no separator.
                pqEvent.Name = Elsalix.PowerView.Common.EnumHelper<Elsalix.PowerView.PQ.QuantityType>.ToString(pqEvent.QuantityType) +
                               Elsalix.PowerView.Common.EnumHelper<Elsalix.PowerView.PQ.EventType>.ToString(pqEvent.Type);
                pqEvent.Number = (ulong) this.REC_VEVENT.no;
                // This counter is only incremented; the number stored in the event comes from the
                // struct's own no field.
                ++this.stateData.currentEventNo;
                return pqEvent;
            }

            /// <summary>
            /// The value is stored in tenths, so val 2305 gives 230.5.
            /// </summary>
            protected virtual double GetRecordedValue(ushort val)
            {
                return (double) val / 10.0;
            }

            /// <summary>
            /// The low three bits plus one give phases 1–3; codes 3 to 7 would give 4 to 8 and
            /// become 0. For example 0x2001 gives phase 2.
            /// </summary>
            protected virtual byte GetPhaseNo(ushort vevent_type)
            {
                byte phaseNo = (byte) (((int) vevent_type & 7) + 1);
                if (phaseNo >= (byte) 4)
                    phaseNo = (byte) 0;
                return phaseNo;
            }

            /// <summary>
            /// Only the top three bits count (57344 is 0xE000), and exactly one must be set: 0x2000
            /// is Dip, 0x4000 TransientPlus and 0x8000 Interruption; zero, or any combination such
            /// as 0x6000, gives None.
            /// </summary>
            protected virtual Elsalix.PowerView.PQ.EventType GetEventType(ushort VEVENT_TYPE)
            {
                switch ((int) VEVENT_TYPE & 57344)
                {
                    case 8192:
                        return Elsalix.PowerView.PQ.EventType.Dip;
                    case 16384:
                        return Elsalix.PowerView.PQ.EventType.TransientPlus;
                    case 32768:
                        return Elsalix.PowerView.PQ.EventType.Interruption;
                    default:
                        return Elsalix.PowerView.PQ.EventType.None;
                }
            }
        }

        /// <summary>
        /// Adds one time-axis point per IP interval at the sample position from stateData, with the
        /// millisecond part passed as 0.
        /// </summary>
        protected class BaseIpStart : NativeData
        {
            private PQ92Native.IP_START IP_START;

            protected override Type GetNativeType()
            {
                return typeof(PQ92Native.IP_START);
            }

            protected override void AcceptRawObject(object rawObject)
            {
                this.IP_START = (PQ92Native.IP_START) rawObject;
            }

            protected override void ReturnPqData(Elsalix.PowerView.PQ.IntermediateData pqIntermediateData)
            {
                throw new NotImplementedException();
            }

            protected override void ReturnPqRecord(Elsalix.PowerView.PQ.IntermediateData pqIntermediateData,
                Elsalix.PowerView.PQ.PQDataSingleRecord pqDataSingleRecord)
            {
                // Inrush records already received their whole axis in BaseRecStart, so adding a
                // point here would duplicate it.
                if (pqIntermediateData.Properties.SubType == Elsalix.PowerView.PQ.RecordSubType.Inrush)
                    return;
                pqDataSingleRecord.AddSingleIpCommonAxisDataItem(this.stateData.currentSampleNo,
                    this.IP_START.time, (ushort) 0);
            }

            protected override ushort Cookie()
            {
                return 57005;
            }
        }

        /// <summary>
        /// Works like BaseIpStart but passes the struct's millisecond part and does not skip inrush
        /// records.
        /// </summary>
        protected class BaseIpStartExt : NativeData
        {
            protected PQ92Native.IP_START_EXT IP_START_EXT;

            protected override Type GetNativeType()
            {
                return typeof(PQ92Native.IP_START_EXT);
            }

            protected override void AcceptRawObject(object rawObject)
            {
                this.IP_START_EXT = (PQ92Native.IP_START_EXT) rawObject;
            }

            protected override void ReturnPqData(Elsalix.PowerView.PQ.IntermediateData pqIntermediateData)
            {
                throw new NotImplementedException();
            }

            protected override void ReturnPqRecord(Elsalix.PowerView.PQ.IntermediateData pqIntermediateData,
                Elsalix.PowerView.PQ.PQDataSingleRecord pqDataSingleRecord)
            {
                pqDataSingleRecord.AddSingleIpCommonAxisDataItem(this.stateData.currentSampleNo,
                    this.IP_START_EXT.time, this.IP_START_EXT.ms);
            }

            protected override ushort Cookie()
            {
                return (ushort) 48879;
            }
        }

        /// <summary>
        /// Behaves exactly like BaseIpStartExt and uses the same struct and cookie value.
        /// </summary>
        protected class BaseIpStartEN50160 : NativeData
        {
            private PQ92Native.IP_START_EXT IP_START_EXT;

            protected override Type GetNativeType()
            {
                return typeof(PQ92Native.IP_START_EXT);
            }

            protected override void AcceptRawObject(object rawObject)
            {
                this.IP_START_EXT = (PQ92Native.IP_START_EXT) rawObject;
            }

            protected override void ReturnPqData(Elsalix.PowerView.PQ.IntermediateData pqIntermediateData)
            {
                throw new NotImplementedException();
            }

            protected override void ReturnPqRecord(Elsalix.PowerView.PQ.IntermediateData pqIntermediateData,
                Elsalix.PowerView.PQ.PQDataSingleRecord pqDataSingleRecord)
            {
                pqDataSingleRecord.AddSingleIpCommonAxisDataItem(this.stateData.currentSampleNo,
                    this.IP_START_EXT.time, this.IP_START_EXT.ms);
            }

            protected override ushort Cookie()
            {
                return (ushort) 48879;
            }
        }

        /// <summary>
        /// Stores one IP value struct as the data of the next channel: RMS channels take avg, min
        /// and max, while harmonic and interharmonic channels take avgon, max and maxTHDrms.
        /// </summary>
        protected class BaseIpRec : NativeData
        {
            private PQ92Native.IP_REC IP_REC;

            protected override Type GetNativeType()
            {
                return typeof(PQ92Native.IP_REC);
            }

            protected override void AcceptRawObject(object rawObject)
            {
                this.IP_REC = (PQ92Native.IP_REC) rawObject;
            }

            protected override void ReturnPqData(Elsalix.PowerView.PQ.IntermediateData pqIntermediateData)
            {
                throw new NotImplementedException();
            }

            protected override void ReturnPqRecord(Elsalix.PowerView.PQ.IntermediateData pqIntermediateData,
                Elsalix.PowerView.PQ.PQDataSingleRecord pqDataSingleRecord)
            {
                this.UpdateIpRecord(pqIntermediateData, pqDataSingleRecord);
            }

            protected override ushort Cookie()
            {
                return 0;
            }

            /// <summary>
            /// The channel comes from currentChannelNo and the interval from currentSampleNo, and
            /// only the channel counter is advanced here. There is no bounds check, so a channel
            /// number at or beyond ChannelDefinitions.Length throws IndexOutOfRangeException.
            /// </summary>
            protected virtual void UpdateIpRecord(Elsalix.PowerView.PQ.IntermediateData pqIntermediateData,
                Elsalix.PowerView.PQ.PQDataSingleRecord pqDataSingleRecord)
            {
                int currentChannelNo = this.stateData.currentChannelNo;
                int currentSampleNo = this.stateData.currentSampleNo;
                // Harmonic and interharmonic channels use the harm part of the struct; every other
                // channel uses the rms part.
                if (!pqIntermediateData.ChannelDefinitions[currentChannelNo].QuantityInfo.IsHarmonic &&
                    !pqIntermediateData.ChannelDefinitions[currentChannelNo].QuantityInfo.IsInterharmonic)
                    this.stateData.Scaling.AddIpIntervals(pqDataSingleRecord, currentChannelNo, currentSampleNo,
                        pqIntermediateData, new ushort[3]
                        {
                            this.IP_REC.rms.avg,
                            this.IP_REC.rms.min,
                            this.IP_REC.rms.max
                        }, new Elsalix.PowerView.PQ.IntervalType[3]
                        {
                            Elsalix.PowerView.PQ.IntervalType.RmsAvg,
                            Elsalix.PowerView.PQ.IntervalType.RmsMin,
                            Elsalix.PowerView.PQ.IntervalType.RmsMax
                        });
                else
                    this.stateData.Scaling.AddIpIntervals(pqDataSingleRecord, currentChannelNo, currentSampleNo,
                        pqIntermediateData, new ushort[3]
                        {
                            this.IP_REC.harm.avgon,
                            this.IP_REC.harm.max,
                            this.IP_REC.harm.maxTHDrms
                        }, new Elsalix.PowerView.PQ.IntervalType[3]
                        {
                            Elsalix.PowerView.PQ.IntervalType.HarmAvgOn,
                            Elsalix.PowerView.PQ.IntervalType.HarmMax,
                            Elsalix.PowerView.PQ.IntervalType.THDabsMax
                        });
                // Advances to the next channel, so the next IP value struct fills the next
                // definition in the order GetIpChannelDefinitions built.
                this.stateData.currentChannelNo = currentChannelNo + 1;
            }
        }

        /// <summary>
        /// Extended variant that stores four values per channel and checks the channel bound
        /// explicitly.
        /// </summary>
        protected class BaseIpRecExt : NativeData
        {
            private PQ92Native.IP_REC_EXT IP_REC_EXT;

            protected override Type GetNativeType()
            {
                return typeof(PQ92Native.IP_REC_EXT);
            }

            protected override void AcceptRawObject(object rawObject)
            {
                this.IP_REC_EXT = (PQ92Native.IP_REC_EXT) rawObject;
            }

            protected override void ReturnPqData(Elsalix.PowerView.PQ.IntermediateData pqIntermediateData)
            {
            }

            protected override void ReturnPqRecord(Elsalix.PowerView.PQ.IntermediateData pqIntermediateData,
                Elsalix.PowerView.PQ.PQDataSingleRecord pqDataSingleRecord)
            {
                this.UpdateIpRecord(pqIntermediateData, pqDataSingleRecord);
            }

            protected override ushort Cookie()
            {
                return 0;
            }

            protected virtual void UpdateIpRecord(Elsalix.PowerView.PQ.IntermediateData pqIntermediateData,
                Elsalix.PowerView.PQ.PQDataSingleRecord pqDataSingleRecord)
            {
                int index1 = this.stateData.currentChannelNo;
                int index2 = this.stateData.currentSampleNo;
                // Fails with a descriptive message when more value structs arrive than there are
                // channel definitions, for example channel 12 with 12 definitions.
                if (index1 >= pqIntermediateData.ChannelDefinitions.Length)
                    throw new Exception(
                        string.Format(
                            "While downloading interval {0}, current channel number ({1}) was larger than the reported number of channels ({2}) for this record!",
                            (object) index2, (object) index1, (object) pqIntermediateData.ChannelDefinitions.Length));
                Elsalix.PowerView.PQ.PQChannelDefinition channelDefinition =
                    pqIntermediateData.ChannelDefinitions[index1];
                // RMS channels add avgon as a fourth value, and harmonic channels add avgperc.
                if (!channelDefinition.QuantityInfo.IsHarmonic && !channelDefinition.QuantityInfo.IsInterharmonic)
                    this.stateData.Scaling.AddIpIntervals(pqDataSingleRecord, index1, index2, pqIntermediateData,
                        new ushort[4]
                        {
                            this.IP_REC_EXT.erms.avg,
                            this.IP_REC_EXT.erms.min,
                            this.IP_REC_EXT.erms.max,
                            this.IP_REC_EXT.erms.avgon
                        }, new Elsalix.PowerView.PQ.IntervalType[4]
                        {
                            Elsalix.PowerView.PQ.IntervalType.RmsAvg,
                            Elsalix.PowerView.PQ.IntervalType.RmsMin,
                            Elsalix.PowerView.PQ.IntervalType.RmsMax,
                            Elsalix.PowerView.PQ.IntervalType.RmsAvgOn
                        });
                else
                    this.stateData.Scaling.AddIpIntervals(pqDataSingleRecord, index1, index2, pqIntermediateData,
                        new ushort[4]
                        {
                            this.IP_REC_EXT.eharm.avgon,
                            this.IP_REC_EXT.eharm.avgperc,
                            this.IP_REC_EXT.eharm.max,
                            this.IP_REC_EXT.eharm.maxTHDrms
                        }, new Elsalix.PowerView.PQ.IntervalType[4]
                        {
                            Elsalix.PowerView.PQ.IntervalType.HarmAvgOn,
                            Elsalix.PowerView.PQ.IntervalType.HarmAvgPerc,
                            Elsalix.PowerView.PQ.IntervalType.HarmMax,
                            Elsalix.PowerView.PQ.IntervalType.THDabsMax
                        });
                this.stateData.currentChannelNo = index1 + 1;
            }
        }

        /// <summary>
        /// Inherits all behaviour of BaseIpRecExt, including its struct and cookie.
        /// </summary>
        protected class BaseIpRecEN50160 : PQ92Structs.BaseIpRecExt
        {
        }

        /// <summary>
        /// Reads the waveform start struct: computes the snapshot length and frequency, sets the
        /// actual start and stop times on both the IntermediateData and the record, and adds a
        /// frequency scalar when a sync quantity is set.
        /// </summary>
        protected class BaseWfStart : NativeData
        {
            protected PQ92Native.WF_START WF_START;

            protected override ushort Cookie()
            {
                return (ushort) 52938;
            }

            protected override Type GetNativeType()
            {
                return typeof(PQ92Native.WF_START);
            }

            protected override void AcceptRawObject(object rawObject)
            {
                this.WF_START = (PQ92Native.WF_START) rawObject;
            }

            protected override void ReturnPqData(Elsalix.PowerView.PQ.IntermediateData pqIntermediateData)
            {
            }

            protected override void ReturnPqRecord(Elsalix.PowerView.PQ.IntermediateData pqIntermediateData,
                Elsalix.PowerView.PQ.PQDataSingleRecord pqDataSingleRecord)
            {
                this.GetWfStartProperties(pqIntermediateData, pqDataSingleRecord);
            }

            /// <summary>
            /// Ticks from tRel up to 65535, divided by the processor frequency in kHz, times the
            /// interval count, divided by 1000. For example tRel 64535, 2000 kHz and 2048 intervals
            /// give 1000 / 2000 × 2048 / 1000 = 1.024.
            /// </summary>
            protected virtual double GetSnapshotLength(Elsalix.PowerView.PQ.IntermediateData pqIntermediateData,
                Elsalix.PowerView.PQ.PQDataSingleRecord pqDataSingleRecord)
            {
                return (double) (ushort.MaxValue - this.WF_START.tRel) /
                       (double) this.stateData.Scaling.ProcessorFrequencyKHz *
                       (double) pqIntermediateData.Properties.NumberOfIntervals / 1000.0;
            }

            /// <summary>
            /// 65535 marks a missing frequency and becomes NaN; other values are hundredths of a
            /// hertz, so 5003 gives 50.03.
            /// </summary>
            protected virtual double GetSnapshotFrequency(Elsalix.PowerView.PQ.IntermediateData pqIntermediateData,
                Elsalix.PowerView.PQ.PQDataSingleRecord pqDataSingleRecord)
            {
                return this.WF_START.freq == ushort.MaxValue
                    ? double.NaN
                    : (double) this.WF_START.freq / 100.0;
            }

            /// <summary>
            /// The length must be computed before the stop time, which is the start time plus that
            /// many milliseconds.
            /// </summary>
            protected virtual void GetWfStartProperties(Elsalix.PowerView.PQ.IntermediateData pqIntermediateData,
                Elsalix.PowerView.PQ.PQDataSingleRecord pqDataSingleRecord)
            {
                pqDataSingleRecord.PQTimeAxis.SnapshotLengthMs =
                    this.GetSnapshotLength(pqIntermediateData, pqDataSingleRecord);
                pqIntermediateData.Properties.SnapshotFrequencyHz =
                    this.GetSnapshotFrequency(pqIntermediateData, pqDataSingleRecord);
                pqIntermediateData.Properties.ActualStartTime =
                    Elsalix.PowerView.Common.UnixTime.ConvertToDateTime(this.WF_START.time,
                        (uint) this.WF_START.ms);
                // Overwrites the actual times taken from the entry; the Downloaded copies keep the
                // entry values.
                pqIntermediateData.Properties.ActualStopTime =
                    pqIntermediateData.Properties.ActualStartTime.AddMilliseconds(pqDataSingleRecord.PQTimeAxis
                        .SnapshotLengthMs);
                pqDataSingleRecord.PQRecordProperties.SnapshotFrequencyHz =
                    pqIntermediateData.Properties.SnapshotFrequencyHz;
                pqDataSingleRecord.PQRecordProperties.ActualStartTime = pqIntermediateData.Properties.ActualStartTime;
                pqDataSingleRecord.PQRecordProperties.ActualStopTime = pqIntermediateData.Properties.ActualStopTime;
                Elsalix.PowerView.PQ.QuantityInfo frequencySyncQuantity =
                    pqIntermediateData.Settings.FrequencySyncQuantity;
                // Without a frequency sync quantity no scalar is added; otherwise one is added
                // even when the frequency is NaN.
                if (frequencySyncQuantity.QuantityType == Elsalix.PowerView.PQ.QuantityType.None)
                    return;
                // The sync quantity is passed with its type set to Frequency and its unit set to
                // Hertz.
                pqIntermediateData.ListOfScalarValues.Add(new Elsalix.PowerView.PQ.ScalarValue(
                    frequencySyncQuantity.SetQuantityType(Elsalix.PowerView.PQ.QuantityType.Frequency),
                    new Elsalix.PowerView.PQ.UnitInfo(Elsalix.PowerView.PQ.Unit.Hertz), pqIntermediateData.Properties.SnapshotFrequencyHz));
            }
        }

        /// <summary>
        /// Turns each power-log energy struct into one energy sample on the record.
        /// </summary>
        protected class BasePowLogEn : NativeData
        {
            private PQ92Native.REC_POWLOGEN REC_POWLOGEN;

            protected override Type GetNativeType()
            {
                return typeof(PQ92Native.REC_POWLOGEN);
            }

            protected override void AcceptRawObject(object rawObject)
            {
                this.REC_POWLOGEN = (PQ92Native.REC_POWLOGEN) rawObject;
            }

            protected override void ReturnPqData(Elsalix.PowerView.PQ.IntermediateData pqIntermediateData)
            {
            }

            protected override void ReturnPqRecord(Elsalix.PowerView.PQ.IntermediateData pqIntermediateData,
                Elsalix.PowerView.PQ.PQDataSingleRecord pqDataSingleRecord)
            {
                this.UpdateIpRecord(pqIntermediateData, pqDataSingleRecord);
            }

            protected override ushort Cookie()
            {
                return 41466;
            }

            protected virtual void UpdateIpRecord(Elsalix.PowerView.PQ.IntermediateData pqIntermediateData,
                Elsalix.PowerView.PQ.PQDataSingleRecord pqDataSingleRecord)
            {
                // Each of the four values is the sum of a pair of struct fields (ePpos2 + ePpos
                // and so on). The fields are converted to double before adding, so the sum cannot
                // overflow their integer type.
                pqDataSingleRecord.AddEnergyData((double) this.REC_POWLOGEN.ePpos2 + (double) this.REC_POWLOGEN.ePpos,
                    (double) this.REC_POWLOGEN.ePneg2 + (double) this.REC_POWLOGEN.ePneg,
                    (double) this.REC_POWLOGEN.eQpos2 + (double) this.REC_POWLOGEN.eQpos,
                    (double) this.REC_POWLOGEN.eQneg2 + (double) this.REC_POWLOGEN.eQneg);
            }
        }
    }
}
