namespace Elsalix.PowerView.PQ
{
    using System;
    using System.CodeDom.Compiler;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Xml.Serialization;
    using Elsalix.PowerView.Common;

    /// <summary>
    /// Recording session containing Single IP Recording type of data
    /// </summary>
    [Serializable]
    [GeneratedCode("xsd", "2.0.50727.42")]
    [XmlType(Namespace="http://tempuri.org/PQData.xsd")]
    [DesignerCategory("code")]
    public class PQDataSingleRecord : INotifyPropertyChanged, IPQSimpleProperties, IUniqueDeepCopy, ITypeInfo
    {
        /// <summary>
        /// Reference to the parent PQData object
        /// </summary>
        [XmlIgnore]
        public PQData ParentPQData;

        private PQRecordProperties recordPropertiesField;

        private PQTimeAxis timeAxisField;

        private SerializableDictionary<string, PQTimeAxis> secondaryTimeAxes;

        private PQRecord pQRecordIpField;

        private ViewSnapshotCollection viewSnapshots;

        /// <summary>
        /// Fires when some PQRecordProperties property changed
        /// </summary>
        public event EventHandler<PQDataChangedEventArgs> RecordPropertiesChanged;

        /// <summary>
        /// Event handler
        /// </summary>
        /// <param name="e">Event arguments</param>
        protected virtual void OnRecordPropertiesChanged(PQDataChangedEventArgs e)
        {
            var handler = RecordPropertiesChanged;

            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Safely wrapped ID from PQRecordProperties
        /// </summary>
        [XmlIgnore]
        public string ID {
            get
            {
                return this.PQRecordProperties.ID;
            }
            set
            {
                if (this.PQRecordProperties != null)
                    this.PQRecordProperties.ID = value;
            }
        }

        /// <summary>
        /// Safely wrapped Name from PQRecordProperties
        /// </summary>
        [XmlIgnore]
        public string Name
        {
            get
            {
                return this.PQRecordProperties.Name;
            }
            set
            {
                if (this.PQRecordProperties != null)
                    this.PQRecordProperties.Name = value;
            }
        }

        /// <summary>
        /// Basic data description for debugging purposes
        /// </summary>
        /// <returns>Basic data descriptor</returns>
        public override string ToString()
        {
            if (this.PQRecordProperties != null)
            {
                return ("Type:" + this.PQRecordProperties.MainType + ", Channels:" + this.PQRecordProperties.NumberOfChannels + ", Intervals:" + this.PQRecordProperties.NumberOfIntervals);
            }
            else
            {
                return base.ToString();
            }
        }

        /// <summary>
        /// Flag indicating is the record has Waveform Snapshot type of data
        /// </summary>
        public bool IsRecordWaveformSnapshot {
            get { return this.recordPropertiesField.IsRecordWaveformSnapshot; }
        }

        /// <summary>
        /// Flag indicating is the record has Fast Waveform type of data
        /// </summary>
        public bool IsRecordFastWaveform {
            get { return this.recordPropertiesField.IsRecordFastWaveform; }
        }

        /// <summary>
        /// Flag indicating is the record has Transient type of data
        /// </summary>
        public bool IsRecordTransient {
            get { return this.recordPropertiesField.IsRecordTransient; }
        }

        /// <summary>
        /// Flag indicating is the record has Triggered type of data - Transient or Fast Waveform
        /// </summary>
        public bool IsRecordTriggered {
            get { return this.recordPropertiesField.IsRecordTriggered; }
        }

        /// <summary>
        /// PQ Record properties
        /// </summary>
        /// <remarks>Using internal hook to PQData to implement cross ref lists</remarks>
        public PQRecordProperties PQRecordProperties {
            get
            {
                return this.recordPropertiesField;
            }
            set
            {
                if (this.recordPropertiesField != null)
                {
                    this.recordPropertiesField.PropertyChanged -= this.pQRecordPropertiesField_PropertyChanged;
                    this.recordPropertiesField.ParentPQDataSingleRecord = null;
                }

                if (value != null)
                {
                    this.recordPropertiesField = value;
                    this.recordPropertiesField.ParentPQDataSingleRecord = this;
                    this.recordPropertiesField.PropertyChanged += this.pQRecordPropertiesField_PropertyChanged;

                    // Using internal hook to PQData to implement cross ref lists
                    if (ParentPQData != null)
                    {
                        // if the exact object is not already in the list of instruments then add it - ICC
                        if (!ParentPQData.PQInstruments.Contains(value.ActualInstrumentUsed))
                        {
                            ParentPQData.PQInstruments.Add(value.ActualInstrumentUsed);
                        }
                        // if the exact object is not already in the list of settings then add it - RECORD SETTINGS
                        if (!ParentPQData.PQRecordSettings.Contains(value.ActualSettingsUsed))
                        {
                            ParentPQData.PQRecordSettings.Add(value.ActualSettingsUsed);
                        }
                        // if the exact object is not already in the list of installation sites then add it - SITES
                        if (!ParentPQData.PQSites.Contains(value.ActualSiteUsed))
                        {
                            ParentPQData.PQSites.Add(value.ActualSiteUsed);
                        }
                    }
                }
                else
                {
                    this.recordPropertiesField = null;
                    return;
                }

                RaisePropertyChanged("PQRecordProperties");
            }
        }

        /// <summary>
        /// Common time axis - used for all three 'fast parameter' data groups - PQSingleIPData, PQTriggeredData and PQIntermediateData
        /// </summary>
        public PQTimeAxis PQTimeAxis {
            // by this simple implementation - any change in the PQTimeAxis object can only occur in the source code
            get {
                return this.timeAxisField;
            }
            set {
                if (this.timeAxisField != null)
                {
                    timeAxisField.ParentRecord = null;
                    Log.DebugWriteLine(this, "Old CommonAxis.ParentRecord was detached from PQDataSingleRecord");
                }
                if (value != null)
                {
                    this.timeAxisField = value;
                    this.timeAxisField.ParentRecord = this;
                }
                else
                {
                    this.timeAxisField = null;
                }

                RaisePropertyChanged("PQTimeAxis");
            }
        }

        /// <summary>
        /// Secondary time axes by key
        /// </summary>
        public SerializableDictionary<string, PQTimeAxis> SecondaryTimeAxes {
            get
            {
                return secondaryTimeAxes;
            }
        }
        
        /// <summary>
        /// PQ data record, contains Single IP Data, Triggered events, Annotations and Reports
        /// </summary>
        public PQRecord PQRecord {
            get
            {
                return this.pQRecordIpField;
            }
            set
            {
                if (this.pQRecordIpField != null)
                {
                    this.pQRecordIpField.PropertyChanged -= this.pQRecordIpField_PropertyChanged;
                    this.pQRecordIpField.ParentPQDataSingleRecord = null;
                    this.pQRecordIpField = null;
                }

                if (value != null) {
                    this.pQRecordIpField = value;
                    this.pQRecordIpField.ParentPQDataSingleRecord = this;
                    this.pQRecordIpField.PropertyChanged += this.pQRecordIpField_PropertyChanged;
                    
                    RaisePropertyChanged("PQRecord");
                }
            }
        }

        /// <summary>
        /// Sub property changed forwarder, not really type - safe as it simply forwards the names
        /// </summary>
        /// <param name="sender">Not used</param>
        /// <param name="e">Property name, plus we add 'PQRecord.' prefix</param>
        private void pQRecordIpField_PropertyChanged(object sender, PropertyChangedEventArgs e) {
            RaisePropertyChanged("PQRecord." + e.PropertyName);
        }
        
        /// <summary>
        /// View snapshots
        /// </summary>
        public ViewSnapshotCollection ViewSnaphots {
            get
            {
                return this.viewSnapshots;
            }
        }

        /// <summary>
        /// Fires when some data changed (UpdateNotification(), the time axis, the record or any of its properties)
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Event raising method
        /// </summary>
        /// <param name="propertyName">Name of the property that changed</param>
        protected void RaisePropertyChanged(string propertyName)
        {
            var ev = PropertyChanged;
            if (ev != null) ev(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Property changed forwarder, to keep cross-reference integrity (notify ViewSnapshots and PQData lists)
        /// </summary>
        /// <param name="sender">Not used</param>
        /// <param name="e">Property name, PQRecordProperties only!</param>
        private void pQRecordPropertiesField_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnRecordPropertiesChanged(new PQDataChangedEventArgs(this, e.PropertyName));
        }

        /// <summary>
        /// Constructor initializing all objects by default
        /// </summary>
        public PQDataSingleRecord()
        {
            Log.ConstructorStarted(this);
            PQRecordProperties = new PQRecordProperties();
            PQRecord = new PQRecord();
            secondaryTimeAxes = new SerializableDictionary<string, PQTimeAxis>();
            viewSnapshots = new ViewSnapshotCollection(this);
        }

        /// <summary>
        /// Shifts Start time, Stop time and all subparts with most of their members by a certain time span value - for eventual time base correction purposes
        /// </summary>
        /// <param name="newStartTime">New start time for the data group, from 'snapshot' times</param>
        internal void ShiftToNewStartTime(DateTime newStartTime)
        {
            // multihz is completely different type and doesn't have the structure to operate here
            if (!IsRecordWaveformSnapshot && this.PQTimeAxis != null && this.PQTimeAxis.ActualDateTime != null &&
                this.PQTimeAxis.ActualDateTime.Length > 0)
            {
                DateTime[] timeAxis = this.PQTimeAxis.ActualDateTime;

                TimeSpan ts = newStartTime.Subtract(timeAxis[0]);

                if (ts.TotalMilliseconds != 0)
                {
                    int timeAxisLength = timeAxis.Length;
                    for (int i = 0; i < timeAxisLength; i++)
                    {
                        timeAxis[i] = timeAxis[i].Add(ts);
                    }
                }

                if (this.PQRecord.PQEventGroups.Count > 0)
                {
                    //Loop through the Events
                    Collection<PQEvent> pqEventGroups = this.PQRecord.PQEventGroups;
                    foreach (PQEvent pqEventGroup in pqEventGroups)
                    {
                        //Correct the ST and ET for the Event
                        if (pqEventGroup.StartTime < DateTime.MaxValue){
                            pqEventGroup.StartTime = pqEventGroup.StartTime.Add(ts);
                        }
                        if (pqEventGroup.EndTime < DateTime.MaxValue){
                            pqEventGroup.EndTime = pqEventGroup.EndTime.Add(ts);
                        }

                        //Loop through the sub Events
                        foreach (PQEvent pqEvent in pqEventGroup.SubEvents)
                        {
                            //Correct the ST and ET for the subevent
                            if (pqEvent.StartTime < DateTime.MaxValue){
                                pqEvent.StartTime = pqEvent.StartTime.Add(ts);
                            }
                            if (pqEvent.EndTime < DateTime.MaxValue)
                            {
                                pqEvent.EndTime = pqEvent.EndTime.Add(ts);
                            }
                        }
                    }
                }
                RaisePropertyChanged("PQTimeAxis");
            }
        }

        /// <summary>
        /// Gets actual start time of the current record, or DateTime.MinValue if not applicable type of data (null time axis or waveform snapshot)
        /// </summary>
        /// <returns>Actual start time</returns>
        internal DateTime GetActualStartTime()
        {
            // multihz is completely different type and doesn't have the structure to operate here
            if (!IsRecordWaveformSnapshot && this.PQTimeAxis != null && this.PQTimeAxis.ActualDateTime != null &&
                this.PQTimeAxis.ActualDateTime.Length > 0)
            {
                return this.PQTimeAxis.ActualDateTime[0];
            }

            return DateTime.MinValue;
        }

        /// <summary>
        /// Gets actual stop time of the current record, or DateTime.MinValue if not applicable type of data (null time axis or waveform snapshot)
        /// </summary>
        /// <returns>Actual stop time</returns>
        internal DateTime GetActualStopTime()
        {
            // multihz is completely different type and doesn't have the structure to operate here
            if (!IsRecordWaveformSnapshot && this.PQTimeAxis != null && this.PQTimeAxis.ActualDateTime != null &&
                this.PQTimeAxis.ActualDateTime.Length > 0)
            {
                return this.PQTimeAxis.ActualDateTime[this.PQTimeAxis.ActualDateTime.Length-1];
            }

            return DateTime.MinValue;
        }

        /// <summary>
        /// Allows external assemblies to raise PropertyChanged event and notify anyone interested (ie coming from deep inside data engine)
        /// </summary>
        public void UpdateNotification()
        {
            RaisePropertyChanged("ChannelsData");
        }

        /// <summary>
        /// Custom, exact reference equals - overriden for custom / exact, deep PQData objects reference comparison and similar
        /// </summary>
        /// <param name="obj">Another object to be compared with the current PQData object</param>
        /// <returns>true if objects are equal (meaning - they share the same instance on the same data structure), otherwise false</returns>
        public override bool Equals(object obj)
        {
            //cheap and fast
            if (ReferenceEquals(this, obj)) return true; //Reference count - already the same object
            if (obj == null || !obj.GetType().Equals(GetType())) 
                return base.Equals(obj); // Common sense - not the same type or reference is null => objects are not equal
            var other = obj as PQDataSingleRecord;
            if (other != null)
            {
                // Simple primitive types
                if (ID != other.ID) return false;
                if (Name != other.Name) return false;
                // heavier cross reference comparison
                if (!ReferenceEquals(this.PQRecordProperties, other.PQRecordProperties) &&
                    this.PQRecordProperties != null && !this.PQRecordProperties.Equals(other.PQRecordProperties)) return false;

                if (!ReferenceEquals(this.PQTimeAxis, other.PQTimeAxis) &&
                    this.PQTimeAxis != null && !this.PQTimeAxis.Equals(other.PQTimeAxis)) return false;

                if (!ReferenceEquals(this.PQRecord, other.PQRecord) &&
                    this.PQRecord != null && !this.PQRecord.Equals(other.PQRecord)) return false;

                if (ViewSnaphots != null)
                {
                    if (ViewSnaphots.Count != other.ViewSnaphots.Count) return false;
                    int count = ViewSnaphots.Count;
                    for (int i = 0; i < count; i++)
                    {
                        if (!ReferenceEquals(ViewSnaphots[i], other.ViewSnaphots[i]) &&
                            ViewSnaphots[i] != null && !ViewSnaphots[i].Equals(other.ViewSnaphots[i])) return false;
                    }
                }
                // if all above hold
                return true;
            }
            return base.Equals(obj);
        }

        /// <summary>
        /// Overriden hash code method, necessary to keep synchronization with overriden Equals method
        /// </summary>
        /// <returns>Hash code of the object</returns>
        public override int GetHashCode()
        {
            if (this.ID != null)
                return this.ID.GetHashCode();
            return base.GetHashCode();
        }

        #region Support for unique deep copy
        
        /// <summary>
        /// Gets a brand new PQData object with all underlying data downloaded (deep copy) and all cross-object references re-wired correctly
        /// </summary>
        /// <returns>Newly accociated common data, downloaded and completely separate</returns>
        public PQDataSingleRecord GetUniqueDeepCopy()
        {
            PQDataSingleRecord newCopy = new PQDataSingleRecord();

            newCopy.ID = Guid.NewGuid().ToString();
            newCopy.Name = this.Name;

            if (this.PQRecordProperties != null)  newCopy.PQRecordProperties = this.PQRecordProperties.GetUniqueDeepCopy();
            
            if (this.PQTimeAxis != null)  newCopy.PQTimeAxis = this.PQTimeAxis.GetUniqueDeepCopy();

            if (this.PQRecord != null) newCopy.PQRecord = this.PQRecord.GetUniqueDeepCopy();
            
            if (ViewSnaphots != null)
            {
                foreach (ViewSnapshot vs in ViewSnaphots)
                {
                    newCopy.ViewSnaphots.Add(vs.GetCopyAndRewire(this, newCopy));
                }
            }
            return newCopy;
        }
        
        /// <summary>
        /// Verifies if the provided object is a fully separated deep copy of this PQData one
        /// </summary>
        /// <param name="other">Other PQData object</param>
        /// <returns>true if the provided object is equal to this one, false otherwise</returns>
        public bool IsDeepCopyOf(PQDataSingleRecord other)
        {
            if (other != null && other.GetType().Equals(GetType())) 
            {
                PQDataSingleRecord other2 = other;
                if (other2 != null)
                {
                    // simple primitive types
                    if (Name != other2.Name) return false;
                    // heavier cross reference comparison
                    if (!ReferenceEquals(this.PQRecordProperties, other2.PQRecordProperties) &&
                        this.PQRecordProperties != null && !this.PQRecordProperties.IsDeepCopyOf(other2.PQRecordProperties)) return false;

                    if (!ReferenceEquals(this.PQTimeAxis, other2.PQTimeAxis) &&
                        this.PQTimeAxis != null && !this.PQTimeAxis.IsDeepCopyOf(other2.PQTimeAxis)) return false;

                    if (!ReferenceEquals(this.PQRecord, other2.PQRecord) &&
                        this.PQRecord != null && !this.PQRecord.IsDeepCopyOf(other2.PQRecord)) return false;

                    if (ViewSnaphots != null)
                    {
                        if (ViewSnaphots.Count != other2.ViewSnaphots.Count) return false;
                        int count = ViewSnaphots.Count;
                        for (int i = 0; i < count; i++)
                        {
                            if (!ReferenceEquals(ViewSnaphots[i], other2.ViewSnaphots[i]) && 
                                ViewSnaphots[i] != null && !ViewSnaphots[i].IsDeepCopyOf(other2.ViewSnaphots[i])) return false;
                        }
                    }
                    // if all above hold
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
            return IsDeepCopyOf(other as PQDataSingleRecord);
        }

        #endregion //Support for unique deep copy

        #region Implementation of ITypeInfo

        [XmlIgnore]
        public PQType PQType { get { return PQType.PQDataSingleRecord; } }

        
        #endregion //Implementation of ITypeInfo

        #region simple utility interface to fill in data during file loading of large amounts of data
        
        /// <summary>
        /// Passes single IP measured value down from PQData down further to single Measurement
        /// </summary>
        /// <param name="currentChannelNo">Current channel number, index in the PQChannels array</param>
        /// <param name="measurementNumber">Current measurement number in the current PQChannel</param>
        /// <param name="intervalNumber">Current interval slot in the PQMeasurement</param>
        /// <param name="actualValue">Value read from file</param>
        public void AddSingleIpValue(int currentChannelNo, int measurementNumber, int intervalNumber, float actualValue)
        {
            PQRecord.PQChannels[currentChannelNo].PQMeasurements[measurementNumber].AddItem(intervalNumber, actualValue);
        }

        /// <summary>
        /// Passes measurement data grouped by modulo size to underlying object and appends values to every parameter - to decrease allocations and shorten processing times
        /// </summary>
        /// <param name="values">Complete or partial set of values</param>
        /// <param name="chanDef">Channel definition</param>
        public void SetMeasurement(float[] values, PQChannelDefinition chanDef)
        {
            PQRecord.SetMeasurementData(values, chanDef);
        }

        public void CopyPartialData(float[] values, PQChannelDefinition chanDef, int offset, int length)
        {
            PQRecord.CopyPartialValues(values, chanDef, offset, length);
        }


        /// <summary>
        /// Simple utility function for setting aggregated values properly
        /// </summary>
        /// <param name="activeEnergyPositive">Aggregated active energy (import)</param>
        /// <param name="activeEnergyNegative">Aggregated active energy (export)</param>
        /// <param name="reactiveEnergyPositive">Aggregated reactive energy (import)</param>
        /// <param name="reactiveEnergyNegative">Aggregated reactive energy (export)</param>
        public void AddEnergyData(double activeEnergyPositive, double activeEnergyNegative,
                                         double reactiveEnergyPositive, double reactiveEnergyNegative)
        {
            PQRecord.PQRecordEnergy = new PQRecordEnergy();
            PQRecord.PQRecordEnergy.ActiveEnergyPositive = activeEnergyPositive;
            PQRecord.PQRecordEnergy.ActiveEnergyNegative = activeEnergyNegative;
            PQRecord.PQRecordEnergy.ReactiveEnergyPositive = reactiveEnergyPositive;
            PQRecord.PQRecordEnergy.ReactiveEnergyNegative = reactiveEnergyNegative;
        }

        /// <summary>
        /// Simple wrapper around Time Axis function
        /// </summary>
        /// <param name="interval">Interval slow on the Time Axis</param>
        /// <param name="unixSeconds">Unix time in seconds</param>
        /// <param name="millisecs">Milliseconds - appended to the seconds from unix time in two UInt32's</param>
        public void AddSingleIpCommonAxisDataItem(int interval, uint unixSeconds, ushort millisecs)
        {
            PQTimeAxis.AddItem(interval, unixSeconds, (uint)millisecs);
        }

        public void AddSingleIpCommonAxisDataItem(int interval, DateTime dateTime)
        {
            PQTimeAxis.AddItem(interval, dateTime);
        }

        /// <summary>
        /// Simple wrapper around AllocateChannels
        /// </summary>
        /// <param name="pqIntermediateData">Intermediate data description to compose channels as stored in the record</param>
        public void AllocateChannels(IntermediateData pqIntermediateData)
        {
            PQRecord = new PQRecord();
            PQRecord.AllocateChannels(pqIntermediateData);
        }
 
        #endregion //simple utility interface to fill in data during file loading of large amounts of data

        #region helper ViewSnapshot collection class

        /// <summary>
        /// ViewSnapshot collection class, exposes/overrides common collection events and adds OnChange event, designed to be attached in the parent record class
        /// </summary>
        public class ViewSnapshotCollection : Collection<ViewSnapshot>, INotifyPropertyChanged
        {
            /// <summary>
            /// Event that notifies anyone interested that a (or many) snapshot was inserted in the list
            /// </summary>
            public event EventHandler<ViewSnapshotEventArgs> SnapshotInserted;

            /// <summary>
            /// Method that raises OnSnapshotInserted event
            /// </summary>
            /// <param name="vs">Inserted Snapshot object</param>
            protected void OnShapshotInserted(ViewSnapshot vs)
            {
                var handler = this.SnapshotInserted;
                if (handler != null)
                {
                    handler(this, new ViewSnapshotEventArgs(_parentRec, vs));
                }
            }

            /// <summary>
            /// Event that notifies anyone interested that a (or many) snapshot was removed from the list
            /// </summary>
            public event EventHandler<ViewSnapshotEventArgs> SnapshotRemoved;

            /// <summary>
            /// Method that raises OnSnapshotRemoved event
            /// </summary>
            /// <param name="vs">Removed snapshot object</param>
            protected void OnSnapshotRemoved(ViewSnapshot vs)
            {
                var handler = this.SnapshotRemoved;
                if (handler != null)
                {
                    handler(this, new ViewSnapshotEventArgs(_parentRec, vs));
                }
            }
            
            private readonly PQDataSingleRecord _parentRec;

            /// <summary>
            /// Inserts a new item into the collection and overrides base class Insert method
            /// </summary>
            /// <param name="index">Index of the items into which insert new item</param>
            /// <param name="item">Item to be inserted</param>
            protected override void InsertItem(int index, ViewSnapshot item)
            {
                if (_parentRec != null) item.RecordId = _parentRec.ID;
                base.InsertItem(index, item);
                OnShapshotInserted(item);
            }

            /// <summary>
            /// Removes an item from the collection and overrides base class Remove method
            /// </summary>
            /// <param name="index">Index of the item to be removed</param>
            protected override void RemoveItem(int index)
            {
                OnSnapshotRemoved(this[index]);
                base.RemoveItem(index);
            }

            /// <summary>
            /// Changes an item in the collection and overrides base class Set method
            /// </summary>
            /// <param name="index">Index of the item to be changed</param>
            /// <param name="item">New item</param>
            protected override void SetItem(int index, ViewSnapshot item)
            {
                if (item == null)
                {
                    throw new ArgumentNullException("item");
                }

                this.RemoveAt(index);
                this.InsertItem(index, item);
            }

            /// <summary>
            /// Clears the collection and overrides base class Clear method
            /// </summary>
            protected override void ClearItems()
            {
                while (this.Count != 0)
                {
                    this.RemoveAt(this.Count - 1);
                }
            }

            void item_PropertyChanged(object sender, PropertyChangedEventArgs e)
            {
                this.OnPropertyChanged(sender, e);
            }

            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="parentRec">Parent record - attached item property changed event for bi-directional updatability</param>
            public ViewSnapshotCollection(PQDataSingleRecord parentRec)
            {
                this._parentRec = parentRec;
            }


            /// <summary>
            /// Initializes a new instance with a pre-created collection of objects, without a parent record
            /// </summary>
            /// <param name="list">Snapshots to be added</param>
            public ViewSnapshotCollection(System.Collections.Generic.IEnumerable<ViewSnapshot> list)
            {
                foreach (ViewSnapshot vs in list)
                {
                    this.Add(vs);
                }
            }

            /// <summary>
            /// Will attach property changed event on the provided item to forward its changes through this collection
            /// </summary>
            /// <param name="item">Item to be observed</param>
            public void AttachHandler(INotifyPropertyChanged item)
            {
                item.PropertyChanged += item_PropertyChanged;
            }

            public void DetachHandler(INotifyPropertyChanged item)
            {
                item.PropertyChanged -= item_PropertyChanged;
            }


            #region Collection level propfy support

            /// <summary>
            /// Notification for subitems property changing
            /// </summary>
            public event PropertyChangedEventHandler PropertyChanged;
            
            /// <summary>
            /// Event raising mechanism
            /// </summary>
            /// <param name="sender">sender object</param>
            /// <param name="args">event data</param>
            protected void OnPropertyChanged(object sender, PropertyChangedEventArgs args)
            {
                var ev = PropertyChanged;
                if (ev != null) ev(sender, args);
            }

            /// <summary>
            /// Event raising helper
            /// </summary>
            /// <param name="propertyName">Property name</param>
            protected void OnPropertyChanged(string propertyName)
            {
                var ev = PropertyChanged;
                if (ev != null) ev(this, new PropertyChangedEventArgs(propertyName));
            }

            #endregion
        }

        public class ViewSnapshotEventArgs : System.EventArgs
        {
            private readonly PQDataSingleRecord _parentRecord;

            private readonly ViewSnapshot _viewSnapshot;

            public PQDataSingleRecord ParentRecord { get { return _parentRecord; } }

            public ViewSnapshot ViewSnapshot {get { return _viewSnapshot; }}

            public ViewSnapshotEventArgs(PQDataSingleRecord rec, ViewSnapshot vs)
            {
                _parentRecord = rec;
                _viewSnapshot = vs;
            }
        }
            
        #endregion //ViewSnapshotCollection class
    }
}
