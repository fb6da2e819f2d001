using System;
using System.Collections;
using Elsalix.PowerView.PQ;

namespace Elsalix.PowerView.Presentation
{
	/// <summary>
	/// One series of values of a channel (one interval type), with the times or x values it is
	/// drawn against and the quantity, unit, record and site it describes.
	/// </summary>
	public class ValueMeasurement : Measurement<double>, IPQMeasurement
	{
		#region Measurement info
		/// <summary>
		/// What a series describes: quantity, unit and interval type, and where it comes from.
		/// </summary>
		public interface IMeasurementDetailedInfo : IPQMeasurementInfo
		{
			string Name { get; }

			string RecordName { get; }

			string SiteName { get; }
		}

		/// <summary>
		/// Info read live from a PQ measurement and the channel, record and site above it.
		/// </summary>
		public class PQMeasurementInfo : IMeasurementDetailedInfo
		{
			private readonly PQMeasurement _pqMeasurement;

			public PQMeasurementInfo(PQMeasurement pqMeasurement)
			{
				_pqMeasurement = pqMeasurement;
			}

			public QuantityInfo QuantityInfo
			{
				get { return _pqMeasurement.QuantityInfo; }
			}

			public UnitInfo UnitInfo
			{
				get { return _pqMeasurement.UnitInfo; }
			}

			public IntervalType IntervalType
			{
				get { return _pqMeasurement.IntervalType; }
			}

			public string Name
			{
				get { return Localization.GetSymbolPhaseUnitInterval(this); }
			}

			private PQDataSingleRecord Record
			{
				get
				{
					PQChannel channel = _pqMeasurement.ParentChannel;
					return channel == null || channel.ParentRecord == null ? null : channel.ParentRecord.ParentPQDataSingleRecord;
				}
			}

			public string RecordName
			{
				get { return Record == null ? string.Empty : Record.Name; }
			}

			public string SiteName
			{
				get
				{
					PQDataSingleRecord record = Record;
					if (record == null || record.PQRecordProperties == null || record.PQRecordProperties.ActualSiteUsed == null)
					{
						return string.Empty;
					}
					return record.PQRecordProperties.ActualSiteUsed.Name;
				}
			}
		}

		/// <summary>
		/// Info held in its own fields, copied from another info and then changed as needed.
		/// </summary>
		public class MeasurementDetailedInfo : IMeasurementDetailedInfo
		{
			public MeasurementDetailedInfo(IMeasurementDetailedInfo source)
			{
				QuantityInfo = source.QuantityInfo;
				UnitInfo = source.UnitInfo;
				IntervalType = source.IntervalType;
				Name = source.Name;
				RecordName = source.RecordName;
				SiteName = source.SiteName;
			}

			public QuantityInfo QuantityInfo { get; set; }

			public UnitInfo UnitInfo { get; set; }

			public IntervalType IntervalType { get; set; }

			public string Name { get; set; }

			public string RecordName { get; set; }

			public string SiteName { get; set; }
		}
		#endregion

		private readonly float[] _values;
		private readonly IList _xValues;
		private readonly IMeasurementDetailedInfo _info;
		private readonly DefaultIndexer _defaultData;
		private readonly PQMeasurement _pqMeasurement;

		/// <summary>
		/// A series of a PQ measurement's values against the times of its record.
		/// </summary>
		public ValueMeasurement(PQMeasurement measurement, DateTime[] time, IMeasurementDetailedInfo info)
			: this(measurement.AsArray, time, info)
		{
			_pqMeasurement = measurement;
		}

		/// <summary>
		/// A series of values against x values of another kind, e.g. harmonic numbers.
		/// </summary>
		public ValueMeasurement(float[] values, float[] xValues, IMeasurementDetailedInfo info)
			: this(values, (IList)xValues, info)
		{
		}

		private ValueMeasurement(float[] values, IList xValues, IMeasurementDetailedInfo info)
		{
			_values = values ?? new float[0];
			_xValues = xValues;
			_info = info;
			_defaultData = new DefaultIndexer(this);
		}

		/// <summary>
		/// For projections: the values come from RebuildCache of the derived class.
		/// </summary>
		protected ValueMeasurement(ValueMeasurement source)
		{
			_values = source._values;
			_xValues = source._xValues;
			_info = source._info;
			_pqMeasurement = source._pqMeasurement;
			_defaultData = new DefaultIndexer(this);
		}

		public IMeasurementDetailedInfo Info
		{
			get { return _info; }
		}

		/// <summary>
		/// The times or x values, one for each value.
		/// </summary>
		public IList XValues
		{
			get { return _xValues; }
		}

		public override IList Data
		{
			get { return AsSafeArray; }
		}

		public override MeasurementIndexer<double> DefaultData
		{
			get { return _defaultData; }
		}

		protected override double[] RebuildCache()
		{
			double[] result = new double[_values.Length];
			for (int i = 0; i < _values.Length; i++)
			{
				result[i] = _values[i];
			}
			return result;
		}

		public override string Name
		{
			get { return _info.Name; }
		}

		public override string RecordName
		{
			get { return _info.RecordName; }
		}

		public override string SiteName
		{
			get { return _info.SiteName; }
		}

		public override QuantityInfo QuantityInfo
		{
			get { return _info.QuantityInfo; }
		}

		public override UnitInfo UnitInfo
		{
			get { return _info.UnitInfo; }
		}

		public override IntervalType IntervalType
		{
			get { return _info.IntervalType; }
		}

		public override double Min
		{
			get
			{
				double[] values = AsSafeArray;
				return values.Length == 0 ? 0 : GetMin(values);
			}
		}

		public override double Max
		{
			get
			{
				double[] values = AsSafeArray;
				return values.Length == 0 ? 0 : GetMax(values);
			}
		}

		public override int NumberOfSamples
		{
			get { return _values.Length; }
		}

		/// <summary>
		/// The values as a PQ measurement: the one they were read from when it belongs to a
		/// channel, else this series, which holds the current values with the quantity, unit and
		/// interval type of its info (a waveform window's measurement has no channel of its own).
		/// </summary>
		public IPQMeasurement ToIPQMeasurement()
		{
			if (_pqMeasurement != null && _pqMeasurement.ParentChannel != null)
			{
				return _pqMeasurement;
			}
			return this;
		}

		float[] IPQMeasurement.AsArray
		{
			get
			{
				double[] values = AsSafeArray;
				float[] data = new float[values.Length];
				for (int i = 0; i < values.Length; i++)
				{
					data[i] = (float)values[i];
				}
				return data;
			}
		}

		private static double GetMin(double[] values)
		{
			double min = double.MaxValue;
			foreach (double value in values)
			{
				if (!double.IsNaN(value) && value < min)
				{
					min = value;
				}
			}
			return min == double.MaxValue ? 0 : min;
		}

		private static double GetMax(double[] values)
		{
			double max = double.MinValue;
			foreach (double value in values)
			{
				if (!double.IsNaN(value) && value > max)
				{
					max = value;
				}
			}
			return max == double.MinValue ? 0 : max;
		}

		public override string ToString()
		{
			return "ValueMeasurement (" + Name + ")";
		}

		private class DefaultIndexer : MeasurementIndexer<double>
		{
			public DefaultIndexer(ValueMeasurement parent)
				: base(parent)
			{
			}

			public override double this[int index]
			{
				get { return _parent.AsSafeArray[index]; }
			}
		}
	}
}
