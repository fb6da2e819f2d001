using System;

namespace Elsalix.PowerView.Presentation
{
	/// <summary>
	/// A measurement whose values are another measurement's values passed through a projection
	/// (e.g. scaled to percent or extended by a THD value). Quantity, unit, names and interval type
	/// are the source's unless a derived class says otherwise.
	/// </summary>
	public class ProjectionValueMeasurement : ValueMeasurement
	{
		private readonly ValueMeasurement _source;
		private readonly Func<double[], double[]> _projection;

		public ProjectionValueMeasurement(ValueMeasurement source, Func<double[], double[]> projection)
			: base(source)
		{
			_source = source;
			_projection = projection;
		}

		/// <summary>
		/// The projection runs on the source's current values whenever the cache is rebuilt.
		/// </summary>
		protected override double[] RebuildCache()
		{
			return _projection(_source.AsSafeArray);
		}

		public override void InvalidateCache()
		{
			_source.InvalidateCache();
			base.InvalidateCache();
		}

		public override int NumberOfSamples
		{
			get { return _source.NumberOfSamples; }
		}
	}
}
