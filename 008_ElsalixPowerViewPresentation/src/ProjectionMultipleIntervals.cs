using System;
using System.Collections.Generic;

namespace Elsalix.PowerView.Presentation
{
	/// <summary>
	/// Another set's series, each passed through a projection (see ProjectionValueMeasurement).
	/// </summary>
	public class ProjectionMultipleIntervals : MultipleIntervals
	{
		private readonly List<ValueMeasurement> _sourceList;
		private readonly Func<string, bool> _quantityFilter;

		/// <summary>
		/// Every series of the source is replaced by what the projector makes of it.
		/// </summary>
		public ProjectionMultipleIntervals(MultipleIntervals source, Func<ValueMeasurement, ValueMeasurement> projector)
			: base(source, source.MeasurementSeriesList.ConvertAll(m => projector(m)))
		{
			_sourceList = source.MeasurementSeriesList;
		}

		/// <summary>
		/// Starts with the source's series unchanged. A projected list set later through
		/// InternalMeasurementSeriesList replaces only the series whose quantity type name (e.g.
		/// "CurrentHarmonic") passes the filter.
		/// </summary>
		public ProjectionMultipleIntervals(MultipleIntervals source, Func<string, bool> quantityFilter)
			: base(source, new List<ValueMeasurement>(source.MeasurementSeriesList))
		{
			_sourceList = source.MeasurementSeriesList;
			_quantityFilter = quantityFilter;
		}

		protected override List<ValueMeasurement> InternalMeasurementSeriesList
		{
			get { return base.InternalMeasurementSeriesList; }
			set
			{
				if (_quantityFilter == null)
				{
					base.InternalMeasurementSeriesList = value;
					return;
				}
				List<ValueMeasurement> result = new List<ValueMeasurement>(value.Count);
				for (int i = 0; i < value.Count; i++)
				{
					ValueMeasurement original = _sourceList[i];
					result.Add(_quantityFilter(original.QuantityInfo.QuantityType.ToString()) ? value[i] : original);
				}
				base.InternalMeasurementSeriesList = result;
			}
		}
	}
}
