using System;
using System.Linq;
using Elsalix.PowerView.Common;
using System.Xml.Serialization;
using System.ComponentModel;

namespace Elsalix.PowerView.PQ
{
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://tempuri.org/PQData.xsd")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class PQMeasurement : INotifyPropertyChanged, IPQSimpleProperties, ISupportUnitPrefixScaling, IPQMeasurement, IPQMeasurementInfo, ISupportQuantityUnit, ISupportQuantityInfo, IUniqueDeepCopy, ITypeInfo
    {
        // parent data
        [System.Xml.Serialization.XmlIgnore()]
        public PQChannel ParentChannel;
        private string idField = System.Guid.NewGuid().ToString();
        private string nameField;
        private IntervalType intervalTypeField;
        private bool intervalTypeFieldSpecified;

        private UnitInfo unitInfoField;

        private bool unitInfoFieldSpecified;

        private FeatureValues featureValuesField;

        // buffer for actual measured values
        [System.Xml.Serialization.XmlIgnore()]
        private float[] randomAccessValues;

        private ConversionConstants conversionConstantsField;

        [System.Xml.Serialization.XmlIgnore()]
        public float[] AsArray
        {
            get
            {
                return this.randomAccessValues;
            }
            private set
            {
                this.randomAccessValues = value;
                this.CalculateFeatureValues();
            }
        }

        public void SetData(float[] values)
        {
            AsArray = values;
        }

        [System.Xml.Serialization.XmlIgnore()]
        public float this[int index]
        {
            get
            {
                return this.randomAccessValues[index];
            }
            set
            {
                this.randomAccessValues[index] = value;
            }
        }

        [System.Xml.Serialization.XmlIgnore()]
        public int Length
        {
            get
            {
                return randomAccessValues.Length;
            }
        }


        [XmlIgnore()]
        public FeatureValues FeatureValues
        {
            get
            {
                return this.featureValuesField;
            }
            set
            {
                this.featureValuesField = value;
                this.RaisePropertyChanged("FeatureValues");
            }
        }

        public BinaryData BinaryData
        {
            get
            {
                if (this.randomAccessValues != null)
                {
                    return new BinaryData(randomAccessValues);
                }
                return null;
            }
            set
            {
                if (value != null)
                {
                    this.AsArray = value.ToArray() as float[];
                }
                else
                {
                    this.AsArray = null;
                }
            }
        }

        [XmlIgnore]
        public float Max
        {
            get
            {
                return (float)this.featureValuesField[FeatureType.Max].Data;
            }
        }

        [XmlIgnore]
        public float Min
        {
            get
            {
                return (float)this.featureValuesField[FeatureType.Min].Data;
            }
        }

        [System.Xml.Serialization.XmlAttribute()]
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

        [System.Xml.Serialization.XmlAttribute()]
        public string Name
        {
            get
            {
                return this.nameField;
            }
            set
            {
                this.nameField = value;
            }
        }

        public Elsalix.PowerView.PQ.IntervalType IntervalType
        {
            get
            {
                return this.intervalTypeField;
            }
            set
            {
                this.intervalTypeField = value;
                this.intervalTypeFieldSpecified = (value != Elsalix.PowerView.PQ.IntervalType.Undefined);
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IntervalTypeSpecified
        {
            get
            {
                return this.intervalTypeFieldSpecified;
            }
            set
            {
                this.intervalTypeFieldSpecified = value;
            }
        }

        public UnitInfo UnitInfo
        {
            get
            {
                return this.unitInfoField;
            }
            set
            {
                this.unitInfoField = value;
                this.unitInfoFieldSpecified = value != null;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool UnitInfoSpecified
        {
            get
            {
                return this.unitInfoFieldSpecified;
            }
            set
            {
                this.unitInfoFieldSpecified = value;
            }
        }

        /// <remarks/>
        public ConversionConstants ConversionConstants
        {
            get
            {
                return this.conversionConstantsField;
            }
            set
            {
                this.conversionConstantsField = value;
            }
        }

        #region INotifyPropertyChanged Members

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            // raise a propertychanged event
            System.ComponentModel.PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
                handler(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
        #endregion
        // Constructor (protected, just for xml serializer)
        protected PQMeasurement()
        {
            this.conversionConstantsField = new ConversionConstants();
            this.featureValuesField = new FeatureValues();
            this.UnitInfo = UnitInfo.Empty;
        }

        public PQMeasurement(IntervalType intervalType)
            : this()
        {
            this.IntervalType = intervalType;
        }

        public PQMeasurement(IntervalType intervalType, UnitInfo unitInfo)
            : this()
        {
            this.IntervalType = intervalType;
            this.unitInfoField = unitInfo;
        }

        public PQMeasurement(IntervalType intervalType, UnitInfo unitInfo, Single[] actualData)
            : this(intervalType, unitInfo)
        {
            this.AsArray = actualData;
        }

        public PQMeasurement(IntervalType intervalType, Unit unit)
            : this()
        {
            this.IntervalType = intervalType;
            this.unitInfoField = new UnitInfo(unit);
        }

        public PQMeasurement(IntervalType intervalType, Unit unit, Single[] actualData)
            : this()
        {
            this.IntervalType = intervalType;
            this.unitInfoField = new UnitInfo(unit);
            this.AsArray = actualData;
        }

        public void AllocateBuffer(int size)
        {
            if (this.randomAccessValues == null)
            {
                this.randomAccessValues = new float[size];
            }
            else if (this.randomAccessValues.Length < size)
            {
				Log.WriteLine(this, "Buffer resized from: " + this.randomAccessValues.Length);
                Array.Resize(ref this.randomAccessValues, size);
				Log.WriteLine(this, "...to: " + this.randomAccessValues.Length);
            }
        }

        public void AddItem(int index, Single item)
        {
            if (this.randomAccessValues == null || index >= this.randomAccessValues.Length)
            {
                AllocateBuffer(index + 1);
				Log.WriteLine(this, "Had to resize buffer - index: ", index.ToString());
            }
            this.randomAccessValues[index] = item;
            UpdateFeatures(item);
        }

        private void UpdateFeatures(Single item)
        {
            if (Single.IsNaN(item))
                return;

            if (featureValuesField[FeatureType.Min].Data > item)
            {
                featureValuesField[FeatureType.Min].Data = item;
            }
            if (featureValuesField[FeatureType.Max].Data < item)
            {
                featureValuesField[FeatureType.Max].Data = item;
            }
        }

        public void CalculateFeatureValues()
        {
            if (this.randomAccessValues == null)
            {
                this.featureValuesField = new FeatureValues();
                return;
            }
            else if (this.randomAccessValues.Length > 0)
            {
                featureValuesField[FeatureType.Min].Data = Single.MaxValue;
                featureValuesField[FeatureType.Max].Data = Single.MinValue;
            }
            foreach (var item in this.randomAccessValues)
            {
                Single convertItem = (Single)item;
                if (Single.IsNaN(convertItem))
                    continue;

                if (featureValuesField[FeatureType.Min].Data > convertItem)
                {
                    featureValuesField[FeatureType.Min].Data = convertItem;
                }
                if (featureValuesField[FeatureType.Max].Data < convertItem)
                {
                    featureValuesField[FeatureType.Max].Data = convertItem;
                }

            }
            if (featureValuesField[FeatureType.Max].Data == Single.MinValue)
            {
                this.featureValuesField[FeatureType.Max].Data = 0.0f;
            }
            if (featureValuesField[FeatureType.Min].Data == Single.MaxValue)
            {
                this.featureValuesField[FeatureType.Min].Data = 0.0f;
            }
        }

        public void AddItem(int index, ushort item)
        {
            AddItem(index, item / 10f);
        }

        public void UnsafeAddItem(ulong index, Single item)
        {
            this.randomAccessValues[index] = item;
            UpdateFeatures(item);
        }

        public void AppendRange(float[] items)
        {
			int oldLength;
			if( this.randomAccessValues != null )
				oldLength = this.randomAccessValues.Length;
			else
				oldLength = 0;
			
			this.AllocateBuffer(oldLength + items.Length);
			
			Log.DebugWriteLine(this, "AppendRange, previousLen=", oldLength.ToString(), ", newLen=", this.randomAccessValues.Length.ToString());			

			Array.Copy(items, 0, this.randomAccessValues, oldLength, items.Length);
			CalculateFeatureValues();
        }

        public void AppendRange(PQMeasurement otherMeas)
        {
            AppendRange(otherMeas.randomAccessValues);
        }


        public override string ToString()
        {
            if (nameField != null)
            {
                return nameField;
            }
            if (ParentChannel != null)
            {
                return ParentChannel.ToString() + (this.unitInfoField == null ? string.Empty : " " + this.unitInfoField.ToString());
            }
            return "name null, parent null";
        }

        public bool IsIntervalType(IntervalType intervalFilter)
        {
            return (this.IntervalType == Elsalix.PowerView.PQ.IntervalType.Undefined || (this.IntervalType & intervalFilter) > 0);
        }

        public void Rescale(double ratio)
        {
            if (ratio != 1.0)
            {
                System.Single fratio = (Single)ratio;
                for (int i = 0; i < this.randomAccessValues.Length; i++)
                {
                    this.randomAccessValues[i] *= fratio;
                }
                this.FeatureValues.Rescale(ratio);
            }
        }

        // returns the absolute value of the data with the biggest amplitude
        public double MaxAbsoluteValue
        {
            get { return Math.Max(Math.Abs(Min), Math.Abs(Max)); }
        }
        
        public void ChangePrefix(UnitPrefix unitPrefix)
        {
            this.UnitInfo = this.UnitInfo.SetUnitPrefix(unitPrefix);
        }

        // get the quantity info - this is a wrapper for our ParentChannel
        public QuantityInfo QuantityInfo
        {
            get
            {
                if (this.ParentChannel != null)
                {
                    return this.ParentChannel.QuantityInfo;
                }
                return QuantityInfo.Empty;
            }
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj))
            {
                return true;
            }
            if (obj != null && obj.GetType().Equals(this.GetType()))
            {
                PQMeasurement otherPQMeasurement = obj as PQMeasurement;
                if (otherPQMeasurement != null)
                {
                    #region Primitive Value Type Checks
                    if (this.AsArray != null)
                    {
                        if (otherPQMeasurement.AsArray == null || this.AsArray.Length != otherPQMeasurement.AsArray.Length)
                        {
                            return false;
                        }
                        for (int i = this.AsArray.Length, j = 0; j < i; j++)
                        {
                            if (this.AsArray[j] != otherPQMeasurement.AsArray[j])
                            {
                                return false;
                            }
                        }
                    }
                    if (this.ID != otherPQMeasurement.ID)
                    {
                        return false;
                    }
                    if (this.Name != otherPQMeasurement.Name)
                    {
                        return false;
                    }
                    #endregion

                    #region ValueType Checks
                    if (this.IntervalType != otherPQMeasurement.IntervalType)
                    {
                        return false;
                    }
                    if (this.UnitInfo != otherPQMeasurement.UnitInfo)
                    {
                        return false;
                    }
                    #endregion

                    #region Class Checks
                    if (this.FeatureValues != otherPQMeasurement.FeatureValues)
                    {
                        if (this.FeatureValues != null)
                        {
                            if (!this.FeatureValues.Equals(otherPQMeasurement.FeatureValues))
                            {
                                return false;
                            }
                        }
                    }
                    if (this.ConversionConstants != otherPQMeasurement.ConversionConstants)
                    {
                        if (this.ConversionConstants != null)
                        {
                            if (!this.ConversionConstants.Equals(otherPQMeasurement.ConversionConstants))
                            {
                                return false;
                            }
                        }
                    }
                    #endregion

                    return true;
                }
            }
            return base.Equals(obj);
        }

        public override int GetHashCode()
        {
            if (ID != null)
            {
                return ID.GetHashCode();
            }
            return base.GetHashCode();
        }

        public PQMeasurement GetUniqueDeepCopy()
        {
            PQMeasurement newClassInstance = new PQMeasurement();
            if (this.AsArray != null)
            {
                newClassInstance.AsArray = new float[this.AsArray.Length];
                for (int i = 0; i < this.AsArray.Length; i++)
                {
                    newClassInstance.AsArray[i] = this.AsArray[i];
                }
            }
            if (this.FeatureValues != null)
            {
                newClassInstance.FeatureValues = this.FeatureValues.GetUniqueDeepCopy();
            }
            newClassInstance.ID = System.Guid.NewGuid().ToString();
            newClassInstance.Name = this.Name;
            newClassInstance.IntervalType = this.IntervalType;
            newClassInstance.UnitInfo = this.UnitInfo;
            if (this.ConversionConstants != null)
            {
                newClassInstance.ConversionConstants = this.ConversionConstants.GetUniqueDeepCopy();
            }
            return newClassInstance;
        }

        public bool IsDeepCopyOf(PQMeasurement obj)
        {
            if (obj != null && obj.GetType().Equals(this.GetType()))
            {
                PQMeasurement otherPQMeasurement = obj as PQMeasurement;
                if (otherPQMeasurement != null)
                {
                    #region Primitive Value Type Checks
                    if (this.AsArray != null)
                    {
                        if (otherPQMeasurement.AsArray == null || this.AsArray.Length != otherPQMeasurement.AsArray.Length)
                        {
                            return false;
                        }
                        for (int i = this.AsArray.Length, j = 0; j < i; j++)
                        {
                            if (this.AsArray[j] != otherPQMeasurement.AsArray[j])
                            {
                                return false;
                            }
                        }
                    }
                    if (this.Name != otherPQMeasurement.Name)
                    {
                        return false;
                    }
                    #endregion

                    #region ValueType Checks
                    if (this.IntervalType != otherPQMeasurement.IntervalType)
                    {
                        return false;
                    }
                    if (this.UnitInfo != otherPQMeasurement.UnitInfo)
                    {
                        return false;
                    }
                    #endregion

                    #region Class Checks
                    if (this.FeatureValues != otherPQMeasurement.FeatureValues)
                    {
                        if (this.FeatureValues != null)
                        {
                            if (!this.FeatureValues.IsDeepCopyOf(otherPQMeasurement.FeatureValues))
                            {
                                return false;
                            }
                        }
                    }
                    if (this.ConversionConstants != otherPQMeasurement.ConversionConstants)
                    {
                        if (this.ConversionConstants != null)
                        {
                            if (!this.ConversionConstants.IsDeepCopyOf(otherPQMeasurement.ConversionConstants))
                            {
                                return false;
                            }
                        }
                    }
                    #endregion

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
            return this.IsDeepCopyOf(other as PQMeasurement);
        }
        #endregion

        #region ITypeInfo Members

        [XmlIgnore]
        public PQType PQType
        {
            get
            {
                return PQType.PQMeasurement;
            }
        }
        #endregion
    }
}
