/*
 * Splits events into non-overlapping pieces for drawing and keeps the mapping in both directions.
 * CreateFrom sweeps each phase's events in start order, cuts an event wherever a later one
 * overlaps it, and fills both dictionaries through AddToDictionary; the public lookups only read
 * them. Both dictionaries key on EventInfoComparer.
 */
using System;
using System.Collections.Generic;
using Elsalix.PowerView.Common;

namespace Elsalix.PowerView.Controls {
	/// <summary>
	/// Maps actual events to chart events 
	///	that can be displayed on the screen
	/// </summary>
	internal class EventMap {
		/// <summary>
		/// Maps IEventInfo chart events to the corresponding
		/// actual event
		/// </summary>
		private readonly Dictionary<IEventInfo, List<IEventInfo>> _map
			= new Dictionary<IEventInfo, List<IEventInfo>>(new EventInfoComparer());

		/// <summary>
		/// Maps each drawn piece back to the event it came from; an event drawn whole maps to
		/// itself.
		/// </summary>
		private readonly Dictionary<IEventInfo, IEventInfo> _reverseMap
			= new Dictionary<IEventInfo, IEventInfo>(new EventInfoComparer());

		/// <summary>
		/// Only phases 0 to 3 are read, so events with any other PhaseNo get no entry. Within a
		/// phase, current is the event being cut, clip is its part not yet covered, and
		/// translations collects its finished pieces. Example: A [0,10] and B [2,5] give A the
		/// pieces [0,2] and [5,10], and B maps to itself.
		/// </summary>
		public static EventMap CreateFrom(List<IEventInfo> eventsList) {
			var result = new EventMap();

			for (int i = 0; i < 4; i++) {
				var phaseEvents = new List<IEventInfo>();
				foreach (var info in eventsList) {
					if (info.PhaseNo == i)
						phaseEvents.Add(info);
				}
				phaseEvents.Sort(
					ExtendedComparer<IEventInfo>.CompareBy(info => info.Start)
												.ThenBy(info => -info.SignalLevel));//sortira po Start time-u a ako se to desava i u istom milisekundu onda ce na vrh da se stavi event sa vecim levelom

				if (phaseEvents.Count == 0)
					continue;

				var current = phaseEvents[0];
				var clip = current;
				var translations = new List<IEventInfo>();
				for (int j = 1; j < phaseEvents.Count; j++) {
					if (phaseEvents[j].Start < current.Stop) {
						var clipStart = clip.Start;
						var clipStop = clip.Stop;
						// A next event that starts inside an earlier nested one is drawn from that one's end.
						var from = phaseEvents[j].Start < clipStart ? clipStart : phaseEvents[j].Start;
						// The part of the current event before the overlapping one becomes a
						// visible piece; this is skipped when the overlap starts before clip.
						if (phaseEvents[j].Start >= clipStart)
							translations.Add(new EventInfoTranslation(current, clipStart, phaseEvents[j].Start));
						// The overlapping event ends inside clip, so the current event carries on
						// after it and clip shrinks to the remaining part.
						if (clipStop > phaseEvents[j].Stop) {
							if (from == phaseEvents[j].Start)
								result.AddToDictionary(phaseEvents[j]);
							else if (phaseEvents[j].Stop > from)
								result.AddToDictionary(phaseEvents[j], new List<IEventInfo> { new EventInfoTranslation(phaseEvents[j], from, phaseEvents[j].Stop) });
							if (phaseEvents[j].Stop >= clipStart)
								clip = new EventInfoTranslation(current, phaseEvents[j].Stop, clipStop);
						}
						else {
							// The overlapping event outlasts clip, so the rest of the current
							// event is covered and the overlapping event becomes current.
							result.AddToDictionary(current, translations);
							current = phaseEvents[j];
							clip = from == current.Start ? current : (IEventInfo)new EventInfoTranslation(current, from, current.Stop);
							translations = new List<IEventInfo>();
						}
					}
					else {
						// No overlap: the uncovered rest of the current event is its last piece.
						translations.Add(clip);
						result.AddToDictionary(current, translations);
						current = phaseEvents[j];
						clip = current;
						translations = new List<IEventInfo>();
					}
				}
				translations.Add(clip);
				result.AddToDictionary(current, translations);
			}
			return result;
		}

		private void AddToDictionary(IEventInfo iEventInfo) {
			if (!_map.ContainsKey(iEventInfo))
				_map.Add(
					iEventInfo,
					new List<IEventInfo>(EnumerableHelper.FromSingleItem(iEventInfo)));

			if (!_reverseMap.ContainsKey(iEventInfo))
				_reverseMap.Add(iEventInfo, iEventInfo);
		}

		/// <summary>
		/// The first list stored for an event is kept; later calls only add reverse entries for
		/// pieces not yet known.
		/// </summary>
		private void AddToDictionary(IEventInfo actualEvent, List<IEventInfo> chartEvents) {
			if (!_map.ContainsKey(actualEvent))
				_map.Add(actualEvent, chartEvents);
			foreach (var info in chartEvents)
				if (!_reverseMap.ContainsKey(info))
					_reverseMap.Add(info, actualEvent);
		}

		/// <summary>
		/// Returns the stored list itself, or a new empty list for an unknown event.
		/// </summary>
		public List<IEventInfo> MapToChart(IEventInfo e) {
			List<IEventInfo> r;
			if (_map.TryGetValue(e, out r))
				return r;
			return new List<IEventInfo>();
		}

		public IEventInfo MapToActual(IEventInfo e) {
			IEventInfo r;
			if (_reverseMap.TryGetValue(e, out r))
				return r;
			return EventInfo.Empty;
		}

		public IEnumerable<IEventInfo> GetChartEvents() {
			foreach (var e in _reverseMap.Keys)
				yield return e;
		}
	}

	public class EventInfoComparer : IEqualityComparer<IEventInfo> {
		public bool Equals(IEventInfo x, IEventInfo y){
			return x.PhaseNo == y.PhaseNo
			       && x.Start == y.Start
			       && x.Stop == y.Stop
			       && x.SignalLevel == y.SignalLevel;
		}

		/// <summary>
		/// Name and Description are left out, as in Equals, so events differing only there share a
		/// key.
		/// </summary>
		public int GetHashCode(IEventInfo obj) {
			return 
				obj.Start.GetHashCode()
				^obj.Stop.GetHashCode()
				^(obj.PhaseNo+3)*11
				^(obj.SignalLevel+5)*7;
		}
	}
}
