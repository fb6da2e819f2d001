using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;

using Elsalix.PowerView.Common;


namespace Elsalix.PowerView.PQ
{
    #region ====== PQCriteriaResult ======

    ///<remarks/>
    [System.SerializableAttribute()]
    [GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/PQData.xsd")]
    public class PQCriteriaResult : System.ComponentModel.INotifyPropertyChanged, ISupportQuantityUnit, ISupportQuantityInfo, IUniqueDeepCopy, ITypeInfo 
    {
        private PQCriteria pqCriteria;
        private double maxPositiveErrorField;
        private double maxNegativeErrorField;
        private double maxRelativeErrorField;
        private bool passedField;
        private int numberOfIntervalsOutsideLimits;
        private int numberOfIntervalsConsidered;
        /// <remarks/>

        public PQCriteria PQCriteria
        {
            get { return this.pqCriteria; }
            set { this.pqCriteria = value; }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double MaxPositiveError
        {
            get { return this.maxPositiveErrorField; }
            set { this.maxPositiveErrorField = value; }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double MaxNegativeError
        {
            get { return this.maxNegativeErrorField; }
            set { this.maxNegativeErrorField = value; }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double MaxRelativeError
        {
            get { return this.maxRelativeErrorField; }
            set { this.maxRelativeErrorField = value; }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool Passed
        {
            get { return this.passedField; }
            set { this.passedField = value; }
        }
        
        [XmlAttribute]
        public int NumberOfIntervalsOutsideLimits
        {
            get { return this.numberOfIntervalsOutsideLimits; }
            set { this.numberOfIntervalsOutsideLimits = value; }
        }

        [XmlAttribute]
        public int NumberOfIntervalsConsidered
        {
            get { return this.numberOfIntervalsConsidered; }
            set { this.numberOfIntervalsConsidered = value; }
        }

        #region INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion

        public override string ToString()
        {
            if (this.PQCriteria != null)
            {
                return string.Format("{0}_Ph{1}_Intervals{2:#.#}",
                    this.pqCriteria.QuantityInfo.QuantityType,
                    this.pqCriteria.QuantityInfo.PhaseNumber,
                    this.pqCriteria.PercentOfIntervalsToConsider);
            }
            else
            {
                return this.GetType().Name + " - unknown quantity";
            }
        }

        #region ====== IPQData related properties ======
		
		public PQCriteriaResult()
        {
            this.pqCriteria = new PQCriteria();
        }

        private static PQCriteriaResult empty;
        [XmlIgnore]
        public static PQCriteriaResult Empty
        {
            get
            {
                if (empty == null)
                {
                    empty = new PQCriteriaResult();
                }
                return empty;
            }
        }

        public QuantityInfo QuantityInfo { get { return this.pqCriteria.QuantityInfo; } }

        public UnitInfo UnitInfo { get { return this.pqCriteria.UnitInfo; } }

        public EventType EventType { get { return this.pqCriteria.EventType; } }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj))
            {
                return true;
            }
            if (obj != null && obj.GetType().Equals(this.GetType()))
            {
                PQCriteriaResult o = obj as PQCriteriaResult;
                if (o != null)
                {
                    if (!ReferenceEquals(this.PQCriteria, o.PQCriteria) && this.PQCriteria != null && !this.PQCriteria.Equals(o.PQCriteria))
                    {
                        return false;
                    }
                    if (this.MaxPositiveError != o.MaxPositiveError)
                    {
                        return false;
                    }
                    if (this.MaxNegativeError != o.MaxNegativeError)
                    {
                        return false;
                    }
                    if (this.MaxRelativeError != o.MaxRelativeError)
                    {
                        return false;
                    }
                    if (this.Passed != o.Passed)
                    {
                        return false;
                    }
                    return true;
                }
            }
            return base.Equals(obj);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <remarks/>
        public PQCriteriaResult GetUniqueDeepCopy()
        {
            PQCriteriaResult copy = new PQCriteriaResult();
            if (this.PQCriteria != null)
            {
                copy.PQCriteria = this.PQCriteria.GetUniqueDeepCopy();
            }
            copy.MaxPositiveError = this.MaxPositiveError;
            copy.MaxNegativeError = this.MaxNegativeError;
            copy.MaxRelativeError = this.MaxRelativeError;
            copy.Passed = this.Passed;
            copy.NumberOfIntervalsOutsideLimits = this.NumberOfIntervalsOutsideLimits;
            copy.NumberOfIntervalsConsidered = this.NumberOfIntervalsConsidered;

            return copy;
        }

        /// <remarks/>
        public bool IsDeepCopyOf(PQCriteriaResult obj)
        {
            if (obj != null && obj.GetType().Equals(this.GetType()))
            {
                PQCriteriaResult o = obj as PQCriteriaResult;
                if (o != null)
                {
                    if (!ReferenceEquals(this.PQCriteria, o.PQCriteria) && this.PQCriteria != null && !this.PQCriteria.IsDeepCopyOf(o.PQCriteria))
                    {
                        return false;
                    }
                    if (this.MaxPositiveError != o.MaxPositiveError)
                    {
                        return false;
                    }
                    if (this.MaxNegativeError != o.MaxNegativeError)
                    {
                        return false;
                    }
                    if (this.MaxRelativeError != o.MaxRelativeError)
                    {
                        return false;
                    }
                    if (this.Passed != o.Passed)
                    {
                        return false;
                    }

                    return true;
                }
            }
            return false;
        }

        object IUniqueDeepCopy.GetUniqueDeepCopy()
        {
            return this.GetUniqueDeepCopy();
        }
        bool IUniqueDeepCopy.IsDeepCopyOf(object other)
        {
            return this.IsDeepCopyOf(other as PQCriteriaResult);
        }

        [XmlIgnore]
        public PQType PQType { get { return PQType.PQCriteriaResult; } }

        #endregion
    }

    #endregion

    public class PQAnalysisResults : IPQAnalysisResults
    {
        private readonly SmartQUList<PQCriteriaResult> _results;
        private readonly bool _passed;

        public SmartQUList<PQCriteriaResult> Results
        {
            get { return _results; }
        }

        public bool Passed
        {
            get { return _passed; }
        }

        public PQAnalysisResults(IEnumerable<PQCriteriaResult> results, bool passed)
        {
            _results = SmartQUList<PQCriteriaResult>.CreateFrom(results);
            _passed = passed;
        }

        public PQAnalysisResults(IEnumerable<PQCriteriaResult> results)
            : this(results, IsEn50160Passed(results))
        {
        }

        public static bool IsEn50160Passed(IEnumerable<PQCriteriaResult> results)
        {
            foreach (PQCriteriaResult r in results)
            {
                if (!r.Passed)
                {
                    return false;
                }
            }
            return true;
        }
    }

    #region smart filter to check whether interval is MIN/MAX

    public static class IntervalTypeFilters
    {
        public static readonly IntervalType RmsIntervals = IntervalType.RmsMin |
                                                           IntervalType.RmsAvgOn |
                                                           IntervalType.RmsAvg |
                                                           IntervalType.RmsMax;

        public static readonly IntervalType HarmIntervals = IntervalType.HarmAvgOn |
                                                            IntervalType.HarmAvgPerc |
                                                            IntervalType.HarmMax |
                                                            IntervalType.HarmMaxPerc |
                                                            IntervalType.HarmPercMaxTHDrms;
        public static readonly IntervalType ThdIntervals = IntervalType.THDabsAvg | IntervalType.THDpercAvg |
                                                           IntervalType.THDabsMax | IntervalType.THDpercMax;

        public static readonly IntervalType AllMinIntervals = IntervalType.RmsMin;
        public static readonly IntervalType AllMaxIntervals = IntervalType.RmsMax |
                                                              IntervalType.HarmMax | IntervalType.HarmMaxPerc |
                                                              IntervalType.HarmMaxTHDrms | IntervalType.HarmPercMaxTHDrms |
                                                              IntervalType.THDabsMax | IntervalType.THDpercMax;
        public static readonly IntervalType AllAvgIntervals = IntervalType.RmsAvg;
        public static readonly IntervalType AllAvgOnIntervals = IntervalType.RmsAvgOn |
                                                                IntervalType.HarmAvgOn | IntervalType.HarmAvgPerc |
                                                                IntervalType.THDabsAvg | IntervalType.THDpercAvg;
        public static readonly IntervalType HarmAbsoluteIntervals = IntervalType.HarmAvgOn | IntervalType.HarmMax |
                                                              IntervalType.HarmMaxTHDrms |
                                                              IntervalType.THDabsAvg | IntervalType.THDabsMax;
        public static readonly IntervalType HarmPercentIntervals = IntervalType.HarmAvgPerc | IntervalType.HarmMaxPerc |
                                                                   IntervalType.HarmPercMaxTHDrms |
                                                                   IntervalType.THDpercAvg | IntervalType.THDpercMax;
        public static readonly IntervalType AllIntervals = AllMinIntervals | AllMaxIntervals | AllAvgIntervals | AllAvgOnIntervals;

        /// <summary>
        /// Decides if interval is MIN type
        /// </summary>
        /// <param name="intervalType"></param>
        /// <returns></returns>
        public static bool IsMin(IntervalType intervalType)
        {
            return ((intervalType & AllMinIntervals) == intervalType) && !(intervalType == IntervalType.Undefined);
        }

        /// <summary>
        /// Decides if interval is MAX type
        /// </summary>
        /// <param name="intervalType"></param>
        /// <returns></returns>
        public static bool IsMax(IntervalType intervalType)
        {
            return ((intervalType & AllMaxIntervals)==intervalType) && !(intervalType == IntervalType.Undefined);
        }

        /// <summary>
        /// Decides if interval is AVG On/Off type
        /// </summary>
        /// <param name="intervalType"></param>
        /// <returns></returns>
        public static bool IsAvgOn(IntervalType intervalType)
        {
            return ((intervalType & AllAvgOnIntervals)==intervalType) && !(intervalType == IntervalType.Undefined);
        }

        /// <summary>
        /// Decides if interval is AVG type
        /// </summary>
        /// <param name="intervalType"></param>
        /// <returns></returns>
        public static bool IsAvg(IntervalType intervalType)
        {
            return ((intervalType & AllAvgIntervals)==intervalType) && !(intervalType == IntervalType.Undefined);
        }

        /// <summary>
        /// Returns the basic type of measurement interval (MIN/MAX/AVG/AVGON)
        /// </summary>
        /// <param name="intervalType"></param>
        /// <returns></returns>
        public static BasicIntervalType GetBasicType(IntervalType intervalType)
        {
            // none type
            if (intervalType == IntervalType.Undefined)
                return BasicIntervalType.None;

            if (IsAvg(intervalType))
                return BasicIntervalType.Avg;

            if (IsMax(intervalType))
                return BasicIntervalType.Max;

            if (IsMin(intervalType))
                return BasicIntervalType.Min;

            if (IsAvgOn(intervalType))
                return BasicIntervalType.AvgOn;

            return BasicIntervalType.None;
        }

        public static bool IsHarmPercentInterval(IntervalType intervalType)
        {
            return ((intervalType & HarmPercentIntervals) == intervalType) && !(intervalType == IntervalType.Undefined);
        }
    }
    #endregion

    #region ====== FeatureValue ======

    ///<remarks/>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/PQData.xsd")]
    public class FeatureValue : System.ComponentModel.INotifyPropertyChanged, IUniqueDeepCopy, ITypeInfo  {
        
        private string dataAsStringField;

        private double data;
        
        private bool dataSpecified;
        
        private System.DateTime dataAsDateField;
        
        private bool dataAsDateFieldSpecified;
        
        private FeatureType featureTypeField;
        
        private bool featureTypeFieldSpecified;

        private System.TypeCode dataTypeField;
        
        private bool dataTypeFieldSpecified;

        private Unit unitField;
        private bool unitFieldSpecified;
        private UnitPrefix unitPrefixField;
        private bool unitPrefixFieldSpecified;

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public FeatureType Type
        {
            get
            {
                return this.featureTypeField;
            }
            set
            {
                this.featureTypeField = value;
                this.featureTypeFieldSpecified = true;
            }
        }
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TypeSpecified {
            get {
                return this.featureTypeFieldSpecified;
            }
            set {
                this.featureTypeFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.TypeCode DataType
        {
            get
            {
                return this.dataTypeField;
            }
            set
            {
                this.dataTypeField = value;
                this.dataTypeFieldSpecified = true;
            }
        }
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DataTypeSpecified {
            get {
                return this.dataTypeFieldSpecified;
            }
            set {
                this.dataTypeFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string DataAsString
        {
            get
            {
                return this.dataAsStringField;
            }
            set
            {
                this.dataAsStringField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double Data
        {
            get
            {
                return this.data;
            }
            set
            {
                this.data = value;
                this.dataSpecified = true;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DataSpecified {
            get {
                return this.dataSpecified;
            }
            set {
                this.dataSpecified = value;
            }
        }
        
        /// <remarks/>
        public System.DateTime DataAsDate
        {
            get
            {
                return this.dataAsDateField;
            }
            set
            {
                this.dataAsDateField = value;
                this.dataAsDateFieldSpecified = true;
            }
        }
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DataAsDateSpecified {
            get {
                return this.dataAsDateFieldSpecified;
            }
            set {
                this.dataAsDateFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public Unit Unit
        {
            get { return this.unitField; }
            set
            {
                this.unitField = value;
                this.unitFieldSpecified = true;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool UnitSpecified
        {
            get { return this.unitFieldSpecified; }
            set { this.unitFieldSpecified = value; }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public UnitPrefix UnitPrefix
        {
            get { return this.unitPrefixField; }
            set
            {
                this.unitPrefixField = value;
                this.unitPrefixFieldSpecified = true;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool UnitPrefixSpecified
        {
            get { return this.unitPrefixFieldSpecified; }
            set { this.unitPrefixFieldSpecified = value; }
        }

        protected FeatureValue() {}

        public FeatureValue(FeatureType featureType, double value) 
        {
            this.Type = featureType;
            this.Data = value;
        }

        #region INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion


        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj))
            {
                return true;
            }
            if (obj != null && obj.GetType().Equals(this.GetType()))
            {
                FeatureValue o = obj as FeatureValue;
                if (o != null)
                {
                    if (this.Type != o.Type)
                    {
                        return false;
                    }
                    if (this.DataType != o.DataType)
                    {
                        return false;
                    }
                    if (this.DataAsString != o.DataAsString)
                    {
                        return false;
                    }
                    if (this.Data != o.Data)
                    {
                        return false;
                    }
                    if (this.DataAsDate != o.DataAsDate)
                    {
                        return false;
                    }
                    if (this.Unit != o.Unit)
                    {
                        return false;
                    }
                    if (this.UnitPrefix != o.UnitPrefix)
                    {
                        return false;
                    }
                    return true;
                }
            }
            return base.Equals(obj);
        }

        
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        

        /// <remarks/>
        public FeatureValue GetUniqueDeepCopy()
        {
            FeatureValue copy = new FeatureValue
                                    {
                                        Type = this.Type, DataType = this.DataType, DataAsString = this.DataAsString,
                                        Data = this.Data, DataAsDate = this.DataAsDate, Unit = this.Unit, UnitPrefix = this.UnitPrefix
                                    };

            return copy;
        }

        /// <remarks/>
        public bool IsDeepCopyOf(FeatureValue obj)
        {
            if (obj != null && obj.GetType().Equals(this.GetType()))
            {
                FeatureValue o = obj as FeatureValue;
                if (o != null)
                {
                    if (this.Type != o.Type)
                    {
                        return false;
                    }
                    if (this.DataType != o.DataType)
                    {
                        return false;
                    }
                    if (this.DataAsString != o.DataAsString)
                    {
                        return false;
                    }
                    if (this.Data != o.Data)
                    {
                        return false;
                    }
                    if (this.DataAsDate != o.DataAsDate)
                    {
                        return false;
                    }
                    if (this.Unit != o.Unit)
                    {
                        return false;
                    }
                    if (this.UnitPrefix != o.UnitPrefix)
                    {
                        return false;
                    }
                    return true;
                }
            }
            return false;
        }

        object IUniqueDeepCopy.GetUniqueDeepCopy()
        {
            return this.GetUniqueDeepCopy();
        }
        bool IUniqueDeepCopy.IsDeepCopyOf(object other)
        {
            return this.IsDeepCopyOf(other as FeatureValue);
        }

        [XmlIgnore]
        public PQType PQType { get { return PQType.FeatureValue; } }
    }

    #endregion

    #region ====== FeatureValues ======

    ///<remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/PQData.xsd")]
    public class FeatureValues : IUniqueDeepCopy, ITypeInfo  {
        
        private SmallEnumDictionary<FeatureType, FeatureValue> dictFeatureValues;
                
        [System.Xml.Serialization.XmlElementAttribute("Value")]
        public FeatureValue[] Values 
        {
            get { return this.dictFeatureValues.ActualArray; }
            set
            {
                this.dictFeatureValues = new SmallEnumDictionary<FeatureType, FeatureValue>();
                if (value == null)
                {
                    return;
                }
                foreach (FeatureValue val in value)
                {
                    if (val != null)
                    {
                        this.dictFeatureValues.Add(val.Type, val);
                    }
                }
            }
        }

        public FeatureValue this[FeatureType fType]
        {
            get
            {
                if (dictFeatureValues.Contains(fType))
                {
                    return dictFeatureValues[fType];
                }
                return null;
            }
            set
            {
                dictFeatureValues[fType] = value;
            }
        }

        public void Rescale(double ratio)
        {
            FeatureValue[] vals = this.Values;
            foreach (FeatureValue val in vals)
            {
                val.Data *= ratio;
            }
            this.Values = vals;
        }

        public FeatureValues()
        {
            dictFeatureValues = new SmallEnumDictionary<FeatureType, FeatureValue>();

            this[FeatureType.Min] = new FeatureValue(FeatureType.Min, Double.MaxValue);
            this[FeatureType.Max] = new FeatureValue(FeatureType.Max, Double.MinValue);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj))
            {
                return true;
            }
            if (obj != null && obj.GetType().Equals(this.GetType()))
            {
                FeatureValues o = obj as FeatureValues;
                if (o != null)
                {
                    if (this.Values != null)
                    {
                        if (this.Values.Length != o.Values.Length)
                        {
                            return false;
                        }

                        for (int i = 0, n = this.Values.Length; i < n; i++)
                        {
                            if (!ReferenceEquals(this.Values[i], o.Values[i]) && this.Values[i] != null && !this.Values[i].Equals(o.Values[i]))
                            {
                                return false;
                            }
                        }
                    }
                    return true;
                }
            }
            return base.Equals(obj);
        }


        public override int GetHashCode()
        {
            return base.GetHashCode();
        }


        /// <remarks/>
        public FeatureValues GetUniqueDeepCopy()
        {
            FeatureValues copy = new FeatureValues();
            if (this.Values != null)
            {
                copy.Values = new FeatureValue[this.Values.Length];

                for (int i = 0; i < this.Values.Length; i++)
                {
                    if (this.Values[i] != null)
                    {
                        copy.Values[i] = this.Values[i].GetUniqueDeepCopy();
                    }
                }
            }
            return copy;
        }

        /// <remarks/>
        public bool IsDeepCopyOf(FeatureValues obj)
        {
            if (obj != null && obj.GetType().Equals(this.GetType()))
            {
                FeatureValues o = obj as FeatureValues;
                if (o != null)
                {
                    if (this.Values != null)
                    {
                        if (this.Values.Length != o.Values.Length)
                        {
                            return false;
                        }

                        for (int i = 0, n = this.Values.Length; i < n; i++)
                        {
                            if (!ReferenceEquals(this.Values[i], o.Values[i]) && this.Values[i] != null && !this.Values[i].IsDeepCopyOf(o.Values[i]))
                            {
                                return false;
                            }
                        }
                    }
                    return true;
                }
            }
            return false;
        }

        object IUniqueDeepCopy.GetUniqueDeepCopy()
        {
            return this.GetUniqueDeepCopy();
        }
        bool IUniqueDeepCopy.IsDeepCopyOf(object other)
        {
            return this.IsDeepCopyOf(other as FeatureValues);
        }

        [XmlIgnore]
        public PQType PQType { get { return PQType.FeatureValues; } }
    }

    #endregion

    #region ====== IntervalInfo ======

    public class IntervalInfo : IIntervalInfo, IUniqueDeepCopy, ITypeInfo 
    {
        private IntervalType intervalTypeField;
        
        private bool intervalTypeFieldSpecified;

        private Unit unitField;
        private bool unitFieldSpecified;
        private UnitPrefix unitPrefixField;
        private bool unitPrefixFieldSpecified;


        /// <remarks/>
        public IntervalType IntervalType
        {
            get
            {
                return this.intervalTypeField;
            }
            set
            {
                this.intervalTypeField = value;
                this.intervalTypeFieldSpecified = value != IntervalType.Undefined;
            }
        }
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IntervalTypeSpecified {
            get {
                return this.intervalTypeFieldSpecified;
            }
            set {
                this.intervalTypeFieldSpecified = value;
            }
        }

        /// <remarks/>
        public Unit Unit
        {
            get { return this.unitField; }
            set
            {
                this.unitField = value;
                this.unitFieldSpecified = value != Unit.None;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool UnitSpecified
        {
            get { return this.unitFieldSpecified; }
            set { this.unitFieldSpecified = value; }
        }

        /// <remarks/>
        public UnitPrefix UnitPrefix
        {
            get { return this.unitPrefixField; }
            set {
                this.unitPrefixField = value;
                this.unitPrefixFieldSpecified = value != UnitPrefix.None;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool UnitPrefixSpecified
        {
            get { return this.unitPrefixFieldSpecified; }
            set { this.unitPrefixFieldSpecified = value; }
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj))
            {
                return true;
            }
            if (obj != null && obj.GetType().Equals(this.GetType()))
            {
                IntervalInfo o = obj as IntervalInfo;
                if (o != null)
                {
                    if (this.IntervalType != o.IntervalType)
                    {
                        return false;
                    }
                    if (this.Unit != o.Unit)
                    {
                        return false;
                    }
                    if (this.UnitPrefix != o.UnitPrefix)
                    {
                        return false;
                    }
                    return true;
                }
            }
            return base.Equals(obj);
        }

        
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        

        /// <remarks/>
        public IntervalInfo GetUniqueDeepCopy()
        {
            IntervalInfo copy = new IntervalInfo
                                    {
                                        IntervalType = this.IntervalType, Unit = this.Unit, UnitPrefix = this.UnitPrefix
                                    };

            return copy;
        }

        /// <remarks/>
        public bool IsDeepCopyOf(IntervalInfo obj)
        {
            if (obj != null && obj.GetType().Equals(this.GetType()))
            {
                IntervalInfo o = obj as IntervalInfo;
                if (o != null)
                {
                    if (this.IntervalType != o.IntervalType)
                    {
                        return false;
                    }
                    if (this.Unit != o.Unit)
                    {
                        return false;
                    }
                    if (this.UnitPrefix != o.UnitPrefix)
                    {
                        return false;
                    }
                    return true;
                }
            }
            return false;
        }
        
        object IUniqueDeepCopy.GetUniqueDeepCopy()
        {
            return this.GetUniqueDeepCopy();
        }
        bool IUniqueDeepCopy.IsDeepCopyOf(object other)
        {
            return this.IsDeepCopyOf(other as IntervalInfo);
        }

        [XmlIgnore]
        public PQType PQType { get { return PQType.IntervalInfo; } }
    }

    #endregion
}
