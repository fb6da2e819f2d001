using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Collections.ObjectModel;
using Elsalix.PowerView.Common;

namespace Elsalix.PowerView.PQ
{
    /// <summary>
    /// PQView's main datastructure.
    /// </summary>
    [XmlRootAttribute("PQData", Namespace = "http://tempuri.org/PQData.xsd", IsNullable = false)]
    [SerializableAttribute]
    [GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [DesignerCategoryAttribute("code")]
    [XmlTypeAttribute(AnonymousType = true, Namespace = "http://tempuri.org/PQData.xsd")]
    public class PQData : INotifyPropertyChanged, IDisposable, IUniqueDeepCopy, ITypeInfo
    {
        public const string SchemaVersion = "1.0";

        /// <summary>
        /// Emitted when Object added. Always relayed from subcollections.
        /// </summary>
        public event EventHandler<PQDataChangedEventArgs> DataAdded;

        internal virtual void OnDataAdded(PQDataChangedEventArgs e) 
        {
            if (DataAdded != null) DataAdded(this, e);
        }

        /// <summary>
        /// Emitted when object has been removed. Always relayed from subcollections.
        /// </summary>
        public event EventHandler<PQDataChangedEventArgs> DataRemoved;

        internal virtual void OnDataRemoved(PQDataChangedEventArgs e) 
        {
            if (DataRemoved != null) DataRemoved(this, e);
        }

        /// <summary>
        /// Emitted when object has been added to collection list.
        /// </summary>
        public event EventHandler<PQDataListChangedEventArgs> RecordAdded;

        internal virtual void OnRecordAdded(PQDataListChangedEventArgs e)
        {
            if (RecordAdded != null) RecordAdded(this, e);
        }

        /// <summary>
        /// Emitted when object has been removed from collection list.
        /// </summary>
        public event EventHandler<PQDataListChangedEventArgs> RecordRemoved;

        internal virtual void OnRecordRemoved(PQDataListChangedEventArgs e)
        {
            if (RecordRemoved != null) RecordRemoved(this, e);
        }

        /// <summary>
        /// Emitted when object has been changed.
        /// </summary>
        public event EventHandler<PQDataChangedEventArgs> PropertiesChanged;

        internal virtual void OnPropertiesChanged(PQDataChangedEventArgs e)
        {
            if (PropertiesChanged != null)
            {
                Log.DebugWriteLine(this, "OnPropertiesChanged");
                PropertiesChanged(this, e);
            }
        }

        /// <summary>
        /// Emitted when PQDataSingleRecord data indicating properties changed.
        /// </summary>
        public event EventHandler<PQDataChangedEventArgs> RecordDataChanged;

        protected virtual void OnRecordDataChanged(PQDataChangedEventArgs e)
        {
            if (RecordDataChanged != null)
            RecordDataChanged(this, e);
        }

        [System.Diagnostics.DebuggerStepThrough()]
        protected virtual void OnViewSnapshotInserted(PQDataSingleRecord.ViewSnapshotEventArgs e) 
        {
            if ((this.ViewSnapshotInserted != null)) 
            {
                this.ViewSnapshotInserted(this, e);
            }
        }

        [System.ComponentModel.Description("Raised when ViewSnapshotInserted.")]
        public event EventHandler<PQDataSingleRecord.ViewSnapshotEventArgs> ViewSnapshotInserted;

        [System.Diagnostics.DebuggerStepThrough()]
        protected virtual void OnViewSnapshotRemoved(PQDataSingleRecord.ViewSnapshotEventArgs e) 
        {
            if ((this.ViewSnapshotRemoved != null)) 
            {
                this.ViewSnapshotRemoved(this, e);
            }
        }

        [System.ComponentModel.Description("Raised when ViewSnapshotRemoved.")]
        public event EventHandler<PQDataSingleRecord.ViewSnapshotEventArgs> ViewSnapshotRemoved;

        private string fileName;

        [XmlIgnore]
        public string FileName
        {
            get { return fileName; }
            set { 
                fileName = value;
                OnFileNameChanged();
            }
        }

        public event EventHandler FileNameChanged;

        protected void OnFileNameChanged()
        {
            if (FileNameChanged != null) FileNameChanged(this, null);
        }


        private string id = Guid.NewGuid().ToString();

        public string ID
        {
            get { return id; }
            set { id = value; }
        }

        private PQDataProperties pQDataPropertiesField;

        /// <remarks/>
        public PQDataProperties PQDataProperties
        {
            get
            {
                return this.pQDataPropertiesField;
            }
            set
            {
                this.pQDataPropertiesField = value;
                this.RaisePropertyChanged("PQDataProperties");
            }
        }

        private PQSiteCollection pQSitesField;

        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable = false)]
        public Collection<PQSite> PQSites
        {
            get
            {
                return this.pQSitesField;
            }
        }

        private PQInstrumentCollection pQInstrumentsField;

        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable = false)]
        public Collection<PQInstrument> PQInstruments
        {
            get
            {
                return this.pQInstrumentsField;
            }
        }

        private PQRecordSettingsCollection pQRecordSettingsField;

        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable = false)]
        public Collection<PQRecordSetting> PQRecordSettings
        {
            get
            {
                return this.pQRecordSettingsField;
            }
        }

        private PQDataSingleRecordCollection pQDataRecordsField;

        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable = false)]
        public Collection<PQDataSingleRecord> PQDataRecords
        {
            get
            {
                return this.pQDataRecordsField;
            }
        }

         /// <remarks/>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <remarks/>
        protected void RaisePropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null))
            {
                propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }


        public PQData()
        {
            Log.ConstructorStarted(this);
            this.pQDataRecordsField = new PQDataSingleRecordCollection(this);
            this.pQSitesField = new PQSiteCollection(this);
            this.pQRecordSettingsField = new PQRecordSettingsCollection(this);
            this.pQInstrumentsField = new PQInstrumentCollection(this);
            this.pQDataPropertiesField = new PQDataProperties();
        }


        ~PQData()
        {
            Log.ObjectDisposed(this);
            Dispose(false);
        }

        public override string ToString()
        {
            return "PQData ID=" + ID;
        }

        public void Dispose()
        {
            Dispose(true);
        }


        protected void Dispose(bool disposing)
        {
            if (disposing)
            {
                // dispose managed objects
                if (pQInstrumentsField != null)
                {
                    pQInstrumentsField.Clear();
                    this.pQInstrumentsField = null;
                }
                if (pQRecordSettingsField != null)
                {
                    pQRecordSettingsField.Clear();
                    this.pQRecordSettingsField = null;
                }
                if (pQDataRecordsField != null)
                {
                    pQDataRecordsField.Clear();
                    this.pQDataRecordsField = null;
                }
                if (pQSitesField != null)
                {
                    pQSitesField.Clear();
                    this.pQSitesField = null;
                }
            }
        }

        internal void RemoveSettingsIfUnused(PQRecordProperties pQRecordProperties)
        {
            if ((PQSites == null) || (PQInstruments == null) || (PQRecordSettings == null) || (PQDataRecords == null))
                return;

            int instrumentUsedCount = 0;
            int settingsUsedCount = 0;

            foreach (PQDataSingleRecord pqds in PQDataRecords)
            {
                if (pqds.PQRecordProperties != null)
                {
                    if (pqds.PQRecordProperties.ActualInstrumentUsed == pQRecordProperties.ActualInstrumentUsed)
                    {
                        instrumentUsedCount++;
                    }
                    if (pqds.PQRecordProperties.ActualSettingsUsed == pQRecordProperties.ActualSettingsUsed)
                    {
                        settingsUsedCount++;
                    }
                }
            }

            //remove only last instance instrument
            if (instrumentUsedCount < 2)
                PQInstruments.Remove(pQRecordProperties.ActualInstrumentUsed);
            //remove only last instance instrument settings
            if (settingsUsedCount < 2)
                PQRecordSettings.Remove(pQRecordProperties.ActualSettingsUsed);
        }

        internal void AddSettingsIfNeeded(PQRecordProperties pQRecordProperties)
        {
            if ((!pQRecordProperties.ActualSiteUsed.IsUnknown)
                && (!PQSites.Contains(pQRecordProperties.ActualSiteUsed)))
                PQSites.Add(pQRecordProperties.ActualSiteUsed);
            if ((!pQRecordProperties.ActualSettingsUsed.IsUnknown)
                && (!PQRecordSettings.Contains(pQRecordProperties.ActualSettingsUsed)))
                PQRecordSettings.Add(pQRecordProperties.ActualSettingsUsed);
            if ((!pQRecordProperties.ActualInstrumentUsed.IsUnknown)
                && (!PQInstruments.Contains(pQRecordProperties.ActualInstrumentUsed)))
                PQInstruments.Add(pQRecordProperties.ActualInstrumentUsed);
        }

        private T FindOrAddToList<T>(T newDefinition, Collection<T> myDefinitions)
        {
            IPQRecordDefinition pqRecordDef = newDefinition as IPQRecordDefinition;

            if (newDefinition != null && myDefinitions != null)
            {
                foreach (var myDefinition in myDefinitions)
                {
                    if (pqRecordDef.IsSameDefinitionAs(myDefinition))
                    {
                        return myDefinition;
                    }
                }
            }

            // else
            myDefinitions.Add(newDefinition);
            return newDefinition;
        }


        public void MergeIdenticalDefinitions(PQData newPQData)
        {
            foreach (var record in newPQData.PQDataRecords)
            {
                // instruments

                foreach (var inst in this.PQInstruments)
                {
                    if (inst.IsSameDefinitionAs(record.PQRecordProperties.ActualInstrumentUsed))
                    {
                        record.PQRecordProperties.ActualInstrumentUsed = inst;
                        break;
                    }
                }

                // settings

                foreach (var settings in this.PQRecordSettings)
                {
                    if (settings.IsSameDefinitionAs(record.PQRecordProperties.ActualSettingsUsed))
                    {
                        record.PQRecordProperties.ActualSettingsUsed = settings;
                        break;
                    }
                }

                // sites

                foreach (var site in this.PQSites)
                {
                    if (site.IsSameDefinitionAs(record.PQRecordProperties.ActualSiteUsed))
                    {
                        record.PQRecordProperties.ActualSiteUsed = site;
                        break;
                    }
                }

            }
        }

        /// <summary>
        /// Determines whether two Object instances are equal. Do not test collection handlers.
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj))
                return true;

            if (obj != null && obj.GetType().Equals(GetType()))
            {
                PQData other = obj as PQData;
                if (other != null)
                {
                    if (FileName != other.FileName)
                        return false;
                    if (ID != other.ID)
                        return false;
                    if (PQDataProperties != other.PQDataProperties)
                        if (PQDataProperties != null)
                            if (!PQDataProperties.Equals(other.PQDataProperties))
                                return false;

                    #region PQSites list
                    if (PQSites != null)
                    {
                        if (PQSites.Count != other.PQSites.Count)
                            return false;
                        int collCount = PQSites.Count;
                        for (int i = 0; i < collCount; i++)
                        {
                            if (PQSites[i] != other.PQSites[i])
                                if (PQSites[i] != null)
                                    if (!PQSites[i].Equals(other.PQSites[i]))
                                        return false;
                        }
                    }
                    #endregion
                    #region PQInstruments list
                    if (PQInstruments != null)
                    {
                        if (PQInstruments.Count != other.PQInstruments.Count)
                            return false;
                        int collCount = PQInstruments.Count;
                        for (int i = 0; i < collCount; i++)
                        {
                            if (PQInstruments[i] != other.PQInstruments[i])
                                if (PQInstruments[i] != null)
                                    if (!PQInstruments[i].Equals(other.PQInstruments[i]))
                                        return false;
                        }
                    }
                    #endregion
                    #region PQRecordSettings list
                    if (PQRecordSettings != null)
                    {
                        if (PQRecordSettings.Count != other.PQRecordSettings.Count)
                            return false;
                        int collCount = PQRecordSettings.Count;
                        for (int i = 0; i < collCount; i++)
                        {
                            if (PQRecordSettings[i] != other.PQRecordSettings[i])
                                if (PQRecordSettings[i] != null)
                                    if (!PQRecordSettings[i].Equals(other.PQRecordSettings[i]))
                                        return false;
                        }
                    }
                    #endregion
                    #region PQDataRecords list
                    if (PQDataRecords != null)
                    {
                        if (PQDataRecords.Count != other.PQDataRecords.Count)
                            return false;
                        int collCount = PQDataRecords.Count;
                        for (int i = 0; i < collCount; i++)
                        {
                            if (PQDataRecords[i] != other.PQDataRecords[i])
                                if (PQDataRecords[i] != null)
                                    if (!PQDataRecords[i].Equals(other.PQDataRecords[i]))
                                        return false;
                        }
                    }
                    #endregion
                    return true;
                }
            }
            return base.Equals(obj);
        }

        /// <summary>
        /// Serves as a hashcode from Object. Returned value is based on ID, if is not null,
        /// otherwise is based on base type GetHashCode. 
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            if (ID != null)
                return ID.GetHashCode();

            return base.GetHashCode();
        }

        public PQData GetUniqueDeepCopy()
        {
            PQData pqCopy = new PQData();

            #region Copy All Fields
            pqCopy.FileName = FileName;
            pqCopy.ID = Guid.NewGuid().ToString();
            if (PQDataProperties != null)
                pqCopy.PQDataProperties = PQDataProperties.GetUniqueDeepCopy();

            if (PQSites != null)
                foreach (PQSite site in PQSites)
                    pqCopy.PQSites.Add(site.GetUniqueDeepCopy());

            if (PQInstruments != null)
                foreach (PQInstrument instrument in PQInstruments)
                    pqCopy.PQInstruments.Add(instrument.GetUniqueDeepCopy());

            if (PQRecordSettings != null)
                foreach (PQRecordSetting recordSetting in PQRecordSettings)
                    pqCopy.PQRecordSettings.Add(recordSetting.GetUniqueDeepCopy());


            if (PQDataRecords != null)
                foreach (PQDataSingleRecord record in PQDataRecords)
                    pqCopy.PQDataRecords.Add(record.GetUniqueDeepCopy());
            #endregion

            return pqCopy;

        }


        public bool IsDeepCopyOf(PQData obj)
        {
            if (obj != null && obj.GetType().Equals(GetType()))
            {
                PQData other = obj;
                if (other != null)
                {
                    if (FileName != other.FileName)
                        return false;

                    if (PQDataProperties != other.PQDataProperties)
                        if (PQDataProperties != null)
                            if (!PQDataProperties.IsDeepCopyOf(other.PQDataProperties))
                                return false;

                    #region PQSites list
                    if (PQSites != null)
                    {
                        if (PQSites.Count != other.PQSites.Count)
                            return false;
                        for (int i = 0; i < PQSites.Count; i++)
                            if (PQSites[i] != other.PQSites[i])
                                if (PQSites[i] != null)
                                    if (!PQSites[i].IsDeepCopyOf(other.PQSites[i]))
                                        return false;
                    }
                    #endregion
                    #region PQInstruments list
                    if (PQInstruments != null)
                    {
                        if (PQInstruments.Count != other.PQInstruments.Count)
                            return false;
                        for (int i = 0; i < PQInstruments.Count; i++)
                            if (PQInstruments[i] != other.PQInstruments[i])
                                if (PQInstruments[i] != null)
                                    if (!PQInstruments[i].IsDeepCopyOf(other.PQInstruments[i]))
                                        return false;
                    }
                    #endregion
                    #region PQRecordSettings list
                    if (PQRecordSettings != null)
                    {
                        if (PQRecordSettings.Count != other.PQRecordSettings.Count)
                            return false;
                        for (int i = 0; i < PQRecordSettings.Count; i++)
                            if (PQRecordSettings[i] != other.PQRecordSettings[i])
                                if (PQRecordSettings[i] != null)
                                    if (!PQRecordSettings[i].IsDeepCopyOf(other.PQRecordSettings[i]))
                                        return false;
                    }
                    #endregion
                    #region PQDataRecords list
                    if (PQDataRecords != null)
                    {
                        if (PQDataRecords.Count != other.PQDataRecords.Count)
                            return false;
                        for (int i = 0; i < PQDataRecords.Count; i++)
                            if (PQDataRecords[i] != other.PQDataRecords[i])
                                if (PQDataRecords[i] != null)
                                    if (!PQDataRecords[i].IsDeepCopyOf(other.PQDataRecords[i]))
                                        return false;
                    }
                    #endregion

                    return true;
                }
            }
            return false;
        }

        #region Explicit interface implementations

        // for readablity sake only
        object IUniqueDeepCopy.GetUniqueDeepCopy()
        {
            return GetUniqueDeepCopy();
        }

        bool IUniqueDeepCopy.IsDeepCopyOf(object other)
        {
            return IsDeepCopyOf(other as PQData);
        }

        #endregion         

        #region ITypeInfo Members

        [XmlIgnore]
        public PQType PQType
        {
            get { return PQType.PQData; }
        }

        #endregion


        /// <summary>
        /// Overriden collection of PQData single records 
        /// </summary>
        private class PQDataSingleRecordCollection : Collection<PQDataSingleRecord>
        {
            PQData parentPQData;

            public PQDataSingleRecordCollection(PQData parentPQData)
            {
                this.parentPQData = parentPQData;
            }

            protected override void InsertItem(int index, PQDataSingleRecord item)
            {
                //remove from collection in which it currently is, do not require PQData reassign
                int oldIndex = IndexOf(item);
                if (item.ParentPQData == this.parentPQData && oldIndex >= 0 && oldIndex < index)
                   index--;
                if(item.ParentPQData != null)
                   item.ParentPQData.PQDataRecords.Remove(item);
                item.ParentPQData = this.parentPQData;

                item.RecordPropertiesChanged += OnPropertiesChanged;
                item.PropertyChanged += OnItemPropertyChanged;
                item.ViewSnaphots.SnapshotInserted += this.ViewSnaphots_SnapshotInserted;
                item.ViewSnaphots.SnapshotRemoved += this.ViewSnaphots_SnapshotRemoved;

                parentPQData.AddSettingsIfNeeded(item.PQRecordProperties);
                base.InsertItem(index, item);

                parentPQData.OnRecordAdded(new PQDataListChangedEventArgs(item, "PQDataSingleRecordCollection", index));
            }

            protected override void RemoveItem(int index)
            {
                base[index].RecordPropertiesChanged -= OnPropertiesChanged;
                base[index].PropertyChanged -= OnItemPropertyChanged;
                base[index].ViewSnaphots.SnapshotInserted -= this.ViewSnaphots_SnapshotInserted;
                base[index].ViewSnaphots.SnapshotRemoved -= this.ViewSnaphots_SnapshotRemoved;

                parentPQData.RemoveSettingsIfUnused(base[index].PQRecordProperties);

                parentPQData.OnRecordRemoved(new PQDataListChangedEventArgs(base[index], "PQDataSingleRecordCollection", index));
                base[index].ParentPQData = null;
                base.RemoveItem(index);
            }

            protected override void SetItem(int index, PQDataSingleRecord item)
            {
                if (item == null)
                    throw new ArgumentNullException("item");

                RemoveAt(index);
                InsertItem(index, item);
            }

            protected override void ClearItems()
            {
                while (this.Count != 0)
                    this.RemoveAt(this.Count - 1);
            }

            private void ViewSnaphots_SnapshotRemoved(object sender, PQDataSingleRecord.ViewSnapshotEventArgs e)
            {
                if (this.parentPQData != null)
                    this.parentPQData.OnViewSnapshotRemoved(e);
            }

            private void ViewSnaphots_SnapshotInserted(object sender, PQDataSingleRecord.ViewSnapshotEventArgs e)
            {
                if (this.parentPQData != null)
                    this.parentPQData.OnViewSnapshotInserted(e);
            }

            private void OnItemPropertyChanged(object sender, PropertyChangedEventArgs e)
            {
                if (this.parentPQData != null)
                    this.parentPQData.OnRecordDataChanged(new PQDataChangedEventArgs(sender, e.PropertyName));
            }

            private void OnPropertiesChanged(object sender, PQDataChangedEventArgs e)
            {
                if (this.parentPQData != null)
                    this.parentPQData.OnPropertiesChanged(e);
            }

            private void OnRecordDataChanged(object sender, PQDataChangedEventArgs e)
            {
                if (this.parentPQData != null)
                    this.parentPQData.OnRecordDataChanged(e);
            }
        }


        /// <summary>
        /// Overriden collection of PQ sites.
        /// </summary>
        private class PQSiteCollection : Collection<PQSite>
        {
            PQData parentPQData;

            public PQSiteCollection(PQData parentPQData)
            {
                this.parentPQData = parentPQData;
            }

            protected override void InsertItem(int index, PQSite item)
            {
                item.ParentPQData = this.parentPQData;
                item.PropertyChanged += OnPropertiesChanged;
                base.InsertItem(index, item);

               parentPQData.OnDataAdded(new PQDataChangedEventArgs(item, "PQSiteCollection"));
            }

            protected override void RemoveItem(int index)
            {
                base[index].PropertyChanged -= OnPropertiesChanged;
                parentPQData.OnDataRemoved(new PQDataChangedEventArgs(base[index], "PQSiteCollection"));
                // remove connection to parent only when it is the right parent
                if (base[index].ParentPQData == parentPQData)
                    base[index].ParentPQData = null;
                base.RemoveItem(index);
            }

            protected override void SetItem(int index, PQSite item)
            {
                if (item == null)
                    throw new ArgumentNullException("item");

                RemoveAt(index);
                InsertItem(index, item);
            }

            protected override void ClearItems()
            {
                while (this.Count != 0)
                    this.RemoveAt(this.Count - 1);
            }


            private void OnPropertiesChanged(object sender, PropertyChangedEventArgs e)
            {
                if (parentPQData != null)
                    parentPQData.OnPropertiesChanged(new PQDataChangedEventArgs(sender, e.PropertyName));
            }
        }

        /// <summary>
        /// Overriden collection of PQ instruments.
        /// </summary>
        private class PQInstrumentCollection : Collection<PQInstrument>
        {
            PQData parentPQData;
            PropertyChangedEventHandler ItemPropertiesChanged;

            public PQInstrumentCollection(PQData parentPQData)
            {
                this.parentPQData = parentPQData;
                ItemPropertiesChanged = new PropertyChangedEventHandler(OnPropertiesChanged);
            }

            protected override void InsertItem(int index, PQInstrument item)
            {
                item.ParentPQData = this.parentPQData;
                item.PropertyChanged += ItemPropertiesChanged;
                base.InsertItem(index, item);

                parentPQData.OnDataAdded(new PQDataChangedEventArgs(item, "PQInstrumentCollection"));
            }

            protected override void RemoveItem(int index)
            {
                base[index].PropertyChanged -= ItemPropertiesChanged;
                parentPQData.OnDataRemoved(new PQDataChangedEventArgs(base[index], "PQInstrumentCollection"));
                base[index].ParentPQData = null;
                base.RemoveItem(index);
            }

            protected override void SetItem(int index, PQInstrument item)
            {
                if (item == null)
                    throw new ArgumentNullException("item");

                RemoveAt(index);
                InsertItem(index, item);
            }

            protected override void ClearItems()
            {
                while (this.Count != 0)
                    this.RemoveAt(this.Count - 1);
            }

            private void OnPropertiesChanged(object sender, PropertyChangedEventArgs e)
            {
                if (parentPQData != null)
                    parentPQData.OnPropertiesChanged(new PQDataChangedEventArgs(sender, e.PropertyName));
            }
        }


        /// <summary>
        /// Overriden collection of PQRecord Settings.
        /// </summary>
        private class PQRecordSettingsCollection : Collection<PQRecordSetting>
        {
            PQData parentPQData;
            PropertyChangedEventHandler ItemPropertiesChanged;

            public PQRecordSettingsCollection(PQData parentPQData)
            {
                this.parentPQData = parentPQData;
                ItemPropertiesChanged = new PropertyChangedEventHandler(OnPropertiesChanged);
            }

            protected override void InsertItem(int index, PQRecordSetting item)
            {
                item.PropertyChanged += ItemPropertiesChanged;
                base.InsertItem(index, item);
                parentPQData.OnDataAdded(new PQDataChangedEventArgs(item, "PQRecordSettingsCollection"));
            }

            protected override void RemoveItem(int index)
            {
                base[index].PropertyChanged -= ItemPropertiesChanged;
                parentPQData.OnDataRemoved(new PQDataChangedEventArgs(base[index], "PQRecordSettingsCollection"));
                base.RemoveItem(index);
            }

            protected override void SetItem(int index, PQRecordSetting item)
            {
                if (item == null)
                    throw new ArgumentNullException("item");

                RemoveAt(index);
                InsertItem(index, item);
            }

            protected override void ClearItems()
            {
                while (this.Count != 0)
                    this.RemoveAt(this.Count - 1);
            }

            private void OnPropertiesChanged(object sender, PropertyChangedEventArgs e)
            {
                if (parentPQData != null)
                    parentPQData.OnPropertiesChanged(new PQDataChangedEventArgs(sender, e.PropertyName));
            }
        }
    }

}
