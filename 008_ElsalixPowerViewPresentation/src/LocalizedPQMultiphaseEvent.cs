/*
 * Extends LocalizedPQEvent for events that span several phases. It replaces the phase text with a
 * comma-separated list of sub-event phases. It replaces the event-type text with either a
 * system-events label or a list of event types, and supplies its own five-column grid description.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Elsalix.PowerView.PQ;
using Elsalix.PowerView.Presentation.Properties;

namespace Elsalix.PowerView.Presentation
{
    public class LocalizedPQMultiphaseEvent : LocalizedPQEvent
    {
        #region fields

        /// <summary>
        /// Separate from any base class cache, so this subclass's column list is built once and
        /// shared by all its instances.
        /// </summary>
        private static DataGridInfo _columnInfoList;

        #endregion

        #region ISupportDataGridInfo Members

        public override DataGridInfo DataGridInfo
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

        /// <summary>
        /// StartTime and EndTime are typed DateTime, so they get the localized long date-time
        /// pattern, which GetTableValue applies ahead of any converter.
        /// </summary>
        private static DataGridInfo GetColumnInfoList()
        {
            return new DataGridInfo(
                new DataColumnInfo("EventType", FieldAlignment.Left, TypeCode.String, ColumnInfoOptions.Sort | ColumnInfoOptions.Filter),
                new DataColumnInfo("StartTime", FieldAlignment.Center, TypeCode.DateTime, ColumnInfoOptions.Sort | ColumnInfoOptions.DefaultForSorting),
                new DataColumnInfo("EndTime", FieldAlignment.Center, TypeCode.DateTime, ColumnInfoOptions.Sort),
                new DataColumnInfo("Duration", FieldAlignment.Center, TypeCode.String, new EventDurationConverter(), ColumnInfoOptions.Sort),
                new DataColumnInfo("Phase", FieldAlignment.Center, TypeCode.String, ColumnInfoOptions.Sort | ColumnInfoOptions.Filter));
        }

        #endregion
        
        #region constructors

        public LocalizedPQMultiphaseEvent(PQEvent ipEvent)
            : base(ipEvent)
        {
            List<System.Tuple<PhaseType,int>> list = ipEvent.GetSubEventPhases().ToList();
            if (list.Count > 0)
            {
                phaseField = GetPhaseText(list);
            }
            else
            {
                phaseField = Localization.NotApplicable;
            }

            // Any bit above the lowest twelve selects the system label; for example, 0x1000 gives
            // the system label and 0x0005 gives the event-type list.
            if (((long) ipEvent.Type & 0xFFFFF000L) > 0)
            {
                //javi se system event
                eventTypeField = Resources.EventTypeSystemEvents;
            }
            else
            {
                //javljeni so eventi!!
                eventTypeField = Localization.GetEventTypeList(ipEvent.Type);
            }
        }

        #endregion


        /// <summary>
        /// Joins one entry per phase with ", " and then drops the trailing separator, so two
        /// entries give "first, second". Undefined phases use the description for
        /// PhaseType.Undefined with number 0.
        /// </summary>
        private string GetPhaseText(IEnumerable<System.Tuple<PhaseType, int>> phaseInfo)
        {
            StringBuilder sb = new StringBuilder();
            foreach (var phaseVoltage in phaseInfo)
            {
                if (phaseVoltage.Item1 == PhaseType.Undefined)
                {
                    sb.Append(Localization.GetPhaseDescription(PhaseType.Undefined, 0));
                }
                else
                {
                    sb.Append(Localization.GetPhase(phaseVoltage.Item1, phaseVoltage.Item2));
                }

                sb.Append(", ");
            }

            if (sb.Length > 2)
            {
                sb.Length -= 2;
            }

            return sb.ToString();
        }
    }
}
