/*
 * Turns raw marshaled structures from this instrument's recordings into the shared intermediate
 * model: record entries, record specifications, interval starts, waveform starts, voltage events,
 * alarms and instrument data. The outer class is a factory whose Get methods override those of
 * PQ92Structs and hand out a new wrapper on each call. Each wrapper keeps the struct given to
 * AcceptRawObject in a typed field, and some also keep it in a base-class field. Its overridden
 * hooks then read that struct to fill IntermediateData settings, properties, channel definitions
 * and ratios, or to add time axis points, flags, events and alarms to a PQDataSingleRecord. Later
 * hooks read values that earlier ones stored, such as wiring, nominal frequency, channel
 * definitions and interval counts, and every conversion to physical values goes through
 * stateData.Scaling.
 */
using System;
using System.Collections.Generic;
using Elsalix.PowerView.Common;
using Elsalix.PowerView.PQ;

namespace Elsalix.PowerView.Instrument
{
	/// <summary>
	///     Struct wrapper classes for PQ-Box 100
	/// </summary>
	internal class PQ100Structs : PQ92Structs
	{
		/// <summary>
		/// Each factory method builds a fresh wrapper on every call, so parsed struct state is
		/// never shared between two records handled through these methods.
		/// </summary>
		public override NativeData GetRecEntry()
		{
			return new PQ100RecEntry();
		}

		public override NativeData GetRecSpec()
		{
			return new PQ100RecSpec();
		}

		public override NativeData GetIpStartEN50160()
		{
			return new PQ100IpStartEN50160();
		}

		public override NativeData GetRecVEvent()
		{
			return new PQ100RecVEvent();
		}

		public override NativeData GetIpStartExt()
		{
			return new PQ100IpStartExt();
		}
		public override NativeData GetInstDataExt()
		{
			return new PQ100InstDataExt();
		}
		public override NativeData GetWfStart()
		{
			return new PQ100WfStart();
		}
		
		/// <summary>
		/// One record-list item is a record entry followed by its record specification, so its
		/// length is the sum of their two marshaled sizes. The sum is cast to ushort without a
		/// check, so a total above 65535 would wrap.
		/// </summary>
		public override ushort GetSingleRecordListItemLength()
		{
			PQ100Native.REC_ENTRY recEntry = new PQ100Native.REC_ENTRY();
			PQ100Native.REC_SPEC recSpec = new PQ100Native.REC_SPEC();
			return (ushort)(System.Runtime.InteropServices.Marshal.SizeOf(recEntry) + System.Runtime.InteropServices.Marshal.SizeOf(recSpec));
		}

	    /// <summary>
	    /// Like the factory overrides above, this returns a new alarm wrapper on every call.
	    /// </summary>
	    public virtual NativeData GetRecVAlarm()
	    {
	        return new PQ100RecVAlarm();
	    }

	    protected class PQ100RecEntry : BaseRecEntry
        {
            /// <summary>
            /// This is a typed view of the raw entry. AcceptRawObject stores the same object in the
            /// base REC_ENTRY field, so the base hooks and the overrides here read identical data.
            /// </summary>
            protected PQ100Native.REC_ENTRY REC_ENTRY_PP;

            protected override Type GetNativeType()
            {
                return typeof(PQ100Native.REC_ENTRY);
            }

            protected override void AcceptRawObject(Object rawObject)
            {
                // The as-cast yields null when the object is not this instrument's REC_ENTRY, and
                // that null is then assigned to both fields.
                REC_ENTRY_PP = rawObject as PQ100Native.REC_ENTRY;
                REC_ENTRY = REC_ENTRY_PP;

                if (Log.DebuggingEnabled)
                    Log.LogStruct(this, REC_ENTRY.GetType(), REC_ENTRY);
            }

            protected override void GetMiscProperties(IntermediateData pqIntermediateData)
            {
                // Values 0 to 2 of v10_syncFreq select voltage phases 1 to 3, and values 3 to 5
                // select current phases 1 to 3. For example, 4 gives Current phase 2 (4 - 2). Any
                // larger byte stays Current, but its phase falls outside 1..3, and the range check
                // below resets it to phase 1.
                QuantityType frequencySyncQuantityType = QuantityType.Voltage;
                byte frequencySyncPhaseNo = REC_ENTRY_PP.v10_syncFreq;
                int outFrequencyPhaseNumberModified = 1;
                if (frequencySyncPhaseNo >= 3)
                {
                    frequencySyncQuantityType = QuantityType.Current;
                    outFrequencyPhaseNumberModified = frequencySyncPhaseNo - 2;
                }
                else
                    outFrequencyPhaseNumberModified = frequencySyncPhaseNo + 1;
                if (outFrequencyPhaseNumberModified < 1 || outFrequencyPhaseNumberModified > 3)
                    outFrequencyPhaseNumberModified = 1;

                // The phase type is derived from WiringConfiguration, so the wiring must already
                // be in the settings when this hook runs. The base hook runs only after the
                // frequency-sync quantity is stored.
                pqIntermediateData.Settings.FrequencySyncQuantity = new QuantityInfo(frequencySyncQuantityType, PQConversion.GetPhaseType(pqIntermediateData.Settings.WiringConfiguration), outFrequencyPhaseNumberModified);

                base.GetMiscProperties(pqIntermediateData);
            }

            protected override void GenerateClampDataList(IntermediateData pqIntermediateData)
            {
                // This adds the neutral clamp (phase 0) from the N-channel clamp and CT fields
                // before the base adds its own clamps, so the neutral clamp comes first in
                // ClampData. Its range is read from a phase-0 current ratio, so one must already
                // be in the settings, such as the one GenerateRangesAndRatios in this class
                // appends.
                PQClampData xClampData = stateData.Scaling.ClampDataCalculator.GetSingleClampData(REC_ENTRY_PP.v10_Iclamp_N, REC_ENTRY_PP.v10_ctN, REC_ENTRY_PP.hw_version, pqIntermediateData.Settings.GetCurrentRatioByPhaseNumber(0).Range);
                xClampData.PhaseNumber = 0;
                pqIntermediateData.Settings.ClampData.Add(xClampData);

                base.GenerateClampDataList(pqIntermediateData);
            }

            protected override PQInstrument GetInstrumentData()
            {
                // The method starts from the base instrument data and overlays only the build
                // number from the record entry. The temporary INSTDATA_EXT is otherwise left as
                // newly created, yet UpdateInstrumentData also copies its function field and
                // rebuilds FirmwareVersionExtended from the base's FirmwareVersionSimple.
                PQInstrument parent = base.GetInstrumentData();
                PQ100Native.INSTDATA_EXT instDataExt = new PQ100Native.INSTDATA_EXT();
				instDataExt.buildNo = this.REC_ENTRY_PP.v10_build_no;
                PQ100InstDataExt xInstDataExt = new PQ100InstDataExt();
                xInstDataExt.UpdateInstrumentData(parent, instDataExt);
				
                return parent;
            }

            protected override void GetPQIntermediateData(IntermediateData pqIntermediateData, int recordNo)
            {
                // The base fills the common properties first; this override then adds the
                // alarm-table event count and the inclusion bits on top.
                base.GetPQIntermediateData(pqIntermediateData, recordNo);

                if (pqIntermediateData.Properties.MainType == RecordMainType.AlarmTable)
                {
                    // For an alarm table, the event count is the total record size divided by the
                    // marshaled size of one REC_VEVENT, using integer division. With 1000 bytes
                    // and 32-byte events it would be 31, and the partial trailing event is
                    // dropped.
                    pqIntermediateData.Properties.NumberOfEvents = pqIntermediateData.TotalRecordSize / (ulong)System.Runtime.InteropServices.Marshal.SizeOf(typeof(PQ100Native.REC_VEVENT));
                }
                // The event and alarm inclusion bits are copied unchanged, whatever the main type
                // is.
                pqIntermediateData.Properties.EventsAlarmsIncludedFlags = REC_ENTRY_PP.v10_EventAlarmBits;
            }

            protected override PhaseWiring GetPhaseWiring(IntermediateData pqIntermediateData)
            {
                // Three-wire wiring is reported as Aron regardless of what meastype holds.
                if (pqIntermediateData.Settings.WiringConfiguration == WiringConfiguration.ThreeWire)
                    return PhaseWiring.Aron;

                // For any other wiring, the phase wiring comes from bits 12-15 of meastype. Values
                // 0 and 1 give two-wire and every other value gives four-wire, so meastype 0x2345
                // yields 2 and FourWire.
                switch ((REC_ENTRY_PP.meastype >> 12) & 15)
                {
                    case 0:
                        return PhaseWiring.TwoWire;
                    case 1:
                        return PhaseWiring.TwoWire;
                    case 2:
                        return PhaseWiring.FourWire;
                    default:
                        return PhaseWiring.FourWire;
                }
            }

            protected override void GenerateRangesAndRatios(IntermediateData pqIntermediateData)
            {
                // The base builds the per-phase ratios first; the phase-1 ratios are then
                // duplicated as neutral (phase 0) entries, so ratios for phase 1 must exist.
                base.GenerateRangesAndRatios(pqIntermediateData);

                // Deep copies keep the phase-1 objects unchanged when PhaseNumber and Ratio are
                // rewritten. The neutral voltage keeps phase 1's ratio, while the neutral current
                // ratio is replaced with the one scaled from the neutral CT field.
                PQChannelRatio voltageRatio = pqIntermediateData.Settings.GetVoltageRatioByPhaseNumber(1).GetUniqueDeepCopy();
            	PQChannelRatio currentRatio = pqIntermediateData.Settings.GetCurrentRatioByPhaseNumber(1).GetUniqueDeepCopy();
				voltageRatio.PhaseNumber = 0;
            	currentRatio.PhaseNumber = 0;
            	currentRatio.Ratio = stateData.Scaling.GetCurrentRatio(REC_ENTRY_PP.v10_ctN);
            
                pqIntermediateData.Settings.VoltageRatios.Add(voltageRatio);
                pqIntermediateData.Settings.CurrentRatios.Add(currentRatio);
            }

        }//PQ100RecEntry

        protected class PQ100RecSpec : BaseRecSpec
        {
            /// <summary>
            /// This single struct serves every record kind: the waveform, interval and inrush hooks
            /// each read their own sub-record, wfRec, ipRec or inRec.
            /// </summary>
            protected PQ100Native.REC_SPEC REC_SPEC_PP;

            protected override Type GetNativeType()
            {
                return typeof(PQ100Native.REC_SPEC);
            }

            protected override void AcceptRawObject(Object rawObject)
            {
                REC_SPEC_PP = (PQ100Native.REC_SPEC)rawObject;
            }

            protected override PQChannelDefinition[] GetWfChannelDefinitions(IntermediateData pqIntermediateData)
            {
				if (Log.DebuggingEnabled)
                    Log.LogStruct(this, REC_SPEC_PP.wfRec.GetType(), REC_SPEC_PP.wfRec);

                PQChannelDefinition[] wfChannelDefinitions;
                // Only the low byte of sel counts. Its low nibble selects voltage channels (bits
                // 0-2 for phases 1-3, bit 3 for the neutral) and its high nibble selects current
                // channels in the same order. For sel 0x7F, totSel is 0xF and phSel is 0x7, giving
                // channels U1, U2, U3, I1, I2, I3 and UN in that order.
                uint sel = (ushort)(REC_SPEC_PP.wfRec.sel & 0x00FF);
                ushort totSel = (ushort)(sel & 0x000F);
                ushort phSel = (ushort)((sel & 0x00F0) >> 4);
                // Because tPhSel ORs the two nibbles, a phase counts once whether voltage, current
                // or both are recorded on it. With 0xF and 0x7 it is 0xF, which later counts as 4
                // phases.
                ushort tPhSel = (ushort)(totSel | phSel);
                int thisChannel = 0;
                byte numberOfPhases = 0;
                PhaseType phaseType = PQConversion.GetPhaseType(pqIntermediateData.Settings.WiringConfiguration);

                // The array is sized by the reported chNum, while slots are filled in order by the
                // set selection bits. The set bits are therefore expected to number chNum, and any
                // slot left unfilled keeps the default definition created just below.
                wfChannelDefinitions = new PQChannelDefinition[REC_SPEC_PP.wfRec.chNum];
                pqIntermediateData.Properties.NumberOfChannels = (ulong)wfChannelDefinitions.Length;
                pqIntermediateData.Properties.NumberOfConsecutiveWf = (uint)REC_SPEC_PP.wfRec.wavnumber;

                for (int i = 0; i < wfChannelDefinitions.Length; i++)
                {
                    wfChannelDefinitions[i] = new PQ100ChannelDefinition();
                }

                ushort[] currGains;
                ushort[] currNoiseThresholds;
                ushort[] currOffsets;
                ushort[] voltGains;
                ushort[] voltNoiseThresholds;
                ushort[] voltOffsets;
                // The gain, offset and noise arrays are indexed by phase minus one for phases 1-3;
                // the neutral constants come from the separate Un and In fields further down.
                currGains = REC_SPEC_PP.wfRec.GetCurrentGains();
                currNoiseThresholds = REC_SPEC_PP.wfRec.GetCurrentNoiseThresholds();
                currOffsets = REC_SPEC_PP.wfRec.GetCurrentOffsets();
                voltGains = REC_SPEC_PP.wfRec.GetVoltageGains();
                voltNoiseThresholds = REC_SPEC_PP.wfRec.GetVoltageNoiseThresholds();
                voltOffsets = REC_SPEC_PP.wfRec.GetVoltageOffsets();

                // Voltage channels are assigned before current channels. Each loop shifts its
                // selector right once per phase, which leaves the neutral bit in bit 0 when the
                // loop ends.
                for (byte ph = 1; ph <= 3; ph++)
                {
                    if ((totSel & 1) > 0)
                    {
                        wfChannelDefinitions[thisChannel].QuantityInfo = new QuantityInfo(QuantityType.Voltage, phaseType, ph);
                        wfChannelDefinitions[thisChannel].ConversionConstants.Gain = voltGains[ph - 1];
                        wfChannelDefinitions[thisChannel].ConversionConstants.Offset = voltOffsets[ph - 1];
                        wfChannelDefinitions[thisChannel].ConversionConstants.NoiseCorrection = voltNoiseThresholds[ph - 1];
                        thisChannel++;
                    }
                    totSel >>= 1;
                }

                Log.DebugWriteLine(this, string.Format("Conv.Consts: GainU({0},{1},{2}), GainI({3},{4},{5})", voltGains[0], voltGains[1], voltGains[2], currGains[0], currGains[1], currGains[2]));

                for (byte ph = 1; ph <= 3; ph++)
                {
                    if ((phSel & 1) > 0)
                    {
                        // Currents always use PhaseType.Totals, even under delta wiring,
                        // because a current is measured per conductor and never line to line.
                        wfChannelDefinitions[thisChannel].QuantityInfo = new QuantityInfo(QuantityType.Current, PhaseType.Totals, ph);
                        wfChannelDefinitions[thisChannel].ConversionConstants.Gain = currGains[ph - 1];
                        wfChannelDefinitions[thisChannel].ConversionConstants.Offset = currOffsets[ph - 1];
                        wfChannelDefinitions[thisChannel].ConversionConstants.NoiseCorrection = currNoiseThresholds[ph - 1];
                        thisChannel++;
                    }
                    phSel >>= 1;
                }

                // After three shifts, bit 0 of totSel is the original bit 3, the neutral voltage.
                // It is stored as phase 0 and uses the wiring's phase type, like the phase
                // voltages.
                if ((totSel & 1) > 0)
                {
                    wfChannelDefinitions[thisChannel].QuantityInfo = new QuantityInfo(QuantityType.Voltage, phaseType, 0);
                    wfChannelDefinitions[thisChannel].ConversionConstants.Gain = REC_SPEC_PP.wfRec.gainUn;
                    wfChannelDefinitions[thisChannel].ConversionConstants.Offset = REC_SPEC_PP.wfRec.offUn;
                    wfChannelDefinitions[thisChannel].ConversionConstants.NoiseCorrection = REC_SPEC_PP.wfRec.corrUn;

                    thisChannel++;
                }
                // Likewise, bit 0 of phSel is now the neutral current, which is stored as phase 0
                // with Totals, as the phase currents are.
                if ((phSel & 1) > 0)
                {
                    wfChannelDefinitions[thisChannel].QuantityInfo = new QuantityInfo(QuantityType.Current, PhaseType.Totals, 0);
                    wfChannelDefinitions[thisChannel].ConversionConstants.Gain = REC_SPEC_PP.wfRec.gainIn;
                    wfChannelDefinitions[thisChannel].ConversionConstants.Offset = REC_SPEC_PP.wfRec.offIn;
                    wfChannelDefinitions[thisChannel].ConversionConstants.NoiseCorrection = REC_SPEC_PP.wfRec.corrIn;
                    thisChannel++;
                }

                // This counts the set bits among the four positions of tPhSel, which cover phases
                // 1-3 and the neutral.
                for (byte i = 1; i <= 4; i++)
                {
                    if ((tPhSel & 1) > 0)
                        numberOfPhases++;
                    tPhSel >>= 1;
                }

                // Units are set last, once every quantity is known; slots left unfilled get a unit
                // too.
                for (int i = 0; i < wfChannelDefinitions.Length; i++)
                {
                    wfChannelDefinitions[i].SetDefaultUnit(pqIntermediateData);
                }

                pqIntermediateData.NumberOfPhases = numberOfPhases;
                return wfChannelDefinitions;
            }

            protected override PQChannelDefinition[] GetIpChannelDefinitions(IntermediateData pqIntermediateData)
            {
                PQChannelDefinition[] retValue;

                #region channel count
                ushort[] channelFlagsTotals;
                ushort[] channelFlagsPhases;

                // Inrush sub-types read their channel flags from inRec, while other IP and general
                // recordings read them from ipRec. The totals flags span two words, and the phase
                // flags span forty words, ten per phase for four phases.
                switch (pqIntermediateData.Properties.MainType)
                {
                    case RecordMainType.IP:
                    case RecordMainType.GeneralRecording:
                        if (pqIntermediateData.Properties.SubType == RecordSubType.Inrush)
                        {
                            channelFlagsTotals = REC_SPEC_PP.inRec.ipsel.GetTotalsChannelFlags();
                            channelFlagsPhases = REC_SPEC_PP.inRec.ipsel.GetPhaseChannelFlags();
                            Log.DebugWriteLine(this, "Number of Ip channels: ", REC_SPEC_PP.inRec.ipnumber.ToString());
                        }
                        else
                        {
                            channelFlagsTotals = REC_SPEC_PP.ipRec.ipsel.GetTotalsChannelFlags();
                            channelFlagsPhases = REC_SPEC_PP.ipRec.ipsel.GetPhaseChannelFlags();
                            Log.DebugWriteLine(this, "Number of Ip channels: ", REC_SPEC_PP.ipRec.ipnumber.ToString());
                        }

                        // A record counts as checkable when the instrument reports it valid, or
                        // when it is not a record system at all. Only checkable records get the
                        // full debug dump and the channel-count check below.
                        bool isRecordSystem = stateData.ConnectedInstrument.IsRecordSystemValid(pqIntermediateData) || (!stateData.ConnectedInstrument.IsRecordSystem(pqIntermediateData));

                        if (Log.DebuggingEnabled)
                        {
                            Log.WriteLine(this, "Ip/In spec for rec.no. ", pqIntermediateData.EntryNumber.ToString(), ", rec.type ",
                                          pqIntermediateData.Properties.MainType.ToString(), "/", pqIntermediateData.Properties.SubType.ToString());
                            if (isRecordSystem)
                            {
                                if (pqIntermediateData.Properties.SubType == RecordSubType.Inrush)
                                    Log.LogStruct(this, REC_SPEC_PP.inRec.GetType(), REC_SPEC_PP.inRec);
                                else
                                Log.LogStruct(this, REC_SPEC_PP.ipRec.GetType(), REC_SPEC_PP.ipRec);

                                Log.DisplayHexAndBits(this, "Tot", channelFlagsTotals);
                                Log.DisplayHexAndBits(this, "Ph", channelFlagsPhases);                                 
                            }
                            else
                            {
                                Log.WriteLine(this, "This is a dummy system record (invalid), skipping dump");
                            }
                        }//if Log.DebuggingEnabled

                        #region sanity check
                        PhaseType thePhaseType;
                        // Three-wire wiring gives line quantities, and every other wiring gives
                        // Totals. This phase type is handed to the channel creators.
                        if (pqIntermediateData.Settings.WiringConfiguration == WiringConfiguration.ThreeWire)
                            thePhaseType = PhaseType.Line;
                        else
                            thePhaseType = PhaseType.Totals;

                        // This counts every set bit in the 2 totals words and the 40 phase words,
                        // so a word holding 0x0005 adds 2. The count starts at ushort.MinValue,
                        // which is 0.
                        int repChannelCount = ushort.MinValue;
                        for (uint i = 0; i < 2; i++)
                        {
                            ushort tmp = channelFlagsTotals[i];
                            while (tmp > 0)
                            {
                                if ((tmp & 1) > 0)
                                    repChannelCount++;
                                tmp >>= 1;
                            }
                        }
                        for (uint i = 0; i < 40; i++)
                        {
                            ushort tmp = channelFlagsPhases[i];
                            while (tmp > 0)
                            {
                                if ((tmp & 1) > 0)
                                    repChannelCount++;
                                tmp >>= 1;
                            }
                        }

                        IChannelDefinitionParser channelDefinitionParser = CreateChannelDefinitionParser(pqIntermediateData, GetQuantityLookupTables());
                        // Definitions are built from the same flags: totals first, then phases 1
                        // to 4, with 4 being the neutral. Each phase gives its basic channels
                        // before its voltage and then current harmonics.
                        List<PQChannelDefinition> retList = CreateIpChannelDefinitions(channelDefinitionParser, channelFlagsTotals, channelFlagsPhases, thePhaseType);
                        retValue = retList.ToArray();
                        // NumberOfChannels always takes the bit count, even for records that skip
                        // the check below.
                        pqIntermediateData.Properties.NumberOfChannels = (ulong)repChannelCount;
                        if (isRecordSystem)
                        {
                            // The creators in this class add one definition per set bit. A
                            // different length therefore means an override of the virtual creators
                            // built another number, and the exception then stops parsing.
                            if (repChannelCount != retValue.Length)
                            {
                                Exception e = new Exception("Reported number of channels does not match selected channels");
                                Log.WriteException(this, "GetIpChanDefs failed when counting bits", e);
                                Log.DisplayHexAndBits(this, "Tot", channelFlagsTotals);
                                Log.DisplayHexAndBits(this, "Ph", channelFlagsPhases);
                                Log.WriteLine(this, "Now throwing exception, parsing will be interrupted");
                                throw e;
                            }

                            CheckChannelDefinitionsIntegrity(pqIntermediateData, retValue, REC_SPEC_PP.ipRec, REC_SPEC_PP.inRec, channelFlagsTotals, channelFlagsPhases);
                        }
                        return retValue;
                    #endregion
                    #endregion

                    // Event tables define no channels. The method returns null after storing the
                    // event pointer, as it does for every main type not handled above.
                    case RecordMainType.VoltageEventTable:
                        pqIntermediateData.Properties.EventTablePointerToFirstEvent = REC_SPEC_PP.ipRec.ipnumber; //The IpNum member of the specific record for event alarms contains the pointer to the first event.
                        Log.WriteLine(this, "Voltage event table, no channels defined");
                        break;
                }
                return null;
            }
            
            protected override IChannelDefinitionParser CreateChannelDefinitionParser(IntermediateData pqIntermediateData, IQuantityLookupTables lookupTables)
            {
                return new PQ100ChannelDefinitionParser(pqIntermediateData.Settings, lookupTables);
            }

            protected override IQuantityLookupTables GetQuantityLookupTables()
            {
				return PQ100Constants.QuantityLookupTables;
            }

            protected override PQChannelDefinition CreateNewChannelDefinition()
            {
                return new PQ100ChannelDefinition();
            }

            protected virtual List<PQChannelDefinition> CreateIpChannelDefinitions(IChannelDefinitionParser chanDefParser, ushort[] tot, ushort[] ph, PhaseType phaseType)
            {
                List<PQChannelDefinition> retList = new List<PQChannelDefinition>();
                retList.AddRange(CreateIpTotalsChanDefs(chanDefParser, tot, phaseType));
                retList.AddRange(CreateIpPhaseChanDefs(chanDefParser, ph, phaseType));
                return retList;
            }

            /// <summary>
            /// Phases run from 1 to 4, and the fourth is passed to the parser as phase 0. Each
            /// phase uses ten consecutive words of the phase array, starting at (phase - 1) * 10.
            /// </summary>
            protected virtual List<PQChannelDefinition> CreateIpPhaseChanDefs(IChannelDefinitionParser chanDefParser, ushort[] ph, PhaseType phaseType)
            {
                List<PQChannelDefinition> retList = new List<PQChannelDefinition>();
                for (byte thisPhase = 1; thisPhase <= 4; thisPhase++)
                {
                    retList.AddRange(GetIpSinglePhaseChanDefs(chanDefParser, ph, phaseType, thisPhase));
                    retList.AddRange(GetIpSinglePhaseHarmChanDefs(chanDefParser, ph, phaseType, thisPhase));
                }
                return retList;
            }

            private List<PQChannelDefinition> GetIpSinglePhaseHarmChanDefs(IChannelDefinitionParser chanDefParser, ushort[] ph, PhaseType phaseType, byte thisPhase)
            {
                List<PQChannelDefinition> retList = new List<PQChannelDefinition>();

                // Words 2-5 of a phase hold voltage-harmonic bits and words 6-9 hold
                // current-harmonic bits, 16 to a word. Bit b of word w maps to channel (w - 2) *
                // 16 + b or (w - 6) * 16 + b. For phase 2, word 3 sits at index 13, and its bit 5
                // gives voltage-harmonic channel 21.
                for (uint thChanSel = 2; thChanSel <= 5; thChanSel++)
                {
                    ushort tmp = ph[(thisPhase - 1) * 10 + thChanSel];
                    byte thisPhaseForGainCorrection = thisPhase;
                    if (thisPhaseForGainCorrection == 4)
                    {
                        thisPhaseForGainCorrection = 0;
                    }
                    int thisChannel = ((int)thChanSel - 2) * 16;
                    while (tmp > 0)
                    {
                        if ((tmp & 1) > 0)
                        {
                            retList.Add(CreateNewChannelDefinition(chanDefParser.GetVoltageHarmonicQuantityInfo(thisPhaseForGainCorrection, thisChannel)));
                        }
                        tmp >>= 1;
                        thisChannel++;
                    }
                }

                for (uint hcsel = 6; hcsel <= 9; hcsel++)
                {
                    ushort tmp = ph[(thisPhase - 1) * 10 + hcsel];
                    byte thisPhaseForGainCorrection = thisPhase;
                    if (thisPhaseForGainCorrection == 4)
                    {
                        thisPhaseForGainCorrection = 0;
                    }
                    int thisChannel = ((int)hcsel - 6) * 16;
                    while (tmp > 0)
                    {
                        if ((tmp & 1) > 0)
                        {
                            retList.Add(CreateNewChannelDefinition(chanDefParser.GetCurrentHarmonicQuantityInfo(thisPhaseForGainCorrection, thisChannel)));
                        }
                        tmp >>= 1;
                        thisChannel++;
                    }
                }

                return retList;
            }

            private List<PQChannelDefinition> GetIpSinglePhaseChanDefs(IChannelDefinitionParser chanDefParser, ushort[] ph, PhaseType phaseType, byte thisPhase)
            {
                List<PQChannelDefinition> retList = new List<PQChannelDefinition>();

                // Words 0 and 1 of each phase give the basic channels 0-31. For example, bit 3 of
                // word 1 for phase 4 becomes channel 19 on phase 0.
                for (uint chsel = 0; chsel < 2; chsel++)
                {
                    ushort tmp = ph[(thisPhase - 1) * 10 + chsel];
                    int thisChannel = (int)chsel * 16;
                    byte thisPhaseForGainCorrection = thisPhase;
                    if (thisPhaseForGainCorrection == 4)
                    {
                        thisPhaseForGainCorrection = 0;
                    }
                    while (tmp > 0)
                    {
                        if ((tmp & 1) > 0)
                        {
                            retList.Add(CreateNewChannelDefinition(chanDefParser.GetPhaseQuantityInfo(thisChannel, thisPhaseForGainCorrection)));
                        }//if tmp&1
                        tmp >>= 1;
                        thisChannel++;
                    }//while tmp>0
                }

                return retList;
            }

            protected virtual List<PQChannelDefinition> CreateIpTotalsChanDefs(IChannelDefinitionParser chanDefParser, ushort[] tot, PhaseType phaseType)
            {
                List<PQChannelDefinition> retList = new List<PQChannelDefinition>();
                // Totals have only two words, covering channels 0-31, and carry no phase number.
                // Each loop stops after the highest set bit, because the shifts clear tmp.
                for (uint chsel = 0; chsel < 2; chsel++)
                {
                    ushort tmp = tot[chsel];
                    int thisChannel = (int)chsel * 16;
                    while (tmp > 0)
                    {
                        if ((tmp & 1) > 0)
                        {
                            retList.Add(CreateNewChannelDefinition(chanDefParser.GetTotalsQuantityInfo(thisChannel)));                        
                        }//if tmp&1
                        tmp >>= 1;
                        thisChannel++;
                    }//while tmp>0
                }

                return retList;
            }

            protected override void GenerateIpData(IntermediateData pqIntermediateData)
            {
                // iplen is divided by 1000 and rounded, so 600000 becomes 600. Math.Round rounds
                // midpoints to even, so 2500 gives 2.
                pqIntermediateData.Settings.IntervalDuration = Math.Round(REC_SPEC_PP.ipRec.iplen / 1000.0);
                // The three percentages are stored in tenths, so a swellPerc of 1100 becomes
                // 110.0.
                pqIntermediateData.Settings.SwellPercentage = REC_SPEC_PP.ipRec.swellPerc / 10.0;
                pqIntermediateData.Settings.DipPercentage = REC_SPEC_PP.ipRec.dipPerc / 10.0;
                pqIntermediateData.Settings.InterruptPercentage = REC_SPEC_PP.ipRec.interPerc / 10.0;
				// The nominal voltage is scaled as a Totals voltage, using the settings already
				// present in the intermediate data.
				pqIntermediateData.Settings.NominalVoltage = stateData.Scaling.ConvertToActualIpValue(REC_SPEC_PP.ipRec.unom, ScalingData.FromIntermediateData(pqIntermediateData, new QuantityInfo(QuantityType.Voltage, PhaseType.Totals)));

                pqIntermediateData.Properties.CircularRecordFirstIpNumber = (int)REC_SPEC_PP.ipRec.firstIP;

                #region PQ-event table contents
                // These raw event-table counters are kept only as text in AdvancedProperties and
                // are not interpreted here.
                pqIntermediateData.Properties.AdvancedProperties.Add("IpRec.FirstVEadr", REC_SPEC_PP.ipRec.firstVEadr.ToString());
                pqIntermediateData.Properties.AdvancedProperties.Add("IpRec.firstVEgroup", REC_SPEC_PP.ipRec.firstVEgroup.ToString());
                pqIntermediateData.Properties.AdvancedProperties.Add("IpRec.firstVEid", REC_SPEC_PP.ipRec.firstVEid.ToString());
                pqIntermediateData.Properties.AdvancedProperties.Add("IpRec.totVE", REC_SPEC_PP.ipRec.totVE.ToString());
                pqIntermediateData.Properties.AdvancedProperties.Add("IpRec.totAlarms", REC_SPEC_PP.ipRec.totAlarms.ToString());

                // Signaling channels get their frequency only if the channel definitions are
                // already built; when ChannelDefinitions is null, this step is skipped.
                // Frequencies are in tenths, so 1833 gives 183.3. Signaling index 1 reads
                // signalFreq1, and any other index reads signalFreq2.
                if (pqIntermediateData.ChannelDefinitions != null)
                {
                    double signalFrequencyActual;
                    foreach (PQChannelDefinition chanDef in pqIntermediateData.ChannelDefinitions)
                    {
                        if (chanDef.QuantityInfo.QuantityType == QuantityType.Signaling)
                        {
                            signalFrequencyActual = 0;
                            if (chanDef.QuantityInfo.AdditionalInfo.SignalingIndex == 1)
                            {
                                signalFrequencyActual = REC_SPEC_PP.ipRec.signalFreq1 / 10.0; //Hz
                            }
                            else
                            {
                                signalFrequencyActual = REC_SPEC_PP.ipRec.signalFreq2 / 10.0; //Hz;
                            }
                            // The Set methods return the updated value, which is assigned back to
                            // the definition's QuantityInfo.
                            chanDef.QuantityInfo = chanDef.QuantityInfo.SetAdditionalInfo(chanDef.QuantityInfo.AdditionalInfo.SetSignalingFrequency(signalFrequencyActual));
                        }//if QuantityType
                    }
                }

                pqIntermediateData.Properties.AdvancedProperties.Add("IpRec.signalFreq1", REC_SPEC_PP.ipRec.signalFreq1.ToString());
                pqIntermediateData.Properties.AdvancedProperties.Add("IpRec.signalFreq2", REC_SPEC_PP.ipRec.signalFreq2.ToString());
                #endregion
            }

            protected override void GenerateInrushData(IntermediateData pqIntermediateData)
            {
                // interval 200 gives 0.2. When the nominal frequency is 60, it is scaled by 50/60
                // to about 0.1667, so NominalFrequency must be set before this hook.
                pqIntermediateData.Settings.InrushPretriggerIntervals = REC_SPEC_PP.inRec.pretrig_len;
                pqIntermediateData.Settings.IntervalDuration = REC_SPEC_PP.inRec.interval / 1000.0; //Actual value in ms * part of wavform length/nominal freq. To convert to s, divide by 1000.
                if (pqIntermediateData.Settings.NominalFrequency == 60)
                    pqIntermediateData.Settings.IntervalDuration *= 50.0 / 60.0; //This calculation used at 50Hz.

                pqIntermediateData.Settings.InrushTotalIntervals = REC_SPEC_PP.inRec.ipnumber;

                // Trigger channels and sources are appended to the existing lists rather than
                // replacing them.
                pqIntermediateData.Settings.InrushTriggerDetected.AddRange(GetTriggerDetectedChannels(pqIntermediateData, REC_SPEC_PP.inRec.trig_detected));
                pqIntermediateData.Settings.InrushTriggerSources.AddRange(GetTriggerSources(pqIntermediateData, REC_SPEC_PP.inRec.trig_sel));
                pqIntermediateData.Settings.InrushTriggerLevel = GetInrushTriggerLevel(pqIntermediateData, REC_SPEC_PP.inRec.trig_level);

                // trig_dir values 0 and 2 both give Rise and 1 gives Both; any other value leaves
                // the direction as it was.
                switch (REC_SPEC_PP.inRec.trig_dir)
                {
                    case 0:
                        pqIntermediateData.Settings.InrushTriggerDirection = TriggerDirection.Rise;
                        break;
                    case 1:
                        pqIntermediateData.Settings.InrushTriggerDirection = TriggerDirection.Both;
                        break;
                    case 2:
                        pqIntermediateData.Settings.InrushTriggerDirection = TriggerDirection.Rise;
                        break;
                    default:
                        break;
                }
            }

            protected override IEnumerable<QuantityInfo> GetTriggerSources(IntermediateData pqIntermediateData, ushort trigSel)
            {
                // trigSel is read from its top bit down, four bits per quantity. Because the
                // shifted value carries into the voltage pass, bits 15-12 are the currents for
                // neutral, phase 3, 2 and 1, and bits 11-8 are the voltages in the same order. For
                // 0x9000 the result is Current phase 0, then Current phase 1. A pass ends early
                // once trigSel reaches zero.
                foreach (QuantityType qt in new QuantityType[] { QuantityType.Current, QuantityType.Voltage })
                {
                    QuantityType thisQt = qt;
                    PhaseType thisPt = thisQt == QuantityType.Current ? PhaseType.Totals : pqIntermediateData.Settings.PhaseType;
                    int phNo = 4;
                    while (trigSel > 0 && phNo > 0)
                    {
                        if ((trigSel & 0x8000) == 0x8000)
                            yield return new QuantityInfo(thisQt, thisPt, phNo < 4 ? phNo : 0);
                        trigSel <<= 1;
                        phNo--;
                    }
                }
            }
			
            protected virtual IEnumerable<QuantityInfo> GetTriggerDetectedChannels(IntermediateData pqIntermediateData, ushort trigSel)
            {
                // The low nibble flags voltages and the next nibble flags currents, with bit 0
                // meaning phase 1 and bit 3 the neutral, phase 0. For 0x21 the result is Voltage
                // phase 1, then Current phase 2. At any one phase, the voltage is yielded before
                // the current.
                int phaseNo = 1;
                int voltSel = trigSel & 15;
                int currSel = (trigSel >> 4) & 15;

                while (voltSel > 0 || currSel > 0)
                {
                    if ((voltSel & 1) == 1)
                        yield return new QuantityInfo(QuantityType.Voltage, pqIntermediateData.Settings.PhaseType, phaseNo < 4 ? phaseNo : 0);

                    if ((currSel & 1) == 1)
                        yield return new QuantityInfo(QuantityType.Current, PhaseType.Totals, phaseNo < 4 ? phaseNo : 0);

                    voltSel >>= 1;
                    currSel >>= 1;

                    phaseNo++;
                }
            }//GetTriggerDetectedChannels()

            /// Sets the object property : Number Of Intervals
            protected override void GetNumberOfIntervals(IntermediateData pqIntermediateData)
            {
                // Waveform snapshots take their count from wfRec, and IP and general recordings
                // take it from inRec or ipRec by sub-type. Event tables set no interval count;
                // instead they set the channel count to zero.
                switch (pqIntermediateData.Properties.MainType)
                {
                    case RecordMainType.WaveformSnapshot:
                        // len is expected to equal wavnumber * 1024. When it does not, the product
                        // is used, and the mismatch is logged and kept in AdvancedProperties. For
                        // wavnumber 5 and len 4000, the count becomes 5120.
                        if (((long)REC_SPEC_PP.wfRec.len) != (REC_SPEC_PP.wfRec.wavnumber * 1024))
                        {
                            string infoMsg = string.Format("ERROR! wfRec.len={0}, wfRec.wavnumber={1}. Len will be changed to {1}*1024 !!!", REC_SPEC_PP.wfRec.len, REC_SPEC_PP.wfRec.wavnumber);
                            Log.WriteLine(this, infoMsg);
                            pqIntermediateData.Properties.AdvancedProperties.Add("PQ100RecSpec.GetNumberOfIntervals", infoMsg);
                            pqIntermediateData.Properties.NumberOfIntervals = REC_SPEC_PP.wfRec.wavnumber * 1024ul;
                        }
                        else
                        {
                            pqIntermediateData.Properties.NumberOfIntervals = REC_SPEC_PP.wfRec.len;
                        }

                        // The duration is checked only with a nominal frequency above 10, a
                        // positive count and both times set. It is intervals / 1024 * 10 /
                        // frequency seconds, so 5120 at 50 Hz gives 1.0 s, and a Vector sub-type
                        // divides by ten again to 0.1 s. If the dates differ from this by more
                        // than half a second, the start is moved back from the stop time by the
                        // calculated span.
                        if (pqIntermediateData.Settings.NominalFrequency > 10 && pqIntermediateData.Properties.NumberOfIntervals > 0 && pqIntermediateData.Properties.ActualStartTime != DateTime.MinValue && pqIntermediateData.Properties.ActualStopTime != DateTime.MinValue)
                        {
                            double fromDates = (pqIntermediateData.Properties.ActualStopTime - pqIntermediateData.Properties.ActualStartTime).TotalSeconds;
                            double calculated = (((double)(pqIntermediateData.Properties.NumberOfIntervals)) / 1024.0 * 10.0) / (double)(pqIntermediateData.Settings.NominalFrequency);
                            if (pqIntermediateData.Properties.SubType == RecordSubType.Vector)
                                calculated /= 10.0;
                            if (Math.Abs(fromDates - calculated) > .5)
                            {
                                pqIntermediateData.Properties.ActualStartTime = pqIntermediateData.Properties.ActualStopTime.AddSeconds(-calculated);
                            }
                        }
                        break;
                    case RecordMainType.IP:
                    case RecordMainType.GeneralRecording:
                        if (pqIntermediateData.Properties.SubType == RecordSubType.Inrush)
                            pqIntermediateData.Properties.NumberOfIntervals = (ulong)REC_SPEC_PP.inRec.ipnumber;
                        else
                            pqIntermediateData.Properties.NumberOfIntervals = (ulong)REC_SPEC_PP.ipRec.ipnumber;
                        break;
                    case RecordMainType.VoltageEventTable:
                        pqIntermediateData.Properties.NumberOfChannels = 0;
                        break;
                }
            }
        }//PQ100RecSpec

        protected class PQ100IpStartEN50160 : NativeData
        {
            /// <summary>
            /// This wrapper supports only the per-record path; whole-data processing throws.
            /// </summary>
            private PQ100Native.IP_START_PQ IP_START_PQ;

            protected override ushort Cookie()
            {
                return 0xBEBA; //BEBA
            }

            protected override Type GetNativeType()
            {
                return typeof(PQ100Native.IP_START_PQ);
            }

            protected override void AcceptRawObject(Object rawObject)
            {
                IP_START_PQ = (PQ100Native.IP_START_PQ)rawObject;
            }

            protected override void ReturnPqData(IntermediateData pqIntermediateData)
            {
                throw new NotSupportedException();
            }

            protected override void ReturnPqRecord(IntermediateData pqIntermediateData, PQDataSingleRecord pqDataSingleRecord)
            {
                // The current sample number indexes the time axis entry and also positions the
                // frequency event flags below.
                pqDataSingleRecord.PQTimeAxis.AddItem(stateData.currentSampleNo, IP_START_PQ.time, IP_START_PQ.ms);

                ushort[] freqVals = IP_START_PQ.GetFreq10sBuffer();
                QuantityInfo qi = new QuantityInfo(QuantityType.Frequency, PhaseType.Phase);

                int freqValsLength = freqVals.Length;
                // Event flags use an absolute index across the recording, so sample 2 with a
                // buffer of 6 values covers offsets 12 to 17.
                int offset = stateData.currentSampleNo * freqVals.Length;
                for (int i = 0; i < freqValsLength; i++)
                {
                    // A set top bit flags a 10 s frequency event at that offset and is then
                    // cleared from the value. 0xFFFF keeps all its bits, and 0x8123 flags the slot
                    // and is scaled as 0x0123.
                    if ((freqVals[i] & 0x8000) == 0x8000)
                    {
                        pqIntermediateData.SetFreq10EventFlags(offset);
                        if (freqVals[i] != 0xFFFF)
                            freqVals[i] &= 0x7FFF;
                    }
                    pqIntermediateData.Frequency10sBuffer.Add(stateData.Scaling.ConvertToActualIpValue(freqVals[i], ScalingData.FromIntermediateData(pqIntermediateData, qi)));
                    offset++;
                }
                // The raw interval flags are decoded by the scaling's flags parser and stored for
                // this sample, and the recording's interval count is passed along with them.
                pqIntermediateData.SetIpFlags(stateData.currentSampleNo, stateData.Scaling.GetIpFlagsParser().GetFlags(IP_START_PQ.flags), (int)pqIntermediateData.Properties.NumberOfIntervals);
            }
        }

        protected class PQ100WfStart : BaseWfStart
        {
            /// <summary>
            /// The struct is stored both here and in the base WF_START, so the base hooks and the
            /// scalar getters below read the same data.
            /// </summary>
            protected PQ100Native.WF_START WF_START_PP;
            
            protected override Type GetNativeType()
            {
                return typeof(PQ100Native.WF_START);
            }

            protected override void AcceptRawObject(Object rawObject)
            {
                WF_START_PP = (PQ100Native.WF_START)rawObject;
                WF_START = WF_START_PP;
            }

            protected override double GetSnapshotFrequency(IntermediateData pqIntermediateData, PQDataSingleRecord pqDataSingleRecord)
            {
                // The value 0xFFFF is returned as NaN rather than being scaled to a frequency.
                if (WF_START.freq == 0xFFFF) return double.NaN;
                return stateData.Scaling.GetFrequency(WF_START.freq);
            }
            protected override void GetWfStartProperties(IntermediateData pqIntermediateData, PQDataSingleRecord pqDataSingleRecord)
            {
                base.GetWfStartProperties(pqIntermediateData, pqDataSingleRecord);

                // Nine groups of scalars are added after the base properties. Each array must hold
                // at least four entries, because AddScalarsToList reads indexes 0 to 3.
                AddScalarsToList(pqIntermediateData.ListOfScalarValues, WF_START_PP.GetURms12Max(), pqIntermediateData, QuantityType.VoltageMaxRmsSincePeakReset);
                AddScalarsToList(pqIntermediateData.ListOfScalarValues, WF_START_PP.GetURms12Min(), pqIntermediateData, QuantityType.VoltageMinRmsSincePeakReset);
                AddScalarsToList(pqIntermediateData.ListOfScalarValues, WF_START_PP.GetURmsPeak(), pqIntermediateData, QuantityType.VoltageMaxPeakRmsSincePeakReset);

                AddScalarsToList(pqIntermediateData.ListOfScalarValues, WF_START_PP.GetIRms12Max(), pqIntermediateData, QuantityType.CurrentMaxRmsSincePeakReset);
                AddScalarsToList(pqIntermediateData.ListOfScalarValues, WF_START_PP.GetIRms12Min(), pqIntermediateData, QuantityType.CurrentMinRmsSincePeakReset);
                AddScalarsToList(pqIntermediateData.ListOfScalarValues, WF_START_PP.GetIRmsPeak(), pqIntermediateData, QuantityType.CurrentMaxPeakRmsSincePeakReset);

                AddScalarsToList(pqIntermediateData.ListOfScalarValues, WF_START_PP.GetFlickerPLT(), pqIntermediateData, QuantityType.FlickerPLT);
                AddScalarsToList(pqIntermediateData.ListOfScalarValues, WF_START_PP.GetFlickerPST(), pqIntermediateData, QuantityType.FlickerPST);
                AddScalarsToList(pqIntermediateData.ListOfScalarValues, WF_START_PP.GetFlickerPST1min(), pqIntermediateData, QuantityType.FlickerPST1min);
            }
            
            protected void AddScalarsToList(List<ScalarValue> list, ushort[] data, IntermediateData pqIntermediateData, QuantityType quantityType)
            {
                if (Log.DebuggingEnabled)
                    Log.DebugWriteLine(this, string.Format("WF PEAK SCALARS: QUANTITY TYPE = {0}, DATA = ({1}, {2}, {3}, {4})", EnumHelper<QuantityType>.ToString(quantityType), data[0], data[1], data[2], data[3]));

                // Index 0 is passed as phase number 0. Under the Line phase type it is skipped, so
                // three scalars are added per quantity instead of four.
                for (int phaseIndex = 0; phaseIndex <= 3; phaseIndex++)
                {
                    if (!(pqIntermediateData.Settings.PhaseType == PhaseType.Line && phaseIndex == 0))
                    {
                        PhaseType actualPhaseType = pqIntermediateData.Settings.PhaseType;
                        // Quantities that cannot be line quantities fall back to Totals under the
                        // Line phase type. The channel lookup and the QuantityInfo then use that
                        // same phase type.
                        if (actualPhaseType == PhaseType.Line && !PQConversion.CanBeLine(quantityType)) actualPhaseType = PhaseType.Totals;

                        QuantityInfo quantityInfo = new QuantityInfo(quantityType, actualPhaseType, phaseIndex);
                        UnitInfo unitInfo = new UnitInfo(quantityType);
                        PQChannelDefinition pqChannelDefinition = pqIntermediateData.GetChannelDefinition(PQConversion.GetQuantityCategory(quantityType), actualPhaseType, phaseIndex);
                        ConversionConstants conversionConstants;
                        // Without a matching channel definition, default conversion constants are
                        // used, so the scalar is still added.
                        if (pqChannelDefinition != null)
                        {
                            conversionConstants = pqChannelDefinition.ConversionConstants;
                        }
                        else
                        {
                            conversionConstants = new ConversionConstants();
                        }

                        // The raw value is scaled as unsigned waveform data and stored as a float.
                        float theFloat = (float)stateData.Scaling.ConvertToActualWfValueUnsigned((ushort)data[phaseIndex], ScalingData.FromIntermediateData(pqIntermediateData, quantityInfo), conversionConstants);
                        list.Add(new ScalarValue(quantityInfo, unitInfo, theFloat));
                    }
                }
            }
        }//PQ100WfStart

        protected class PQ100RecVEvent : BaseRecVEvent
        {
            protected PQ100Native.REC_VEVENT REC_VEVENT_PP;

            protected override Type GetNativeType()
            {
                return typeof(PQ100Native.REC_VEVENT);
            }

            protected override void AcceptRawObject(Object rawObject)
            {
                REC_VEVENT_PP = (PQ100Native.REC_VEVENT)rawObject;
            }

            /// <summary>
            /// Voltage events are produced only per record; the whole-data path does nothing.
            /// </summary>
            protected override void ReturnPqData(IntermediateData pqIntermediateData)
            {
            }

            protected override void ReturnPqRecord(IntermediateData pqIntermediateData, PQDataSingleRecord pqDataSingleRecord)
            {
                GetVEvents(pqIntermediateData, pqDataSingleRecord);
            }

            protected override ushort Cookie()
            {
                return 0xCAFE;
            }

            protected override void GetVEvents(IntermediateData pqIntermediateData, PQDataSingleRecord pqDataSingleRecord)
            {
                // The base REC_VEVENT field is filled here, just before the base reads it, because
                // AcceptRawObject fills only the typed field.
                REC_VEVENT = REC_VEVENT_PP;
                base.GetVEvents(pqIntermediateData, pqDataSingleRecord);
            }

            protected override PQEvent GetSingleEvent(IntermediateData pqIntermediateData)
            {
                PQEvent pqEvent = base.GetSingleEvent(pqIntermediateData);


                // Single events get a phase, a scaled value and a previous-type code, while group
                // entries get only their first-event index and group number.
                if (!pqEvent.IsEventTypeGroup)
                {
                    WiringConfiguration meastypeWiring = WiringConfiguration.Unknown;
                    try
                    {
                        // A meastype the scaling cannot map is logged and noted in
                        // AdvancedProperties. Unknown wiring is then used, and parsing continues.
                        meastypeWiring = stateData.Scaling.GetWiringConfigurationFromMeastype(REC_VEVENT_PP.meastype);
                    }
                    catch (Exception ex)
                    {
                        pqIntermediateData.Properties.AdvancedProperties.Add("PQ100RecEvent.GetSingleEvent", string.Format("meastype was {0:X4} - ", REC_VEVENT_PP.meastype) + ex.Message);
                        Log.WriteException(this, ex);
                        meastypeWiring = WiringConfiguration.Unknown; //This will leave PQ Event PhaseType undetermined because Signal does not have it.
                    }
                    pqEvent.PhaseType = PQConversion.GetPhaseType(meastypeWiring);
                    pqEvent.PhaseNo = GetPhaseNo(REC_VEVENT_PP.type);

                    // Only a voltage ratio is built, from the meastype range and the event's own
                    // vt. The current ratio and clamp data are empty because the value is scaled
                    // as a voltage.
                    PQChannelRatio voltage = new PQChannelRatio((int)pqEvent.PhaseNo, stateData.Scaling.GetVoltageRangeFromMeastype(REC_VEVENT_PP.meastype), REC_VEVENT_PP.vt);
                    PQChannelRatio current = new PQChannelRatio();

                    pqEvent.RecordedValue = stateData.Scaling.ConvertToActualIpValue(REC_VEVENT_PP.val, new ScalingData(new QuantityInfo(QuantityType.Voltage, pqEvent.PhaseType, (int)pqEvent.PhaseNo), voltage, current, new PQClampData(), meastypeWiring));

                    // Bits 8-11 of the type give the previous event code; for example, type 0x8301
                    // gives 3.
                    ushort VeventType = REC_VEVENT_PP.type;
                    Log.DebugWriteLine(this, string.Format("VEVENT_TYPE={0:x4}", REC_VEVENT_PP.type), ", EventType=", EnumHelper<EventType>.ToString(pqEvent.Type));
                    pqEvent.PreviousEventTypeCode = (ulong)((VeventType >> 8) & 15); //Note: "(VeventType>>8)&15" is what we call "1stEventIndicatorFlag" in the stateData.Scaling.ChannelCodeParser
                }
                else //if PqEvent.IsEventTypeGroup
                {
                    // For group entries, the threshold field is read as the index of the group's
                    // first event.
                    pqEvent.FirstEventIndex = REC_VEVENT_PP.threshold;
                    pqEvent.GroupNumber = REC_VEVENT_PP.VEgroup;
                }

                return pqEvent;
            }

            /// <summary>
            /// Bit 7 marks a group entry (PQ's EventGroup flag with the kind of event the group
            /// counts), and its low 7 bits give the group number. Otherwise bit
            /// 12 means THD and bits 13-15 are checked as one field, where only single-bit values
            /// 1, 2 and 4 are known types.
            /// </summary>
            protected override EventType GetEventType(ushort VEVENT_TYPE)
            {
                // For a group entry such as 0x85, the low seven bits give 5, a dip group. Numbers
                // without a case, such as 20, give UnknownGroup.
                if ((VEVENT_TYPE & 128) > 0)
                {
                    int eventGroupNumber = VEVENT_TYPE & 127;
                    switch (eventGroupNumber)
                    {
                        case 0:
                            return EventType.EventGroup;
                        case 1:
                            return EventType.Dip | EventType.EventGroup;
                        case 2:
                            return EventType.Swell | EventType.EventGroup;
                        case 3:
                            return EventType.Dip | EventType.EventGroup;
                        case 4:
                            return EventType.Swell | EventType.EventGroup;
                        case 5:
                            return EventType.Dip | EventType.EventGroup;
                        case 6:
                            return EventType.Swell | EventType.EventGroup;
                        case 7:
                            return EventType.TransientPlus | EventType.EventGroup;
                        case 8:
                            return EventType.TransientPlus | EventType.EventGroup;
                        case 9:
                            return EventType.TransientPlus | EventType.EventGroup;
                        case 10:
                            return EventType.TransientPlus | EventType.EventGroup;
                        case 11:
                            return EventType.TransientPlus | EventType.EventGroup;
                        case 12:
                            return EventType.ShortInterruption | EventType.EventGroup;
                        case 13:
                            return EventType.ShortInterruption | EventType.EventGroup;
                        case 14:
                            return EventType.ShortInterruption | EventType.EventGroup;
                        case 15:
                            return EventType.LongInterruption | EventType.EventGroup;
                        case 16:
                            return EventType.LongInterruption | EventType.EventGroup;
                        case 26:
                            return EventType.TransientPlus | EventType.EventGroup;
                        case 27:
                            return EventType.TransientMinus | EventType.EventGroup;
                        default:
                            return EventType.UnknownGroup;
                    }
                }
                // THD is checked before bits 13-15, so a type that has both is a THD event; PQ has
                // no THD event type, so it is filed with the rapid voltage changes.
                if ((VEVENT_TYPE & 4096) > 0)
                {
                    return EventType.RapidVoltageChange;
                }

                // Bits 13-15 are compared as a single value, so 0x8000 gives Dip, but 0xC000, with
                // two bits set, matches no case and gives None.
                switch (VEVENT_TYPE & 57344)
                {
                    case 8192:
                        return EventType.Interruption;
                    case 16384:
                        return EventType.RapidVoltageChange;
                    case 32768:
                        return EventType.Dip;
                    default:
                        break;
                }
                return EventType.None;
            }
        }//PQ100RecVEvent

        protected class PQ100RecVAlarm : NativeData
        {
            protected PQ100Native.REC_ALARM REC_ALARM;

            protected override ushort Cookie()
            {
                return 0xB0B0; //B0B0
            }

            protected override Type GetNativeType()
            {
                return typeof(PQ100Native.REC_ALARM);
            }

            protected override void AcceptRawObject(Object rawObject)
            {
                REC_ALARM = (PQ100Native.REC_ALARM)rawObject;
            }

            /// <summary>
            /// Alarms are produced only per record; the whole-data path throws.
            /// </summary>
            protected override void ReturnPqData(IntermediateData pqIntermediateData)
            {
                throw new NotSupportedException();
            }

            protected override void ReturnPqRecord(IntermediateData pqIntermediateData, PQDataSingleRecord pqDataSingleRecord)
            {
                PQAlarm pqAlarm = new PQAlarm();
                // Start and end times are built from Unix seconds plus milliseconds.
                pqAlarm.StartTime = UnixTime.ConvertToDateTime(REC_ALARM.start_time, REC_ALARM.start_ms);
                pqAlarm.EndTime = UnixTime.ConvertToDateTime(REC_ALARM.end_time, REC_ALARM.end_ms);
                // delay counts in steps of 10 ms, so 25 becomes 250 ms.
                pqAlarm.TriggerDelayInMs = (double)REC_ALARM.delay * 10; //1 digit precision
                pqAlarm.TypeCode = REC_ALARM.chan_no;
                pqAlarm.Number = REC_ALARM.rec_no;

                // System channel codes carry an alarm type instead of a quantity. User-defined
                // ones return before the alarm is added, so they never reach the record. Other
                // system alarms keep their raw, unscaled val and threshold.
                if (stateData.Scaling.ChannelCodeParser.IsChannelCodeSystem(REC_ALARM.chan_no))
                {
                    pqAlarm.Type = stateData.Scaling.ChannelCodeParser.GetAlarmType(REC_ALARM.chan_no);
                    if (pqAlarm.Type == AlarmType.UserDefined)
                    {
                        return;
                    }
                    else
                    {
                        pqAlarm.RecordedExtremeValue = REC_ALARM.val;
                        pqAlarm.ThresholdValue = REC_ALARM.threshold;
                    }
                }
                else
                {
                    pqAlarm.QuantityInfo = stateData.Scaling.ChannelCodeParser.GetAlarmQuantityInfo(REC_ALARM.chan_no);
                    Unit unit = PQConversion.GetDefaultUnit(pqAlarm.QuantityInfo.QuantityType);

                    #region is single harmonic
                    // Single harmonics are marked RmsMax with volts when they are voltages, and
                    // RmsAvg with the default unit when they are currents.
                    if (PQConversion.IsSingleHarmonic(pqAlarm.QuantityInfo.QuantityType))
                    {
                        if (pqAlarm.QuantityInfo.QuantityCategory == QuantityCategory.Voltage)
                        {
                            pqAlarm.QuantityInfo = pqAlarm.QuantityInfo.SetIntervalType(IntervalType.RmsMax);
                            unit = Unit.Volts;
                        }
                        else
                        {
                            pqAlarm.QuantityInfo = pqAlarm.QuantityInfo.SetIntervalType(IntervalType.RmsAvg);
                        }
                    }
                    #endregion


                    // The ranges, ratios and clamp come from the alarm's own channel code and its
                    // vt, ct and Iclamp fields. The hardware version comes from InstrumentUsed,
                    // which must already be set.
                    PQChannelRatio channelRatioVoltage = new PQChannelRatio(pqAlarm.QuantityInfo.PhaseNumber, stateData.Scaling.ChannelCodeParser.GetVoltageRangeFromChannelCode(REC_ALARM.chan_no), REC_ALARM.vt);
                    PQChannelRatio channelRatioCurrent = new PQChannelRatio(pqAlarm.QuantityInfo.PhaseNumber, stateData.Scaling.ChannelCodeParser.GetCurrentRangeFromChannelCode(REC_ALARM.chan_no), REC_ALARM.ct);
                    PQClampData theClampData = stateData.Scaling.ClampDataCalculator.GetSingleClampData(REC_ALARM.Iclamp, REC_ALARM.ct, (ushort)pqIntermediateData.InstrumentUsed.HardwareVersionSimple, channelRatioCurrent.Range);

                    WiringConfiguration wiringConfiguration = stateData.Scaling.ChannelCodeParser.GetWiringConfigurationFromChannelCode(REC_ALARM.chan_no);

                    pqAlarm.ThresholdValue = stateData.Scaling.ConvertToAlarmRecordedValue(REC_ALARM.threshold, new ScalingData(pqAlarm.QuantityInfo, channelRatioVoltage, channelRatioCurrent, theClampData, wiringConfiguration));
                    pqAlarm.RecordedExtremeValue = stateData.Scaling.ConvertToAlarmRecordedValue(REC_ALARM.val, new ScalingData(pqAlarm.QuantityInfo, channelRatioVoltage, channelRatioCurrent, theClampData, wiringConfiguration));
                    pqAlarm.UnitInfo = new UnitInfo(unit);
                    // When the threshold is above 1000, a prefix is chosen from the threshold
                    // alone. The same ratio is applied to both values so that they stay in one
                    // unit.
                    if (UnitPrefixInfo.CanCalculateUnitPrefix(unit) && pqAlarm.ThresholdValue > 1000)
                    {
                        UnitPrefixInfo upi = new UnitPrefixInfo(pqAlarm.ThresholdValue);
                        if (upi.UnitPrefix != UnitPrefix.None)
                        {
                            pqAlarm.ThresholdValue *= upi.Ratio;
                            pqAlarm.RecordedExtremeValue *= upi.Ratio;
                            pqAlarm.UnitInfo = new UnitInfo(unit, upi.UnitPrefix);
                        }
                    }
                }

                // QuantityInfoSpecified separates parsed quantity alarms from system alarms in the
                // debug log.
                if (pqAlarm.QuantityInfoSpecified)
                {
                    Log.DebugWriteLine(this, string.Format("ChanNo: {0} ({0:X4}) -- parsed as [{1}]", REC_ALARM.chan_no, pqAlarm.QuantityInfo));
                }
                else
                {
                    Log.DebugWriteLine(this, string.Format("ChanNo: {0} ({0:X4}) -- SYSTEM: [{1}]", REC_ALARM.chan_no, pqAlarm.Type));
                }
                pqDataSingleRecord.PQRecord.PQAlarms.Add(pqAlarm);
            }
        }//PQ100RecVAlarm

        protected class PQ100IpStartExt : BaseIpStartExt
        {
            protected PQ100Native.IP_START_EXT IP_START_EXT_PP;
            
            protected override Type GetNativeType()
            {
                return typeof(PQ100Native.IP_START_EXT);
            }

            protected override void AcceptRawObject(Object rawObject)
            {
                // The struct is copied field by field into a PQ92 IP_START_EXT so that the base
                // processing can use that layout. Only addEvent, flags, ms, rmscnt and time carry
                // over.
                IP_START_EXT_PP = (PQ100Native.IP_START_EXT)rawObject;

                IP_START_EXT = new PQ92Native.IP_START_EXT();
                IP_START_EXT.addEvent = IP_START_EXT_PP.addEvent;
                IP_START_EXT.flags = IP_START_EXT_PP.flags;
                IP_START_EXT.ms = IP_START_EXT_PP.ms;
                IP_START_EXT.rmscnt = IP_START_EXT_PP.rmscnt;
                IP_START_EXT.time = IP_START_EXT_PP.time;
            }

            protected override void ReturnPqRecord(IntermediateData pqIntermediateData, PQDataSingleRecord pqDataSingleRecord)
            {
                // Interval flags are decoded from this instrument's struct before the base
                // processes the copied PQ92 struct.
                pqIntermediateData.SetIpFlags(stateData.currentSampleNo, stateData.Scaling.GetIpFlagsParser().GetFlags(IP_START_EXT_PP.flags), (int)pqIntermediateData.Properties.NumberOfIntervals);
                base.ReturnPqRecord(pqIntermediateData, pqDataSingleRecord);
            }
        }

        /// <summary>
        /// Maps the instrument interval flag bits 6-11 to IpFlags. Other bits are ignored. PQ's
        /// IpFlags hold voltage dips and swells only: a low voltage flags a dip and a high voltage
        /// a swell on all phases; the THD and current flags have no IpFlags and add nothing.
        /// </summary>
        internal class PQ100IpFlagsParser : IIpFlagsParser
        {
            public IpFlags GetFlags(uint flags)
            {
                // Each map turns one mask into IpFlags: 0x00C0 gives dips and swells on all three
                // phases, while 0x0100 adds nothing.
                return EnumHelper<IpFlags>.Parse(flags, new IFlagMap<IpFlags>[]
                    {
                        new FMap<IpFlags>(0x0040,IpFlags.DipU1 | IpFlags.DipU2 | IpFlags.DipU3),
                        new FMap<IpFlags>(0x0080,IpFlags.SwellU1 | IpFlags.SwellU2 | IpFlags.SwellU3),
                        new FMap<IpFlags>(0x0100,IpFlags.None),
                        new FMap<IpFlags>(0x0200,IpFlags.None),
                        new FMap<IpFlags>(0x0400,IpFlags.None),
                        new FMap<IpFlags>(0x0800,IpFlags.None)
                    });
            }
        }

		protected class PQ100InstDataExt : NativeData
        {
			protected PQ100Native.INSTDATA_EXT instDataExt;

			protected override ushort Cookie()
            {
	            return 0;
            }

			protected override Type GetNativeType()
            {
				return typeof(PQ100Native.INSTDATA_EXT);
            }

			protected override void AcceptRawObject(Object rawObject)
            {
            	instDataExt = (PQ100Native.INSTDATA_EXT)rawObject;
            }

			/// <summary>
			/// Instrument data is applied to the recording's InstrumentUsed; the per-record path is
			/// not supported.
			/// </summary>
			protected override void ReturnPqData(IntermediateData pqIntermediateData)
            {
				UpdateInstrumentData(pqIntermediateData.InstrumentUsed, instDataExt);
			}

			protected override void ReturnPqRecord(IntermediateData pqIntermediateData, PQDataSingleRecord pqDataSingleRecord)
            {
				throw new NotSupportedException();
			}
			
			/// <summary>
			/// Both ReturnPqData and PQ100RecEntry.GetInstrumentData call this method. The extended
			/// firmware string splits FirmwareVersionSimple into tens and units and appends the
			/// build number, so 23 with build 105 gives 2.3.105.
			/// </summary>
			public virtual void UpdateInstrumentData(PQInstrument inst, PQ100Native.INSTDATA_EXT instDataExt)
			{
				inst.BuildVersionSimple = instDataExt.buildNo;
				inst.BuildVersionExtended = instDataExt.buildNo.ToString();
				inst.FirmwareVersionExtended = string.Format("{0:D}.{1:D}.{2:D}", inst.FirmwareVersionSimple/10, inst.FirmwareVersionSimple%10, inst.BuildVersionSimple);
				inst.FunctionCode = instDataExt.function;
			}
		}
	}//PQ100Structs
}//Elsalix.PowerView.Instrument
