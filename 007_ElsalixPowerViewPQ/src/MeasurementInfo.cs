/*
 * Measurement descriptors with read-only fields. SimpleMeasurementInfo holds the quantity,
 * interval type and unit. MeasurementInfo adds the interval values. PQMeasurementInfo fills both
 * from a PQMeasurement's array and metadata. The filtering providers use the IMeasurementInfo
 * constructor to put an existing measurement's metadata around reduced data.
 */
namespace Elsalix.PowerView.PQ
{
    using System.Collections.Generic;

    public class SimpleMeasurementInfo : IPQMeasurementInfo
    {
        private readonly QuantityInfo _qInfo;
        private readonly UnitInfo _uInfo;
        private readonly IntervalType _iType;

        public QuantityInfo QuantityInfo
        {
            get
            {
                return _qInfo;
            }
        }

        public UnitInfo UnitInfo
        {
            get
            {
                return _uInfo;
            }
        }

        public IntervalType IntervalType
        {
            get
            {
                return _iType;
            }
        }

        public SimpleMeasurementInfo(QuantityInfo qInfo, IntervalType iType, UnitInfo uInfo)
        {
            _qInfo = qInfo;
            _iType = iType;
            _uInfo = uInfo;
        }
    }

    public class MeasurementInfo : SimpleMeasurementInfo, IMeasurementInfo
    {
        private readonly IList<float> _data;
        
        public MeasurementInfo(IList<float> data, QuantityInfo qInfo, IntervalType iType, UnitInfo uInfo) : base(qInfo, iType, uInfo)
        {
            _data = data;
        }

        /// <summary>
        /// Takes only the metadata from info; data replaces info's values, e.g. a filtered list of
        /// intervals.
        /// </summary>
        public MeasurementInfo(IList<float> data, IMeasurementInfo info)
            : this(data, info.QuantityInfo, info.IntervalType, info.UnitInfo)
        {
        }

        public IList<float> Data
        {
            get
            {
                return _data;
            }
        }
    }

    public class PQMeasurementInfo : MeasurementInfo
    {
        /// <summary>
        /// Data is the array returned by the measurement's AsArray.
        /// </summary>
        public PQMeasurementInfo(PQMeasurement meas) : base(meas.AsArray, meas.QuantityInfo, meas.IntervalType, meas.UnitInfo)
        {
        }
    }
}
