using System;
using System.Xml.Serialization;
using System.ComponentModel;
using System.CodeDom.Compiler;

namespace Elsalix.PowerView.PQ
{
    //XmlSerializer invokes default constructor, so parameterless constructor must be present. 
    [Serializable]
    [XmlType(Namespace = "http://tempuri.org/PQData.xsd")]
    [DesignerCategoryAttribute("code")]
    [GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    public class PQVoltageQualityData : INotifyPropertyChanged, IUniqueDeepCopy, ITypeInfo
    {
        /// <summary>
        /// This property is NOT serialized.
        /// </summary>
        [XmlIgnore]
        public PQRecord ParentRecord;
        private string idField = Guid.NewGuid().ToString();
        private PQStandard pqStandardField;
        private SmartQUList<PQCriteria> pqCriteriaListField;
        private TimeSpan _longInterruptionThreshold = new TimeSpan(0, 3, 0); //3 min by EN50160:2010 standard default
        private PQChannel frequency10sIntervalsField;
        private bool frequency10sIntervalsFieldSpecified;
        private PQChannel frequency10sEventFlagsField;
        private bool frequency10sEventFlagsFieldSpecified;

        /// <remarks/>
        [XmlAttribute]
        public string ID
        {
            get
            {
                return this.idField;
            }
            set
            {
                this.idField = value;
            }
        }

        /// <remarks/>
        public PQStandard PQStandard
        {
            get { return this.pqStandardField; }
            set { this.pqStandardField = value; }
        }

        /// <remarks/>
        [XmlArray("En50160CriteriaList")]
        [XmlArrayItem("En50160Criteria", typeof(PQCriteria))]
        public SmartQUList<PQCriteria> En50160CriteriaList
        {
            get { return this.pqCriteriaListField; }
        }

        /// <summary>
        /// PQ criteria being monitored by meter.
        /// </summary>
        public SmartQUList<PQCriteria> CriteriaList
        {
            get { return this.pqCriteriaListField; }
        }

        /// <summary>
        /// Written files keep the shared list under CriteriaList only, so that reading them back
        /// adds each criterion once. En50160CriteriaList is still read from files that have it.
        /// </summary>
        public bool ShouldSerializeEn50160CriteriaList()
        {
            return false;
        }

        /// <summary>
        /// This property is NOT serialized.
        /// </summary>
        [XmlIgnore]
        public TimeSpan LongInterruptionThreshold
        {
            get
            {
                return _longInterruptionThreshold;
            }
            set
            {
                _longInterruptionThreshold = value;
            }
        }

        /// <summary>
        /// Determines whether flagged intervals should be ignored in computation and recalculation.
        /// </summary>
        public bool ShouldIgnoreFlaggedIntervals { get; set; }

        /// <summary>
        /// This property is needed only for serialization. DO NOT USE DIRECTLY!
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [XmlElement("LongInterruptionThreshold")] //do not serialize property with extra name "LongInterruptionThresholdMs"
        [Browsable(false)]
        public double LongInterruptionThresholdMs
        {
            get
            {
                return _longInterruptionThreshold.TotalSeconds;
            }
            set
            {
                _longInterruptionThreshold = TimeSpan.FromSeconds(value);
            }
        }

        /// <summary>
        /// Contains meter intervals of type 10s.
        /// </summary>
        public PQChannel Frequency10sIntervals
        {
            get
            {
                return this.frequency10sIntervalsField;
            }
            set
            {
                this.frequency10sIntervalsField = value;

                if (this.frequency10sIntervalsField != null)
                {
                    this.frequency10sIntervalsField.ParentRecord = this.ParentRecord;
                    this.frequency10sIntervalsFieldSpecified = true;
                }
                else
                    this.frequency10sIntervalsFieldSpecified = false;
            }
        }

        /// <remarks/>
        [XmlIgnore]
        public bool Frequency10sIntervalsSpecified
        {
            get
            {
                return this.frequency10sIntervalsFieldSpecified;
            }
            set
            {
                this.frequency10sIntervalsFieldSpecified = value;
            }
        }

        /// <summary>
        /// Contains meter event flags of type 10s.
        /// </summary>
        public PQChannel Frequency10sEventFlags
        {
            get
            {
                return this.frequency10sEventFlagsField;
            }
            set
            {
                this.frequency10sEventFlagsField = value;

                if (this.frequency10sEventFlagsField != null)
                {
                    this.frequency10sEventFlagsField.ParentRecord = this.ParentRecord;
                    this.frequency10sEventFlagsFieldSpecified = true;
                }
                else
                    this.frequency10sEventFlagsFieldSpecified = false;
            }
        }

        /// <remarks/>
        [XmlIgnore]
        public bool Frequency10sEventFlagsSpecified
        {
            get
            {
                return this.frequency10sEventFlagsFieldSpecified;
            }
            set
            {
                this.frequency10sEventFlagsFieldSpecified = value;
            }
        }

        /// <summary>
        /// Notification when the value of a property has been changed
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler temp = this.PropertyChanged;
            if (temp != null)
                temp(this, new PropertyChangedEventArgs(propertyName));
        }

        public PQVoltageQualityData()
        {
            pqStandardField = PQStandard.EN_50160;
            pqCriteriaListField = new SmartQUList<PQCriteria>();
        }

        public PQVoltageQualityData GetShallowCopy()
        {
            return (PQVoltageQualityData)this.MemberwiseClone();
        }

        public override bool Equals(Object obj)
        {
            if (Object.ReferenceEquals(this, obj))
                return true;

            if (obj != null && obj.GetType().Equals(this.GetType()))
            {
                PQVoltageQualityData other = obj as PQVoltageQualityData;
                if (other != null)
                {
                    if (this.ID != other.ID)
                        return false;

                    if (this.En50160CriteriaList != null)
                    {
                        if (this.En50160CriteriaList.Count != other.En50160CriteriaList.Count)
                            return false;

                        for (int i = this.En50160CriteriaList.Count, j = 0; j < i; ++j)
                            if (this.En50160CriteriaList[j] != other.En50160CriteriaList[j] && this.En50160CriteriaList[j] != null && this.En50160CriteriaList[j].Equals(other.En50160CriteriaList[j]) == false)
                                return false;
                    }

                    if (this.LongInterruptionThreshold != other.LongInterruptionThreshold) return false;
                    if (this.LongInterruptionThresholdMs != other.LongInterruptionThresholdMs) return false;
                    if (this.Frequency10sIntervals != other.Frequency10sIntervals && this.Frequency10sIntervals != null && this.Frequency10sIntervals.Equals(other.Frequency10sIntervals) == false) return false;
                    if (this.Frequency10sEventFlags != other.Frequency10sEventFlags && this.Frequency10sEventFlags != null && this.Frequency10sEventFlags.Equals(other.Frequency10sEventFlags) == false) return false;

                    return true;
                }
            }
            return base.Equals(obj);
        }

        public override int GetHashCode()
        {
            if (this.ID != null)
                return this.ID.GetHashCode();
            return base.GetHashCode();
        }

        public PQVoltageQualityData GetUniqueDeepCopy()
        {
            PQVoltageQualityData other = new PQVoltageQualityData();
            other.ID = Guid.NewGuid().ToString();
            other.PQStandard = this.PQStandard;

            if (this.En50160CriteriaList != null)
            {
                foreach (PQCriteria crit in this.En50160CriteriaList)
                    other.En50160CriteriaList.Add(crit.GetUniqueDeepCopy());
            }

            other.LongInterruptionThreshold = LongInterruptionThreshold;
            other.LongInterruptionThresholdMs = LongInterruptionThresholdMs;
            if (this.Frequency10sIntervals != null) other.Frequency10sIntervals = this.Frequency10sIntervals.GetUniqueDeepCopy();
            if (this.Frequency10sEventFlags != null) other.Frequency10sEventFlags = this.Frequency10sEventFlags.GetUniqueDeepCopy();

            return other;
        }

        public bool IsDeepCopyOf(PQVoltageQualityData obj)
        {
            if (obj != null && obj.GetType().Equals(this.GetType()))
            {
                PQVoltageQualityData other = obj;
                if (other != null)
                {
                    if (this.En50160CriteriaList != null)
                    {
                        if (this.En50160CriteriaList.Count != other.En50160CriteriaList.Count)
                            return false;

                        for (int i = this.En50160CriteriaList.Count, j = 0; j < i; ++j)
                            if (this.En50160CriteriaList[j] != other.En50160CriteriaList[j] && this.En50160CriteriaList[j] != null && this.En50160CriteriaList[j].IsDeepCopyOf(other.En50160CriteriaList[j]) == false)
                                return false;
                    }

                    if (this.LongInterruptionThreshold != other.LongInterruptionThreshold) return false;
                    if (this.LongInterruptionThresholdMs != other.LongInterruptionThresholdMs) return false;
                    if (this.Frequency10sIntervals != other.Frequency10sIntervals && this.Frequency10sIntervals != null && this.Frequency10sIntervals.IsDeepCopyOf(other.Frequency10sIntervals) == false) return false;
                    if (this.Frequency10sEventFlags != other.Frequency10sEventFlags && this.Frequency10sEventFlags != null && this.Frequency10sEventFlags.IsDeepCopyOf(other.Frequency10sEventFlags) == false) return false;

                    return true;
                }
            }
            return false;
        }

        #region IUniqueDeepCopy Members

        object IUniqueDeepCopy.GetUniqueDeepCopy()
        {
            return this.GetUniqueDeepCopy();
        }

        bool IUniqueDeepCopy.IsDeepCopyOf(object other)
        {
            return this.IsDeepCopyOf(other as PQVoltageQualityData);
        }

        #endregion

        #region ITypeInfo Members

        [XmlIgnore]
        public PQType PQType
        {
            get { return Elsalix.PowerView.PQ.PQType.PQVoltageQualityData; }
        }

        #endregion
    }
}
