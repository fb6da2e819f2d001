/*
 * Holds the recorder state for a remote instrument: which recorder is selected, its status, the
 * last record number, and one child object per recorder kind. Each scalar setter raises a change
 * notification only when the value differs. Each child-object setter moves a PropertyChanged
 * subscription from the old child to the new one. The handler then re-raises the child's change
 * under the parent property name together with the child's own property name, so a listener on
 * this object hears about edits made inside any recorder.
 */
using Elsalix.PowerView.RemoteConfiguration.Data.Recorders;
using Elsalix.PowerView.Common;
using System.ComponentModel;

namespace Elsalix.PowerView.RemoteConfiguration.Data
{
    public class RecordersData : NotifyPropertyChangedBase
    {
        /// <summary>
        /// The properties are assigned here rather than the fields so each setter subscribes to its
        /// new child; writing the fields directly would leave child changes unforwarded.
        /// </summary>
        public RecordersData()
        {
            General = new GeneralRecorder();
            Transient = new TransientRecorder();
            Waveform = new WaveformRecorder();
            Inrush = new InrushRecorder();
        }

        #region Recorders general data

        private RecorderType _currentRecorder;
        public RecorderType CurrentRecorder
        {
            get { return _currentRecorder; }
            set
            {
                // Writing the value already held raises nothing, so repeated writes of the same
                // value cause no notifications.
                if (value != _currentRecorder)
                {
                    _currentRecorder = value;
                    OnPropertyChanged("CurrentRecorder");
                }
            }
        }

        private RecorderStatus _recorderStatus;
        public RecorderStatus RecorderStatus
        {
            get { return _recorderStatus; }
            set
            {
                if (value != _recorderStatus)
                {
                    _recorderStatus = value;
                    OnPropertyChanged("RecorderStatus");
                }
            }
        }

        /// <summary>
        /// No range check is made: any int, including zero or a negative number, is stored and
        /// announced.
        /// </summary>
        private int _lastRecordNumber;
        public int LastRecordNumber
        {
            get { return _lastRecordNumber; }
            set
            {
                if (value != _lastRecordNumber)
                {
                    _lastRecordNumber = value;
                    OnPropertyChanged("LastRecordNumber");
                }
            }
        }
        #endregion

        #region Recorders data

        #region General - Trends

        private GeneralRecorder _general;
        public GeneralRecorder General
        {
            get { return _general; }
            set
            {
                if (value != _general)
                {
                    // Unsubscribing first matters: otherwise a replaced child would keep a
                    // delegate to this object and its edits would still be raised here as General
                    // changes.
                    if (_general != null)
                    {
                        _general.PropertyChanged -= _general_PropertyChanged;
                    }

                    _general = value;

                    // A null assignment leaves no subscription, so no General sub-changes are
                    // forwarded until a new object is set.
                    if (_general != null)
                    {
                        _general.PropertyChanged += _general_PropertyChanged;
                    }

                    // Raised after the swap and the new subscription, so a listener reading
                    // General in its handler gets the new object.
                    OnPropertyChanged("General");
                }
            }
        }

        void _general_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Passes both names, for example General plus the inner property that changed, so
            // listeners can tell which recorder setting moved; SettingsData forwards only the
            // parent name.
            OnPropertyChanged("General", e.PropertyName);
        }

        #endregion

        #region Transients

        private TransientRecorder _transient;
        public TransientRecorder Transient
        {
            get { return _transient; }
            set
            {
                if (value != _transient)
                {
                    // Same ordering as General: the old subscription is dropped before the field
                    // changes.
                    if (_transient != null)
                    {
                        _transient.PropertyChanged -= _transient_PropertyChanged;
                    }

                    _transient = value;

                    if (_transient != null)
                    {
                        _transient.PropertyChanged += _transient_PropertyChanged;
                    }

                    OnPropertyChanged("Transient");
                }
            }
        }

        void _transient_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Inner changes surface as Transient plus the child's property name.
            OnPropertyChanged("Transient", e.PropertyName);
        }

        #endregion

        #region Inrush

        private InrushRecorder _inrush;
        public InrushRecorder Inrush
        {
            get { return _inrush; }
            set
            {
                if (value != _inrush)
                {
                    // Detach, store, attach, then notify, as for the other recorders.
                    if (_inrush != null)
                    {
                        _inrush.PropertyChanged -= _inrush_PropertyChanged;
                    }

                    _inrush = value;

                    if (_inrush != null)
                    {
                        _inrush.PropertyChanged += _inrush_PropertyChanged;
                    }

                    OnPropertyChanged("Inrush");
                }
            }
        }

        void _inrush_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Inner changes surface as Inrush plus the child's property name.
            OnPropertyChanged("Inrush", e.PropertyName);
        }

        #endregion

        #region Waveform

        private WaveformRecorder _waveform;
        public WaveformRecorder Waveform
        {
            get { return _waveform; }
            set
            {
                if (value != _waveform)
                {
                    // Detach, store, attach, then notify, as for the other recorders.
                    if (_waveform != null)
                    {
                        _waveform.PropertyChanged -= _waveform_PropertyChanged;
                    }

                    _waveform = value;

                    if (_waveform != null)
                    {
                        _waveform.PropertyChanged += _waveform_PropertyChanged;
                    }

                    OnPropertyChanged("Waveform");
                }
            }
        }

        void _waveform_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Inner changes surface as Waveform plus the child's property name.
            OnPropertyChanged("Waveform", e.PropertyName);
        }

        #endregion

        #endregion
    }
}
