using System;
using System.Collections.Generic;
using System.ComponentModel;
using Elsalix.PowerView.Common;
using System.Collections.ObjectModel;
using System.Xml.Serialization;


namespace Elsalix.PowerView.PQ
{

    /// <remarks/>
    [Serializable]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/PQData.xsd")]
    public class PQSite : INotifyPropertyChanged, IPQSimpleProperties, IPQRecordDefinition, IUniqueDeepCopy, ITypeInfo
    {
        #region PRIVATE FIELDS

        [XmlIgnore]
        public PQData ParentPQData;     // Not private by intent, sorry.

        private string idField = Guid.NewGuid().ToString();

        private string nameField;

        private string customerField;

        private string companyNameField;

        private string addressField;

        private string cityField;

        private string countryField;

        private string descriptionField;

        private PQSubsitesCollection pQSubSites;

        #endregion PRIVATE FIELDS


        #region GENERIC MEMBERS

        /// <remarks/>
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
                Log.DebugWriteLine(this, "Name changed to: ", value);
                this.nameField = value;
                RaisePropertyChanged("Name");
            }
        }

        /// <remarks/>
        public string Customer
        {
            get
            {
                return this.customerField;
            }
            set
            {
                this.customerField = value;
                RaisePropertyChanged("Customer");
            }
        }

        /// <remarks/>
        public string CompanyName
        {
            get
            {
                return this.companyNameField;
            }
            set
            {
                this.companyNameField = value;
                RaisePropertyChanged("CompanyName");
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
        public string City
        {
            get
            {
                return this.cityField;
            }
            set
            {
                this.cityField = value;
                RaisePropertyChanged("City");
            }
        }

        /// <remarks/>
        public string Country
        {
            get
            {
                return this.countryField;
            }
            set
            {
                this.countryField = value;
                RaisePropertyChanged("Country");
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

        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        public Collection<PQSubSite> PQSubSites
        {
            get
            {
                return this.pQSubSites;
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

        private static string unknownSiteName;

        public static string UnknownSiteName
        {
            get { return unknownSiteName; }
            set {
                unknownSiteName = value;
                if (unknown != null)
                {
                    unknown.Name = unknownSiteName;
                }
            }
        }

        private static PQSite unknown;
        public static PQSite Unknown
        {
            get
            {
                if (unknown == null)
                {
                    unknown = new PQSite();
                    unknown.ID = Guid.Empty.ToString();
                    unknown.Name = unknownSiteName;
                }
                return unknown.GetShallowCopy();
            }
        }

        public PQSite()
        {
            Name = unknownSiteName;
            pQSubSites = new PQSubsitesCollection(this);
        }

        public PQSite GetShallowCopy()
        {
            return MemberwiseClone() as PQSite;
        }

        #endregion SPECIFIC MEMBERS


        #region ITypeInfo Members
        public bool IsSameDefinitionAs(Object otherDefinition)
        {
            return IsDeepCopyOf(otherDefinition as PQSite);
        }

        [XmlIgnore]
        public bool IsUndefinedYet
        {
            get { return IsSameDefinitionAs(PQSite.Unknown); }
        }

        [XmlIgnore]
        public bool IsUnknown
        {
            get { return Equals(PQSite.Unknown); }
        }

        public static PQSite CreateUsingID(string id)
        {
            return new PQSite() { ID = id };
        }

        #endregion ITypeInfo Members

        public override string ToString()
        {
            return "Site ID=" + this.idField;
        } 

        #region IPQRecordReference Members

        public List<PQDataSingleRecord> GetRecords()
        {
            PQData parent = ParentPQData;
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

                if (rec.PQRecordProperties.ActualSiteUsed == this)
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
                PQSite typedObj = obj as PQSite;
                if (typedObj != null)
                {
                    if (this.ID != typedObj.ID) return false;
                    if (this.Name != typedObj.Name) return false;                    
                    if (this.Customer != typedObj.Customer) return false;
                    if (this.CompanyName != typedObj.CompanyName) return false;
                    if (this.Address != typedObj.Address) return false;
                    if (this.City != typedObj.City) return false;
                    if (this.Country != typedObj.Country) return false;
                    if (this.Description != typedObj.Description) return false;
                    if (this.PQSubSites != null)
                    {
                        if (this.PQSubSites.Count != typedObj.PQSubSites.Count) return false;
                        for (int i = this.PQSubSites.Count, j = 0; j < i; j++)
                        {
                            if (!Object.ReferenceEquals(this.PQSubSites[j], typedObj.PQSubSites[j]))
                            {
                                if (this.PQSubSites[j] != null &&
                                    !this.PQSubSites[j].Equals(typedObj.PQSubSites[j]))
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
            if (ID != null)
            {
                return ID.GetHashCode();
            }
            return base.GetHashCode();
        } 

        #endregion IEquatable Members


        #region IUniqueDeepCopy Members

        public PQSite GetUniqueDeepCopy()
        {
            PQSite copy = new PQSite();

            copy.ID = Guid.NewGuid().ToString();
            copy.Name = this.Name;
            copy.Customer = this.Customer;
            copy.CompanyName = this.CompanyName;
            copy.Address = this.Address;
            copy.City = this.City;
            copy.Country = this.Country;
            copy.Description = this.Description;

            if (this.PQSubSites != null)
            {
                foreach (PQSubSite subSite in this.PQSubSites)
                {
                    copy.PQSubSites.Add(subSite.GetUniqueDeepCopy());
                }
            }
            return copy;
        }

        public bool IsDeepCopyOf(PQSite obj)
        {
            if (obj != null && obj.GetType().Equals(this.GetType()))
            {
                PQSite typedObj = obj as PQSite;
                if (typedObj != null)
                {
                    if (this.Name != typedObj.Name) return false;
                    if (this.Customer != typedObj.Customer) return false;
                    if (this.CompanyName != typedObj.CompanyName) return false;
                    if (this.Address != typedObj.Address) return false;
                    if (this.City != typedObj.City) return false;
                    if (this.Country != typedObj.Country) return false;
                    if (this.Description != typedObj.Description) return false;
                    if (this.PQSubSites != null)
                    {
                        if (this.PQSubSites.Count != typedObj.PQSubSites.Count) return false;
                        for (int i = this.PQSubSites.Count, j = 0; j < i; j++)
                        {
                            if (!Object.ReferenceEquals(this.PQSubSites[j], typedObj.PQSubSites[j]))
                            {
                                if (this.PQSubSites[j] != null &&
                                    !this.PQSubSites[j].IsDeepCopyOf(typedObj.PQSubSites[j]))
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
            return GetUniqueDeepCopy();
        }

        bool IUniqueDeepCopy.IsDeepCopyOf(object other)
        {
            return IsDeepCopyOf(other as PQSite);
        }

        #endregion IUniqueDeepCopy Members

        [XmlIgnore]
        public PQType PQType
        {
            get { return PQType.PQSite; }
        }

        #region Specific Collections

        private class PQSubsitesCollection : Collection<PQSubSite>
        {
            private PQSite parentSite;
            private PropertyChangedEventHandler ItemPropertiesChanged;

            public PQSubsitesCollection(PQSite parentSite)
            {
                this.parentSite = parentSite;
                ItemPropertiesChanged = new PropertyChangedEventHandler(OnPropertiesChanged);
            }

            protected override void InsertItem(int index, PQSubSite item)
            {
                item.PropertyChanged += ItemPropertiesChanged;
                item.ParentSite = parentSite;
                base.InsertItem(index, item);

                if (parentSite.ParentPQData != null)
                {
                    parentSite.ParentPQData.OnDataAdded(new PQDataChangedEventArgs(item, "PQSubSiteCollection"));
                }
            }

            protected override void RemoveItem(int index)
            {
                this[index].PropertyChanged -= ItemPropertiesChanged;
                this[index].ParentSite = null;

                if (parentSite.ParentPQData != null)
                {
                    parentSite.ParentPQData.OnDataRemoved(new PQDataChangedEventArgs(this[index], "PQSubSiteCollection"));
                }
                base.RemoveItem(index);
            }

            protected override void SetItem(int index, PQSubSite item)
            {
                if (item == null)
                {
                    throw new ArgumentNullException("item");
                }

                RemoveAt(index);
                InsertItem(index, item);
            }

            protected override void ClearItems()
            {
                while (Count != 0)
                {
                    RemoveAt(Count - 1);
                }
            }

            void OnPropertiesChanged(object sender, PropertyChangedEventArgs e)
            {
                if (parentSite.ParentPQData != null)
                {
                    parentSite.ParentPQData.OnPropertiesChanged(new PQDataChangedEventArgs(sender, e.PropertyName));
                }
            }
        }

        #endregion Specific Collections
    }
}
