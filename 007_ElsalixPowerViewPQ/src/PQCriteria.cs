/*
 * Describes one power quality compliance criterion: the quantity and unit it applies to, a
 * reference value, minimum and maximum thresholds, the percentage of intervals to consider and an
 * optional event type. Properties map to XML attributes, and EventTypeSpecified follows the
 * XmlSerializer convention that decides whether EventType is written. The Set methods return new
 * instances instead of changing this one. The threshold getters turn percentage thresholds into
 * absolute values when a reference is set.
 */
using System;

namespace Elsalix.PowerView.PQ
{
    public class PQCriteria : IUniqueDeepCopy, ITypeInfo, ISupportQuantityUnit, ISupportQuantityInfo
    {
        /// <summary>
        /// Raw values behind the properties; the min and max are percentages whenever _reference is
        /// non-zero, as the absolute threshold getters show.
        /// </summary>
        double _reference, _minThreshold, _maxThreshold, _percentConsidered;
        EventType _eventType;
        QuantityInfo _quantityInfo;
        UnitInfo _unitInfo;

        [System.Xml.Serialization.XmlIgnore]
        public PQType PQType
        {
            get { return PQType.PQCriteria; }
        }

        [System.Xml.Serialization.XmlAttribute]
        public Double ReferenceValue
        {
            get { return _reference; }
            set { _reference = value; }
        }
        [System.Xml.Serialization.XmlAttribute]
        public Double MinThreshold
        {
            get { return _minThreshold; }
            set { _minThreshold = value; }
        }
        [System.Xml.Serialization.XmlAttribute]
        public Double MaxThreshold
        {
            get { return _maxThreshold; }
            set { _maxThreshold = value; }
        }
        [System.Xml.Serialization.XmlAttribute]
        public Double PercentOfIntervalsToConsider
        {
            get { return _percentConsidered; }
            set { _percentConsidered = value; }
        }

        [System.Xml.Serialization.XmlAttribute]
        public EventType EventType
        {
            get { return _eventType; }
            set
            {
                _eventType = value;
                // A type other than None marks the value as specified so XmlSerializer writes it;
                // None suppresses the attribute.
                _eventTypeSpecified = (_eventType != EventType.None);
            }
        }
        bool _eventTypeSpecified;

        /// <summary>
        /// XmlSerializer checks this flag before writing EventType; setting it directly overrides
        /// what the EventType setter chose.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public Boolean EventTypeSpecified
        {
            get { return _eventTypeSpecified; }
            set { _eventTypeSpecified = value; }
        }

        public QuantityInfo QuantityInfo
        {
            get { return _quantityInfo; }
            set { _quantityInfo = value; }
        }

        public UnitInfo UnitInfo
        {
            get { return _unitInfo; }
            set { _unitInfo = value; }
        }

        /// <summary>
        /// Parameterless, as XmlSerializer needs; quantity and unit start as their Empty values.
        /// </summary>
        public PQCriteria()
        {
            _quantityInfo = QuantityInfo.Empty;
            _unitInfo = UnitInfo.Empty;
        }

        public PQCriteria(QuantityInfo quantityInfo, UnitInfo unitInfo, EventType eventType,
                               Double reference, Double min, Double max, Double percent)
            : this(quantityInfo, unitInfo, reference, min, max, percent)
        {
            // Goes through the EventType property rather than the field, so the specified flag is
            // set too.
            EventType = eventType;
        }

        /// <summary>
        /// Leaves EventType at the field's default and EventTypeSpecified false.
        /// </summary>
        public PQCriteria(QuantityInfo quantityInfo, UnitInfo unitInfo,
                               Double reference, Double min, Double max, Double percent)
        {
            _quantityInfo = quantityInfo;
            _unitInfo = unitInfo;
            _reference = reference;
            _minThreshold = min;
            _maxThreshold = max;
            _percentConsidered = percent;
        }

        public PQCriteria(PQMeasurement measurement, Double reference, Double min, Double max, Double percent)
            : this(measurement.QuantityInfo, measurement.UnitInfo, reference, min, max, percent)
        {
        }

        public PQCriteria(PQMeasurement measurement, Double reference, Double min, Double max, Double percent, Unit overrideUnit)
            : this(measurement.QuantityInfo, measurement.UnitInfo, reference, min, max, percent)
        {
            // SetUnit's result is assigned back, replacing the measurement's unit with
            // overrideUnit.
            _unitInfo = _unitInfo.SetUnit(overrideUnit);
        }

        /// <summary>
        /// EventType goes through its setter, so the copy's EventTypeSpecified is recomputed from
        /// the type rather than copied.
        /// </summary>
        public PQCriteria GetUniqueDeepCopy()
        {
            return new PQCriteria() { ReferenceValue = ReferenceValue, MinThreshold = MinThreshold, MaxThreshold = MaxThreshold, 
            PercentOfIntervalsToConsider = PercentOfIntervalsToConsider, EventType = EventType, QuantityInfo = QuantityInfo, UnitInfo = UnitInfo};
        }

        /// <summary>
        /// Compares the seven values one by one, with exact double equality; EventTypeSpecified is
        /// not compared.
        /// </summary>
        public override bool Equals(Object obj)
        {
            if (Object.ReferenceEquals(this, obj))
                return true;

            if (!Object.Equals(null, obj) && obj.GetType().Equals(this.GetType()))
            {
                PQCriteria temp = obj as PQCriteria;
                if (temp != null)
                {
                    if (ReferenceValue != temp.ReferenceValue)
                        return false;

                    if (MinThreshold != temp.MinThreshold)
                        return false;

                    if (MaxThreshold != temp.MaxThreshold)
                        return false;

                    if (PercentOfIntervalsToConsider != temp.PercentOfIntervalsToConsider)
                        return false;

                    if (EventType != temp.EventType)
                        return false;

                    if (QuantityInfo != temp.QuantityInfo)
                        return false;

                    if (UnitInfo != temp.UnitInfo)
                        return false;

                    return true;
                }
            }

            return base.Equals(obj);
        }
        /// <summary>
        /// Identity-based hash from object, not derived from the compared values.
        /// </summary>
        public override int GetHashCode()
        { return base.GetHashCode(); }

        /// <summary>
        /// Same checks as Equals, but with no reference shortcut, and a null or different-type
        /// argument returns false.
        /// </summary>
        public bool IsDeepCopyOf(PQCriteria obj)
        {
            if (!Object.Equals(null, obj) && obj.GetType().Equals(this.GetType()))
            {
                PQCriteria temp = obj as PQCriteria;
                if (temp != null)
                {
                    if (ReferenceValue != temp.ReferenceValue)
                        return false;

                    if (MinThreshold != temp.MinThreshold)
                        return false;

                    if (MaxThreshold != temp.MaxThreshold)
                        return false;

                    if (PercentOfIntervalsToConsider != temp.PercentOfIntervalsToConsider)
                        return false;

                    if (EventType != temp.EventType)
                        return false;

                    if (QuantityInfo != temp.QuantityInfo)
                        return false;

                    if (UnitInfo != temp.UnitInfo)
                        return false;

                    return true;
                }
            }

            return false;
        }

        #region IUniqueDeepCopy explicit interface implementation
        object IUniqueDeepCopy.GetUniqueDeepCopy() { return GetUniqueDeepCopy(); }

        /// <summary>
        /// Arguments that are not a PQCriteria become null and return false.
        /// </summary>
        bool IUniqueDeepCopy.IsDeepCopyOf(object other) { return IsDeepCopyOf(other as PQCriteria); }
        #endregion

        public override String ToString()
        {
            return "PQ.PQCriteria: " + _quantityInfo.ToString() + " Ref:" + _reference.ToString() + " Percent:" + _percentConsidered.ToString();
        }

        /// <summary>
        /// Returns a new criterion with only the quantity changed. EventType is not passed on, so
        /// the new one keeps the field's default event type.
        /// </summary>
        public PQCriteria SetQuantityInfo(QuantityInfo quantityInfo)
        {
            return new PQCriteria(quantityInfo, UnitInfo, ReferenceValue, MinThreshold, MaxThreshold, PercentOfIntervalsToConsider);
        }

        /// <summary>
        /// Replaces only the percentage; as with SetQuantityInfo, EventType is not carried over.
        /// </summary>
        public PQCriteria SetPercentOfIntervalsToConsider(Double percent)
        {
            return new PQCriteria(this.QuantityInfo, this.UnitInfo, ReferenceValue, MinThreshold, MaxThreshold, percent);
        }

        /// <summary>
        /// With a non-zero reference the threshold is a percentage offset from it: a reference of
        /// 230 and a MinThreshold of -10 give 230 × 0.9 = 207. With a zero reference the stored
        /// value is returned as an absolute limit.
        /// </summary>
        public Double GetAbsoluteMinThreshold()
        {
            if (_reference != 0.0)
                return _reference * (1.0 + (_minThreshold / 100.0));

            return _minThreshold;
        }
        /// <summary>
        /// Same rule as the minimum: a reference of 230 and a MaxThreshold of 10 give 230 × 1.1 =
        /// 253.
        /// </summary>
        public Double GetAbsoluteMaxThreshold()
        {
            if (_reference != 0.0)
                return _reference * (1.0 + (_maxThreshold / 100.0));

            return _maxThreshold;
        }
    }
}
