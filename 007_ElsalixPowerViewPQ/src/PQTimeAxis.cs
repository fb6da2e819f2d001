namespace Elsalix.PowerView.PQ {
    using System;
    using System.Xml.Serialization;
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/PQData.xsd")]
    public partial class PQTimeAxis : System.ComponentModel.INotifyPropertyChanged, IUniqueDeepCopy, ITypeInfo {
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public PQDataSingleRecord ParentRecord;
        
        private Unit unitField;
        
        private UnitPrefix unitPrefixField;
        
        private bool unitPrefixFieldSpecified;
        
        private double seriesScaleField;
        
        private bool seriesScaleFieldSpecified;
        
        private double seriesOffsetField;
        
        private bool seriesOffsetFieldSpecified;
        
        private double sampleRateField;
        
        private bool sampleRateFieldSpecified;
        
        private ulong numberOfSamplesField;
        
        private bool numberOfSamplesFieldSpecified;

        private double snapshotLengthMsField;

        private bool snapshotLengthMsFieldSpecified;

        private Representation representationField;
        
        /// <remarks/>
        public QuantityType QuantityType {
            get {
                return this.quantityTypeField;
            }
            set {
                this.quantityTypeField = value;
            }
        }
        
        /// <remarks/>
        public Unit Unit {
            get {
                return this.unitField;
            }
            set {
                this.unitField = value;
            }
        }
        
        /// <remarks/>
        public UnitPrefix UnitPrefix {
            get {
                return this.unitPrefixField;
            }
            set {
                this.unitPrefixField = value;
                this.unitPrefixFieldSpecified = true;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool UnitPrefixSpecified {
            get {
                return this.unitPrefixFieldSpecified;
            }
            set {
                this.unitPrefixFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public Representation Representation {
            get {
                return this.representationField;
            }
            set {
                this.representationField = value;
            }
        }
        
        /// <remarks/>
        public double SeriesScale {
            get {
                return this.seriesScaleField;
            }
            set {
                this.seriesScaleField = value;
                this.seriesScaleFieldSpecified = true;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool SeriesScaleSpecified {
            get {
                return this.seriesScaleFieldSpecified;
            }
            set {
                this.seriesScaleFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public double SeriesOffset {
            get {
                return this.seriesOffsetField;
            }
            set {
                this.seriesOffsetField = value;
                this.seriesOffsetFieldSpecified = true;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool SeriesOffsetSpecified {
            get {
                return this.seriesOffsetFieldSpecified;
            }
            set {
                this.seriesOffsetFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public double SampleRate {
            get {
                return this.sampleRateField;
            }
            set {
                this.sampleRateField = value;
                this.sampleRateFieldSpecified = true;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool SampleRateSpecified {
            get {
                return this.sampleRateFieldSpecified;
            }
            set {
                this.sampleRateFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public double SnapshotLengthMs {
            get {
                return this.snapshotLengthMsField;
            }
            set {
                this.snapshotLengthMsField = value;
                this.snapshotLengthMsFieldSpecified = true;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool SnapshotLengthMsSpecified {
            get {
                return this.snapshotLengthMsFieldSpecified;
            }
            set {
                this.snapshotLengthMsFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public ulong NumberOfSamples {
            get {
                return this.numberOfSamplesField;
            }
            set {
                this.numberOfSamplesField = value;
                this.numberOfSamplesFieldSpecified = true;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool NumberOfSamplesSpecified {
            get {
                return this.numberOfSamplesFieldSpecified;
            }
            set {
                this.numberOfSamplesFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public BinaryData BinaryData {
            get {
                if (this.representationField == Representation.ActualValues) {
                    if (actualDateTime != null) {
                        return new BinaryData(actualDateTime);
                    }
                }
                return null;
            }
            set {
                if (value != null) {
                    actualDateTime = value.ToArray() as System.DateTime[];
                }
                else {
                    actualDateTime = null;
                }
            }
        }

    }

    public partial class PQTimeAxis : System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.ComponentModel.PropertyChangedEventHandler onPropertyChangedEventHandler;
        
        /// <remarks/>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged {
            add {
                System.ComponentModel.PropertyChangedEventHandler propertyChangedEventHandler;
                propertyChangedEventHandler = this.onPropertyChangedEventHandler;
                System.ComponentModel.PropertyChangedEventHandler propertyChangedEventHandler2;
                do {
                    propertyChangedEventHandler2 = propertyChangedEventHandler;
                    System.ComponentModel.PropertyChangedEventHandler propertyChangedEventHandler3 = ((System.ComponentModel.PropertyChangedEventHandler)(System.Delegate.Combine(propertyChangedEventHandler2, value)));
                    propertyChangedEventHandler = System.Threading.Interlocked.CompareExchange(ref this.onPropertyChangedEventHandler, propertyChangedEventHandler3, propertyChangedEventHandler2);
                }
                while ((propertyChangedEventHandler != propertyChangedEventHandler2));
            }
            remove {
                System.ComponentModel.PropertyChangedEventHandler propertyChangedEventHandler;
                propertyChangedEventHandler = this.onPropertyChangedEventHandler;
                System.ComponentModel.PropertyChangedEventHandler propertyChangedEventHandler2;
                do {
                    propertyChangedEventHandler2 = propertyChangedEventHandler;
                    System.ComponentModel.PropertyChangedEventHandler propertyChangedEventHandler3 = ((System.ComponentModel.PropertyChangedEventHandler)(System.Delegate.Remove(propertyChangedEventHandler2, value)));
                    propertyChangedEventHandler = System.Threading.Interlocked.CompareExchange(ref this.onPropertyChangedEventHandler, propertyChangedEventHandler3, propertyChangedEventHandler2);
                }
                while ((propertyChangedEventHandler != propertyChangedEventHandler2));
            }
        }
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChangedEventHandler = this.onPropertyChangedEventHandler;
            if ((propertyChangedEventHandler != null)) {
                propertyChangedEventHandler(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    
    }

    public partial class PQTimeAxis {
        
        private System.DateTime[] actualDateTime;

        private QuantityType quantityTypeField = QuantityType.DateTime;

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnore]
        public System.DateTime[] ActualDateTime {
            get {
                return actualDateTime;
            }
            set {
                actualDateTime = value;
            }
        }

        public void AllocateBuffer(int size) {
            // se caso a bufer esteja vazio
            if (actualDateTime == null) {
                actualDateTime = new System.DateTime[size];
            }
            else {
                // se caso a bufer tenha espaço insuficiente
                if (actualDateTime.Length < size) {
                    Common.Log.WriteLine(this, "Buffer resized from: " + actualDateTime.Length);
                    Array.Resize(ref actualDateTime, size);
                    Common.Log.WriteLine(this, "...to: " + actualDateTime.Length);
                }
            }
        }

        public void AddItem(int index, System.DateTime item) {
            if (actualDateTime == null || index >= actualDateTime.Length) {
                AllocateBuffer(index+1);
                Common.Log.WriteLine(this, "Had to resize buffer - index: ", index.ToString());
            }
            actualDateTime[index] = item;
        }

        public void AppendRange(System.DateTime[] dateTime) {
            int dst_idx = (actualDateTime == null) ? 0 : actualDateTime.Length;
            AllocateBuffer(dst_idx + dateTime.Length);
            Array.Copy(dateTime, 0, actualDateTime, dst_idx, dateTime.Length);
        }

        public void AddItem(int startIndex, System.UInt32 instrumentDateTime) {
            AddItem(startIndex, instrumentDateTime, 0);
        }

        public void AddItem(int startIndex, System.UInt32 instrumentDateTime, System.UInt32 instrumentMs) {
            instrumentMs &= 1023;
            AddItem(startIndex, Common.UnixTime.ConvertToDateTime(instrumentDateTime, instrumentMs));
        }

    }

    public partial class PQTimeAxis : IUniqueDeepCopy {

        /// <summary>
        /// Construct an empty data record
        /// </summary>
        public PQTimeAxis() {
        }

        /// <summary>
        /// Construct a data record
        /// </summary>
        /// <param name="timeArray"></param>
        public PQTimeAxis(DateTime[] timeArray) {
            actualDateTime = timeArray;
            quantityTypeField = QuantityType.DateTime;
            unitField = Unit.UTCDateTime;
        }

        /// <summary>
        /// Determine if this is the same actual ValueSet being referenced...
        /// </summary>
        public override bool Equals(object obj) {
            if (ReferenceEquals(this, obj)) {
                return true;
            }

            if (obj != null && obj.GetType().Equals(GetType())) {
                PQTimeAxis otherPQTimeAxis = obj as PQTimeAxis;

                if (otherPQTimeAxis != null) {

                    if (this.QuantityType != otherPQTimeAxis.QuantityType) {
                        return false;
                    }
                    
                    if (this.Unit != otherPQTimeAxis.Unit) {
                        return false;
                    }
                    
                    if (this.UnitPrefix != otherPQTimeAxis.UnitPrefix) {
                        return false;
                    }
                    
                    if (this.Representation != otherPQTimeAxis.Representation) {
                        return false;
                    }
                    
                    if (SeriesScale != otherPQTimeAxis.SeriesScale) {
                        return false;
                    }
                    
                    if (SeriesOffset != otherPQTimeAxis.SeriesOffset) {
                        return false;
                    }

                    if (SampleRate != otherPQTimeAxis.SampleRate) {
                        return false;
                    }

                    if (SnapshotLengthMs != otherPQTimeAxis.SnapshotLengthMs) {
                        return false;
                    }
                    
                    if (NumberOfSamples != otherPQTimeAxis.NumberOfSamples) {
                        return false;
                    }
                    
                    if (ActualDateTime != null) {

                        if (otherPQTimeAxis.ActualDateTime == null || ActualDateTime.Length != otherPQTimeAxis.ActualDateTime.Length) {
                            return false;
                        }
                        int i = 0;
                        int numRows = ActualDateTime.Length;

                        while (i < numRows) {
                            if (ActualDateTime[i] != otherPQTimeAxis.ActualDateTime[i]) {
                                return false;
                            }

                            i++;
                        }
                    }

                    return true;
                }
            }

            return base.Equals(obj);
        }

        /// <summary>
        /// override compatible with equals
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode() {
            return base.GetHashCode();
        }

        /// <summary>
        /// Create a new instance of this object such that changes won't affect the original object...
        /// ie. deep copy without cyclic reference
        /// </summary>
        public PQTimeAxis GetUniqueDeepCopy() {
            PQTimeAxis retVal = new PQTimeAxis();
            
            retVal.QuantityType = QuantityType;
            retVal.Unit = Unit;
            retVal.UnitPrefix = UnitPrefix;
            retVal.Representation = Representation;

            retVal.SeriesScale = SeriesScale;
            retVal.SeriesOffset = SeriesOffset;

            retVal.SampleRate = SampleRate;
            retVal.SnapshotLengthMs = SnapshotLengthMs;
            
            retVal.NumberOfSamples = NumberOfSamples;

            if (ActualDateTime != null) {
                retVal.ActualDateTime = new DateTime[ActualDateTime.Length];

                for (int i = 0; i < ActualDateTime.Length; i++) {

                    retVal.ActualDateTime[i] = ActualDateTime[i];
                }
            }
            return retVal;
        }

        /// <summary>
        /// Determine if our attributes are a duplicat of the supplied record.
        /// </summary>
        public bool IsDeepCopyOf(PQTimeAxis obj) {

            if (obj != null && obj.GetType().Equals(GetType())) {
                PQTimeAxis otherPQTimeAxis = obj as PQTimeAxis;
                if (otherPQTimeAxis != null) {

                    if (this.QuantityType != otherPQTimeAxis.QuantityType) {
                        return false;
                    }
                    
                    if (this.Unit != otherPQTimeAxis.Unit) {
                        return false;
                    }
                    
                    if (this.UnitPrefix != otherPQTimeAxis.UnitPrefix) {
                        return false;
                    }
                    
                    if (this.Representation != otherPQTimeAxis.Representation) {
                        return false;
                    }
                    
                    if (SeriesScale != otherPQTimeAxis.SeriesScale) {
                        return false;
                    }
                    
                    if (SeriesOffset != otherPQTimeAxis.SeriesOffset) {
                        return false;
                    }

                    if (SampleRate != otherPQTimeAxis.SampleRate) {
                        return false;
                    }

                    if (SnapshotLengthMs != otherPQTimeAxis.SnapshotLengthMs) {
                        return false;
                    }
                    
                    if (NumberOfSamples != otherPQTimeAxis.NumberOfSamples) {
                        return false;
                    }

                    if (ActualDateTime != null) {

                        if (otherPQTimeAxis.ActualDateTime == null || ActualDateTime.Length != otherPQTimeAxis.ActualDateTime.Length) {
                            return false;
                        }
                        int i = 0;
                        int numRows = ActualDateTime.Length;

                        while (i < numRows) {
                            if (ActualDateTime[i] != otherPQTimeAxis.ActualDateTime[i]) {
                                return false;
                            }

                            i++;
                        }
                    }
                    return true;
                }
            }
            return false;
        }

        // explicit ineterface impelmentations
        object IUniqueDeepCopy.GetUniqueDeepCopy() {
            return GetUniqueDeepCopy();
        }

        bool IUniqueDeepCopy.IsDeepCopyOf(object other) {
            return IsDeepCopyOf(other as PQTimeAxis);
        }
    }

    public partial class PQTimeAxis {
        /// <summary>
        /// Returns the PQ type
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public PQType PQType {
            get {
                return PQType.PQTimeAxis;
            }
        }
    }
}
