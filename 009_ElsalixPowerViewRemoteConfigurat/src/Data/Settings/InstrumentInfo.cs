/*
 * Holds an instrument's family, firmware and hardware version, build number, a functionality bit
 * mask and two time values. Each value raises PropertyChanged when changed through its setter.
 * IsRecorderEnabled tests the mask against the single bit that GetRecorderFlag assigns to each of
 * four recorder types. The two time properties carry XmlIgnore, so XmlSerializer leaves them out
 * when writing or reading this object, while the other public read-write properties are included.
 */
using System.Diagnostics;
using System.ComponentModel;
using System;
using System.Xml.Serialization;

namespace Elsalix.PowerView.RemoteConfiguration.Data.Settings
{
    // ---------------------------------------
    // Class: InstrumentInfo
    // ---------------------------------------
    public class InstrumentInfo : INotifyPropertyChanged
    {

        #region Constructors

        #endregion

        #region Fields and Properties

            private int _family;
            public int Family
            {
                get 
                { 
                    return _family;
                }

                set
                {
                    if (value != _family)
                    {
                        _family = value;
                        OnPropertyChanged("Family");
                    }
                }
            }

            private int _fwVersion;
            public int FwVersion
            {
                get 
                { 
                    return _fwVersion;
                }

                set
                {
                    if (value != _fwVersion)
                    {
                        _fwVersion = value;
                        OnPropertyChanged("FwVersion");
                    }
                }
            }

            private int _hwVersion;
            public int HwVersion
            {
                get 
                { 
                    return _hwVersion;
                }

                set
                {
                    if (value != _hwVersion)
                    {
                        _hwVersion = value;
                        OnPropertyChanged("HwVersion");
                    }
                }
            }

            private int _buildNo;
            public int BuildNo
            {
                get 
                { 
                    return _buildNo;
                }

                set
                {
                    if (value != _buildNo)
                    {
                        _buildNo = value;
                        OnPropertyChanged("BuildNo");
                    }
                }
            }

            /// <summary>
            /// Defaults to 0xFFFF, which has bits 1, 2, 4 and 8 all set. Every recorder type
            /// therefore counts as enabled until a different mask is assigned.
            /// </summary>
            private int _functionality = 0xFFFF;
            public int Functionality
            {
                get
                {
                    return _functionality;
                }

                set
                {
                    if (value != _functionality)
                    {
                        _functionality = value;
                        OnPropertyChanged("Functionality");
                    }
                }
            }

            /// <summary>
            /// Example: Functionality = 5 (binary 0101) enables General (1) and Waveform (4) but
            /// not Inrush (2) or Transient (8). Functionality = 0 disables all four. An unmapped
            /// type throws from GetRecorderFlag before any test is made.
            /// </summary>
            public bool IsRecorderEnabled(RecorderType type)
            {
                return ((Functionality & GetRecorderFlag(type)) != 0);
            }

            /// <summary>
            /// Each known type maps to a distinct power of two, so the flags can be combined in
            /// Functionality without overlapping.
            /// </summary>
            private int GetRecorderFlag(RecorderType type)
            {
                switch (type)
                {
                    case RecorderType.General:
                        return 1;
                    
                    case RecorderType.Inrush:
                        return 2;

                    case RecorderType.Waveform:
                        return 4;

                    case RecorderType.Transient:
                        return 8;

                    default:
                        // Any RecorderType value other than these four, including one cast from an
                        // undefined int, ends here with NotImplementedException.
                        throw new NotImplementedException("Unknown recorder flag: " + type);
                }
            }

            /// <summary>
            /// Starts at 0; being a uint it cannot hold a negative value.
            /// </summary>
            private uint _instTimeUnix = 0;
            [XmlIgnore]
            public uint LastInstTimeUnix
            {
                get
                {
                    return _instTimeUnix;
                }

                set
                {
                    if (value != _instTimeUnix)
                    {
                        _instTimeUnix = value;
                        OnPropertyChanged("LastInstTimeUnix");
                    }
                }
            }

            /// <summary>
            /// Starts at default(DateTime), i.e. DateTime.MinValue, until assigned. The setter's !=
            /// compares ticks only and not Kind, so a value differing only in Kind raises no event.
            /// </summary>
            private DateTime _instTime;
            [XmlIgnore]
            public DateTime CurrentPredictedInstTime
            {
                get
                {
                    return _instTime;
                }

                set
                {
                    if (value != _instTime)
                    {
                        _instTime = value;
                        OnPropertyChanged("CurrentPredictedInstTime");
                    }
                }
            }
        #endregion // Fields and Properties

        #region ApplicationEvents Helper Functions and Events
        #region PropertyChanged
        /// <summary>
        /// Raised when a property on this object has a new value.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises this object's PropertyChanged event.
        /// </summary>
        /// <param name="propertyName">The property that has a new value.</param>
        protected void OnPropertyChanged(string propertyName)
        {
            // Handlers run synchronously on the setter's thread, after the field already holds the
            // new value.
            var handler = this.PropertyChanged;
            if (handler != null)
            {
                var e = new PropertyChangedEventArgs(propertyName);
                handler(this, e);
            }
        }

        #region Debugging Aides

        /// <summary>
        /// Warns the developer if this object does not have
        /// a public property with the specified name. This 
        /// method does not exist in a Release build.
        /// </summary>
        [Conditional("DEBUG")]
        [DebuggerStepThrough]
        private void VerifyProperty(string propertyName)
        {
            var type = this.GetType();
            var propInfo = type.GetProperty(propertyName);
            if (propInfo == null)
            {
                var msg = "OnPropertyChanged was invoked with invalid " +
                                "property name {0}. {0} is not " +
                                "a public property of {1}.";

                msg = string.Format(msg, propertyName, type.FullName);
            }
        }

        #endregion // Debugging Aides
        #endregion // PropertyChanged

        #endregion
    }
}
