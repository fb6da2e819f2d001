/*
 * Holds the settings of an inrush recorder: interval time, trigger mode, trigger level in percent,
 * trigger direction, trigger source, buffer lengths and two channel selections. Enum-valued
 * settings are stored as int, cast from enums in the PQ namespace, and each scalar setter raises
 * PropertyChanged only when the new value differs. The two ChannelSelection objects are created
 * once and exposed without setters, so callers change them in place rather than replacing them.
 * SupportedIntervalTimes and SupportedDirections list choices a caller can offer. The setters
 * store whatever they are given without comparing it with those lists or with MaxBufferLength.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.ComponentModel;

using Elsalix.PowerView.PQ;

namespace Elsalix.PowerView.RemoteConfiguration.Data.Recorders
{
    // ---------------------------------------
    // Class: InrushRecorder
    // ---------------------------------------
    public class InrushRecorder : INotifyPropertyChanged
    {
        #region Fields and Properties
            /// <summary>
            /// Starts at 0, which is not among the SupportedIntervalTimes values (10, 20, 100,
            /// 200), until a caller assigns one.
            /// </summary>
            private int                 _intervalTime;
            public int                 IntervalTime
            {
                get 
                { 
                    return _intervalTime;
                }

                set
                {
                    if (value != _intervalTime)
                    {
                        _intervalTime = value;
                        OnPropertyChanged("IntervalTime");
                    }
                }
            }

            /// <summary>
            /// Stored as int with InrushRecordingMode.HalfPeriodRms as default, so code comparing
            /// it against the enum has to cast one side.
            /// </summary>
            private int                 _recMode = (int)InrushRecordingMode.HalfPeriodRms;
            public int                 TriggerMode
            {
                get 
                { 
                    return _recMode;
                }

                set
                {
                    if (value != _recMode)
                    {
                        _recMode = value;
                        OnPropertyChanged("TriggerMode");
                    }
                }
            }

            /// <summary>
            /// Compared with != on float, so only an exactly equal value suppresses the event; the
            /// default is 25.
            /// </summary>
            private float                 _triggerLevelPercent = 25;
            public float                 TriggerLevelPercent
            {
                get
                {
                    return _triggerLevelPercent;
                }

                set
                {
                    if (value != _triggerLevelPercent)
                    {
                        _triggerLevelPercent = value;
                        OnPropertyChanged("TriggerLevelPercent");
                    }
                }
            }
       
            /// <summary>
            /// Inside this class the simple name TriggerDirection means the int property below. The
            /// enum type therefore has to be written with its full namespace here and in
            /// SupportedDirections.
            /// </summary>
            private int                _triggerDirection = (int) Elsalix.PowerView.PQ.TriggerDirection.Rise;
            public int                 TriggerDirection
            {
                get
                {
                    return _triggerDirection;
                }

                set
                {
                    if (value != _triggerDirection)
                    {
                        _triggerDirection = value;
                        OnPropertyChanged("TriggerDirection");
                    }
                }
            }

        /// <summary>
        /// The instance lives as long as this recorder. This class raises no PropertyChanged for
        /// changes made inside it.
        /// </summary>
        private readonly ChannelSelection _recordedChannels = new ChannelSelection();

        public ChannelSelection RecordedChannels
        {
            get { return _recordedChannels; }
        }

        private readonly ChannelSelection _triggerChannels = new ChannelSelection();

        public ChannelSelection TriggerChannels
        {
            get { return _triggerChannels; }
        }

        /// <summary>
        /// Defaults to TriggerSource.Rms cast to int.
        /// </summary>
        private int _triggerSourceChannels = (int)TriggerSource.Rms;
        public int TriggerSourceChannels
        {
            get
            {
                return _triggerSourceChannels;
            }

            set
            {
                if (value != _triggerSourceChannels)
                {
                    _triggerSourceChannels = value;
                    OnPropertyChanged("TriggerSourceChannels");
                }
            }
        }


        /// <summary>
        /// Every read returns this same array instance, so an element written by one caller is seen
        /// by all later readers.
        /// </summary>
        private int[] _supportedIntervals = new int[] {10, 20, 100, 200};
            public int[] SupportedIntervalTimes
            {
                get { return _supportedIntervals; }
            }

            public IEnumerable<Elsalix.PowerView.PQ.TriggerDirection> SupportedDirections 
            { 
                get 
                { 
                    // EnumerableHelper.From is called anew on each read, with Rise, Fall and Both
                    // passed in that order.
                    return EnumerableHelper.From(Elsalix.PowerView.PQ.TriggerDirection.Rise, 
                                                 Elsalix.PowerView.PQ.TriggerDirection.Fall, 
                                                 Elsalix.PowerView.PQ.TriggerDirection.Both); 
                } 
            }

            /// <summary>
            /// Defaults are BufferLengthIp 15, PretriggerLengthIp 10 and MaxBufferLength 10000. The
            /// setters enforce no ordering between them; for example, PretriggerLengthIp = 20 with
            /// BufferLengthIp at 15 is stored as given.
            /// </summary>
            private int _bufferLengthIp = 15;
            public int BufferLengthIp
            {
                get
                {
                    return _bufferLengthIp;
                }

                set
                {
                    if (value != _bufferLengthIp)
                    {
                        _bufferLengthIp = value;
                        OnPropertyChanged("BufferLengthIp");
                    }
                }
            }

            private int _pretriggerLengthIP = 10;
            public int PretriggerLengthIp
            {
                get
                {
                    return _pretriggerLengthIP;
                }

                set
                {
                    if (value != _pretriggerLengthIP)
                    {
                        _pretriggerLengthIP = value;
                        OnPropertyChanged("PretriggerLengthIp");
                    }
                }
            }

            private int _maxBufferLength = 10000;
            public int MaxBufferLength
            {
                get
                {
                    return _maxBufferLength;
                }

                set
                {
                    if (value != _maxBufferLength)
                    {
                        _maxBufferLength = value;
                        OnPropertyChanged("MaxBufferLength");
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
            // The local copy keeps the null test and the call on the same delegate. Handlers run
            // synchronously, after the new value has been stored.
            var handler = PropertyChanged;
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
            Type type = GetType();
            var propInfo = type.GetProperty(propertyName);
            if (propInfo == null)
            {
                string msg = "OnPropertyChanged was invoked with invalid " +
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
