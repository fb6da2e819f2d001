/*
 * Presents an event under a different start and stop time, while name, description, signal level
 * and phase are read through from the wrapped event. EventMap uses it for the visible pieces of an
 * event that others overlap.
 */
using System;

namespace Elsalix.PowerView.Controls {
	public class EventInfoTranslation : IEventInfo {
		private readonly IEventInfo _info;
		private readonly DateTime _start;
		private readonly DateTime _stop;

		public EventInfoTranslation (IEventInfo eventInfo, DateTime start, DateTime stop) {
			_info = eventInfo;
			_start = start;
			_stop = stop;
		}

		public string Name {
			get { return _info.Name; }
		}

		public string Description {
			get { return _info.Description; }
		}

		public int SignalLevel {
			get { return _info.SignalLevel; }
		}

		public DateTime Start {
			get { return _start; }
		}

		public DateTime Stop {
			get { return _stop; }
		}

		public int PhaseNo {
			get { return _info.PhaseNo; }
		}
	}
}
