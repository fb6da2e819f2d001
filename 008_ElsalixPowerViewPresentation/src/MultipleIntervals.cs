using System.Collections.Generic;
using Elsalix.PowerView.PQ;

namespace Elsalix.PowerView.Presentation
{
	/// <summary>
	/// All the series of one channel, one for each interval type (min, average, max...), that are
	/// shown together; QuantityInfo describes the channel.
	/// </summary>
	public class MultipleIntervals : ISupportQuantityInfo
	{
		private readonly QuantityInfo _quantityInfo;
		private List<ValueMeasurement> _measurementSeriesList;

		/// <summary>
		/// Every measurement of the channel against the times of its record.
		/// </summary>
		public MultipleIntervals(PQChannel channel)
		{
			_quantityInfo = channel.QuantityInfo;
			_measurementSeriesList = new List<ValueMeasurement>();
			System.DateTime[] time = channel.TimeAxis == null ? null : channel.TimeAxis.ActualDateTime;
			foreach (PQMeasurement measurement in channel.PQMeasurements)
			{
				_measurementSeriesList.Add(new ValueMeasurement(measurement, time, new ValueMeasurement.PQMeasurementInfo(measurement)));
			}
		}

		/// <summary>
		/// Given series of a channel, filed under the interval type given.
		/// </summary>
		public MultipleIntervals(PQChannel channel, List<ValueMeasurement> list, IntervalType intervalType)
			: this(channel.QuantityInfo, list, intervalType)
		{
		}

		public MultipleIntervals(QuantityInfo quantityInfo, List<ValueMeasurement> list, IntervalType intervalType)
		{
			_quantityInfo = quantityInfo.SetIntervalType(intervalType);
			_measurementSeriesList = list;
		}

		/// <summary>
		/// A subset of another set's series; the quantity stays the same.
		/// </summary>
		protected MultipleIntervals(MultipleIntervals source, List<ValueMeasurement> list)
		{
			_quantityInfo = source._quantityInfo;
			_measurementSeriesList = list;
		}

		public QuantityInfo QuantityInfo
		{
			get { return _quantityInfo; }
		}

		public List<ValueMeasurement> MeasurementSeriesList
		{
			get { return _measurementSeriesList; }
		}

		protected virtual List<ValueMeasurement> InternalMeasurementSeriesList
		{
			get { return _measurementSeriesList; }
			set { _measurementSeriesList = value; }
		}

		public int Count
		{
			get { return _measurementSeriesList.Count; }
		}

		/// <summary>
		/// A copy of the list, so callers may sort or filter it freely.
		/// </summary>
		public List<ValueMeasurement> GetAllIntervals()
		{
			return new List<ValueMeasurement>(_measurementSeriesList);
		}

		/// <summary>
		/// An averaging series if there is one, else the first; null for an empty set.
		/// </summary>
		public ValueMeasurement GetAnyInterval()
		{
			foreach (ValueMeasurement measurement in _measurementSeriesList)
			{
				if (IntervalTypeFilters.IsAvgOn(measurement.IntervalType) || IntervalTypeFilters.IsAvg(measurement.IntervalType))
				{
					return measurement;
				}
			}
			return _measurementSeriesList.Count > 0 ? _measurementSeriesList[0] : null;
		}

		/// <summary>
		/// The series of the interval type given, or null.
		/// </summary>
		public ValueMeasurement GetInterval(IntervalType intervalType)
		{
			return _measurementSeriesList.Find(m => m.IntervalType == intervalType);
		}

		public ValueMeasurement MinInterval
		{
			get { return _measurementSeriesList.Find(m => IntervalTypeFilters.IsMin(m.IntervalType)); }
		}

		public ValueMeasurement MaxInterval
		{
			get { return _measurementSeriesList.Find(m => IntervalTypeFilters.IsMax(m.IntervalType)); }
		}

		/// <summary>
		/// The series that are neither the min nor the max one of a min/max pair; a lone min or
		/// max stays among them.
		/// </summary>
		public List<ValueMeasurement> OtherIntervals
		{
			get
			{
				ValueMeasurement min = MinInterval;
				ValueMeasurement max = MaxInterval;
				if (min == null || max == null) return GetAllIntervals();
				return _measurementSeriesList.FindAll(m => m != min && m != max);
			}
		}

		/// <summary>
		/// The lowest value of all series; 0 for an empty set.
		/// </summary>
		public double MinValue
		{
			get
			{
				if (_measurementSeriesList.Count == 0) return 0;
				double min = double.MaxValue;
				foreach (ValueMeasurement measurement in _measurementSeriesList)
				{
					if (measurement.Min < min) min = measurement.Min;
				}
				return min;
			}
		}

		public double MaxValue
		{
			get
			{
				if (_measurementSeriesList.Count == 0) return 0;
				double max = double.MinValue;
				foreach (ValueMeasurement measurement in _measurementSeriesList)
				{
					if (measurement.Max > max) max = measurement.Max;
				}
				return max;
			}
		}

		/// <summary>
		/// The series whose interval type matches the filter (see Measurement.MatchesCriteria). The
		/// interval types of single instruments (a waveform's cycles, a window of it...) have none of
		/// the flags that a filter holds, so the filter has no say over them and they stay.
		/// </summary>
		public MultipleIntervals FilterByIntervalType(IntervalType intervalFilter)
		{
			IntervalType flags = IntervalType.AllIntervals | IntervalType.CycleByCycle10 | IntervalType.CycleByCycle12
				| IntervalType.Interval150 | IntervalType.Interval180;
			return new MultipleIntervals(this, _measurementSeriesList.FindAll(m => (m.IntervalType & flags) == 0 || m.MatchesCriteria(intervalFilter)));
		}

		public void InvalidateCache()
		{
			foreach (ValueMeasurement measurement in _measurementSeriesList)
			{
				measurement.InvalidateCache();
			}
		}

		public override string ToString()
		{
			return "MultipleIntervals (" + _quantityInfo + ")";
		}
	}
}
