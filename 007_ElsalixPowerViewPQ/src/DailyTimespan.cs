/*
 * Holds a daily window as Start and Stop seconds since midnight, and derives the complementary
 * window, which may wrap past midnight.
 */
using System;

namespace Elsalix.PowerView.PQ
{
	public class DailyTimespan
	{
		public DailyTimespan() { }
		public DailyTimespan(int start, int stop)
		{
			Start = start;
			Stop = stop;
		}

		public DailyTimespan(TimeSpan start, TimeSpan end)
		{
			Start = (int)start.TotalSeconds;
			Stop = (int)end.TotalSeconds;
		}

		public int Start { get; set; }
		public int Stop { get; set; }

		public DailyTimespan GetRemainingTimespan()
		{
			// Example: 28801–75599 gives 75600–28800; a window whose Stop is one second before
			// Start covers the whole day, giving 0–0.
			var newStart = (Stop + 1) % 86400;
			if (newStart == Start)
				return new DailyTimespan { Start = 0, Stop = 0 };

			var newEnd = (Start + 86399) % 86400;
			return new DailyTimespan { Start = newStart, Stop = newEnd };
		}
	}
}
