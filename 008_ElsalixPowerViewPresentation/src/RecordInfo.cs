/*
 * Turns one downloaded power-quality record into named groups of label and value text rows for
 * display. The static From reads the record properties, the instrument and the settings actually
 * used, and appends groups in a fixed order: record properties, measurement settings, optional
 * inrush, optional waveform trigger, optional event settings, instrument, and download data.
 * Labels come from Localization by prefixing each id with "InfoGroup" or "InfoItem", and values
 * are formatted by Localization helpers. The resulting RecordInfo keeps groups in insertion order
 * and passes Name and CustomDescription edits straight through to the properties object it was
 * built from.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Elsalix.PowerView.PQ;

namespace Elsalix.PowerView.Presentation
{
    public class RecordInfo : IRecordInfo
    {
        private readonly PQRecordProperties _props;
        private readonly List<InfoGroup> _propertyList = new List<InfoGroup>();
        private readonly string _details;

        /// <summary>
        /// Yields the groups one at a time in the order Add was called, so callers get an
        /// enumeration rather than the list itself and cannot add or remove groups through it.
        /// </summary>
        public IEnumerable<IInfoGroup> InfoGroups { get { foreach (var item in _propertyList) yield return item; } }
        public string Name { get { return _props.Name; } set { _props.Name = value; } }
        public string Details { get { return _details; } }
        public string CustomDescription { get { return _props.Description; } set { _props.Description = value; } }
        
        /// <summary>
        /// Details is computed once here; later changes to Name or CustomDescription through this
        /// object do not recompute it.
        /// </summary>
        public RecordInfo(PQRecordProperties props)
        {
            _props = props;
            _details = Localization.GetRecordDetails(props);
        }

        public void Add(InfoGroup group)
        {
            _propertyList.Add(group);
        }

        /// <summary>
        /// The localization key is the id prefixed with "InfoItem", e.g. "RecPropStartTime" looks
        /// up "InfoItemRecPropStartTime". Calls in this class with only two arguments bind to the
        /// private two-parameter overload, because C# prefers a candidate that needs no default
        /// arguments.
        /// </summary>
        public static InfoItem CreateItem(String localizedId, String actualContents, bool isClampDesc = false)
        {
            return new InfoItem(Localization.GetString("InfoItem" + localizedId), actualContents, isClampDesc);
        }

        /// <summary>
        /// The order of the Add calls below is the order in which groups and rows are shown.
        /// </summary>
        public static RecordInfo From(PQDataSingleRecord rec)
        {
            PQInstrument instrument = rec.PQRecordProperties.ActualInstrumentUsed;
            PQRecordSetting settings = rec.PQRecordProperties.ActualSettingsUsed;
            PQRecordProperties props = rec.PQRecordProperties;

            RecordInfo recordInfo = new RecordInfo(props);

            InfoGroup recordPropGroup = CreateGroup("RecProp");
            recordPropGroup.Add(CreateItem("RecPropStartTime", Localization.GetLongDateTimeWithMs(props.ActualStartTime)));
            recordPropGroup.Add(CreateItem("RecPropStopTime", Localization.GetLongDateTimeWithMs(props.ActualStopTime)));
            // Snapshot, transient and fast waveform records show a snapshot length; other records
            // show a logging duration only when they have intervals, and otherwise get no length
            // row.
            if (rec.IsRecordWaveformSnapshot || rec.IsRecordTransient || rec.IsRecordFastWaveform)
            {
                recordPropGroup.Add(CreateItem("RecPropSnapshotLen", Localization.GetDurationSnapshot(rec.PQTimeAxis.SnapshotLengthMs, rec.PQTimeAxis.NumberOfSamples)));
            }
            else if (props.NumberOfIntervals > 0)
            {
                // Duration is interval count times interval length in seconds, e.g. 144 intervals
                // of 600 s give 86,400 s, passed along with the count and one interval length for
                // formatting.
                recordPropGroup.Add(CreateItem("RecPropDuration", Localization.GetDurationLogging(TimeSpan.FromSeconds(props.NumberOfIntervals * props.ActualSettingsUsed.IntervalDuration), props.NumberOfIntervals, TimeSpan.FromSeconds(props.ActualSettingsUsed.IntervalDuration))));
            }
            recordPropGroup.Add(CreateItem("RecPropStopCause", Localization.GetRecordStopCause(props.StopCause)));
            recordInfo.Add(recordPropGroup);

            InfoGroup measSettingsGroup = CreateGroup("MeasSettings");
            // VisionVS instruments show nominal voltage, frequency and a memory type whose label
            // key is "VSMemory" followed by the stored advanced property value.
            if (instrument.Family == Family.VisionVS)
            {
                measSettingsGroup.Add(CreateItem("MeasSettingsUrange", Localization.GetValueWithUnit(settings.NominalVoltage, Unit.Volts)));
                measSettingsGroup.Add(CreateItem("MeasSettingsFrequency", Localization.GetValueWithUnit(settings.NominalFrequency, Unit.Hertz)));
                measSettingsGroup.Add(CreateItem("MeasSettingsVSRecordType", Localization.GetString("VSMemory" + props.AdvancedProperties["VSMemory"])));
            }
            else
            {
				var voltageRatio = (PQChannelRatio)null;
				// A single voltage ratio entry is used as is; with more than one, the entry at
				// index 1 is used.
				if (settings.VoltageRatios.Count == 1)
				{
					voltageRatio = settings.VoltageRatios[0];
				}
				else
				{
					voltageRatio = settings.VoltageRatios[1];
				}

                string nominalVoltageText;
                // When FirmwareVersionSimple equals 120 the range is shown as a plain value with
                // volts and a line-to-line label for delta wirings, line-to-neutral otherwise.
                if (instrument.FirmwareVersionSimple == 120)
                {
                    bool isDelta = settings.PhaseWiring == PhaseWiring.Single_Delta || settings.PhaseWiring == PhaseWiring.Three_Delta;

					string voltageType = isDelta ? Localization.GetString("VoltagePhaseLL") : Localization.GetString("VoltagePhaseLN");
                    nominalVoltageText = String.Format("{0} {1} {2}", voltageRatio.Range, Localization.GetUnit(Unit.Volts), voltageType);
                }
                else
                {
                    // The ratio is a prefix only when it differs from 1, e.g. ratio 2 gives "2 x "
                    // before the range text, while ratio 1 gives the range text alone.
                    nominalVoltageText = (voltageRatio.Ratio != 1.0 ? (voltageRatio.Ratio + " x ") : "") + Localization.GetVoltageRangeFromNominal(voltageRatio.Range);
                }
				measSettingsGroup.Add(CreateItem("MeasSettingsUrange", nominalVoltageText));
            }

            PQClampData phaseClampData = null;
            var phaseNumber = 1;
            // Tries phases 1, 2 and 3 in order and keeps the first clamp data found; with nothing
            // on phase 1 and data on phase 2 the loop stops there and phase 3 is never queried.
            // The clamp found is reused for the inrush current level below.
            while (phaseClampData == null && phaseNumber < 4)
            {
                phaseClampData = settings.GetClampDataByPhaseNumber(phaseNumber++);
            }
            if (phaseClampData != null)
            {
				var clampDesc = Localization.GetClampData(phaseClampData);
                measSettingsGroup.Add(CreateItem("MeasSettingsI123Clamp", clampDesc));
            }

            // Phase number 0 gives the neutral clamp, shown as its own row and reused for the
            // neutral inrush level.
            var nClampData = settings.GetClampDataByPhaseNumber(0);
            if (nClampData != null)
            {
				var clampDesc = Localization.GetClampData(nClampData);
                measSettingsGroup.Add(CreateItem("MeasSettingsInClamp", clampDesc));
            }

            if (settings.FrequencySyncQuantity.QuantityType != QuantityType.None)
            {
                measSettingsGroup.Add(CreateItem("MeasSettingsFrequencySync", Localization.GetSymbolPhase(settings.FrequencySyncQuantity)));
            }
            measSettingsGroup.Add(CreateItem("MeasSettingsConnection", Localization.GetPhaseWiring(settings.PhaseWiring)));
            recordInfo.Add(measSettingsGroup);

            if (rec.PQRecordProperties.SubType == RecordSubType.Inrush0510)
            {
                // Each flag is true when at least one trigger source matches: a Ur12345 quantity
                // marks a voltage trigger, a phase number above 0 a phase current, and phase
                // number 0 a neutral current.
                bool isVoltageTrigger = settings.InrushTriggerSources.Find(q => q.QuantityType == QuantityType.Ur12345) != null;
                bool isCurrentPhaseTrigger = settings.InrushTriggerSources.Find(q => q.PhaseNumber > 0) != null;
                bool isCurrentNeutralTrigger = settings.InrushTriggerSources.Find(q => q.PhaseNumber == 0) != null;

                InfoGroup inrushGroup = CreateGroup("Inrush");
                inrushGroup.Add(CreateItem("InrushInterval", Localization.GetValueWithUnitScaled(settings.IntervalDuration, Unit.Seconds)));
                // A voltage trigger takes precedence, so current level rows are left out even when
                // current sources are also listed.
                if (isVoltageTrigger)
                {
					inrushGroup.Add(CreateItem("InrushTriggerLevel", Localization.GetTriggerLevel(settings.InrushTriggerLevel, QuantityType.Ur12345)));
                    // Voltage trigger level is the percentage of ratio times range from the
                    // same ratio entry as the voltage range above: the only one, else index 1.
                    var triggerRatio = settings.VoltageRatios[settings.VoltageRatios.Count == 1 ? 0 : 1];
                    inrushGroup.Add(CreateInrushLevelInfo("InrushTriggerLevelU", triggerRatio.Ratio * triggerRatio.Range, settings.InrushTriggerLevel, Unit.Volts));
                }
                else
                {
					inrushGroup.Add(CreateItem("InrushTriggerLevel", Localization.GetTriggerLevel(settings.InrushTriggerLevel, QuantityType.I123)));

                    if (isCurrentPhaseTrigger && phaseClampData != null)
                    {
                        // Uses the clamp found by the phase search; without phase clamp data there
                        // is no nominal current and no level row, as there is no clamp row above.
                        inrushGroup.Add(CreateInrushLevelInfo("InrushTriggerLevelI123", phaseClampData.NominalCurrent, settings.InrushTriggerLevel, Unit.Amps));
                    }

                    if (isCurrentNeutralTrigger && nClampData != null)
                    {
                        // Likewise shown only with neutral clamp data.
                        inrushGroup.Add(CreateInrushLevelInfo("InrushTriggerLevelIN", nClampData.NominalCurrent, settings.InrushTriggerLevel, Unit.Amps));
                    }
                }
                // Direction, configured sources and detected sources are added whichever trigger
                // kind was chosen.
                inrushGroup.Add(CreateItem("InrushTriggerDirection", Localization.GetTriggerDirection(settings.InrushTriggerDirection)));
                inrushGroup.Add(CreateItem("InrushTriggerSource", Localization.GetCommaSeparatedQuantities(settings.InrushTriggerSources)));
                inrushGroup.Add(CreateItem("InrushTriggerDetected", Localization.GetCommaSeparatedQuantities(settings.InrushTriggerDetected)));

                recordInfo.Add(inrushGroup);
            }

            if (rec.PQRecordProperties.MainType == RecordMainType.WaveformSnapshot)
            {
                // Only waveform snapshots of the transient or triggered subtype get a trigger
                // group, titled after the subtype.
                if (rec.PQRecordProperties.SubType == RecordSubType.Transient || rec.PQRecordProperties.SubType == RecordSubType.Triggered)
                {
                    var wfGroupTitle = (rec.PQRecordProperties.SubType == RecordSubType.Triggered) ? "Triggered" : "Transient";
                    InfoGroup wfTriggers = CreateGroup(wfGroupTitle);

                    PQCustomProperties advancedProperties = rec.PQRecordProperties.AdvancedProperties;
                    // Without a trigger quantity the threshold, condition and value rows read as
                    // not available and no unit is looked up.
                    var triggerQuantityIsAvailable = advancedProperties.TriggerQuantity.QuantityType != QuantityType.None;
                    var triggerConditionUnit = triggerQuantityIsAvailable ? PQConversion.GetDefaultUnit(advancedProperties.TriggerQuantity.QuantityType) : Unit.None;

                    wfTriggers.Add(CreateItem("WfTriggerSource", advancedProperties.TriggerSource != TriggerSource.None ? Localization.GetTriggerSource(advancedProperties.TriggerSource) : Localization.NotAvailable));
                    if (advancedProperties.TriggerSource == TriggerSource.ThresholdExceeded)
                    {
                        wfTriggers.Add(CreateItem("WfTriggerThreshold", triggerQuantityIsAvailable ? Localization.GetValueWithUnit(advancedProperties.TriggerThresholdValue, triggerConditionUnit) : Localization.NotAvailable));
                    }
                    wfTriggers.Add(CreateItem("WfTriggerCondition", triggerQuantityIsAvailable ? Localization.GetSymbolPhase(advancedProperties.TriggerQuantity, DisplayFormatting.PlainText) : Localization.NotAvailable));
                    
                    // The label is built here with the trigger source appended for threshold
                    // triggers, so the item is made with new InfoItem, since CreateItem would add
                    // the "InfoItem" prefix to this already localized text.
                    var triggerValueName = Localization.GetString("InfoItemWfTriggerValue");
                    if (advancedProperties.TriggerSource == TriggerSource.ThresholdExceeded)
                        triggerValueName = triggerValueName + " (" + Localization.GetTriggerSource(TriggerSource.ThresholdExceeded) + ")";

                    wfTriggers.Add(new InfoItem(triggerValueName, triggerQuantityIsAvailable ? Localization.GetValueWithUnit(advancedProperties.TriggerValue, triggerConditionUnit) : Localization.NotAvailable));
                    recordInfo.Add(wfTriggers);
                }
            }

            // The event group appears only when at least one of the swell, dip or interruption
            // percentages is above zero.
            if (settings.SwellPercentage > 0 || settings.DipPercentage > 0 || settings.InterruptPercentage > 0)
            {
                InfoGroup eventSettings = CreateGroup("EventSettings");
                eventSettings.Add(CreateItem("EventSettingsNominalVoltage", Localization.GetValueWithUnit(settings.NominalVoltage, Unit.Volts)));

                if (instrument.Family == Family.VisionVS)
                {
                    // VisionVS thresholds are stored as text in the advanced properties and parsed
                    // by GetAdvancedProperties.
                    eventSettings.Add(CreateItem("EventSettingsDipLNThreshold", GetAdvancedProperties(props, "VSDipLN", Unit.Volts)));
                    eventSettings.Add(CreateItem("EventSettingsSwellLNThreshold", GetAdvancedProperties(props, "VSSwellLN", Unit.Volts)));
                    eventSettings.Add(CreateItem("EventSettingsTransLNThreshold", GetAdvancedProperties(props, "VSTransLN", Unit.Volts)));
                    eventSettings.Add(CreateItem("EventSettingsSwellNGThreshold", GetAdvancedProperties(props, "VSSwellNG", Unit.Volts)));
                    eventSettings.Add(CreateItem("EventSettingsTransNGThreshold", GetAdvancedProperties(props, "VSTransNG", Unit.Volts)));
                    eventSettings.Add(CreateItem("EventSettingsHighFreqThreshold", GetAdvancedProperties(props, "VSHFreq", Unit.Hertz)));
                    eventSettings.Add(CreateItem("EventSettingsLowFreqThreshold", GetAdvancedProperties(props, "VSLFreq", Unit.Hertz)));
                }
                else
                {
                    // Dip shows 100 minus its percentage, swell 100 plus its percentage,
                    // interruption its percentage directly; e.g. dip 10 and swell 10 on 230 V give
                    // 90 % (207 V) and 110 % (253 V).
                    eventSettings.Add(CreateItem("EventSettingsDipThreshold", FormatThreshold(100 - settings.DipPercentage, settings.NominalVoltage, Unit.Volts)));
                    eventSettings.Add(CreateItem("EventSettingsSwellThreshold", FormatThreshold(100 + settings.SwellPercentage, settings.NominalVoltage, Unit.Volts)));
                    eventSettings.Add(CreateItem("EventSettingsInterruptionThreshold", FormatThreshold(settings.InterruptPercentage, settings.NominalVoltage, Unit.Volts)));
                }

                recordInfo.Add(eventSettings);
            }

            InfoGroup instrumentGroup = CreateGroup("Instrument");
            instrumentGroup.Add(CreateItem("InstrumentModel", instrument.Name));

            // VisionVS instruments show only the model name.
            if (instrument.Family != Family.VisionVS)
            {
                instrumentGroup.Add(CreateItem("InstrumentVersion", Localization.GetInstrumentHwFw(instrument)));
                instrumentGroup.Add(CreateItem("InstrumentSerial", instrument.SerialNumber));
                instrumentGroup.Add(CreateItem("InstrumentUserData", instrument.UserData));
            }
            recordInfo.Add(instrumentGroup);

            InfoGroup miscGroup = CreateGroup("Misc");
            miscGroup.Add(CreateItem("MiscDownloadTime", Localization.GetLongDateTimeWithMs(props.DateDownloaded)));
            miscGroup.Add(CreateItem("MiscDownloadUser", props.DownloadedBy));
            miscGroup.Add(CreateItem("MiscDownloadVersion", props.DownloadedWith));
            miscGroup.Add(CreateItem("MiscWindowsVersion", props.DownloadedUsingWindowsVersion));
            recordInfo.Add(miscGroup);

            return recordInfo;
        }

		/// <summary>
		/// Parsing uses the invariant culture so a dot decimal separator reads the same under any
		/// system locale; if parsing fails, null text included, TryParse leaves 0 and 0 is shown
		/// with the unit.
		/// </summary>
		private static string GetAdvancedProperties(PQRecordProperties pqProps, string valueKey, Unit unit)
		{
			var tmp = pqProps.AdvancedProperties[valueKey];
			double value = 0;
			double.TryParse(tmp, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
			return Localization.GetValueWithUnit(value, unit);
		}

        /// <summary>
        /// Shows the percentage, the nominal and their product over 100, e.g. 10 % and 1000 A read
        /// as 10 % x 1000 A = 100 A, with scaled unit formatting.
        /// </summary>
        private static InfoItem CreateInrushLevelInfo(String itemName, double nominal, double percentage, Unit unit)
        {
            return CreateItem(itemName, String.Format("{0} x {1} = {2}", Localization.GetValueWithUnit(percentage, Unit.Percent), Localization.GetValueWithUnitScaled(nominal, unit), Localization.GetValueWithUnitScaled((percentage * nominal / 100), unit)));
        }

        /// <summary>
        /// Group titles are looked up under the id prefixed with "InfoGroup".
        /// </summary>
        private static InfoGroup CreateGroup(String localizedId)
        {
            return new InfoGroup(Localization.GetString("InfoGroup" + localizedId));
        }

        /// <summary>
        /// Two-argument form used by From; the item is always marked as not a clamp description.
        /// </summary>
        private static InfoItem CreateItem(String localizedId, String actualContents)
        {
            return new InfoItem(Localization.GetString("InfoItem" + localizedId), actualContents, false);
        }

        /// <summary>
        /// Converts a percentage of nominal to an absolute value and shows both, e.g. 90 and 230 V
        /// give 90 % followed by 207 V in parentheses.
        /// </summary>
        private static String FormatThreshold(Double percent, Double nominal, Unit unit)
        {
            nominal = percent * nominal / 100;
            return Localization.GetValueWithUnit(percent, Unit.Percent) + " (" + Localization.GetValueWithUnit(nominal, unit) + ")";
        }
    }
}
