/*
 * Groups the instrument's settings into nine child setup objects, among them general, connection,
 * two clamp setups, events, alarms, signaling, voltage and instrument info, behind
 * change-notifying properties. Every setter detaches its PropertyChanged handler from the outgoing
 * object, stores the new one, attaches to it, then raises the property's own name. Each handler
 * forwards any inner change as a change of the whole parent property, without the inner property
 * name, so a listener learns only that, say, Alarms changed and must re-read that object. The
 * constructor creates all nine objects through the setters, so every handler is wired from the
 * start.
 */
using System.Linq;
using Elsalix.PowerView.RemoteConfiguration.Data.Settings;
using System.ComponentModel;
using Elsalix.PowerView.Common;

namespace Elsalix.PowerView.RemoteConfiguration.Data
{
    public class SettingsData : NotifyPropertyChangedBase
    {
        /// <summary>
        /// Going through the setters rather than the fields is what subscribes each handler; a
        /// field assignment here would leave that section's inner edits unannounced.
        /// </summary>
        public SettingsData()
        {
            General = new GeneralSetup();
            Connection = new ConnectionSetup();
            Clamps = new ClampSetup();
            // Clamps and ClampsN get separate ClampSetup instances with separate handlers, so an
            // edit in one is announced only under its own property name.
            ClampsN = new ClampSetup();
            Events = new EventSetup();
            Alarms = new AlarmSetup();
            Signaling = new SignalingSetup();

            Voltage = new VoltageSetup();
            InstrumentInfo = new InstrumentInfo();
        }

        #region General setup

        private GeneralSetup _general;
        public GeneralSetup General
        {
            get { return _general; }
            set
            {
                // Re-assigning the object already held does nothing: no resubscribe and no
                // notification.
                if (value != _general)
                {
                    //Detach handler from currently bound object
                    if (_general != null)
                    {
                        _general.PropertyChanged -= _general_PropertyChanged;
                    }

                    _general = value;

                    //Attach handler to the newly bound object
                    if (_general != null)
                    {
                        _general.PropertyChanged += _general_PropertyChanged;
                    }

                    // Raised after the new handler is attached, so if a listener edits the new
                    // object in response, that edit is forwarded too.
                    OnPropertyChanged("General");
                }
            }
        }

        /// <summary>
        /// The inner property name in e is dropped, so every change inside GeneralSetup surfaces as
        /// a plain General change and listeners cannot tell which field moved; RecordersData passes
        /// the inner name as well.
        /// </summary>
        private void _general_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged("General");
        }

        #endregion

        #region Connection

        private ConnectionSetup _connection;
        public ConnectionSetup Connection
        {
            get { return _connection; }
            set
            {
                // Same guard and order as General; assigning null detaches, announces Connection,
                // and afterwards no connection edits are forwarded.
                if (value != _connection)
                {
                    //Detach handler from currently bound object
                    if (_connection != null)
                    {
                        _connection.PropertyChanged -= _connection_PropertyChanged;
                    }

                    _connection = value;

                    //Attach handler to the newly bound object
                    if (_connection != null)
                    {
                        _connection.PropertyChanged += _connection_PropertyChanged;
                    }

                    OnPropertyChanged("Connection");
                }
            }
        }

        private void _connection_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Any ConnectionSetup change is reported only as Connection.
            OnPropertyChanged("Connection");
        }

        #endregion

        #region Clamps setup - and N line

        private ClampSetup _clamps;
        public ClampSetup Clamps
        {
            get { return _clamps; }
            set
            {
                if (value != _clamps)
                {
                    //Detach handler from currently bound object
                    if (_clamps != null)
                    {
                        _clamps.PropertyChanged -= _clamps_PropertyChanged;
                    }

                    _clamps = value;

                    //Attach handler to the newly bound object
                    if (_clamps != null)
                    {
                        _clamps.PropertyChanged += _clamps_PropertyChanged;
                    }

                    OnPropertyChanged("Clamps");
                }
            }
        }

        private void _clamps_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only the Clamps name is raised, though ClampsN holds an object of the same type.
            OnPropertyChanged("Clamps");
        }

        /// <summary>
        /// Because each property subscribes its own handler, if one ClampSetup instance were
        /// assigned to both Clamps and ClampsN, a single edit to it would raise both Clamps and
        /// ClampsN.
        /// </summary>
        private ClampSetup _clampsN;
        public ClampSetup ClampsN
        {
            get { return _clampsN; }
            set
            {
                if (value != _clampsN)
                {
                    //Detach handler from currently bound object
                    if (_clampsN != null)
                    {
                        _clampsN.PropertyChanged -= _clampsN_PropertyChanged;
                    }

                    _clampsN = value;

                    //Attach handler to the newly bound object
                    if (_clampsN != null)
                    {
                        _clampsN.PropertyChanged += _clampsN_PropertyChanged;
                    }

                    OnPropertyChanged("ClampsN");
                }
            }
        }

        private void _clampsN_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // A change on the ClampsN object is reported as ClampsN, keeping it distinct from
            // Clamps.
            OnPropertyChanged("ClampsN");
        }

        #endregion

        #region Events

        private EventSetup _events;
        public EventSetup Events
        {
            get { return _events; }
            set
            {
                // Same guard and detach, store, attach, notify sequence as the other sections.
                if (value != _events)
                {
                    //Detach handler from currently bound object
                    if (_events != null)
                    {
                        _events.PropertyChanged -= _events_PropertyChanged;
                    }

                    _events = value;

                    //Attach handler to the newly bound object
                    if (_events != null)
                    {
                        _events.PropertyChanged += _events_PropertyChanged;
                    }

                    OnPropertyChanged("Events");
                }
            }
        }

        private void _events_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Every EventSetup change collapses into one Events notification.
            OnPropertyChanged("Events");
        }

        #endregion

        #region Alarms

        private AlarmSetup _alarms;
        public AlarmSetup Alarms
        {
            get { return _alarms; }
            set
            {
                // Assigning null here stops alarm edits from being forwarded until a new
                // AlarmSetup is set.
                if (value != _alarms)
                {
                    //Detach handler from currently bound object
                    if (_alarms != null)
                    {
                        _alarms.PropertyChanged -= _alarms_PropertyChanged;
                    }

                    _alarms = value;

                    //Attach handler to the newly bound object
                    if (_alarms != null)
                    {
                        _alarms.PropertyChanged += _alarms_PropertyChanged;
                    }

                    OnPropertyChanged("Alarms");
                }
            }
        }

        private void _alarms_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Alarm edits arrive as a single Alarms change with no detail.
            OnPropertyChanged("Alarms");
        }

        #endregion

        #region Signaling setup

        private SignalingSetup _signaling;
        public SignalingSetup Signaling
        {
            get { return _signaling; }
            set
            {
                // Same guard and ordering as the other sections.
                if (value != _signaling)
                {
                    //Detach handler from currently bound object
                    if (_signaling != null)
                    {
                        _signaling.PropertyChanged -= _signaling_PropertyChanged;
                    }

                    _signaling = value;

                    //Attach handler to the newly bound object
                    if (_signaling != null)
                    {
                        _signaling.PropertyChanged += _signaling_PropertyChanged;
                    }

                    OnPropertyChanged("Signaling");
                }
            }
        }

        private void _signaling_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Every SignalingSetup change is reported only as Signaling.
            OnPropertyChanged("Signaling");
        }

        #endregion

        #region Voltage setup

        private VoltageSetup _voltage;
        public VoltageSetup Voltage
        {
            get { return _voltage; }
            set
            {
                // Same guard and ordering as the other sections.
                if (value != _voltage)
                {
                    //Detach handler from currently bound object
                    if (_voltage != null)
                    {
                        _voltage.PropertyChanged -= _voltage_PropertyChanged;
                    }

                    _voltage = value;

                    //Attach handler to the newly bound object
                    if (_voltage != null)
                    {
                        _voltage.PropertyChanged += _voltage_PropertyChanged;
                    }

                    OnPropertyChanged("Voltage");
                }
            }
        }

        private void _voltage_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Every VoltageSetup change is reported only as Voltage.
            OnPropertyChanged("Voltage");
        }

        #endregion

        #region Instrument info

        /// <summary>
        /// The backing field is named _version, but the notifications below use the property name
        /// InstrumentInfo.
        /// </summary>
        private InstrumentInfo _version;
        public InstrumentInfo InstrumentInfo
        {
            get { return _version; }
            set
            {
                if (value != _version)
                {
                    //Detach handler from currently bound object
                    if (_version != null)
                    {
                        _version.PropertyChanged -= _version_PropertyChanged;
                    }

                    _version = value;

                    //Attach handler to the newly bound object
                    if (_version != null)
                    {
                        _version.PropertyChanged += _version_PropertyChanged;
                    }

                    OnPropertyChanged("InstrumentInfo");
                }
            }
        }

        private void _version_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Forwarded as InstrumentInfo, matching the property, so listeners watching that name
            // receive it.
            OnPropertyChanged("InstrumentInfo");
        }

        #endregion
    }
}
