using System;
using Elsalix.PowerView.Common;


namespace Elsalix.PowerView.PQ
{
    [System.Serializable()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://tempuri.org/PQData.xsd")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    public class PQInstrument : System.ComponentModel.INotifyPropertyChanged, IPQSimpleProperties, IPQRecordDefinition, IUniqueDeepCopy, ITypeInfo
    {
        private string idField = Guid.NewGuid().ToString();

        private string nameField;

        private Family familyField;

        private bool familyFieldSpecified;

        private string modelField;

        private string companyField;

        private string serialNumberField;

        private ulong hardwareVersionSimpleField;

        private bool hardwareVersionSimpleFieldSpecified;

        private ulong firmwareVersionSimpleField;

        private long buildVersionSimpleField;

        private bool firmwareVersionSimpleFieldSpecified;

        private bool buildVersionSimpleFieldSpecified;

        private string hardwareVersionExtendedField;

        private string firmwareVersionExtendedField;

        private string buildVersionExtendedField;

        private ulong functionCodeField;

        private bool functionCodeFieldSpecified;

        private string userDataField;

        private DateTime dateManufacturedField;

        private bool dateManufacturedFieldSpecified;

        private DateTime lastConnectedField;

        private bool lastConnectedFieldSpecified;

        private string descriptionField;

        private string lastConnectionTypeField;

        private bool lastConnectionTypeFieldSpecified;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ID
        {
            get
            {
                return this.idField;
            }
            set
            {
                this.idField = value;
                this.RaisePropertyChanged("ID");
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Name
        {
            get
            {
                return this.nameField;
            }
            set
            {
                this.nameField = value;
                this.RaisePropertyChanged("Name");
            }
        }

        public Family Family
        {
            get
            {
                return this.familyField;
            }
            set
            {
                this.familyField = value;
                this.familyFieldSpecified = true;
                this.RaisePropertyChanged("Family");
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FamilySpecified
        {
            get
            {
                return this.familyFieldSpecified;
            }
            set
            {
                this.familyFieldSpecified = value;
                this.RaisePropertyChanged("FamilySpecified");
            }
        }

        public string Model
        {
            get
            {
                return this.modelField;
            }
            set
            {
                this.modelField = Utility.GetXmlSafeString(value);
                this.RaisePropertyChanged("Model");
            }
        }

        public string Company
        {
            get
            {
                return this.companyField;
            }
            set
            {
                this.companyField = Utility.GetXmlSafeString(value);
                this.RaisePropertyChanged("Company");
            }
        }

        public string SerialNumber
        {
            get
            {
                return this.serialNumberField;
            }
            set
            {
                this.serialNumberField = Utility.GetXmlSafeString(value);
                this.RaisePropertyChanged("SerialNumber");
            }
        }

        public ulong HardwareVersionSimple
        {
            get
            {
                return this.hardwareVersionSimpleField;
            }
            set
            {
                this.hardwareVersionSimpleField = value;
                this.hardwareVersionSimpleFieldSpecified = true;
                this.RaisePropertyChanged("HardwareVersionSimple");
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool HardwareVersionSimpleSpecified
        {
            get
            {
                return this.hardwareVersionSimpleFieldSpecified;
            }
            set
            {
                this.hardwareVersionSimpleFieldSpecified = value;
                this.RaisePropertyChanged("HardwareVersionSimpleSpecified");
            }
        }

        public ulong FirmwareVersionSimple
        {
            get
            {
                return this.firmwareVersionSimpleField;
            }
            set
            {
                this.firmwareVersionSimpleField = value;
                this.firmwareVersionSimpleFieldSpecified = true;
                this.RaisePropertyChanged("FirmwareVersionSimple");
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FirmwareVersionSimpleSpecified
        {
            get
            {
                return this.firmwareVersionSimpleFieldSpecified;
            }
            set
            {
                this.firmwareVersionSimpleFieldSpecified = value;
                this.RaisePropertyChanged("FirmwareVersionSimpleSpecified");
            }
        }

        public long BuildVersionSimple
        {
            get
            {
                return this.buildVersionSimpleField;
            }
            set
            {
                this.buildVersionSimpleField = value;
                this.buildVersionSimpleFieldSpecified = true;
                this.RaisePropertyChanged("BuildVersionSimple");
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool BuildVersionSimpleSpecified
        {
            get
            {
                return this.buildVersionSimpleFieldSpecified;
            }
            set
            {
                this.buildVersionSimpleFieldSpecified = value;
                this.RaisePropertyChanged("BuildVersionSimpleSpecified");
            }
        }

        public string HardwareVersionExtended
        {
            get
            {
                return this.hardwareVersionExtendedField;
            }
            set
            {
                this.hardwareVersionExtendedField = value;
                this.RaisePropertyChanged("HardwareVersionExtended");
            }
        }

        public string FirmwareVersionExtended
        {
            get
            {
                return this.firmwareVersionExtendedField;
            }
            set
            {
                this.firmwareVersionExtendedField = value;
                this.RaisePropertyChanged("FirmwareVersionExtended");
            }
        }

        public string BuildVersionExtended
        {
            get
            {
                return this.buildVersionExtendedField;
            }
            set
            {
                this.buildVersionExtendedField = value;
                this.RaisePropertyChanged("BuildVersionExtended");
            }
        }

        public ulong FunctionCode
        {
            get
            {
                return this.functionCodeField;
            }
            set
            {
                this.functionCodeField = value;
                this.functionCodeFieldSpecified = (value != 0);
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FunctionCodeSpecified
        {
            get
            {
                return this.functionCodeFieldSpecified;
            }
            set
            {
                this.functionCodeFieldSpecified = value;
            }
        }

        public string UserData
        {
            get
            {
                return this.userDataField;
            }
            set
            {
                this.userDataField = Utility.GetXmlSafeString(value);
                this.RaisePropertyChanged("UserData");
            }
        }

        public DateTime DateManufactured
        {
            get
            {
                return this.dateManufacturedField;
            }
            set
            {
                this.dateManufacturedField = value;
                this.dateManufacturedFieldSpecified = true;
                this.RaisePropertyChanged("DateManufactured");
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DateManufacturedSpecified
        {
            get
            {
                return this.dateManufacturedFieldSpecified;
            }
            set
            {
                this.dateManufacturedFieldSpecified = value;
                this.RaisePropertyChanged("DateManufacturedSpecified");
            }
        }

        public DateTime LastConnected
        {
            get
            {
                return this.lastConnectedField;
            }
            set
            {
                this.lastConnectedField = value;
                this.lastConnectedFieldSpecified = true;
                this.RaisePropertyChanged("LastConnected");
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool LastConnectedSpecified
        {
            get
            {
                return this.lastConnectedFieldSpecified;
            }
            set
            {
                this.lastConnectedFieldSpecified = value;
                this.RaisePropertyChanged("LastConnectedSpecified");
            }
        }

        public string Description
        {
            get
            {
                return this.descriptionField;
            }
            set
            {
                this.descriptionField = value;
                this.RaisePropertyChanged("Description");
            }
        }

        public string LastConnectionType
        {
            get
            {
                return this.lastConnectionTypeField;
            }
            set
            {
                this.lastConnectionTypeField = value;
                this.lastConnectionTypeFieldSpecified = true;
                this.RaisePropertyChanged("LastConnectionType");
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool LastConnectionTypeSpecified
        {
            get
            {
                return this.lastConnectionTypeFieldSpecified;
            }
            set
            {
                this.lastConnectionTypeFieldSpecified = value;
                this.RaisePropertyChanged("LastConnectionTypeSpecified");
            }
        }

        public bool IsUnofficialBuild
        {
            get
            {
                return this.BuildVersionSimple == 65535L;
            }
        }

        [System.Xml.Serialization.XmlIgnore()]
        public PQData ParentPQData = null;

        public static PQInstrument Unknown
        {
            get
            {
                PQInstrument inst = new PQInstrument();
                inst.ID = Guid.Empty.ToString();
                return inst;
            }
        }

        private PQInstrument GetShallowCopy()
        {
            return (PQInstrument)this.MemberwiseClone();
        }

        #region helper functions

        public static PQInstrument GetForcedPQPlusPlus()
        {
            return new PQInstrument() { Family = PQ.Family.PowerQ4, FirmwareVersionSimple = 100, HardwareVersionSimple = 20, Model = "PQ4 FORCED", Name = "Elsalix PQ4 FORCED", SerialNumber = "FORCED!!!" };
        }

        public override string ToString()
        {
            return String.Format("{0} Model:{1} SN:{2} HwVer:{3} FwVer:{4}", this.familyField.ToString(), this.modelField, this.serialNumberField, this.hardwareVersionExtendedField, this.firmwareVersionExtendedField);
        }

        public bool IsSameDefinitionAs(object otherDefinition)
        {
            return this.IsDeepCopyOf(otherDefinition as PQInstrument);
        }

        #endregion

        #region IPQSimpleProperties Members

        public bool IsUndefinedYet { get { return this.IsSameDefinitionAs(PQInstrument.Unknown); } }
        public bool IsUnknown { get { return Equals(PQInstrument.Unknown); } }
        
        #endregion
        #region ITypeInfo Members

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public PQType PQType
        {
            get
            {
                return PQType.PQInstrument;
            }
        }


        #endregion
        #region OnPropertyChanged
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null))
            {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion // OnPropertyChanged

        #region IUniqueDeepCopyMembers

        /// <summary>
        /// A new instance with a new ID, and all the same properties as this instance.
        /// Only use this method to copy instruments that are not to be used as references
        /// by actual data (wfm-s, etc.)
        /// </summary>
        public PQInstrument GetUniqueDeepCopy()
        {
            PQInstrument inst = new PQInstrument();
            inst.ID = Guid.NewGuid().ToString();
            inst.Name = Name;
            inst.Family = Family;
            inst.Model = Model;
            inst.Company = Company;
            inst.SerialNumber = SerialNumber;
            inst.HardwareVersionSimple = HardwareVersionSimple;
            inst.FirmwareVersionSimple = FirmwareVersionSimple;
            inst.BuildVersionSimple = BuildVersionSimple;
            inst.HardwareVersionExtended = HardwareVersionExtended;
            inst.FirmwareVersionExtended = FirmwareVersionExtended;
            inst.BuildVersionExtended = BuildVersionExtended;
            inst.FunctionCode = FunctionCode;
            inst.UserData = UserData;
            inst.DateManufactured = DateManufactured;
            inst.LastConnected = LastConnected;
            inst.Description = Description;
            inst.LastConnectionType = LastConnectionType;
            return inst;
        }
        /// <summary>
        /// Checks if "obj" has all the same properties as this instance, irrespective
        /// of instance IDs.
        /// </summary>
        public bool IsDeepCopyOf(PQInstrument obj)
        {
            if ((obj != null) && obj.GetType().Equals(GetType()))
            {
                PQInstrument inst = obj;
                if (inst != null)
                {
                    if (Name != inst.Name) return false;
                    if (Family != inst.Family) return false;
                    if (Model != inst.Model) return false;
                    if (Company != inst.Company) return false;
                    if (SerialNumber != inst.SerialNumber) return false;
                    if (HardwareVersionSimple != inst.HardwareVersionSimple) return false;
                    if (FirmwareVersionSimple != inst.FirmwareVersionSimple) return false;
                    if (BuildVersionSimple != inst.BuildVersionSimple) return false;
                    if (HardwareVersionExtended != inst.HardwareVersionExtended) return false;
                    if (FirmwareVersionExtended != inst.FirmwareVersionExtended) return false;
                    if (BuildVersionExtended != inst.BuildVersionExtended) return false;
                    if (FunctionCode != inst.FunctionCode) return false;
                    if (UserData != inst.UserData) return false;
                    if (Description != inst.Description) return false;
                    return true;
                }
            }
            return false;
        }
        #endregion

        #region Object.Equals and Object.GetHashCode overrides
        public override bool Equals(object obj)
        {
            if (object.ReferenceEquals(this, obj)) return true;
            if ((obj != null) && obj.GetType().Equals(base.GetType()))
            {
                PQInstrument inst = obj as PQInstrument;
                if (inst != null)
                {
                    if (ID != inst.ID) return false;
                    if (Name != inst.Name) return false;
                    if (Family != inst.Family) return false;
                    if (Model != inst.Model) return false;
                    if (Company != inst.Company) return false;
                    if (SerialNumber != inst.SerialNumber) return false;
                    if (HardwareVersionSimple != inst.HardwareVersionSimple) return false;
                    if (FirmwareVersionSimple != inst.FirmwareVersionSimple) return false;
                    if (BuildVersionSimple != inst.BuildVersionSimple) return false;
                    if (HardwareVersionExtended != inst.HardwareVersionExtended) return false;
                    if (FirmwareVersionExtended != inst.FirmwareVersionExtended) return false;
                    if (BuildVersionExtended != inst.BuildVersionExtended) return false;
                    if (FunctionCode != inst.FunctionCode) return false;
                    if (UserData != inst.UserData) return false;
                    if (DateManufactured != inst.DateManufactured) return false;
                    if (LastConnected != inst.LastConnected) return false;
                    if (Description != inst.Description) return false;
                    if (LastConnectionType != inst.LastConnectionType) return false;
                    return true;
                }
            }
            return base.Equals(obj);
        }

        public override int GetHashCode()
        {
            if (this.ID != null) return this.ID.GetHashCode();
            return base.GetHashCode();
        }
        #endregion // Object.Equals and Object.GetHashCode overrides

        #region IUniqueDeepCopy Members

        object IUniqueDeepCopy.GetUniqueDeepCopy()
        {
            return GetUniqueDeepCopy();
        }

        bool IUniqueDeepCopy.IsDeepCopyOf(object other)
        {
            return IsDeepCopyOf(other as PQInstrument);
        }

        #endregion

    }

}
