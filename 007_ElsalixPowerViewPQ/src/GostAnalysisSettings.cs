using System;

namespace Elsalix.PowerView.PQ
{
	/// <summary>
	/// 	<para>
	/// 		This class was initially used as the "root" of settings group classes related to GOST 2017. Currently this group of classes consists
	/// 		only from the base (AnalysisSettings and this) one. This discrepancy is a consequence of changes in GOST2017 
	/// 		calculations criteria.
	/// 	</para>
	/// </summary>
	public class GostAnalysisSettings : AnalysisSettings
	{
		public DailyTimespan MaxCapacityRange { get; set; }
		public DailyTimespan MinCapacityRange { get; set; }

		public GostAnalysisSettings()
		{
			// Peak window runs from 08:00:01 to 20:59:59 in seconds of the day, so 28801 to 75599.
			MaxCapacityRange = new DailyTimespan(new TimeSpan(8, 0, 1), new TimeSpan(20, 59, 59));
			// Off-peak is derived from the peak window, giving 75600 to 28800, a range that wraps
			// past midnight.
			MinCapacityRange = MaxCapacityRange.GetRemainingTimespan();
		}
	}
}
