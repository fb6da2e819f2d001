using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;

namespace Elsalix.PowerView.PQ
{
    [Serializable]
    [XmlType(Namespace = "http://tempuri.org/PQData.xsd")]
    [System.CodeDom.Compiler.GeneratedCode("xsd", "2.0.50727.42")]
    [DesignerCategory("code")]
    public class PQRecordSetting : INotifyPropertyChanged, IPQRecordDefinition, IUniqueDeepCopy, ITypeInfo
    {
        private string idField = Guid.NewGuid().ToString();
        private string measurementTypeField;
        private List<PQChannelRatio> currentRatioField;
        private List<PQChannelRatio> voltageRatioField;
        private double nominalVoltageField;
        private double nominalCurrentField;
        private double nominalFrequencyField;
        private double dipPercentageField;
        private double swellPercentageField;
        private double interruptPercentageField;
        private List<PQClampData> clampDataField;
        private WiringConfiguration wiringConfigurationField;
        private bool wiringConfigurationFieldSpecified;
        private PhaseWiring phaseWiringField;
        private bool phaseWiringFieldSpecified;
        private RecordSyncType syncTypeField;
        private QuantityInfo frequencySyncQuantityField;
        private bool syncTypeFieldSpecified;
        private ulong inrushPretriggerIntervalsField;
        private bool inrushPretriggerIntervalsFieldSpecified;
        private double inrushTriggerLevelField;
        private bool inrushTriggerLevelFieldSpecified;
        private ulong inrushTotalIntervalsField;
        private bool inrushTotalIntervalsFieldSpecified;
        private double intervalDurationField;
        private bool intervalDurationFieldSpecified;
        private TriggerDirection inrushTriggerDirectionField;
        private bool inrushTriggerDirectionFieldSpecified;
        private List<QuantityInfo> inrushTriggerSourcesField;
        private List<QuantityInfo> inrushTriggerDetectedField;

        public PQRecordSetting()
        {
            ClampData = new List<PQClampData>(4);
            CurrentRatios = new List<PQChannelRatio>(4);
            VoltageRatios = new List<PQChannelRatio>(4);
            InrushTriggerSources = new List<QuantityInfo>();
            InrushTriggerDetected = new List<QuantityInfo>();
            frequencySyncQuantityField = QuantityInfo.Empty;
        }

        [XmlAttribute]
        public string ID
        {
            get { return idField; }
            set { idField = value; }
        }

        public string MeasurementType
        {
            get { return measurementTypeField; }
            set { measurementTypeField = value; }
        }

        public List<PQChannelRatio> CurrentRatios
        {
            get { return currentRatioField; }
            set { currentRatioField = value; }
        }

        public List<PQChannelRatio> VoltageRatios
        {
            get { return voltageRatioField; }
            set { voltageRatioField = value; }
        }

        public double NominalVoltage
        {
            get { return nominalVoltageField; }
            set { nominalVoltageField = value; }
        }

        public double NominalCurrent
        {
            get { return nominalCurrentField; }
            set { nominalCurrentField = value; }
        }

        public double NominalFrequency
        {
            get { return nominalFrequencyField; }
            set { nominalFrequencyField = value; }
        }

        public double SwellPercentage
        {
            get { return swellPercentageField; }
            set { swellPercentageField = value; }
        }

        public double DipPercentage
        {
            get { return dipPercentageField; }
            set { dipPercentageField = value; }
        }

        public double InterruptPercentage
        {
            get { return interruptPercentageField; }
            set { interruptPercentageField = value; }
        }

        public List<PQClampData> ClampData
        {
            get { return clampDataField; }
            set { clampDataField = value; }
        }

        public WiringConfiguration WiringConfiguration
        {
            get { return wiringConfigurationField; }
            set
            {
                wiringConfigurationField = value;
                wiringConfigurationFieldSpecified = true;
            }
        }

        [XmlIgnore]
        public PhaseType PhaseType
        {
            get { return PQConversion.GetPhaseType(wiringConfigurationField); }
        }

        [XmlIgnore]
        public bool WiringConfigurationSpecified
        {
            get { return wiringConfigurationFieldSpecified; }
            set { wiringConfigurationFieldSpecified = value; }
        }

        public PhaseWiring PhaseWiring
        {
            get { return phaseWiringField; }
            set
            {
                phaseWiringField = value;
                phaseWiringFieldSpecified = true;
            }
        }

        [XmlIgnore]
        public bool PhaseWiringSpecified
        {
            get { return phaseWiringFieldSpecified; }
            set { phaseWiringFieldSpecified = value; }
        }

        public RecordSyncType SyncType
        {
            get { return syncTypeField; }
            set
            {
                syncTypeField = value;
                syncTypeFieldSpecified = true;
            }
        }

        [XmlIgnore]
        public bool SyncTypeSpecified
        {
            get { return syncTypeFieldSpecified; }
            set { syncTypeFieldSpecified = value; }
        }

        public QuantityInfo FrequencySyncQuantity
        {
            get { return frequencySyncQuantityField; }
            set { frequencySyncQuantityField = value; }
        }

        public ulong InrushPretriggerIntervals
        {
            get { return inrushPretriggerIntervalsField; }
            set
            {
                inrushPretriggerIntervalsField = value;
                inrushPretriggerIntervalsFieldSpecified = true;
            }
        }

        [XmlIgnore]
        public bool InrushPretriggerIntervalsSpecified
        {
            get { return inrushPretriggerIntervalsFieldSpecified; }
            set { inrushPretriggerIntervalsFieldSpecified = value; }
        }

        public double InrushTriggerLevel
        {
            get { return inrushTriggerLevelField; }
            set
            {
                inrushTriggerLevelField = value;
                inrushTriggerLevelFieldSpecified = true;
            }
        }

        [XmlIgnore]
        public bool InrushTriggerLevelSpecified
        {
            get { return inrushTriggerLevelFieldSpecified; }
            set { inrushTriggerLevelFieldSpecified = value; }
        }

        public ulong InrushTotalIntervals
        {
            get { return inrushTotalIntervalsField; }
            set
            {
                inrushTotalIntervalsField = value;
                inrushTotalIntervalsFieldSpecified = true;
            }
        }

        [XmlIgnore]
        public bool InrushTotalIntervalsSpecified
        {
            get { return inrushTotalIntervalsFieldSpecified; }
            set { inrushTotalIntervalsFieldSpecified = value; }
        }

        public TriggerDirection InrushTriggerDirection
        {
            get { return inrushTriggerDirectionField; }
            set
            {
                inrushTriggerDirectionField = value;
                inrushTriggerDirectionFieldSpecified = true;
            }
        }

        [XmlIgnore]
        public bool InrushTriggerDirectionSpecified
        {
            get { return inrushTriggerDirectionFieldSpecified; }
            set { inrushTriggerDirectionFieldSpecified = value; }
        }

        public List<QuantityInfo> InrushTriggerSources
        {
            get { return inrushTriggerSourcesField; }
            set { inrushTriggerSourcesField = value; }
        }

        public List<QuantityInfo> InrushTriggerDetected
        {
            get { return inrushTriggerDetectedField; }
            set { inrushTriggerDetectedField = value; }
        }

        public double IntervalDuration
        {
            get { return intervalDurationField; }
            set
            {
                intervalDurationField = value;
                intervalDurationFieldSpecified = true;
            }
        }

        [XmlIgnore]
        public bool IntervalDurationSpecified
        {
            get { return intervalDurationFieldSpecified; }
            set { intervalDurationFieldSpecified = value; }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Creates unknown (no supported PQ channels) PQ record setting.
        /// </summary>
        public static PQRecordSetting Unknown
        {
            get
            {
                PQRecordSetting rst = new PQRecordSetting();
                rst.ID = Guid.Empty.ToString();
                return rst;
            }
        }

        /// <summary>
        /// Checks if the PQRecordSetting element is considered the same.
        /// </summary>
        /// <param name="otherDefinition">The PQRecordSetting element we are checking against.</param>
        /// <returns>True if it is considered the same, false if otherwise.</returns>
        public bool IsSameDefinitionAs(object otherDefinition)
        {
            return IsDeepCopyOf(otherDefinition as PQRecordSetting);
        }

        /// <summary>
        /// Gets if Record definition is undefined from manufacturer.
        /// </summary>
        public bool IsUndefinedYet
        {
            get
            {
                return this.IsSameDefinitionAs(PQRecordSetting.Unknown);
            }
        }

        /// <summary>
        /// Gets if the PQ definition is unknown (Unknown).
        /// </summary>
        public bool IsUnknown
        {
            get
            {
                return this.Equals(PQRecordSetting.Unknown);
            }
        }

        /// <summary>
        /// Returns string represenation of record settings.
        /// </summary>
        /// <returns>String represenation of record settings.</returns>
        public override string ToString()
        {
            return this.WiringConfiguration + ", Un=" + this.NominalVoltage + ", Interval.dur.=" + this.IntervalDuration;
        }

        /// <summary>
        /// Returns clamp data entry corresponding to specified phase
        /// </summary>
        /// <param name="phaseNo">Phase number [0..n]</param>
        /// <returns></returns>
        public PQClampData GetClampDataByPhaseNumber(int phaseNo)
        {
            foreach (var cd in ClampData)
            {
                if (cd.PhaseNumber == phaseNo)
                    return cd;
            }
            return null;
        }

        /// <summary>
        /// Returns current ratio channel definition corresponding to specified phase
        /// </summary>
        /// <param name="phaseNo">Phase number [0..n]</param>
        /// <returns></returns>
        public PQChannelRatio GetCurrentRatioByPhaseNumber(int phaseNo)
        {
            foreach (var cr in CurrentRatios)
            {
                if (cr.PhaseNumber == phaseNo)
                    return cr;
            }
            return null;
        }

        /// <summary>
        /// Returns voltage ratio channel definition corresponding to specified phase
        /// </summary>
        /// <param name="phaseNo">Phase number [0..n]</param>
        /// <returns></returns>
        public PQChannelRatio GetVoltageRatioByPhaseNumber(int phaseNo)
        {
            foreach (var cr in VoltageRatios)
            {
                if (cr.PhaseNumber == phaseNo)
                    return cr;
            }
            return null;
        }

        /// <summary>
        /// Reurns the shallow copy
        /// </summary>
        /// <returns></returns>
        public PQRecordSetting GetShallowCopy()
        {
            PQRecordSetting obj = this.MemberwiseClone() as PQRecordSetting;
            obj.PropertyChanged = null;
            return obj;
        }

        /// <summary>
        /// Determins whether the specified object is equal to the current object.
        /// </summary>
        /// <param name="obj">The object to compare with the current object.</param>
        /// <returns>Returns true if the specified object is equal to the current object; false otherwise.</returns>
        public override bool Equals(object obj)
        {
            // If both are null, or both are same instance, return true.
            if (System.Object.ReferenceEquals(this, obj))
            {
                return true;
            }

            // If parameter is null return false.
            if (obj == null || !obj.GetType().Equals(this.GetType()))
            {
                return false;
            }


            PQRecordSetting y = obj as PQRecordSetting;
            if(y!=null)
            {
                if (this.ID != y.ID)
                    return false;
                if (this.MeasurementType != y.MeasurementType)
                    return false;
                if (this.CurrentRatios != null)
                {
                    if (this.CurrentRatios.Count != y.CurrentRatios.Count)
                        return false;
                    for (int i = 0, n = this.CurrentRatios.Count; i < n; i++)
                    {
                        if (this.CurrentRatios[i] != y.CurrentRatios[i] && this.CurrentRatios[i] != null && !this.CurrentRatios[i].Equals(y.CurrentRatios[i]))
                            return false;
                    }
                }
                if (this.VoltageRatios != null)
                {
                    if (this.VoltageRatios.Count != y.VoltageRatios.Count)
                        return false;
                    for (int i = 0, n = this.VoltageRatios.Count; i < n; i++)
                    {
                        if (this.VoltageRatios[i] != y.VoltageRatios[i] && this.VoltageRatios[i] != null && !this.VoltageRatios[i].Equals(y.VoltageRatios[i]))
                            return false;
                    }
                }
                if (this.NominalVoltage != y.NominalVoltage)
                    return false;
                if (this.NominalCurrent != y.NominalCurrent)
                    return false;
                if (this.NominalFrequency != y.NominalFrequency)
                    return false;
                if (this.SwellPercentage != y.SwellPercentage)
                    return false;
                if (this.DipPercentage != y.DipPercentage)
                    return false;
                if (this.InterruptPercentage != y.InterruptPercentage)
                    return false;
                if (this.ClampData != null)
                {
                    if (this.ClampData.Count != y.ClampData.Count)
                        return false;
                    for (int i = 0, n = this.ClampData.Count; i < n; i++)
                    {
                        if (this.ClampData[i] != y.ClampData[i] && this.ClampData[i] != null && !this.ClampData[i].Equals(y.ClampData[i]))
                            return false;
                    }
                }
                if (this.WiringConfiguration != y.WiringConfiguration)
                    return false;
                if (this.PhaseWiring != y.PhaseWiring)
                    return false;
                if (this.SyncType != y.SyncType)
                    return false;
                if (this.FrequencySyncQuantity != y.FrequencySyncQuantity)
                    return false;
                if (this.InrushPretriggerIntervals != y.InrushPretriggerIntervals)
                    return false;
                if (this.InrushTriggerLevel != y.InrushTriggerLevel)
                    return false;
                if (this.InrushTotalIntervals != y.InrushTotalIntervals)
                    return false;
                if (this.InrushTriggerDirection != y.InrushTriggerDirection)
                    return false;
                if (this.InrushTriggerSources != null)
                {
                    if (this.InrushTriggerSources.Count != y.InrushTriggerSources.Count)
                        return false;
                    for (int i = 0, n = this.InrushTriggerSources.Count; i < n; i++)
                    {
                        if (this.InrushTriggerSources[i] != y.InrushTriggerSources[i])
                            return false;
                    }
                }
                if (this.InrushTriggerDetected != null)
                {
                    if (this.InrushTriggerDetected.Count != y.InrushTriggerDetected.Count)
                        return false;
                    for (int i = 0, n = this.InrushTriggerDetected.Count; i < n; i++)
                    {
                        if (this.InrushTriggerDetected[i] != y.InrushTriggerDetected[i])
                            return false;
                    }
                }
                if (this.IntervalDuration != y.IntervalDuration)
                    return false;
                return true;
            }

            return base.Equals(obj);
        }

        /// <summary>
        /// Hashes current object.
        /// </summary>
        /// <returns>Object hash code</returns>
        public override int GetHashCode()
        {
            if (this.ID != null)
                return this.ID.GetHashCode();
            return base.GetHashCode();
        }

        /// <summary>
        /// Returns a unique deep copy of this instance.
        /// </summary>
        /// <returns></returns>
        public PQRecordSetting GetUniqueDeepCopy()
        {
            PQRecordSetting res = new PQRecordSetting();
            res.ID = Guid.NewGuid().ToString();
            res.MeasurementType = this.MeasurementType;
            if (this.CurrentRatios != null)
            {
                foreach (var cr in this.CurrentRatios)
                {
                    res.CurrentRatios.Add(cr.GetUniqueDeepCopy());
                }
            }
            if (this.VoltageRatios != null)
            {
                foreach (var vr in this.VoltageRatios)
                {
                    res.VoltageRatios.Add(vr.GetUniqueDeepCopy());
                }
            }
            res.NominalVoltage = this.NominalVoltage;
            res.NominalCurrent = this.NominalCurrent;
            res.NominalFrequency = this.NominalFrequency;
            res.SwellPercentage = this.SwellPercentage;
            res.DipPercentage = this.DipPercentage;
            res.InterruptPercentage = this.InterruptPercentage;
            if (this.ClampData != null)
            {
                foreach (var cd in this.ClampData)
                {
                    res.ClampData.Add(cd.GetUniqueDeepCopy());
                }
            }
            res.WiringConfiguration = this.WiringConfiguration;
            res.PhaseWiring=this.PhaseWiring;
            res.SyncType = this.SyncType;
            res.FrequencySyncQuantity = this.FrequencySyncQuantity;
            res.InrushPretriggerIntervals = this.InrushPretriggerIntervals;
            res.InrushTriggerLevel = this.InrushTriggerLevel;
            res.InrushTotalIntervals = this.InrushTotalIntervals;
            res.InrushTriggerDirection = this.InrushTriggerDirection;
            if (this.InrushTriggerSources != null)
            {
                foreach (var its in this.InrushTriggerSources)
                {
                    res.InrushTriggerSources.Add(its);
                }
            }
            if (this.InrushTriggerDetected != null)
            {
                foreach (var itd in this.InrushTriggerDetected)
                {
                    res.InrushTriggerDetected.Add(itd);
                }
            }
            res.IntervalDuration = this.IntervalDuration;
            return res;
        }
     

        /// <summary>
        /// Checks if this object is deep copy of another object.
        /// </summary>
        /// <returns>True if it is deep copy, fals if otherwise.</returns>
        public bool IsDeepCopyOf(PQRecordSetting obj)
        {
            if (obj != null && obj.GetType().Equals(this.GetType()))
            {
                PQRecordSetting y = obj as PQRecordSetting;
                if (y != null)
                //This is ID independent check, that is why it is different(System.Object.ReferenceEquals(this, obj)) is omitted. 
                {
                    if (this.MeasurementType != y.MeasurementType)
                        return false;
                    if (this.CurrentRatios != null)
                    {
                        if (this.CurrentRatios.Count != y.CurrentRatios.Count)
                            return false;
                        for (int i = 0, n = this.CurrentRatios.Count; i < n; i++)
                        {
                            if (this.CurrentRatios[i] != y.CurrentRatios[i] && this.CurrentRatios[i] != null && !this.CurrentRatios[i].IsDeepCopyOf(y.CurrentRatios[i]))
                                return false;
                        }
                    }
                    if (this.VoltageRatios != null)
                    {
                        if (this.VoltageRatios.Count != y.VoltageRatios.Count)
                            return false;
                        for (int i = 0, n = this.VoltageRatios.Count; i < n; i++)
                        {
                            if (this.VoltageRatios[i] != y.VoltageRatios[i] && this.VoltageRatios[i] != null && !this.VoltageRatios[i].IsDeepCopyOf(y.VoltageRatios[i]))
                                return false;
                        }
                    }
                    if (this.NominalVoltage != y.NominalVoltage)
                        return false;
                    if (this.NominalCurrent != y.NominalCurrent)
                        return false;
                    if (this.NominalFrequency != y.NominalFrequency)
                        return false;
                    if (this.SwellPercentage != y.SwellPercentage)
                        return false;
                    if (this.DipPercentage != y.DipPercentage)
                        return false;
                    if (this.InterruptPercentage != y.InterruptPercentage)
                        return false;
                    if (this.ClampData != null)
                    {
                        if (this.ClampData.Count != y.ClampData.Count)
                            return false;
                        for (int i = 0, n = this.ClampData.Count; i < n; i++)
                        {
                            if (this.ClampData[i] != y.ClampData[i] && this.ClampData[i] != null && !this.ClampData[i].IsDeepCopyOf(y.ClampData[i]))
                                return false;
                        }
                    }
                    if (this.WiringConfiguration != y.WiringConfiguration)
                        return false;
                    if (this.PhaseWiring != y.PhaseWiring)
                        return false;
                    if (this.SyncType != y.SyncType)
                        return false;
                    if (this.FrequencySyncQuantity != y.FrequencySyncQuantity)
                        return false;
                    if (this.InrushPretriggerIntervals != y.InrushPretriggerIntervals)
                        return false;
                    if (this.InrushTriggerLevel != y.InrushTriggerLevel)
                        return false;
                    if (this.InrushTotalIntervals != y.InrushTotalIntervals)
                        return false;
                    if (this.InrushTriggerDirection != y.InrushTriggerDirection)
                        return false;
                    if (this.InrushTriggerSources != null)
                    {
                        if (this.InrushTriggerSources.Count != y.InrushTriggerSources.Count)
                            return false;
                        for (int i = 0, n = this.InrushTriggerSources.Count; i < n; i++)
                        {
                            if (this.InrushTriggerSources[i] != y.InrushTriggerSources[i])
                                return false;
                        }
                    }
                    if (this.InrushTriggerDetected != null)
                    {
                        if (this.InrushTriggerDetected.Count != y.InrushTriggerDetected.Count)
                            return false;
                        for (int i = 0, n = this.InrushTriggerDetected.Count; i < n; i++)
                        {
                            if (this.InrushTriggerDetected[i] != y.InrushTriggerDetected[i])
                                return false;
                        }
                    }
                    if (this.IntervalDuration != y.IntervalDuration)
                        return false;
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
            return IsDeepCopyOf(other as PQRecordSetting);
        }

        #endregion

        #region ITypeInfo Members

        [XmlIgnore]
        public PQType PQType
        {
            get 
            {
                return PQType.PQRecordSetting;
            }
        }

        #endregion
    }
}
