/*
 * Rebuilds a non-snapshot record's events by taking every event group out of the record and
 * regrouping the survivors by start time. An event survives only if it is not a group and not
 * ErrorFlag, and it is either not a system event or system events are enabled in settings.
 */
using System.Collections.Generic;
using Elsalix.PowerView.PQ;
using System.Diagnostics;

namespace Elsalix.PowerView.Instrument
{
	internal class BaseEvents : IPostProcessing
	{
		#region IPostProcessing Members

		public void Process(PQDataSingleRecord pqDataSingleRecord)
		{
			if (pqDataSingleRecord.IsRecordWaveformSnapshot)
				return;

			var ev2rm = new List<PQEvent>();

			// Copying first lets the removal loop change PQEventGroups without enumerating it at
			// the same time.
			foreach (var eventGroup in pqDataSingleRecord.PQRecord.PQEventGroups)
				ev2rm.Add(eventGroup);

			foreach (var evt in ev2rm)
				pqDataSingleRecord.PQRecord.PQEventGroups.Remove(evt);

			if (ev2rm != null && ev2rm.Count > 0)
			{
				List<PQEvent> filteredEvents = new List<PQEvent>();

				foreach (PQEvent evt in ev2rm)
				{
					if (Settings.Current.SaveSystemEvents
						|| evt.IsEventTypeSystem == false)
					{
						if (evt.IsEventTypeGroup == false
							&& evt.Type != EventType.ErrorFlag)
						{
							filteredEvents.Add(evt);
						}
					}
				}

				pqDataSingleRecord.PQRecord.AddEventsAndGroupByStartTime(filteredEvents);
			}
		}

		#endregion
	}
}
