/*
 * Turns a PQAlarm into display-ready strings for a grid or export row. The constructor computes
 * every value once, and the read-only properties expose them. The static DataGridInfo names these
 * properties as columns, so each column key must match a property name. System alarms show the
 * empty table entry for quantity, unit and phase, and leave the threshold text null. The
 * parameterless constructor lets new T() in DataGridInfoHierarchicalTable obtain the column list
 * when the row list is empty.
 */
using System;
using System.ComponentModel;
using Elsalix.PowerView.Common;
using Elsalix.PowerView.PQ;

namespace Elsalix.PowerView.Presentation
{
    public class LocalizedPQAlarm : ISupportDataGridInfo
    {
        /// <summary>
        /// Static, so the column list is built on the first DataGridInfo access and shared by all
        /// instances.
        /// </summary>
        private static DataGridInfo _columnInfoList;
        private string eventTypeField;
        private string eventTypeCodeField;
        private int eventNumberField;
        private string quantityTypeField;
        private DateTime startTimeField;
        private DateTime endTimeField;
        private TimeSpan durationField;
        private string phaseField;
        private string recordedValueField;
        private string triggeredDelayField;
        private string thresholdValueField;
        private string unitField;

        #region DataGridInfo implementation

        public DataGridInfo DataGridInfo
        {
            get
            {
                if(_columnInfoList == null)
                {
                    _columnInfoList = GetColumnInfoList();
                }
                return _columnInfoList;
            }
        }

        /// <summary>
        /// StartTime, EndTime and Duration are declared as String with a converter, so their
        /// default format is null and GetTableValue formats them through the converter. StartTime
        /// is the default sort column.
        /// </summary>
        private static DataGridInfo GetColumnInfoList()
        {
            return new DataGridInfo(
                        new DataColumnInfo("AlarmType", FieldAlignment.Left, TypeCode.String, ColumnInfoOptions.Sort | ColumnInfoOptions.Filter),
                        new DataColumnInfo("AlarmQuantityType", FieldAlignment.Left, TypeCode.String, ColumnInfoOptions.Sort | ColumnInfoOptions.Filter),
                        new DataColumnInfo("StartTime", FieldAlignment.Center, TypeCode.String, new DateConverter(), ColumnInfoOptions.Sort | ColumnInfoOptions.DefaultForSorting),
                        new DataColumnInfo("EndTime", FieldAlignment.Center, TypeCode.String, new DateConverter(), ColumnInfoOptions.Sort),
                        new DataColumnInfo("Duration", FieldAlignment.Center, TypeCode.String, new EventDurationConverter(), ColumnInfoOptions.Sort),
                        new DataColumnInfo("AlarmThresholdValue", FieldAlignment.Right, TypeCode.String, ColumnInfoOptions.None),
                        new DataColumnInfo("AlarmTriggerDelay", FieldAlignment.Right, TypeCode.String, ColumnInfoOptions.None),
                        new DataColumnInfo("AlarmRecordedValue", FieldAlignment.Right, "#,##0.00", TypeCode.Double, ColumnInfoOptions.None),
                        new DataColumnInfo("Unit", FieldAlignment.Left, TypeCode.String, ColumnInfoOptions.Sort),
                        new DataColumnInfo("Phase", FieldAlignment.Center, TypeCode.String, ColumnInfoOptions.Sort | ColumnInfoOptions.Filter));
        }
        #endregion

        #region properties

        public string AlarmType { get { return eventTypeField; } }
        /// <summary>
        /// AlarmTypeCode and AlarmNumber are not among the grid columns, so the export table does
        /// not show them.
        /// </summary>
        public string AlarmTypeCode { get { return eventTypeCodeField; } }
        public string AlarmQuantityType { get { return quantityTypeField; } }
        public int AlarmNumber { get { return eventNumberField; } }
        [TypeConverter(typeof(DateConverter))]
        public DateTime StartTime { get { return startTimeField; } }
        [TypeConverter(typeof(DateConverter))]
        public DateTime EndTime { get { return endTimeField; } }
        [TypeConverter(typeof(EventDurationConverter))]
        public TimeSpan Duration { get { return durationField; } }
        public string Phase { get { return phaseField; } }
        public string AlarmRecordedValue { get { return recordedValueField; } }
        public string AlarmThresholdValue { get { return thresholdValueField; } }
        public string AlarmTriggerDelay { get { return triggeredDelayField; } }
        public string Unit { get { return unitField; } }
        #endregion

        #region constructors

        public LocalizedPQAlarm ( PQAlarm alarm )
        {
            if ( alarm.IsSystemAlarm )
            {
                quantityTypeField = Localization.EmptyRmsTableEntry;
                unitField = Localization.EmptyRmsTableEntry;
                phaseField = Localization.EmptyRmsTableEntry;
                eventTypeField = Localization.GetAlarmType(alarm.Type);
            }
            else
            {
                // Concatenates the symbol, then the harmonic number for single-harmonic
                // quantities, then the qualifier and sign. The quantity type follows in
                // parentheses, with a trailing space.
                quantityTypeField = Localization.GetSymbolOnly(alarm.QuantityInfo.QuantityType) +
                                    (PQConversion.IsSingleHarmonic(alarm.QuantityInfo.QuantityType)
                                         ? Localization.GetHarmonicNumber(alarm.QuantityInfo.HarmonicNumber)
                                         : string.Empty) +
                                    Localization.GetQualifier(alarm) + Localization.GetQuantitySign(alarm) +
                                    " (" +
                                    Localization.GetQuantityType(alarm) + ") ";

                phaseField = Localization.GetPhase(alarm);
                unitField = Localization.GetUnit(alarm.UnitInfo);
                // Non-system alarms always show the generic Alarm type, not alarm.Type.
                eventTypeField = Localization.GetAlarmType(Elsalix.PowerView.PQ.AlarmType.Alarm);
                // Prefix "> " when the recorded extreme exceeds the threshold, otherwise "< ",
                // including when the two are equal. The unit is appended after a space.
                thresholdValueField = (alarm.RecordedExtremeValue > alarm.ThresholdValue ? "> " : "< ") +
                    Localization.GetRmsTableEntry(alarm.QuantityInfo, alarm.UnitInfo, alarm.ThresholdValue, alarm.QuantityInfo.PhaseNumber) + " " + Localization.GetUnit(alarm.UnitInfo);
            }

            recordedValueField = Localization.GetRmsTableEntry(alarm.QuantityInfo, alarm.UnitInfo, alarm.RecordedExtremeValue, alarm.QuantityInfo.PhaseNumber);
            // Hex type code padded to four lower-case digits; for example, TypeCode 26 gives
            // "0x001a".
            eventTypeCodeField = String.Format("0x{0:x4}", alarm.TypeCode);
            eventNumberField = (int) alarm.Number;
            endTimeField = alarm.EndTime;
            startTimeField = alarm.StartTime;

            // Delays above 1000 ms are shown in seconds, so 2500 ms gives 2.5 s. Positive delays
            // up to 1000 ms stay in milliseconds, and both get the "> " prefix. Zero or negative
            // delays show NotAvailable.
            double triggerDelayInMs = alarm.TriggerDelayInMs;
            triggeredDelayField = triggerDelayInMs > 0 ? ("> " + (triggerDelayInMs > 1000
                                                                  ? Localization.GetValueWithUnit(
                                                                      triggerDelayInMs/1000, Elsalix.PowerView.PQ.Unit.Seconds)
                                                                  : Localization.GetValueWithUnit(triggerDelayInMs, new UnitInfo(Elsalix.PowerView.PQ.Unit.Seconds, UnitPrefix.Milli))))
                                                 : Localization.NotAvailable;
            // Duration is computed only for non-system alarms whose end time is neither
            // DateTime.MaxValue nor the Unix minimum date. Otherwise TimeSpan.MaxValue is stored
            // and passed to EventDurationConverter like any other duration.
            if ( alarm.EndTime < DateTime.MaxValue && alarm.EndTime != UnixTime.MinUnixDateTime && !alarm.IsSystemAlarm)
            {
                durationField = alarm.EndTime.Subtract(alarm.StartTime);
            }
            else
            {
                durationField = TimeSpan.MaxValue;
            }
        }

        public LocalizedPQAlarm()
        { }

        #endregion
    }
}
