/*
 * Turns one PQEvent into a read-only grid row: the constructor computes every shown value once,
 * and the getters only return the stored fields. The static DataGridInfo lists those getters as
 * columns, each with its alignment, type and sort or filter options, and StartTime is the default
 * sort column.
 */
using System;
using System.ComponentModel;
using Elsalix.PowerView.Common;
using Elsalix.PowerView.PQ;

namespace Elsalix.PowerView.Presentation
{
    /// <summary>
    /// One voltage event shown as a localized grid row. Text fields are filled in from the PQEvent
    /// when the object is built; ActualEvent keeps the event itself.
    /// </summary>
    public class LocalizedPQEvent : ISupportDataGridInfo
    {
        /// <summary>
        /// The column layout is shared by all instances and built lazily.
        /// </summary>
        private static DataGridInfo _columnInfoList;
        private readonly PQEvent actualEventField;
        /// <summary>
        /// Protected so that a derived constructor, which runs after this class's constructor, can
        /// overwrite the event type text and the phase text, as LocalizedVoltScannerEvent does.
        /// </summary>
        protected string eventTypeField;
        protected string phaseField;
        private string eventActualCodeField;
        private int eventNumberField;
        private DateTime startTimeField;
        private DateTime endTimeField;
        private TimeSpan durationField;
        private string recordedValueField;

        #region DataGridInfo implementation

        public virtual DataGridInfo DataGridInfo
        {
            get
            {
                if (_columnInfoList == null)
                {
                    _columnInfoList = GetColumnInfoList();
                }
                return _columnInfoList;
            }
        }

        private static DataGridInfo GetColumnInfoList()
        {
            // Each column name is the name of a property of this class. Duration uses the same
            // EventDurationConverter as the attribute on that property, and EventRecordedValue is
            // the only column that can be neither sorted nor filtered.
            return new DataGridInfo(
                        new DataColumnInfo("EventNumber", FieldAlignment.Right, TypeCode.Int32, ColumnInfoOptions.Sort),
                        new DataColumnInfo("EventActualCode", FieldAlignment.Left, TypeCode.String, ColumnInfoOptions.Sort | ColumnInfoOptions.Filter),
                        new DataColumnInfo("EventType", FieldAlignment.Left, TypeCode.String, ColumnInfoOptions.Sort | ColumnInfoOptions.Filter),
                        new DataColumnInfo("StartTime", FieldAlignment.Center, TypeCode.DateTime, ColumnInfoOptions.Sort | ColumnInfoOptions.DefaultForSorting),
                        new DataColumnInfo("EndTime", FieldAlignment.Center, TypeCode.DateTime, ColumnInfoOptions.Sort),
                        new DataColumnInfo("Duration", FieldAlignment.Center, TypeCode.String, new EventDurationConverter(), ColumnInfoOptions.Sort),
                        new DataColumnInfo("EventRecordedValue", FieldAlignment.Right, TypeCode.String, ColumnInfoOptions.None),
                        new DataColumnInfo("Phase", FieldAlignment.Center, TypeCode.String, ColumnInfoOptions.Sort | ColumnInfoOptions.Filter));
        }
        #endregion

        #region properties

        public PQEvent ActualEvent { get { return actualEventField; } }
        public int EventNumber { get { return eventNumberField; } }
        public string EventActualCode { get { return eventActualCodeField; } }
        public string EventType { get { return eventTypeField; } }
        public DateTime StartTime { get { return startTimeField; } }
        public DateTime EndTime { get { return endTimeField; } }
        [TypeConverter(typeof(EventDurationConverter))]
        public TimeSpan Duration { get { return durationField; } }
        public string EventRecordedValue { get { return recordedValueField; } }
        public string Phase { get { return phaseField; } }
        #endregion

        #region constructors

        public LocalizedPQEvent(PQEvent pqEvent)
        {
            actualEventField = pqEvent;
            eventTypeField = Localization.GetEventType(pqEvent.Type);
            // Shows the type code as hexadecimal padded to four digits, so 26 becomes "0x001a".
            eventActualCodeField = String.Format("0x{0:x4}", pqEvent.TypeCode);
            // The cast to int matches the Int32 type given for the EventNumber column.
            eventNumberField = (int)pqEvent.Number;
            startTimeField = pqEvent.StartTime;
            endTimeField = pqEvent.EndTime;
            // Only phase events get a phase and a recorded value. Every other event shows
            // Localization.NotApplicable in both columns.
            phaseField = pqEvent.IsEventTypePhase ? Localization.GetPhase(pqEvent.PhaseType, pqEvent.PhaseNo) : Localization.NotApplicable;
            recordedValueField = pqEvent.IsEventTypePhase
                                     ? Localization.GetValueWithUnit(pqEvent.RecordedValue, new UnitInfo(pqEvent.Unit, pqEvent.UnitPrefix))
                                     : Localization.NotApplicable;
            // An open end at MaxValue or at the Unix minimum gives TimeSpan.MaxValue as a marker.
            if (pqEvent.EndTime < DateTime.MaxValue && pqEvent.EndTime != UnixTime.MinUnixDateTime && pqEvent.EndTime >= pqEvent.StartTime)
            {
                // For example, a start of 10:00:00 and an end of 10:00:02.5 give a duration of 2.5
                // seconds.
                durationField = pqEvent.EndTime.Subtract(pqEvent.StartTime);
            }
            else
            {
                // An end earlier than the start also falls here, so no negative duration is ever
                // stored.
                durationField = TimeSpan.MaxValue;
            }
        }

        /// <summary>
        /// Needed for the new() constraint, so a layout can be taken from an empty list.
        /// </summary>
        public LocalizedPQEvent()
        { }

        #endregion
    }
}
