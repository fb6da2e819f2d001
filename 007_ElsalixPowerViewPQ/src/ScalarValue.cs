using System;

namespace Elsalix.PowerView.PQ
{

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://tempuri.org/PQData.xsd")]
    public class ScalarValue : System.ComponentModel.INotifyPropertyChanged, ISupportQuantityUnitValue, ISupportUnitPrefixScaling, ISupportQuantityUnit, ISupportQuantityInfo, IUniqueDeepCopy, ITypeInfo
    {

        private double valueField;

        protected QuantityInfo quantityInfoField;
        protected UnitInfo unitInfoField;
        /// <summary>
        /// Gets QuantityInfo
        /// </summary>
        public QuantityInfo QuantityInfo
        {
            get { return this.quantityInfoField; }
            set { this.quantityInfoField = value; }
        }

        /// <summary>
        /// Gets Unit Info
        /// </summary>
        public UnitInfo UnitInfo
        {
            get { return this.unitInfoField; }
            set
            {
                this.unitInfoField = value;
                this.RaisePropertyChanged("UnitInfo");
            }
        }

        /// <summary>
        /// Gets Value
        /// </summary>
        public double Value
        {
            get { return this.valueField; }
            set
            {
                this.valueField = value;
                this.RaisePropertyChanged("Value");
            }
        }

        /// <summary>
        /// Determines if current <see cref="Value"/> is a valid double value.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ValueValid { get { return Double.IsInfinity(valueField) == false && Double.IsNaN(valueField) == false; } }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            System.ComponentModel.PropertyChangedEventHandler propertyChangedHandler = this.PropertyChanged;
            if ((propertyChangedHandler != null))
            {
                propertyChangedHandler(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Tests if current ScalarValue has the same <see cref="QuantityInfo">quantity and unit type</see> as argument <paramref name="otherValue"/>
        /// </summary>
        /// <param name="otherValue"> <see cref="ScalarValue"/> in question</param>
        /// <returns>True if current <see cref="ScalarValue"/> and argument <paramref name="otherValue"/> are of the same quantity and unit type.</returns>
        public bool IsSameQuantityUnitAs(ScalarValue otherValue)
        {
            return this.quantityInfoField.QuantityType == otherValue.quantityInfoField.QuantityType &&
                this.quantityInfoField.PhaseType == otherValue.quantityInfoField.PhaseType &&
                this.unitInfoField.Unit == otherValue.unitInfoField.Unit &&
                this.unitInfoField.UnitPrefix == otherValue.unitInfoField.UnitPrefix;
        }

        /// <summary>        
        /// Overridden ToString() returns a string representation of the ScalarValue class.
        /// This method is useful for debugging.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return "ScalarValue: " + this.quantityInfoField + ", VALUE=" + this.valueField;
        }

        /// <summary>
        /// Basic constructor that creates a ScalarValue object with a null value.
        /// </summary>
        public ScalarValue()
        {
            this.QuantityInfo = QuantityInfo.Empty;
            this.UnitInfo = PQ.UnitInfo.Empty;
        }

        /// <summary>
        /// Constructor that creates a ScalarValue with a default unit, and assigns a specified QuantityType and PhaseType to the object.
        /// This constructor is used mostly for test purposes.
        /// </summary>
        /// <param name="quantityType">Specifies the quantity type.</param>
        /// <param name="phaseType">Specifies the phase type.</param>
        /// <param name="value">Provides the value of the scalar quantity.</param>
        public ScalarValue(QuantityType quantityType, PhaseType phaseType, double value)
            : this(quantityType, phaseType, value, quantityType.GetDefaultUnit(), UnitPrefix.None)
        {

        }

        /// <summary>
        /// Constructor that creates a ScalarValue with the specified QuantityType and PhaseType and UnitPrefix.
        /// </summary>
        /// <param name="quantityType">Specifies the quantity type.</param>
        /// <param name="phaseType">Specifies the phase type.</param>
        /// <param name="value">Provides the value of the scalar quantity.</param>
        /// <param name="unitPrefix">Specifies the unit prefix.</param>
        public ScalarValue(QuantityType quantityType, PhaseType phaseType, double value, UnitPrefix unitPrefix)
            : this(quantityType, phaseType, value, quantityType.GetDefaultUnit(), unitPrefix)
        {

        }

        /// <summary>
        /// Constructor that creates a ScalarValue with the specified QuantityType and PhaseType and Unit.
        /// </summary>
        /// <param name="quantityType">Specifies the quantity type.</param>
        /// <param name="phaseType">Specifies the phase type.</param>
        /// <param name="value">Provides the value of the scalar quantity.</param>
        /// <param name="quantityUnits">Specifies the quantity unit.</param>
        public ScalarValue(QuantityType quantityType, PhaseType phaseType, double value, Unit quantityUnits)
            : this(quantityType, phaseType, value, quantityUnits, UnitPrefix.None)
        {

        }

        /// <summary>
        /// Constructor that creates a ScalarValue with the specified QuantityType, PhaseType, Unit and UnitPrefix.
        /// </summary>
        /// <param name="quantityType">Specifies the quantity type.</param>
        /// <param name="phaseType">Specifies the phase type.</param>
        /// <param name="value">Provides the value of the scalar quantity.</param>
        /// <param name="quantityUnits">Specifies the quantity unit.</param>
        /// <param name="unitPrefix">Specifies the unit prefix.</param>
        public ScalarValue(QuantityType quantityType, PhaseType phaseType, double value, Unit quantityUnits, UnitPrefix unitPrefix)
            : this()
        {

            this.quantityInfoField = new QuantityInfo(quantityType, phaseType);
            this.unitInfoField = new UnitInfo(quantityUnits, unitPrefix);

            this.Value = value;

        }

        /// <summary>
        /// Constructor with empty values for value.
        /// </summary>
        /// <param name="quantityInfo">Reference to <see cref="QuantityInfo"/> object.</param>
        /// <param name="unitInfo">Reference to <see cref="UnitInfo"/> object.</param>
        public ScalarValue(QuantityInfo quantityInfo, UnitInfo unitInfo)
        {
            this.QuantityInfo = quantityInfo;
            this.UnitInfo = unitInfo;
        }
        /// <summary>
        /// Constructor with initial argument assignments.
        /// </summary>
        /// <param name="quantityInfo">Reference to <see cref="QuantityInfo"/> object.</param>
        /// <param name="unitInfo">Reference to <see cref="UnitInfo"/> object.</param>
        /// <param name="value">Value of the scalar quantity.</param>
        public ScalarValue(QuantityInfo quantityInfo, UnitInfo unitInfo, double value)
        {
            this.QuantityInfo = quantityInfo;
            this.UnitInfo = unitInfo;
            this.Value = value;
        }

        /// <summary>
        /// Constructor that creates a ScalarValue with the specified <see cref="QuantityInfo"/> and value. Default unit is used.
        /// </summary>
        /// <param name="quantityInfo">Specifies the quantity info.</param>
        /// <param name="value">Provides the value of the scalar quantity.</param>
        public ScalarValue(QuantityInfo quantityInfo, double value)
        {
            this.QuantityInfo = quantityInfo;
            this.UnitInfo = new UnitInfo(quantityInfo.QuantityType.GetDefaultUnit());
            this.Value = value;
        }

        /// <summary>
        /// Constructor that creates a ScalarValue with with the specified <see cref="QuantityInfo"/>, value and <see cref="UnitPrefix"/>.
        /// </summary>
        /// <param name="quantityInfo">Specifies the quantity info.</param>
        /// <param name="unitPrefix">Specifies the unit prefix.</param>
        /// <param name="value">Provides the value of the scalar quantity.</param>
        public ScalarValue(QuantityInfo quantityInfo, UnitPrefix unitPrefix, double value)
        {
            this.QuantityInfo = quantityInfo;
            this.UnitInfo = new UnitInfo(quantityInfo.QuantityType.GetDefaultUnit(), unitPrefix);
            this.Value = value;
        }

        /// <summary>
        /// Create a shallow copy of current <see cref="ScalarValue"/> object.
        /// </summary>
        /// <returns>Shallow copy of current <see cref="ScalarValue"/> object.</returns>
        public ScalarValue GetShallowCopy()
        {
            return (ScalarValue)this.MemberwiseClone();
        }

        public void Rescale(double scaleFactor) { this.Value *= scaleFactor; }
        public double MaxAbsoluteValue
        {
            get
            {
                return Math.Abs(this.Value);
            }
        }
        public void ChangePrefix(UnitPrefix unitPrefix)
        {
            this.UnitInfo = this.UnitInfo.SetUnitPrefix(unitPrefix);

        }


        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj))
                return true;

            if (obj != null)
                if (obj.GetType().Equals(this.GetType()))
                {
                    ScalarValue castedObj = obj as ScalarValue;
                    if (castedObj != null)
                    {
                        if (this.QuantityInfo != castedObj.QuantityInfo) return false;
                        if (this.UnitInfo != castedObj.UnitInfo) return false;

                        if (this.Value != castedObj.Value) return false;
                        return true;
                    }
                }

            return base.Equals(obj);
        }

        public override int GetHashCode()
        {
            return this.Value == 0 ? 0 : this.Value.GetHashCode();
        }
        #region IUniqueDeepCopy<ScalarValue> Members

        public ScalarValue GetUniqueDeepCopy()
        {
            ScalarValue copy = new ScalarValue();
            copy.QuantityInfo = this.QuantityInfo;
            copy.UnitInfo = this.UnitInfo;
            copy.Value = this.Value;

            return copy;
        }

        public bool IsDeepCopyOf(ScalarValue obj)
        {
            if (obj != null)
                if (obj.GetType().Equals(this.GetType()))
                {
                    ScalarValue castedObj = obj as ScalarValue;
                    if (castedObj != null)
                    {
                        if (this.QuantityInfo != castedObj.QuantityInfo) return false;
                        if (this.UnitInfo != castedObj.UnitInfo) return false;

                        if (this.Value != castedObj.Value) return false;

                        return true;
                    }
                }

            return false;
        }

        #endregion
        #region IUniqueDeepCopy Members

        object IUniqueDeepCopy.GetUniqueDeepCopy()
        {
            return this.GetUniqueDeepCopy();
        }

        bool IUniqueDeepCopy.IsDeepCopyOf(object other)
        {
            return this.IsDeepCopyOf(other as ScalarValue);
        }

        #endregion

        ///<summary>
        /// Property pointing to ScalarValue class.
        ///</summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public PQType PQType
        {
            get { return PQType.ScalarValue; }
        }
    }
}
