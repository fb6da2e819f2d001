namespace Elsalix.PowerView.PQ {
    using System;
    using System.Xml.Serialization;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/PQData.xsd")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class PQRecordEnergy : System.ComponentModel.INotifyPropertyChanged, IUniqueDeepCopy, ITypeInfo {
        
        private double activeEnergyPositiveField;
        
        private double activeEnergyNegativeField;
        
        private double reactiveEnergyPositiveField;
        
        private double reactiveEnergyNegativeField;
        
        /// <remarks/>
        public double ActiveEnergyPositive {
            get {
                return this.activeEnergyPositiveField;
            }
            set {
                this.activeEnergyPositiveField = value;
                RaisePropertyChanged("ActiveEnergyPositive");
            }
        }
        
        /// <remarks/>
        public double ActiveEnergyNegative {
            get {
                return this.activeEnergyNegativeField;
            }
            set {
                this.activeEnergyNegativeField = value;
                RaisePropertyChanged("ActiveEnergyNegative");
            }
        }
        
        /// <remarks/>
        public double ReactiveEnergyPositive {
            get {
                return this.reactiveEnergyPositiveField;
            }
            set {
                this.reactiveEnergyPositiveField = value;
                RaisePropertyChanged("ReactiveEnergyPositive");
            }
        }
        
        /// <remarks/>
        public double ReactiveEnergyNegative {
            get {
                return this.reactiveEnergyNegativeField;
            }
            set {
                this.reactiveEnergyNegativeField = value;
                RaisePropertyChanged("ReactiveEnergyNegative");
            }
        }
    }

    public partial class PQRecordEnergy : System.ComponentModel.INotifyPropertyChanged {

        [field: NonSerialized()]
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChangedEventHandler = PropertyChanged;

            if ((propertyChangedEventHandler != null)) {
                propertyChangedEventHandler(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }

    }

    public partial class PQRecordEnergy {

        /// <summary>
        /// Create a shallow copy
        /// </summary>
        public PQRecordEnergy GetShallowCopy() {
            return (PQRecordEnergy)MemberwiseClone();
        }

        /// <summary>
        /// Determine if this is the same actual ValueSet being referenced...
        /// </summary>
        public override bool Equals(object obj) {
            if (ReferenceEquals(this, obj)) {
                return true;
            }

            if (obj != null && obj.GetType().Equals(GetType())) {
                PQRecordEnergy otherPQRecordEnergy = obj as PQRecordEnergy;

                if (otherPQRecordEnergy != null) {

                    if (this.ActiveEnergyPositive != otherPQRecordEnergy.ActiveEnergyPositive) {
                        return false;
                    } 
                   
                    if (this.ActiveEnergyNegative != otherPQRecordEnergy.ActiveEnergyNegative) {
                        return false;
                    }
                    
                    if (this.ReactiveEnergyPositive != otherPQRecordEnergy.ReactiveEnergyPositive) {
                        return false;
                    }
                    if (this.ReactiveEnergyNegative != otherPQRecordEnergy.ReactiveEnergyNegative) {
                        return false;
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
        public PQRecordEnergy GetUniqueDeepCopy() {
            return new PQRecordEnergy() {
                ActiveEnergyPositive = this.ActiveEnergyPositive,
                ActiveEnergyNegative = this.ActiveEnergyNegative,
                ReactiveEnergyPositive = this.ReactiveEnergyPositive,
                ReactiveEnergyNegative = this.ReactiveEnergyNegative
            };
        }

        /// <summary>
        /// Determine if our attributes are a duplicat of the supplied record.
        /// </summary>
        public bool IsDeepCopyOf(PQRecordEnergy obj) {

            if (obj != null && obj.GetType().Equals(GetType())) {
                PQRecordEnergy otherPQRecordEnergy = obj as PQRecordEnergy;
                if (otherPQRecordEnergy != null) {

                    if (this.ActiveEnergyPositive != otherPQRecordEnergy.ActiveEnergyPositive) {
                        return false;
                    }

                    if (this.ActiveEnergyNegative != otherPQRecordEnergy.ActiveEnergyNegative) {
                        return false;
                    }
            
                    if (this.ReactiveEnergyPositive != otherPQRecordEnergy.ReactiveEnergyPositive) {
                        return false;
                    }

                    if (this.ReactiveEnergyNegative != otherPQRecordEnergy.ReactiveEnergyNegative) {
                        return false;
                    }
                    return true;
                }
            }
            return false;
        }

        object IUniqueDeepCopy.GetUniqueDeepCopy() {
            return GetUniqueDeepCopy();
        }

        bool IUniqueDeepCopy.IsDeepCopyOf(object other) {
            return IsDeepCopyOf(other as PQRecordEnergy);
        }
    }

    public partial class PQRecordEnergy {
        /// <summary>
        /// Returns the PQ type
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public PQType PQType {
            get {
                return PQType.PQRecordEnergy;
            }
        }
    }
}
