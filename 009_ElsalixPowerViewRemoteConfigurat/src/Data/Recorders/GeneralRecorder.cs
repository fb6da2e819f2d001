/*
 * Holds the settings of a general recording as a bindable, XML-serializable object: record and
 * memory type, channel count, an interval picked from a fixed table, a start time and a duration,
 * plus item and harmonic-range sub-objects. Duration and interval count are two views of one
 * value. The day, hour and minute fields are the stored state, NumberOfIPs is derived from them,
 * and setting NumberOfIPs rewrites them. CheckIfDurationValid links the two by rounding the
 * duration up to whole intervals and capping it at MaxNumberOfIPs, and it runs on every read of
 * NumberOfIPs and whenever the cap changes. Changes inside sub-objects are re-raised under the
 * owning property's name, and a start time of zero means none is programmed.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;
using Elsalix.PowerView.Common;
using Elsalix.PowerView.PQ;

namespace Elsalix.PowerView.RemoteConfiguration.Data.Recorders
{
    public class GeneralRecorder : INotifyPropertyChanged
    {              
        /// <summary>
        /// Fields are assigned directly rather than through the property setters, so no change
        /// events fire here and no forwarding handlers are attached to these first sub-objects.
        /// Changes inside them are re-raised only after the matching property has been set to
        /// another instance. Voltage and current harmonics start from the arguments 1, 15 and All,
        /// and the interharmonic setups start from their parameterless constructor.
        /// </summary>
        public GeneralRecorder()
        {
            _items = new GeneralRecorderItems();
            _voltageHarmonics = new HarmonicRangeSetup((byte)1, (byte)15, HarmonicRangeType.All);
            _currentHarmonics = new HarmonicRangeSetup((byte)1, (byte)15, HarmonicRangeType.All);
            _voltageIHarmonics = new HarmonicRangeSetup();
            _currentIHarmonics = new HarmonicRangeSetup();
        }
        private int _recordType;
        private int _memoryType;
        /// <summary>
        /// Index into _supportedIpTimes. The default 7 selects 600 s, which with the default 15-day
        /// duration gives 1,296,000 s / 600 = 2160 intervals.
        /// </summary>
        private int _ipTimeIdx = 7;
        /// <summary>
        /// Interval lengths in seconds, since NumberOfIPs divides the duration in seconds by the
        /// selected entry. IpTimeIdx is clamped to these 11 positions.
        /// </summary>
        private int[] _supportedIpTimes = new int[] { 1, 3, 5, 10, 60, 120, 300, 600, 900, 1800, 3600 };
        private int _numberOfChannels = 179;
        /// <summary>
        /// Upper bound on the interval count, which CheckIfDurationValid enforces by shortening the
        /// duration.
        /// </summary>
        private uint _maxNumberOfIPs = 610000;
        /// <summary>
        /// Together with _durationHrs and _durationMins this is the stored form of the recording
        /// length. Seconds are not kept, so any derived length is truncated to whole minutes.
        /// </summary>
        private int _durationDays = 15;
        private int _durationHrs;
        private int _durationMins;
        /// <summary>
        /// Zero means no start time is programmed, and StartTimeProgrammed reads it that way.
        /// </summary>
        private uint _startTimeUnix;
        private GeneralRecorderItems _items;
        private HarmonicRangeSetup _voltageHarmonics;
        private HarmonicRangeSetup _currentHarmonics;
        private HarmonicRangeSetup _voltageIHarmonics;
        private HarmonicRangeSetup _currentIHarmonics;
       
        public int RecordType
        {
            get
            {
                return _recordType;
            }
            set
            {
                if (value != _recordType)
                {
                    _recordType = value;
                    OnPropertyChanged("RecordType");

                    // Any record type other than the harmonics record forces OnlyVoltageHarmonics
                    // off on the current items. Switching back to harmonics does not restore it.
                    if (_recordType != (int)RecorderType.HarmonicsRecord)
                    {
                        _items.OnlyVoltageHarmonics = false;
                    }
                }
            }
        }
        public int MemoryType
        {
            get
            {
                return _memoryType;
            }
            set
            {
                if (value != _memoryType)
                {
                    _memoryType = value;
                    OnPropertyChanged("MemoryType");
                }
            }
        }
        public int IpTimeIdx
        {
            get
            {
                return _ipTimeIdx;
            }
            set
            {
                // The raw value is compared before it is clamped into 0..10, e.g. -3 is stored as
                // 0 and 15 as 10.
                if (value != _ipTimeIdx)
                {
                    _ipTimeIdx = value;
                    if (_ipTimeIdx < 0)
                        _ipTimeIdx = 0;

                    if (_ipTimeIdx >= SupportedIpTimes.Length)
                        _ipTimeIdx = SupportedIpTimes.Length - 1;
                    OnPropertyChanged("IpTimeIdx");
                }
            }
        }
        public int SelectedIpTime
        {
            get
            {
                return SupportedIpTimes[IpTimeIdx];
            }
        }
        public int[] SupportedIpTimes
        {
            get
            {
                return _supportedIpTimes;
            }
        }
        public int NumberOfChannels
        {
            get
            {
                return _numberOfChannels;
            }
            set
            {
                if (value != _numberOfChannels)
                {
                    _numberOfChannels = value;
                    OnPropertyChanged("NumberOfChannels");
                }
            }
        }
        /// <summary>
        /// Excluded from XML because it is derived from the duration fields and the selected
        /// interval.
        /// </summary>
        [XmlIgnore]
        public uint NumberOfIPs // do not serialize
        {
            get
            {
                // Reading has side effects: CheckIfDurationValid may rewrite the duration fields
                // and raise their change events before the count is taken. The result is
                // floor(total seconds / interval), e.g. 1 h 10 min at 600 s gives 4200 / 600 = 7.
                CheckIfDurationValid();
                return (uint)(CalculateNumberOfSeconds() / SelectedIpTime);
            }
            set
            {
                 
                // A value that already matches the duration exactly changes nothing. Otherwise
                // value × interval is split into days, hours and minutes, each remainder feeding
                // the next step, and leftover seconds are dropped. For example, 610000 at 1 s
                // gives 7 days (604800 s), 1 hour and 26 minutes, losing 40 s. No NumberOfIPs
                // event is raised; listeners see only the duration properties change.
                if ((long) value * SelectedIpTime != CalculateNumberOfSeconds())
                {
                    //recalculation
                    long s = (long) (value * SelectedIpTime);

                    DurationDays = (int)(s/(60*60*24));
                    s -= DurationDays*(60*60*24);

                    DurationHours = (int) (s/3600);
                    s -= DurationHours*3600;

                    DurationMinutes = (int) (s/60);
                }
            }
        }
        /// <summary>
        /// Total duration in seconds. The 60L makes the day term 64-bit, so large day counts do not
        /// overflow int.
        /// </summary>
        private long CalculateNumberOfSeconds()
        {
            return DurationDays * 60L * 60 * 24 + DurationHours * 3600 + DurationMinutes * 60;
        }
        public uint MaxNumberOfIPs
        {
            get
            {
                return _maxNumberOfIPs;
            }
            set
            {
                if (value != _maxNumberOfIPs)
                {
                    _maxNumberOfIPs = value;
                    OnPropertyChanged("MaxNumberOfIPs");
                    // Runs after the event so that a lowered cap immediately shortens the
                    // duration, e.g. a cap of 1000 at 600 s trims it to 600,000 s = 6 days 22 h 40
                    // min.
                    CheckIfDurationValid();
                }
            }
        }
        public int DurationDays
        {
            get
            {
                return _durationDays;
            }
            set
            {
                if (value != _durationDays)
                {
                    _durationDays = value;
                    OnPropertyChanged("DurationDays");
                }
            }
        }
        public int DurationHours
        {
            get
            {
                return _durationHrs;
            }
            set
            {
                if (value != _durationHrs)
                {
                    _durationHrs = value;
                    OnPropertyChanged("DurationHours");
                }
            }
        }
        public int DurationMinutes
        {
            get
            {
                return _durationMins;
            }
            set
            {
                if (value != _durationMins)
                {
                    _durationMins= value;
                    OnPropertyChanged("DurationMinutes");
                }
            }
        }
        /// <summary>
        /// Normalises the duration against the current interval and cap. When days and hours are
        /// zero and the minutes are shorter than one interval, the minutes are raised to the
        /// interval in whole minutes and the method stops there.
        /// </summary>
        private void CheckIfDurationValid()
        {
            if(_durationDays == 0 && _durationHrs == 0 && _durationMins * 60 < SelectedIpTime)
            {
                DurationMinutes = SelectedIpTime/60;
                return;
            }

            // Otherwise the interval count is rounded up so the duration covers a whole number of
            // intervals. For example, 1 h 5 min = 3900 s at 600 s gives 6 remainder 300, so 7, and
            // writing 7 back turns the duration into 1 h 10 min. The count is capped at
            // MaxNumberOfIPs before NumberOfIPs rewrites the duration fields.
            int durationSec = DurationDays * 60 * 60 * 24 + DurationHours * 3600 + DurationMinutes * 60;
            uint newNum = (uint) (durationSec / SelectedIpTime);
            if (durationSec % SelectedIpTime > 0)
                ++newNum;

            if (newNum > MaxNumberOfIPs) 
                newNum = MaxNumberOfIPs;

            NumberOfIPs = newNum;
        }
        public uint StartTimeUnix
        {
            get 
            {
                return _startTimeUnix;
            }
            set
            {
                if (value != _startTimeUnix)
                {
                    _startTimeUnix = value;
                    // StartTimeProgrammed is derived from this field, so both names are announced.
                    OnPropertyChanged("StartTimeUnix");
                    OnPropertyChanged("StartTimeProgrammed");
                }
            }
        }
        [XmlIgnore]     //does not serialize
        public bool StartTimeProgrammed
        {
            get
            {
                return _startTimeUnix != 0;
            }
            set
            {
                // Turning this on when a start time already exists does nothing. Otherwise
                // handlers of ProgrammedStartTimeNeeded get a chance to set StartTimeUnix, and the
                // current local time becomes the start only if it is still zero afterwards.
                // Turning it off clears the start time to zero.
                if (value)
                {
                    if (_startTimeUnix != 0)
                        return;

                    OnProgrammedStartTimeNeeded(EventArgs.Empty);

                    if (_startTimeUnix == 0)
                    {
                        StartTimeUnix = UnixTime.FromDateTime(DateTime.Now).Time;
                    }                   
                }
                else
                {
                    StartTimeUnix = 0;
                }            
            }
        }
        [DebuggerStepThrough]
        protected virtual void OnProgrammedStartTimeNeeded(EventArgs e)
        {
            // Copying the delegate to a local means a subscriber removed between the null test and
            // the call cannot cause a call on null.
            EventHandler handler = ProgrammedStartTimeNeeded;
            if (handler != null) handler(this, e);
        }
        [Description("Raised when ProgrammedStartTimeNeeded.")]
        public event EventHandler ProgrammedStartTimeNeeded;

        public GeneralRecorderItems Items
        {
            get
            {
                return _items;
            }
            set
            {
                // The handler moves from the old instance to the new one, so only the current
                // items forward their changes, reported under the name Items. Null is accepted and
                // leaves nothing subscribed.
                if (value != _items)
                {
                    if (_items != null)
                        _items.PropertyChanged -= _items_PropertyChanged;

                    _items = value;
                    if(_items != null)
                        _items.PropertyChanged += _items_PropertyChanged;
                    OnPropertyChanged("Items");
                }
            }
        }

        void _items_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged("Items");
        }

        public HarmonicRangeSetup VoltageHarmonics
        {
            get
            {
                return _voltageHarmonics;
            }
            set
            {
                // Same swap as Items: the old setup is unsubscribed and the new one subscribed, so
                // any property change inside it is re-raised as VoltageHarmonics.
                if (value != _voltageHarmonics)
                {
                    if (_voltageHarmonics != null)
                        _voltageHarmonics.PropertyChanged -= _voltageHarmonics_PropertyChanged;

                    _voltageHarmonics = value;
                    if (_voltageHarmonics != null)
                        _voltageHarmonics.PropertyChanged += _voltageHarmonics_PropertyChanged;
                    OnPropertyChanged("VoltageHarmonics");
                }
            }
        }

        void _voltageHarmonics_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged("VoltageHarmonics");
        }

        public HarmonicRangeSetup CurrentHarmonics
        {
            get
            {
                return _currentHarmonics;
            }
            set
            {
                // Changes inside the current setup are re-raised as CurrentHarmonics, and the old
                // setup stops forwarding.
                if (value != _currentHarmonics)
                {
                    if (_currentHarmonics != null)
                        _currentHarmonics.PropertyChanged -= _currentHarmonics_PropertyChanged;

                    _currentHarmonics = value;
                    if (_currentHarmonics != null)
                        _currentHarmonics.PropertyChanged += _currentHarmonics_PropertyChanged;
                    OnPropertyChanged("CurrentHarmonics");
                }
            }
        }

        void _currentHarmonics_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged("CurrentHarmonics");
        }

        public HarmonicRangeSetup VoltageIHarmonics
        {
            get
            {
                return _voltageIHarmonics;
            }
            set
            {
                if (value != _voltageIHarmonics)
                {
                    if (_voltageIHarmonics != null)
                        _voltageIHarmonics.PropertyChanged -= _voltageIHarmonics_PropertyChanged;

                    _voltageIHarmonics = value;
                    if (_voltageIHarmonics != null)
                        _voltageIHarmonics.PropertyChanged += _voltageIHarmonics_PropertyChanged;
                    OnPropertyChanged("VoltageIHarmonics");
                }
            }
        }

        void _voltageIHarmonics_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged("VoltageIHarmonics");
        }

        public HarmonicRangeSetup CurrentIHarmonics
        {
            get
            {
                return _currentIHarmonics;
            }
            set
            {
                if (value != _currentIHarmonics)
                {
                    if (_currentIHarmonics != null)
                        _currentIHarmonics.PropertyChanged -= _currentIHarmonics_PropertyChanged;

                    _currentIHarmonics = value;
                    if (_currentIHarmonics != null)
                        _currentIHarmonics.PropertyChanged += _currentIHarmonics_PropertyChanged;
                    OnPropertyChanged("CurrentIHarmonics");
                }
            }
        }

        void _currentIHarmonics_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged("CurrentIHarmonics");
        }
        
        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        [Conditional("DEBUG")]
        private void VerifyProperty(string propertyName)
        {
            Type type = GetType();
            // Look for a public property with the specified name.
            System.Reflection.PropertyInfo propInfo = type.GetProperty(propertyName);
            if (propInfo == null)
            {
                // The property could not be found,
                // so alert the developer of the problem.
                string msg = "OnPropertyChanged was invoked with invalid " +
                    "property name {0}. {0} is not a public property " +
                    "of {1}.";

                msg = string.Format(msg, propertyName, type.FullName);
            }
        }

        #endregion
    }
}
