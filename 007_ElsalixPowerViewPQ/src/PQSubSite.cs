using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using Elsalix.PowerView.Common;


namespace Elsalix.PowerView.PQ
{

    /// <remarks/>
    [Serializable]
    [GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [DesignerCategoryAttribute("code")]
    [XmlTypeAttribute(Namespace="http://tempuri.org/PQData.xsd")]
    public class PQSubSite : INotifyPropertyChanged, IPQSimpleProperties, IPQRecordDefinition, IUniqueDeepCopy, ITypeInfo
    {
        #region PRIVATE FIELDS

        [XmlIgnore]
        public PQSite ParentSite;

        private string idField = Guid.NewGuid().ToString();

        private string nameField;

        private string addressField;

        private string locationField;

        private string descriptionField;

        #endregion PRIVATE FIELDS


        #region GENERIC MEMBERS

        /// <remarks/>
        [XmlAttribute()]
        public string ID
        {
            get
            {
                return this.idField;
            }
            set
            {
                this.idField = value;
                RaisePropertyChanged("ID");
            }
        }

        /// <remarks/>
        [XmlAttribute()]
        public string Name
        {
            get
            {
                return this.nameField;
            }
            set
            {
                this.nameField = value;
                RaisePropertyChanged("Name");
            }
        }

        /// <remarks/>
        public string Address
        {
            get
            {
                return this.addressField;
            }
            set
            {
                this.addressField = value;
                RaisePropertyChanged("Address");
            }
        }

        /// <remarks/>
        public string Location
        {
            get
            {
                return this.locationField;
            }
            set
            {
                this.locationField = value;
                RaisePropertyChanged("Location");
            }
        }

        /// <remarks/>
        public string Description
        {
            get
            {
                return this.descriptionField;
            }
            set
            {
                this.descriptionField = value;
                RaisePropertyChanged("Description");
            }
        }
        #endregion GENERIC MEMBERS

        #region INotifyPropertyChanged Implementation
        /// <remarks/>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            System.ComponentModel.PropertyChangedEventHandler handler = this.PropertyChanged;
            if ((handler != null))
            {
                handler(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion INotifyPropertyChanged Implementation

        #region SPECIFIC MEMBERS

        private static string unknownSubSiteName;

        public static string UnknownSubSiteName
        {
            get { return unknownSubSiteName; }
            set { unknownSubSiteName = value; }
        }

        public static PQSubSite Unknown
        {
            get
            {
                PQSubSite unknown = new PQSubSite();
                unknown.ID = Guid.Empty.ToString();
                unknown.Name = unknownSubSiteName;
                return unknown;
            }
        }

        public PQSubSite()
        {
            Name = unknownSubSiteName;
        }

        private PQSubSite GetShallowCopy()
        {
            return MemberwiseClone() as PQSubSite;
        }

        #endregion SPECIFIC MEMBERS


        #region ITypeInfo Members
        public bool IsSameDefinitionAs(Object otherDefinition)
        {
            return IsDeepCopyOf(otherDefinition as PQSubSite);
        }

        [XmlIgnore]
        public bool IsUndefinedYet
        {
            get { return IsSameDefinitionAs(PQSubSite.Unknown); }
        }

        [XmlIgnore]
        public bool IsUnknown
        {
            get { return Equals(PQSubSite.Unknown); }
        }

        public static PQSubSite CreateUsingID(string id)
        {
            return new PQSubSite() { ID = id };
        }

        #endregion ITypeInfo Members

        #region IPQRecordReference Members

        public List<PQDataSingleRecord> GetRecords()
        {
            PQSite site = ParentSite;
            if (site == null)
            {
                return null;
            }

            PQData parent = site.ParentPQData;

            if (parent == null)
            {
                return null;
            }

            List<PQDataSingleRecord> list = new List<PQDataSingleRecord>();

            foreach (PQDataSingleRecord rec in parent.PQDataRecords)
            {
                if (rec == null || rec.PQRecordProperties == null)
                {
                    continue;
                }

                if (rec.PQRecordProperties.ActualSubSiteUsed == this)
                {
                    list.Add(rec);
                }
            }

            return list;
        } 

        #endregion IPQRecordReference Members

        #region IEquatable Members

        public override bool Equals(object obj)
		{
			if (Object.ReferenceEquals(this, obj))
			{
				return true;
			}
			if (obj != null && obj.GetType().Equals(this.GetType()))
			{
				PQSubSite typedObj = obj as PQSubSite;
				if (typedObj != null)
				{
					if (this.ID != typedObj.ID) return false;
					if (this.Name != typedObj.Name) return false;
					if (this.Address != typedObj.Address) return false;
					if (this.Location != typedObj.Location) return false;
					if (this.Description != typedObj.Description) return false;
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

        #endregion IEquatable Members


        #region IUniqueDeepCopy Members

        public PQSubSite GetUniqueDeepCopy()
        {
            PQSubSite copy = new PQSubSite();
            copy.ID = Guid.NewGuid().ToString();
            copy.Name = this.Name;
            copy.Address = this.Address;
            copy.Location = this.Location;
            copy.Description = this.Description;
            return copy;
        }

        public bool IsDeepCopyOf(PQSubSite obj)
        {
            if (obj != null && obj.GetType().Equals(this.GetType()))
            {
                PQSubSite typedObj = obj as PQSubSite;
                if (typedObj != null)
                {
                    if (this.Name != typedObj.Name) return false;
                    if (this.Address != typedObj.Address) return false;
                    if (this.Location != typedObj.Location) return false;
                    if (this.Description != typedObj.Description) return false;
                    return true;
                }
            }
            return false;
        }

        object IUniqueDeepCopy.GetUniqueDeepCopy()
        {
            return GetUniqueDeepCopy();
        }

        bool IUniqueDeepCopy.IsDeepCopyOf(object other)
        {
            return IsDeepCopyOf(other as PQSubSite);
        }


        #endregion IUniqueDeepCopy Members

        [XmlIgnore]
        public PQType PQType
        {
            get { return PQType.PQSubSite; }
        }
    }
}
