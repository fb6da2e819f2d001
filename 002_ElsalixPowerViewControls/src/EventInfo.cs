/*
 * Immutable event record holding a name, description, signal level, start and stop times and a
 * phase number, all set once in the constructor and exposed through read-only properties.
 */
using System;

namespace Elsalix.PowerView.Controls {
	public class EventInfo : IEventInfo {
		/// <summary>
		/// Shared placeholder with empty strings, zero level and phase, and DateTime.MinValue for
		/// both times; EventMap.MapToActual returns it when a piece is unknown, so callers get this
		/// instead of null.
		/// </summary>
		private static readonly EventInfo _empty 
			= new EventInfo("",
							"",
							0,
							DateTime.MinValue,
							DateTime.MinValue, 
							0);

		private readonly string name;
		private readonly string description;
		private readonly int signalLevel;
		private readonly DateTime start;
		private readonly DateTime stop;
		private readonly int phaseNo;

		public static EventInfo Empty {
			get { return _empty; }
		}

		public EventInfo(String name, String description, int signalLevel, DateTime start, DateTime stop, int phaseNo) {
			this.name = name;
			this.description = description;
			this.start = start;
			this.stop = stop;
			this.phaseNo = phaseNo;
			this.signalLevel = signalLevel;
		}

		public string Name {
			get { return name; }
		}

		public string Description {
			get { return description; }
		}

		public int SignalLevel {
			get { return signalLevel; }
		}

		public DateTime Start {
			get { return start; }
		}

		public DateTime Stop {
			get { return stop; }
		}

		public int PhaseNo {
			get { return phaseNo; }
		}
	}
}
