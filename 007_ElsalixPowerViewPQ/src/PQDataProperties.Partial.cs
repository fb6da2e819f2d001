using System;

namespace Elsalix.PowerView.PQ
{
    [System.Serializable()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://tempuri.org/PQData.xsd")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    public class PQDataProperties : System.ComponentModel.INotifyPropertyChanged, IUniqueDeepCopy, ITypeInfo
    {
        private string nameField;

        private string versionField;

        private DateTime dateCreatedField;

        private bool dateCreatedFieldSpecified;

        private DateTime dateChangedField;

        private bool dateChangedFieldSpecified;

        private string authorField;

        private string titleField;

        private string descriptionField;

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

        public string Version
        {
            get
            {
                return this.versionField;
            }
            set
            {
                this.versionField = value;
                this.RaisePropertyChanged("Version");
            }
        }

        public DateTime DateCreated
        {
            get
            {
                return this.dateCreatedField;
            }
            set
            {
                this.dateCreatedField = value;
                this.dateCreatedFieldSpecified = true;
                this.RaisePropertyChanged("DateCreated");
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DateCreatedSpecified
        {
            get
            {
                return this.dateCreatedFieldSpecified;
            }
            set
            {
                this.dateCreatedFieldSpecified = value;
                this.RaisePropertyChanged("DateCreatedSpecified");
            }
        }

        public DateTime DateChanged
        {
            get
            {
                return this.dateChangedField;
            }
            set
            {
                this.dateChangedField = value;
                this.dateChangedFieldSpecified = true;
                this.RaisePropertyChanged("DateChanged");
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DateChangedSpecified
        {
            get
            {
                return this.dateChangedFieldSpecified;
            }
            set
            {
                this.dateChangedFieldSpecified = value;
                this.RaisePropertyChanged("DateChangedSpecified");
            }
        }

        public string Author
        {
            get
            {
                return this.authorField;
            }
            set
            {
                this.authorField = value;
                this.RaisePropertyChanged("Author");
            }
        }

        public string Title
        {
            get
            {
                return this.titleField;
            }
            set
            {
                this.titleField = value;
                this.RaisePropertyChanged("Title");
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

        public override bool Equals(object obj)
        {
            if (object.ReferenceEquals(this, obj)) return true;
            if ((obj != null) && obj.GetType().Equals(base.GetType()))
            {
                PQDataProperties properties = obj as PQDataProperties;
                if (properties != null)
                {
                    if (Name != properties.Name) return false;
                    if (Version != properties.Version) return false;
                    if (DateCreated != properties.DateCreated) return false;
                    if (DateChanged != properties.DateChanged) return false;
                    if (Author != properties.Author) return false;
                    if (Title != properties.Title) return false;
                    if (Description != properties.Description) return false;
                    return true;
                }
            }
            return base.Equals(obj);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #region IUniqueDeepCopyMembers

        public PQDataProperties GetUniqueDeepCopy()
        {
            PQDataProperties properties = new PQDataProperties();
            properties.Name = Name;
            properties.Version = Version;
            properties.DateCreated = DateCreated;
            properties.DateCreatedSpecified = DateCreatedSpecified;
            properties.DateChanged = DateChanged;
            properties.DateChangedSpecified = DateChangedSpecified;
            properties.Author = Author;
            properties.Title = Title;
            properties.Description = Description;
            return properties;
        }

        public bool IsDeepCopyOf(PQDataProperties obj)
        {
            if ((obj != null) && obj.GetType().Equals(GetType()))
            {
                PQDataProperties properties = obj;
                if (properties != null)
                {
                    if (Name != properties.Name) return false;
                    if (Version != properties.Version) return false;
                    if (DateCreated != properties.DateCreated) return false;
                    if (DateChanged != properties.DateChanged) return false;
                    if (Author != properties.Author) return false;
                    if (Title != properties.Title) return false;
                    if (Description != properties.Description) return false;
                    return true;
                }
            }
            return false;
        }

        #endregion

        object IUniqueDeepCopy.GetUniqueDeepCopy()
        {
            return GetUniqueDeepCopy();
        }
        bool IUniqueDeepCopy.IsDeepCopyOf(object other)
        {
            return IsDeepCopyOf(other as PQDataProperties);
        }
        #region ITypeInfo Members

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public PQType PQType
        {
            get
            {
                return PQType.PQDataProperties;
            }
        }


        #endregion
    }
}
