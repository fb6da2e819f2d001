using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;
using Elsalix.PowerView.Common;

namespace Elsalix.PowerView.PQ
{
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://tempuri.org/PQData.xsd")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class PQChannel : INotifyPropertyChanged, IPQSimpleProperties, ISupportQuantityInfo, IUniqueDeepCopy, ITypeInfo
    {
        // quantity tynes where ip interval deurations may vary on steady state values
        public const double IpIntervalDurationTolerance = 0.5;
        [System.Xml.Serialization.XmlIgnore()]
        public PQRecord ParentRecord;
        //  measurements
        private PQMeasurementCollection pqMeasurementField;

        private string idField = System.Guid.NewGuid().ToString();
        private string nameField;
        private QuantityInfo quantityInfoField;
        private string _secondaryAxisID = string.Empty;
        private bool _secondaryAxisIDSpecified;

        /// <remarks/>
        protected PQChannel()
        {
			pqMeasurementField = new PQMeasurementCollection(this);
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
                idField = value;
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

        public QuantityInfo QuantityInfo
        {
            get
            {
                return this.quantityInfoField;
            }
            set
            {
                this.quantityInfoField = value;
            }
        }

        // measurements
        [System.Xml.Serialization.XmlElement("PQMeasurements")]
        public System.Collections.ObjectModel.Collection<PQMeasurement> PQMeasurements
        {
            get
            {
                return this.pqMeasurementField;
            }
        }

        /// <remarks/>
        public string SecondaryAxisID
        {
            get
            {
                return this._secondaryAxisID;
            }
            set
            {
                this._secondaryAxisID = value;
                if (value == null)
                {
                    this._secondaryAxisID = string.Empty;
                }
                this._secondaryAxisIDSpecified = (this._secondaryAxisID != string.Empty);
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool SecondaryAxisIDSpecified
        {
            get
            {
                return this._secondaryAxisIDSpecified;
            }
            set
            {
                this._secondaryAxisIDSpecified = value;
            }
        }

        public PQTimeAxis TimeAxis
        {
            get
            {
                if (ParentRecord == null || ParentRecord.ParentPQDataSingleRecord == null)
                {
                    return null;
                }
                return ParentRecord.ParentPQDataSingleRecord.PQTimeAxis;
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

        protected void OnMeasurementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // raise a propertychanged event
            System.ComponentModel.PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
                handler(sender, e);
        }
        #endregion

        public PQChannel(QuantityInfo quantityInfo)
            : this()
        {
            this.quantityInfoField = quantityInfo;
        }

        public PQChannel(IQuantityInfo iQuantityInfo)
            : this()
        {
            this.quantityInfoField = iQuantityInfo as QuantityInfo;
        }

        public PQChannel(QuantityInfo quantityInfo, PQMeasurement singleMeasurementToAdd)
            : this(quantityInfo)
        {
            this.PQMeasurements.Add(singleMeasurementToAdd);
        }

        public override string ToString()
        {
            if (quantityInfoField != null)
            {
                return quantityInfoField.ToString();
            }
            return "quantity info is null";
        }

        public SmartPQMList GetMeasurements(Predicate<PQMeasurement> measurementCriteriaMatch)
        {
            SmartPQMList measurements = new SmartPQMList();
            foreach (PQMeasurement singleMeasurement in this.PQMeasurements)
            {
                if (measurementCriteriaMatch(singleMeasurement))
                {
                    measurements.Add(singleMeasurement);
                }
            }
            return measurements;
        }

        public SmartPQMList GetMeasurements(Predicate<QuantityInfo> channelCriteriaMatch, Predicate<IntervalType> measurementCriteriaMatch)
        {
            SmartPQMList measurements = new SmartPQMList();
            if (channelCriteriaMatch(this.QuantityInfo))
            {
                foreach (PQMeasurement singleMeasurement in this.PQMeasurements)
                {
                    if (measurementCriteriaMatch(singleMeasurement.IntervalType))
                    {
                        measurements.Add(singleMeasurement);
                    }
                }
            }
            return measurements;
        }

        public SmartPQMList GetMeasurements(QuantityType quantityType, IntervalType intervalType)
        {
            SmartPQMList measurements = new SmartPQMList();
            if (this.QuantityInfo.QuantityType == quantityType)
            {
                foreach (PQMeasurement singleMeasurement in this.PQMeasurements)
                {
                    if ((singleMeasurement.IntervalType & intervalType) > 0)
                    {
                        measurements.Add(singleMeasurement);
                    }
                }
            }
            return measurements;
        }

        public SmartPQMList GetMeasurements(IntervalType intervalType)
        {
            SmartPQMList measurements = new SmartPQMList();
            foreach (PQMeasurement singleMeasurement in this.PQMeasurements)
            {
                if (singleMeasurement.IntervalType == Elsalix.PowerView.PQ.IntervalType.Undefined
                    || (singleMeasurement.IntervalType & intervalType) > 0)
                {
                    measurements.Add(singleMeasurement);
                }
            }
            return measurements;
        }

        public SmartPQMList GetAllMeasurements()
        {
            return new SmartPQMList(this.PQMeasurements);
        }

        public PQMeasurement FindMeasurement(IntervalType intervalType)
        {
            foreach (PQMeasurement singleMeasurement in this.PQMeasurements)
            {
                if ((singleMeasurement.IntervalType & intervalType) == intervalType)
                {
                    return singleMeasurement;
                }
            }
            return null;
        }

        public PQMeasurement AddMeasurement(PQMeasurement pQMeasurement)
        {
            this.PQMeasurements.Add(pQMeasurement);
            return pQMeasurement;
        }

        public int NumberOfMeasurements
        {
            get
            {
                return this.PQMeasurements.Count;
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
                PQChannel otherPQChannel = obj as PQChannel;
                if (otherPQChannel != null)
                {
                    #region Primitive Value Type Checks
                    if (this.ID != otherPQChannel.ID)
                    {
                        return false;
                    }
                    if (this.Name != otherPQChannel.Name)
                    {
                        return false;
                    }
                    #endregion

                    #region ValueType Checks
                    if (this.QuantityInfo != otherPQChannel.QuantityInfo)
                    {
                        return false;
                    }
                    #endregion

                    #region Class Checks
                    if (this.PQMeasurements != null)
                    {
                        if (this.PQMeasurements.Count != otherPQChannel.PQMeasurements.Count)
                        {
                            return false;
                        }
                        for (int i = this.PQMeasurements.Count, j = 0; j < i; j++)
                        {
                            if (this.PQMeasurements[j] != otherPQChannel.PQMeasurements[j])
                            {
                                if (this.PQMeasurements[j] != null)
                                {
                                    if (!this.PQMeasurements[j].Equals(otherPQChannel.PQMeasurements[j]))
                                    {
                                        return false;
                                    }
                                }
                            }
                        }
                    }
                    #endregion

                    #region "Specified enabled types"
                    if (this.SecondaryAxisID != otherPQChannel.SecondaryAxisID)
                    {
                        return false;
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

        public PQChannel GetUniqueDeepCopy()
        {
            PQChannel newClassInstance = new PQChannel();

            #region Primitive Value Type Copy
            newClassInstance.ID = System.Guid.NewGuid().ToString();
            newClassInstance.Name = this.Name;
            #endregion

            #region ValueType Copy
            newClassInstance.QuantityInfo = this.QuantityInfo;
            #endregion

            #region Child Type Copy
            if (this.PQMeasurements != null)
            {
                foreach (var item in this.PQMeasurements)
                {
                    newClassInstance.PQMeasurements.Add(item.GetUniqueDeepCopy());
                }
            }
            #endregion

            #region "Specified enabled types"
            newClassInstance.SecondaryAxisID = this.SecondaryAxisID;
            #endregion

            return newClassInstance;
        }

        public bool IsDeepCopyOf(PQChannel obj)
        {
            if (obj != null && obj.GetType().Equals(this.GetType()))
            {
                PQChannel otherPQChannel = obj as PQChannel;
                if (otherPQChannel != null)
                {
                    #region Primitive Value Type Checks

                    if (this.Name != otherPQChannel.Name)
                    {
                        return false;
                    }
                    #endregion

                    #region ValueType Checks
                    if (this.QuantityInfo != otherPQChannel.QuantityInfo)
                    {
                        return false;
                    }
                    #endregion

                    #region Class Checks

                    if (this.PQMeasurements != null)
                    {
                        if (this.PQMeasurements.Count != otherPQChannel.PQMeasurements.Count)
                        {
                            return false;
                        }
                        for (int i = this.PQMeasurements.Count, j = 0; j < i; j++)
                        {
                            if (this.PQMeasurements[j] != otherPQChannel.PQMeasurements[j])
                            {
                                if (this.PQMeasurements[j] != null)
                                {
                                    if (!this.PQMeasurements[j].IsDeepCopyOf(otherPQChannel.PQMeasurements[j]))
                                    {
                                        return false;
                                    }
                                }
                            }
                        }
                    }

                    #endregion

                    #region "Specified enabled types"
                    if (this.SecondaryAxisID != otherPQChannel.SecondaryAxisID)
                    {
                        return false;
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
            return this.IsDeepCopyOf(other as PQChannel);
        }
        #endregion

        #region ITypeInfo Members
        [XmlIgnore]
        public PQType PQType
        {
            get
            {
                return PQType.PQChannel;
            }
        }
        #endregion

        public bool CanBeMergedWith(PQChannel otherChannel)
        {
            if (QuantityInfo.Equals(otherChannel.QuantityInfo))
            {
                foreach (PQMeasurement myMeas in PQMeasurements)
                {
                    bool isAnOtherChannelMeasurementOfSameIntervalType = false;
                    foreach (PQMeasurement otherMeas in otherChannel.PQMeasurements)
                    {
                        if (myMeas.IntervalType == otherMeas.IntervalType)
                        {
                            isAnOtherChannelMeasurementOfSameIntervalType = true;
                            break;
                        }
                    }
                    if (!isAnOtherChannelMeasurementOfSameIntervalType)
                    {
                        return false;
                    }
                }
                return true;
            }
            return false;
        }

        class PQMeasurementCollection : Collection<PQMeasurement>
        {
            private PQChannel parentChannel;

            public PQMeasurementCollection(PQChannel parent)
            {
                this.parentChannel = parent;
            }

            protected override void InsertItem(int index, PQMeasurement item)
            {                
                item.ParentChannel = parentChannel;
                base.InsertItem(index, item);
            }

            protected override void RemoveItem(int index)
            {
                this[index].ParentChannel = null;
                base.RemoveItem(index);
            }

            protected override void SetItem(int index, PQMeasurement item)
            {
                if (item == null)
                    throw new System.ArgumentNullException("item");

                RemoveAt(index);
                InsertItem(index, item);
            }

            protected override void ClearItems()
            {
                while (this.Count != 0)
                {
                    this.RemoveAt(this.Count - 1);
                }
            }

        }
    }
}
