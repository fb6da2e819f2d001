/*
 * Event arguments that carry one chart event to handlers; the event is fixed in the constructor
 * and exposed read-only.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;

namespace Elsalix.PowerView.Controls {
	public class ChartEventInfoEventArgs : EventArgs {
		private readonly IEventInfo eventInfo;
		[DebuggerStepThrough]
		public ChartEventInfoEventArgs(IEventInfo eventInfo) {
			this.eventInfo = eventInfo;
		}
		[Description("Indicates the event.")]
		public IEventInfo EventInfo {
			[DebuggerStepThrough]
			get {
				return this.eventInfo;
			}
		}
	}
}
