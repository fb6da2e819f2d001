/*
 * Wraps a TimeMeasurement as axis data. Each read of DataToDisplay checks ShouldDisplayFractions:
 * when it is true the read returns the intervals in milliseconds, otherwise the measurement's safe
 * array.
 */
using System.Collections.Generic;
using System.Collections;
using Elsalix.PowerView.Presentation;

namespace Elsalix.PowerView.Analyzer
{
	public class TimeAxis : AxisData, IDataToDisplay
	{
		readonly Presentation.TimeMeasurement _time;

		public Presentation.TimeMeasurement Time
		{
			get { return _time; }
		}

		public TimeAxis(Presentation.TimeMeasurement time)
		{
			_time = time;
		}

		#region IDataToDisplay Members

		public IList DataToDisplay
		{
			get
			{
				if (_time.ShouldDisplayFractions)
					return _time.AsIntervalsInMilliseconds;
				else
					return _time.AsSafeArray;
			}
		}

		#endregion
	}
}
