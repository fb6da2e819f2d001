/*
 * Holds the application's user settings as one object graph: a ViewOptions root that owns six
 * nested option groups for configuration, display, debugging, environment, connection and
 * instrument. Many setters compare the new value with the stored one and, only on a change, raise
 * DataChanged with a ChangedDataImpact flag set naming the refresh that views should perform;
 * DisplayViewOptions also forwards each such notification to PropertyChanged. Properties marked
 * XmlIgnore hold run-time state such as zoom and pan mode or the TCP manager and are left out of
 * the XML the serializer writes. ConnectionOptions normalizes its server URL, keeps the socket
 * port inside a fixed range and keeps the selected instrument tied to its known-instruments list.
 * Clone and the GetShallowCopy methods produce copies whose DataChanged event has no subscribers,
 * so changes to a copy do not reach the original's DataChanged listeners.
 */
namespace Elsalix.PowerView.Analyzer
{
    using Elsalix.PowerView.Common;
    using Elsalix.PowerView.Common.Rss;
    using Elsalix.PowerView.Connections;
    using Elsalix.PowerView.Controls;
    using Elsalix.PowerView.PQ;
    using Elsalix.PowerView.Presentation;
    using Elsalix.PowerView.RemoteConnection;
    using Elsalix.PowerView.Analyzer.Views;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.IO;
    using System.IO.Ports;
    using System.Threading;
    using System.Windows.Forms;
    using System.Xml.Serialization;

    /// <summary>
    /// Root settings object. Its constructor gives every group a fresh default instance, so none of
    /// the six group properties is null unless a caller assigns null.
    /// </summary>
    public class ViewOptions : SettingsHelper<ViewOptions>
    {
        /// <summary>
        /// Backing fields for the six option groups, all filled by the constructor.
        /// </summary>
        private ConfigOptions _config;
        private DisplayViewOptions _display;
        private DebugViewOptions _debug;
        private EnvironmentOptions _environment;
        private ConnectionOptions _connection;
        private InstrumentOptions _instrument;

        /// <summary>
        /// Reports the static per-user path held in fileName, which ends in
        /// Elsalix.PowerView.v2.config under the PowerView application-data folder.
        /// </summary>
        public override string DefaultFileName
        {
            [DebuggerStepThrough]
            get { return fileName; }
        }

        public override string Version
        {
            [DebuggerStepThrough]
            get { return version; }
            [DebuggerStepThrough]
            set { version = value; }
        }

        /// <summary>
        /// Defaults to the running application's product version; the public setter lets a stored
        /// value replace it.
        /// </summary>
        private string version = Application.ProductVersion;

        public ConfigOptions Config
        {
            [DebuggerStepThrough]
            get { return _config; }
            [DebuggerStepThrough]
            set { _config = value; }
        }

        public DisplayViewOptions Display
        {
            [DebuggerStepThrough]
            get { return _display; }
            [DebuggerStepThrough]
            set { _display = value; }
        }

        public DebugViewOptions Debug
        {
            [DebuggerStepThrough]
            get { return _debug; }
            [DebuggerStepThrough]
            set { _debug = value; }
        }

        public EnvironmentOptions Environment
        {
            [DebuggerStepThrough]
            get { return _environment; }
            [DebuggerStepThrough]
            set { _environment = value; }
        }

        public ConnectionOptions Connection
        {
            [DebuggerStepThrough]
            get { return _connection; }
            [DebuggerStepThrough]
            set { _connection = value; }
        }

        public InstrumentOptions Instrument
        {
            [DebuggerStepThrough]
            get { return _instrument; }
            [DebuggerStepThrough]
            set { _instrument = value; }
        }

        /// <summary>
        /// Only Display, Debug and Instrument are copied, each through its GetShallowCopy. The
        /// clone's Config, Connection and Environment are the new default instances built by its
        /// own constructor, not this instance's. Reference members inside the copied groups, such
        /// as Display's TextColorScheme, stay shared between the two objects.
        /// </summary>
        public ViewOptions Clone()
        {
            return new ViewOptions { _display = _display.GetShallowCopy(), _debug = _debug.GetShallowCopy(), _instrument = _instrument.GetShallowCopy(), };
        }

        /// <summary>
        /// The object initializer in Clone runs after this constructor, so three of these instances
        /// are replaced straight away when cloning.
        /// </summary>
        public ViewOptions()
        {
            _config = new ConfigOptions();
            _connection = new ConnectionOptions();
            _debug = new DebugViewOptions();
            _display = new DisplayViewOptions();
            _environment = new EnvironmentOptions();
            _instrument = new InstrumentOptions();
        }

        [Serializable]
        public class EnvironmentOptions
        {
            /// <summary>
            /// Captured from the constructing thread's culture, so a new EnvironmentOptions
            /// reflects whatever culture that thread has at the moment of creation.
            /// </summary>
            private string _culture = System.Threading.Thread.CurrentThread.CurrentCulture.Name;

            public string Culture
            {
                [DebuggerStepThrough]
                get { return _culture; }
                [DebuggerStepThrough]
                set { _culture = value; }
            }

            public event EventHandler<DataChangedEventArgs> DataChanged;

            /// <summary>
            /// Handler exceptions are caught and logged instead of reaching the setter that raised
            /// the event. Because invoking a multicast delegate stops at the first handler that
            /// throws, subscribers after it miss that notification.
            /// </summary>
            protected virtual void OnDataChanged( DataChangedEventArgs e )
            {
                try
                {
                    var ev = DataChanged;
                    if( ev != null )
                        ev( this, e );
                }
                catch( Exception ex )
                {
                    Log.WriteException( this, "DataChanged", ex );
                }
            }

            /// <summary>
            /// There is no setter, so recent files are changed by adding to or removing from this
            /// one list instance.
            /// </summary>
            private readonly List<string> _recentFiles = new System.Collections.Generic.List<string>();
            public List<string> RecentFiles
            {
                [DebuggerStepThrough]
                get { return _recentFiles; }
            }

            /// <summary>
            /// Starts as RssChannel.Empty rather than null.
            /// </summary>
            private RssChannel _rssFeed = RssChannel.Empty;
            public RssChannel RssFeed
            {
                [DebuggerStepThrough]
                get { return _rssFeed; }
                // Raises DataChanged with impact None on every assignment, even when the same
                // channel is set again.
                set
                {
                    _rssFeed = value;
                    OnDataChanged( new DataChangedEventArgs( ChangedDataImpact.None, "RssFeed" ) );
                }
            }

            private bool _overrideRssUrl;
            public bool OverrideRssUrl
            {
                [DebuggerStepThrough]
                get { return _overrideRssUrl; }
                [DebuggerStepThrough]
                set { _overrideRssUrl = value; }
            }

            private bool _fetchRssFeedOnStartup = true;
            public bool FetchRssFeedOnStartup
            {
                get { return _fetchRssFeedOnStartup; }
                set { _fetchRssFeedOnStartup = value; }
            }

            private string _rssUrl;
            public string RssUrl
            {
                [DebuggerStepThrough]
                get { return _rssUrl; }
                [DebuggerStepThrough]
                set { _rssUrl = value; }
            }

            private string _lastOpenDialogPath;
            public string LastOpenDialogPath
            {
                [DebuggerStepThrough]
                get { return _lastOpenDialogPath; }
                [DebuggerStepThrough]
                set { _lastOpenDialogPath = value; }
            }

            private Family _defaultFamily = Family._1000;
            public Family DefaultFamily
            {
                get { return _defaultFamily; }
                // Only a real change raises DataChanged with MustRefreshEnvironment, so assigning
                // the family already stored triggers no refresh.
                set
                {
                    if( _defaultFamily != value )
                    {
                        _defaultFamily = value;
                        OnDataChanged( new DataChangedEventArgs( ChangedDataImpact.MustRefreshEnvironment, "DefaultFamily" ) );
                    }
                }
            }
        }

        /// <summary>
        /// Paths and start-up flags worked out from the installation and common data folders; the
        /// constructor queries the file system each time an instance is created.
        /// </summary>
        [Serializable]
        public class ConfigOptions
        {
            /// <summary>
            /// Read-only; set once by the constructor from the sample files found on disk.
            /// </summary>
            public IFileListProvider SampleFiles
            {
                [DebuggerStepThrough]
                get { return _sampleFiles; }
            }

            private IFileListProvider _sampleFiles;
            private string _helpFileName;

            public string HelpFileName
            {
                get { return _helpFileName; }
                set { _helpFileName = value; }
            }

            private bool _firstStartup = true;

            public bool FirstStartup
            {
                get { return _firstStartup; }
                set { _firstStartup = value; }
            }

            private bool _allowOnlyOneProgramInstance;
            public bool AllowOnlyOneProgramInstance
            {
                get { return _allowOnlyOneProgramInstance; }
                set { _allowOnlyOneProgramInstance = value; }
            }

            /// <summary>
            /// Stored with no range check, so any int, including zero or a negative number, is
            /// accepted.
            /// </summary>
            private int _delayBeforeChartUpdating = 500;
            public int DelayBeforeChartUpdating
            {
                get { return _delayBeforeChartUpdating; }
                set { _delayBeforeChartUpdating = value; }
            }

            public ConfigOptions()
            {
                // Builds the help path from the executable's folder and file name, so an
                // executable at C:\Tools\Viewer.exe gives C:\Tools\Viewer.chm. GetDirectoryName
                // can return a drive root that already ends in a backslash, which is why one is
                // added only when missing.
                string configDir = Path.GetDirectoryName( Application.ExecutablePath );
                if( !configDir.EndsWith( @"\" ) )
                    configDir += @"\";

                _helpFileName = configDir + Path.GetFileNameWithoutExtension( Application.ExecutablePath ) + ".chm";
                // A missing help file leaves an empty name, so callers test for empty rather than
                // for a path that does not exist.
                if( !File.Exists( _helpFileName ) )
                    _helpFileName = string.Empty;

                string[] sampleFiles = new string[ 0 ];
                // Any exception while listing files, such as a missing Samples folder, falls back
                // to an empty array, so a failed lookup does not abort construction.
                try
                {
                    // Samples is appended to the common data path without a separator, and
                    // GetFiles without a SearchOption lists matching *.pwv files from that folder
                    // only, not from subfolders.
                    sampleFiles = Directory.GetFiles( UserFolders.GetCommonAppDataPath() + "Samples", "*.pwv" );
                }
                catch
                {
                    sampleFiles = new string[ 0 ];
                }

                _sampleFiles = new FileListProvider( sampleFiles );
            }
        }

        /// <summary>
        /// Static, so it is computed once per process when the type is initialized; DefaultFileName
        /// returns it.
        /// </summary>
        private static string fileName = UserFolders.GetApplicationDataPath( @"\Elsalix\PowerView" ) + @"\Elsalix.PowerView.v2.config";

        /// <summary>
        /// Serial, socket and server settings. It also implements IRemoteServerConfiguration and
        /// owns a TcpConnectionManager that receives this object.
        /// </summary>
        [Serializable]
        public class ConnectionOptions : IRemoteServerConfiguration, INotifyPropertyChanged
        {
            /// <summary>
            /// Shared by every instance; both the _socketPort initializer and the SocketPort setter
            /// draw random ports from it.
            /// </summary>
            public static readonly IntRange _allowedPortRange = new IntRange( 7780, 8888 );

            /// <summary>
            /// Serial defaults are COM1 at 115200 baud, one stop bit and parity None (the zero
            /// value of System.IO.Ports.Parity); none of the port setters validates its value.
            /// </summary>
            private string _portName = "COM1";
            public string PortName
            {
                [DebuggerStepThrough]
                get { return _portName; }
                [DebuggerStepThrough]
                set { _portName = value; }
            }

            private Parity _portParity;
            public Parity PortParity
            {
                [DebuggerStepThrough]
                get { return _portParity; }
                [DebuggerStepThrough]
                set { _portParity = value; }
            }

            private StopBits _portStopBits = StopBits.One;
            public StopBits PortStopBits
            {
                [DebuggerStepThrough]
                get { return _portStopBits; }
                [DebuggerStepThrough]
                set { _portStopBits = value; }
            }

            private int _portBaudRate = 115200;
            public int PortBaudRate
            {
                [DebuggerStepThrough]
                get { return _portBaudRate; }
                [DebuggerStepThrough]
                set { _portBaudRate = value; }
            }

            /// <summary>
            /// Starts as Unknown; only SSHGateway changes what ServerUrlViaConnectionType returns.
            /// </summary>
            private ConnectionType _connectionType = ConnectionType.Unknown;
            public ConnectionType ConnectionType
            {
                [DebuggerStepThrough]
                get { return _connectionType; }
                [DebuggerStepThrough]
                set { _connectionType = value; }
            }

            private string _simulatedConnectionFileName;
            public string SimulatedConnectionFileName
            {
                [DebuggerStepThrough]
                get { return _simulatedConnectionFileName; }
                [DebuggerStepThrough]
                set { _simulatedConnectionFileName = value; }
            }

            /// <summary>
            /// Excluded from XML because it only exposes the fixed static range.
            /// </summary>
            [XmlIgnore]
            public IntRange AllowedPortRange
            {
                get { return _allowedPortRange; }
            }

            /// <summary>
            /// A fresh instance starts on a random port within the range, and any later assignment
            /// goes through the setter's range check.
            /// </summary>
            private int _socketPort = _allowedPortRange.PickRandom();
            public int SocketPort
            {
                get { return _socketPort; }
                set
                {
                    // Out-of-range values are not rejected but replaced by a random port in range,
                    // so setting 80 leaves some port drawn from 7780–8888. PropertyChanged is
                    // raised on every assignment, including one that repeats the current port.
                    _socketPort = value;
                    if( !AllowedPortRange.Contains( _socketPort ) )
                        _socketPort = AllowedPortRange.PickRandom();
                    OnPropertyChanged( "SocketPort" );
                }
            }

            private bool _enableUPnP = true;
            public bool EnableUPnP
            {
                get { return _enableUPnP; }
                set { _enableUPnP = value; }
            }

            /// <summary>
            /// Created on first read, so the getter never returns null, even after null is assigned
            /// through the setter.
            /// </summary>
            private SerializableBindingList<KnownInstrument> _knownInstruments;
            public SerializableBindingList<KnownInstrument> KnownInstruments
            {
                get
                {
                    if( _knownInstruments == null )
                        _knownInstruments = new SerializableBindingList<KnownInstrument>();
                    return _knownInstruments;
                }
                set
                {
                    _knownInstruments = value;
                }
            }

            [XmlIgnore]
            public string ServerUrlViaConnectionType
            {
                // For the SSHGateway connection type the stored URL is passed through the Plink
                // options' InjectHost; every other type gets ServerUrl unchanged. Not serialized,
                // since it is derived from two stored settings.
                get
                {
                    if( _connectionType != ConnectionType.SSHGateway )
                        return _serverUrl;
                    return Plink.InjectHost( _serverUrl );
                }
            }

            /// <summary>
            /// The setter's normalization does not run on this initializer; it applies only to
            /// assigned values.
            /// </summary>
            private string _serverUrl = "http://gprs.example/PQ/";
            public string ServerUrl
            {
                get { return _serverUrl; }
                set
                {
                    string url = value;
                    if( !url.StartsWith( "http://" ) )
                        url = "http://" + url;
                    if( !url.EndsWith( "/" ) )
                        url += "/";
                    _serverUrl = url;
                }
            }

            private int _remoteConfigCommandTimeout = 30;
            public int RemoteConfigCommandTimeout
            {
                get { return _remoteConfigCommandTimeout; }
                set { _remoteConfigCommandTimeout = value; }
            }

            /// <summary>
            /// Created by the constructor, so it is non-null unless a caller assigns null;
            /// ServerUrlViaConnectionType depends on it for SSH gateways.
            /// </summary>
            private PlinkOptions _plink;
            public PlinkOptions Plink
            {
                [DebuggerStepThrough]
                get { return _plink; }
                [DebuggerStepThrough]
                set { _plink = value; }
            }

            private KnownInstrument _selectedInstrument;
            public KnownInstrument SelectedInstrument
            {
                // With nothing selected, the first known instrument is chosen. With an empty list,
                // a new KnownInstrument is returned and kept as the selection but is not added to
                // KnownInstruments.
                get
                {
                    if( _selectedInstrument == null )
                    {
                        if( KnownInstruments.Count > 0 )
                            _selectedInstrument = KnownInstruments[ 0 ];
                        else
                            _selectedInstrument = new KnownInstrument();
                    }
                    return _selectedInstrument;
                }
                set
                {
                    // Assigning null clears the selection, and the next read picks a default
                    // again.
                    _selectedInstrument = value;
                    if( _selectedInstrument == null )
                        return;

                    // A value that Equals an entry already in the list is swapped for that entry,
                    // so the selection and the list share one object. For example, selecting a new
                    // object equal to the second entry makes SelectedInstrument return the second
                    // entry itself.
                    foreach( KnownInstrument instr in KnownInstruments )
                        if( instr.Equals( value ) )
                        {
                            _selectedInstrument = instr;
                            return;
                        }

                    // An instrument not yet known is appended, so selecting a new instrument also
                    // registers it.
                    KnownInstruments.Add( _selectedInstrument );
                }
            }

            /// <summary>
            /// Readonly and exposed only through an XmlIgnore property, so each ConnectionOptions
            /// keeps the manager it was built with for its whole life.
            /// </summary>
            private readonly TcpConnectionManager _tcpManager;

            [XmlIgnore]
            public TcpConnectionManager TcpManager
            {
                get { return _tcpManager; }
            }

            public ConnectionOptions()
            {
                // The manager receives this object before _plink is assigned, so Plink is still
                // null while the manager's constructor runs.
                _tcpManager = new TcpConnectionManager( this );
                _plink = new PlinkOptions();
                _tcpManager.NewClientConnected += _tcpManager_NewClientConnected;
            }

            private void _tcpManager_NewClientConnected( object sender, TcpSocketEventArgs e )
            {
                // Stamps the local time on the selected instrument whenever a client connects.
                // With nothing selected, the getter supplies a default first, so the stamp lands
                // on the first known instrument or on a new instrument that is not in the list.
                SelectedInstrument.LastSeenRemote = DateTime.Now;
            }

            #region INotifyPropertyChanged Members

            [Description( "Raised when PropertyChanged." )]
            public event PropertyChangedEventHandler PropertyChanged;

            /// <summary>
            /// Used by SocketPort; the event arguments are built from the name passed in.
            /// </summary>
            [DebuggerStepThrough]
            protected virtual void OnPropertyChanged( string propertyName )
            {
                PropertyChangedEventHandler ev = PropertyChanged;
                if( ev != null )
                    ev( this, new PropertyChangedEventArgs( propertyName ) );
            }

            [DebuggerStepThrough]
            protected virtual void OnPropertyChanged( PropertyChangedEventArgs e )
            {
                PropertyChangedEventHandler ev = PropertyChanged;
                if( ev != null )
                    ev( this, e );
            }
            #endregion
        }

        /// <summary>
        /// Chart and view display settings. Each setter that raises DataChanged passes a
        /// ChangedDataImpact value to listening views, and several flags can be combined with the |
        /// operator.
        /// </summary>
        [Serializable]
        public class DisplayViewOptions : ISupportDataChanged, INotifyPropertyChanged
        {
            private GroupCriteria _groupBy = GroupCriteria.Phase;
            public GroupCriteria GroupBy
            {
                [DebuggerStepThrough]
                get { return _groupBy; }
                set
                {
                    if( _groupBy != value )
                    {
                        _groupBy = value;
                        OnDataChanged( new DataChangedEventArgs( ChangedDataImpact.MustRefreshDataExplorer, "GroupBy" ) );
                    }
                }
            }

            /// <summary>
            /// Defaults to false, unlike most chart flags in this class, which start true.
            /// </summary>
            private bool _chartShowTabularData;
            public bool ChartShowTabularData
            {
                [DebuggerStepThrough]
                get { return _chartShowTabularData; }
                set
                {
                    if( _chartShowTabularData != value )
                    {
                        _chartShowTabularData = value;
                        OnDataChanged( new DataChangedEventArgs( ChangedDataImpact.MustUpdateChartProperties, "ChartShowTabularData" ) );
                    }
                }
            }

            /// <summary>
            /// The palette, axis, pane and transparency flags all request MustRefreshDynamicViews,
            /// while markers, legend and tabular data request only MustUpdateChartProperties.
            /// </summary>
            private bool _chartFillMinMaxArea = true;
            public bool ChartFillMinMaxArea
            {
                [DebuggerStepThrough]
                get { return _chartFillMinMaxArea; }
                set
                {
                    if( _chartFillMinMaxArea != value )
                    {
                        _chartFillMinMaxArea = value;
                        OnDataChanged( new DataChangedEventArgs( ChangedDataImpact.MustRefreshDynamicViews, "ChartFillMinMaxArea" ) );
                    }
                }
            }

            private bool _chartAutoPalette = true;
            public bool ChartAutoPalette
            {
                [DebuggerStepThrough]
                get { return _chartAutoPalette; }
                set
                {
                    if( _chartAutoPalette != value )
                    {
                        _chartAutoPalette = value;
                        OnDataChanged( new DataChangedEventArgs( ChangedDataImpact.MustRefreshDynamicViews, "ChartAutoPalette" ) );
                    }
                }
            }

            private bool _chartAutoAxis = true;
            public bool ChartAutoAxis
            {
                get { return _chartAutoAxis; }
                set
                {
                    if( _chartAutoAxis != value )
                    {
                        _chartAutoAxis = value;
                        OnDataChanged( new DataChangedEventArgs( ChangedDataImpact.MustRefreshDynamicViews, "ChartAutoAxis" ) );
                    }
                }
            }

            private bool _chartShowDataInMultiplePanes = true;
            public bool ChartShowDataInMultiplePanes
            {
                get { return _chartShowDataInMultiplePanes; }
                set
                {
                    if( _chartShowDataInMultiplePanes != value )
                    {
                        _chartShowDataInMultiplePanes = value;
                        OnDataChanged( new DataChangedEventArgs( ChangedDataImpact.MustRefreshDynamicViews, "ChartShowDataInMultiplePanes" ) );
                    }
                }
            }

            private bool _chartUseTransparency = true;
            public bool ChartUseTransparency
            {
                get { return _chartUseTransparency; }
                set
                {
                    if( _chartUseTransparency != value )
                    {
                        _chartUseTransparency = value;
                        OnDataChanged( new DataChangedEventArgs( ChangedDataImpact.MustRefreshDynamicViews, "ChartUseTransparency" ) );
                    }
                }
            }

            private bool _chartShowMarkers = true;
            public bool ChartShowMarkers
            {
                get { return _chartShowMarkers; }
                set
                {
                    if( _chartShowMarkers != value )
                    {
                        _chartShowMarkers = value;
                        OnDataChanged( new DataChangedEventArgs( ChangedDataImpact.MustUpdateChartProperties, "ChartShowMarkers" ) );
                    }
                }
            }

            /// <summary>
            /// The EN50160 region flag and the step-chart flag below request MustRefreshChart
            /// instead.
            /// </summary>
            private bool _chartShowEN50160CriteriaRegions = true;
            public bool ChartShowEN50160CriteriaRegions
            {
                get { return _chartShowEN50160CriteriaRegions; }
                set
                {
                    if( _chartShowEN50160CriteriaRegions != value )
                    {
                        _chartShowEN50160CriteriaRegions = value;
                        OnDataChanged( new DataChangedEventArgs( ChangedDataImpact.MustRefreshChart, "ChartShowEN50160CriteriaRegions" ) );
                    }
                }
            }
            private bool _displayPowerAndEnergyUsingStepChart = true;
            public bool DisplayPowerAndEnergyUsingStepChart
            {
                get { return _displayPowerAndEnergyUsingStepChart; }
                set
                {
                    if( _displayPowerAndEnergyUsingStepChart != value )
                    {
                        _displayPowerAndEnergyUsingStepChart = value;
                        OnDataChanged( new DataChangedEventArgs( ChangedDataImpact.MustRefreshChart, "DisplayPowerAndEnergyUsingStepChart" ) );
                    }
                }
            }

            private bool _chartShowLegend;
            public bool ChartShowLegend
            {
                get { return _chartShowLegend; }
                set
                {
                    if( _chartShowLegend != value )
                    {
                        _chartShowLegend = value;
                        OnDataChanged( new DataChangedEventArgs( ChangedDataImpact.MustUpdateChartProperties, "ChartShowLegend" ) );
                    }
                }
            }

            /// <summary>
            /// The three event chart flags raise MustHideEmptyViews rather than a chart refresh.
            /// </summary>
            private bool _showIticChartForEvents;
            public bool ShowIticChartForEvents
            {
                get { return _showIticChartForEvents; }
                set
                {
                    if( _showIticChartForEvents != value )
                    {
                        _showIticChartForEvents = value;
                        OnDataChanged( new DataChangedEventArgs( ChangedDataImpact.MustHideEmptyViews, "ShowIticChartForEvents" ) );
                    }
                }
            }

            private bool _showCbemaChartForEvents;
            public bool ShowCbemaChartForEvents
            {
                get { return _showCbemaChartForEvents; }
                set
                {
                    if( _showCbemaChartForEvents != value )
                    {
                        _showCbemaChartForEvents = value;
                        OnDataChanged( new DataChangedEventArgs( ChangedDataImpact.MustHideEmptyViews, "ShowCbemaChartForEvents" ) );
                    }
                }
            }

            private bool _showIEC61000ChartForEvents;
            public bool ShowIEC61000ChartForEvents
            {
                get { return _showIEC61000ChartForEvents; }
                set
                {
                    if( _showIEC61000ChartForEvents != value )
                    {
                        _showIEC61000ChartForEvents = value;
                        OnDataChanged( new DataChangedEventArgs( ChangedDataImpact.MustHideEmptyViews, "ShowIEC61000ChartForEvents" ) );
                    }
                }
            }

            /// <summary>
            /// Not persisted. The setter raises DataChanged with impact None on every assignment,
            /// even when the value does not change.
            /// </summary>
            private bool _chartOptionsVisible;
            [XmlIgnore]
            public bool ChartOptionsVisible
            {
                get { return _chartOptionsVisible; }
                set
                {
                    _chartOptionsVisible = value;
                    OnDataChanged( new DataChangedEventArgs( ChangedDataImpact.None, "ChartOptionsVisible" ) );
                }
            }

            /// <summary>
            /// Zoom and pan mode are run-time state excluded from XML. Zoom requests
            /// MustToggleChartState, whereas pan requests only MustUpdateChartProperties.
            /// </summary>
            private bool _chartZoomMode;
            [XmlIgnore]
            public bool ChartZoomMode
            {
                get { return _chartZoomMode; }
                set
                {
                    if( _chartZoomMode != value )
                    {
                        _chartZoomMode = value;
                        OnDataChanged( new DataChangedEventArgs( ChangedDataImpact.MustToggleChartState, "ChartZoomMode" ) );
                    }
                }
            }

            private bool _chartPanMode;
            [XmlIgnore]
            public bool ChartPanMode
            {
                get { return _chartPanMode; }
                set
                {
                    if( _chartPanMode != value )
                    {
                        _chartPanMode = value;
                        OnDataChanged( new DataChangedEventArgs( ChangedDataImpact.MustUpdateChartProperties, "ChartPanMode" ) );
                    }
                }
            }

            /// <summary>
            /// Not persisted and raises no event, so a change is seen only by code that reads the
            /// property afterwards.
            /// </summary>
            private bool _useZoomManager = true;
            [XmlIgnore]
            public bool UseZoomManager
            {
                get { return _useZoomManager; }
                set
                {
                    _useZoomManager = value;
                }
            }

            /// <summary>
            /// If true, then harmonic CP95 and Max interval types
            /// are shown in percentage, otherwise they are shown
            /// in volts/amps
            /// </summary>
            private bool _showHarmonicIntervalTypesInPercent;
            /// <summary>
            /// A change requests MustRefreshDynamicViews; IntervalTypesToFilterExtended reads this
            /// flag to choose which harmonic interval types to hide.
            /// </summary>
            public bool ShowHarmonicIntervalTypesInPercent
            {
                get
                {
                    return _showHarmonicIntervalTypesInPercent;
                }
                set
                {
                    if( _showHarmonicIntervalTypesInPercent != value )
                    {
                        _showHarmonicIntervalTypesInPercent = value;
                        OnDataChanged( new DataChangedEventArgs( ChangedDataImpact.MustRefreshDynamicViews, "ShowHarmonicIntervalTypesInPercent" ) );
                    }
                }
            }

            /// <summary>
            /// This setting and ShowDPFactorInDegrees both combine MustRefreshTabularData with
            /// MustRefreshChart, so tables and the chart are both refreshed.
            /// </summary>
            private bool _showEnergyAsCumulativeValues;
            public bool ShowEnergyAsCumulativeValues
            {
                get
                {
                    return _showEnergyAsCumulativeValues;
                }
                set
                {
                    if( _showEnergyAsCumulativeValues != value )
                    {
                        _showEnergyAsCumulativeValues = value;
                        OnDataChanged( new DataChangedEventArgs( ChangedDataImpact.MustRefreshTabularData | ChangedDataImpact.MustRefreshChart, "ShowEnergyAsCumulativeValues" ) );
                    }
                }
            }

            private bool _showDPFactorInDegrees;
            public bool ShowDPFactorInDegrees
            {
                get
                {
                    return _showDPFactorInDegrees;
                }
                set
                {
                    if( _showDPFactorInDegrees != value )
                    {
                        _showDPFactorInDegrees = value;
                        OnDataChanged( new DataChangedEventArgs( ChangedDataImpact.MustRefreshTabularData | ChangedDataImpact.MustRefreshChart, "ShowDPFactorInDegrees" ) );
                    }
                }
            }

            /// <summary>
            /// This setting and ShowAnnotationExplorer store their value without raising any event.
            /// </summary>
            private bool _showHarmonicAnalysis = true;
            public bool ShowHarmonicAnalysis
            {
                get
                {
                    return _showHarmonicAnalysis;
                }
                set
                {
                    _showHarmonicAnalysis = value;
                }
            }

            private bool _showAnnotationExplorer;
            public bool ShowAnnotationExplorer
            {
                get
                {
                    return _showAnnotationExplorer;
                }
                set
                {
                    _showAnnotationExplorer = value;
                }
            }

            /// <summary>
            /// Starts with every interval type included.
            /// </summary>
            private IntervalType _intervalTypesToFilter = IntervalTypeFilters.AllIntervals;
            public IntervalType IntervalTypesToFilter
            {
                get
                {
                    return _intervalTypesToFilter;
                }
                set
                {
                    // A value without any RMS interval bit is ignored outright, so the filter
                    // stays unchanged and no event is raised.
                    if( ( value & IntervalTypeFilters.RmsIntervals ) == 0 )
                        return;

                    // The change test compares against the raw value, before the group clean-up
                    // below, so an assignment that normalizes back to the current filter still
                    // raises DataChanged.
                    if( _intervalTypesToFilter != value )
                    {
                        _intervalTypesToFilter = value;
                        // The average, average-on, minimum and maximum groups are all-or-nothing:
                        // a group with only some bits set is cleared completely. For example,
                        // removing one minimum type clears every minimum type, and adding one
                        // minimum type while the others are off leaves none of them set.
                        if( ( _intervalTypesToFilter & IntervalTypeFilters.AllAvgIntervals ) != IntervalTypeFilters.AllAvgIntervals )
                            _intervalTypesToFilter &= ~IntervalTypeFilters.AllAvgIntervals;
                        if( ( _intervalTypesToFilter & IntervalTypeFilters.AllAvgOnIntervals ) != IntervalTypeFilters.AllAvgOnIntervals )
                            _intervalTypesToFilter &= ~IntervalTypeFilters.AllAvgOnIntervals;
                        if( ( _intervalTypesToFilter & IntervalTypeFilters.AllMinIntervals ) != IntervalTypeFilters.AllMinIntervals )
                            _intervalTypesToFilter &= ~IntervalTypeFilters.AllMinIntervals;
                        if( ( _intervalTypesToFilter & IntervalTypeFilters.AllMaxIntervals ) != IntervalTypeFilters.AllMaxIntervals )
                            _intervalTypesToFilter &= ~IntervalTypeFilters.AllMaxIntervals;

                        OnDataChanged( new DataChangedEventArgs( ChangedDataImpact.MustRefreshDynamicViews, "IntervalTypesToFilter" ) );
                    }
                }
            }

            public IntervalType IntervalTypesToFilterExtended
            {
                // Derived view of the filter that drops the harmonic types for the unit not in
                // use: percent display hides the absolute harmonic types, and volts/amps display
                // hides the percent ones.
                get
                {
                    if( ShowHarmonicIntervalTypesInPercent )
                        return _intervalTypesToFilter & ~IntervalTypeFilters.HarmAbsoluteIntervals;
                    else
                        return _intervalTypesToFilter & ~IntervalTypeFilters.HarmPercentIntervals;
                }
            }

            /// <summary>
            /// Default policy for ShouldEnableFilteringForIntervalType; it returns false for every
            /// interval type.
            /// </summary>
            public static bool NoIntervalTypeFiltering( IntervalType intervalType )
            {
                return false;
            }

            private Func<IntervalType, bool> _intervalTypeFilteringEnabled = NoIntervalTypeFiltering;
            [XmlIgnore]
            public Func<IntervalType, bool> ShouldEnableFilteringForIntervalType
            {
                get
                {
                    return _intervalTypeFilteringEnabled;
                }
                set
                {
                    // Assigning null restores NoIntervalTypeFiltering instead of storing null, so
                    // the getter hands out a callable delegate. A null assignment while the
                    // default is already set still passes the inequality test and raises an event.
                    if( _intervalTypeFilteringEnabled != value )
                    {
                        _intervalTypeFilteringEnabled = value ?? ( NoIntervalTypeFiltering );
                        OnDataChanged( new DataChangedEventArgs( ChangedDataImpact.None, "IntervalTypeFilteringEnabled" ) );
                    }
                }
            }

            /// <summary>
            /// Stored without raising an event.
            /// </summary>
            private bool _showEN50160ResultsAsRange = true;
            public bool ShowEN50160ResultsAsRange
            {
                get { return _showEN50160ResultsAsRange; }
                set
                {
                    _showEN50160ResultsAsRange = value;
                }
            }

            private ColorScheme _textColorScheme = new ColorScheme();

            public ColorScheme TextColorScheme
            {
                get { return _textColorScheme; }
                // Compared with the != operator; a change requests both a chart refresh and a
                // colour update.
                set
                {
                    if( _textColorScheme != value )
                    {
                        _textColorScheme = value;
                        OnDataChanged( new DataChangedEventArgs( ChangedDataImpact.MustRefreshChart | ChangedDataImpact.MustUpdateChartColors, "TextColorScheme" ) );
                    }
                }
            }

            private bool _vectorDiagramRotateToFixedAngle = true;

            public bool VectorDiagramRotateToFixedAngle
            {
                get { return _vectorDiagramRotateToFixedAngle; }
                set
                {
                    if( _vectorDiagramRotateToFixedAngle != value )
                    {
                        _vectorDiagramRotateToFixedAngle = value;
                        OnDataChanged( new DataChangedEventArgs( ChangedDataImpact.MustInvalidateActiveView, "VectorDiagramRotateToFixedAngle" ) );
                    }
                }
            }
            /// <summary>
            /// Defaults to π/2, which is 90 degrees when read as radians, the unit System.Math
            /// uses. Comparison is exact, so any change in the double value invalidates the active
            /// view.
            /// </summary>
            private double _vectorDiagramReferenceAngle = Math.PI * 0.5;
            public double VectorDiagramReferenceAngle
            {
                get { return _vectorDiagramReferenceAngle; }
                set
                {
                    if( _vectorDiagramReferenceAngle != value )
                    {
                        _vectorDiagramReferenceAngle = value;
                        OnDataChanged( new DataChangedEventArgs( ChangedDataImpact.MustInvalidateActiveView, "VectorDiagramReferenceAngle" ) );
                    }
                }
            }

            private bool _focusRecordAnalyzerOnClick = true;
            public bool FocusRecordAnalyzerOnClick
            {
                get { return _focusRecordAnalyzerOnClick; }
                // The inequality check guards only the assignment; this setting raises no event.
                set
                {
                    if( _focusRecordAnalyzerOnClick != value )
                    {
                        _focusRecordAnalyzerOnClick = value;
                    }
                }
            }

            private bool _openRecordAutomaticallyIfOnlyOneInFile = true;
            public bool OpenRecordAutomaticallyIfOnlyOneInFile
            {
                get { return _openRecordAutomaticallyIfOnlyOneInFile; }
                set { _openRecordAutomaticallyIfOnlyOneInFile = value; }
            }

            private bool _showWelcomeScreenOnStartup = true;
            public bool ShowWelcomeScreenOnStartup
            {
                get { return _showWelcomeScreenOnStartup; }
                set { _showWelcomeScreenOnStartup = value; }
            }

            private bool _showNativeEventsInRecordAnalyzer;
            public bool ShowNativeEventsInRecordAnalyzer
            {
                get { return _showNativeEventsInRecordAnalyzer; }
                set
                {
                    if( _showNativeEventsInRecordAnalyzer != value )
                    {
                        _showNativeEventsInRecordAnalyzer = value;
                        OnDataChanged( new DataChangedEventArgs( ChangedDataImpact.MustRefreshDataExplorer | ChangedDataImpact.MustRefreshChart, "ShowNativeEventsInRecordAnalyzer" ) );
                    }
                }
            }

            private bool _showSystemRecordsWhenDownloading;
            public bool ShowSystemRecordsWhenDownloading
            {
                get { return _showSystemRecordsWhenDownloading; }
                set { _showSystemRecordsWhenDownloading = value; }
            }

            private bool _showSystemChannels;
            public bool ShowSystemChannels
            {
                get { return _showSystemChannels; }
                set { _showSystemChannels = value; }
            }

            private bool _hideNeutralChannelsInPhaseDiagram;
            public bool HideNeutralChannelsInPhaseDiagram
            {
                get { return _hideNeutralChannelsInPhaseDiagram; }
                set { _hideNeutralChannelsInPhaseDiagram = value; }
            }

            public DisplayViewOptions GetShallowCopy()
            {
                // MemberwiseClone copies field values, so reference members such as
                // TextColorScheme and the filtering delegate are shared with the original, and the
                // notifying and suspend flags are copied as they are. Only DataChanged is cleared;
                // PropertyChanged keeps the original's subscribers.
                DisplayViewOptions shallow = (DisplayViewOptions)MemberwiseClone();
                shallow.DataChanged = null; // remove all event subscribers (no clone)
                return shallow;
            }

            /// <summary>
            /// Guards NotifyViews against re-entry: a handler that calls NotifyViews during a
            /// notification returns at once instead of recursing.
            /// </summary>
            private bool _notifying;
            // Notify manually, so that views react as
            // formal changes will occur (like when LoadSettings and changed properties)
            public void NotifyViews( ChangedDataImpact impact )
            {
                if( _notifying )
                    return;
                try
                {
                    _notifying = true;
                    // Raised with an empty property name, since no single property changed.
                    OnDataChanged( new DataChangedEventArgs( impact, string.Empty ) );
                }
                catch( Exception ex )
                {
                    Log.WriteException( this, ex );
                }
                finally
                {
                    _notifying = false;
                }
            }
            /// <summary>
            /// Has no re-entry guard, unlike NotifyViews, and lets the caller name the property.
            /// SuspendDataChanged still silences it because it goes through OnDataChanged.
            /// </summary>
            public void NotifyViewsOneShot( ChangedDataImpact changedDataImpact, string propertyName )
            {
                OnDataChanged( new DataChangedEventArgs( changedDataImpact, propertyName ) );
            }

            /// <summary>
            /// While true, OnDataChanged raises neither DataChanged nor PropertyChanged. Changes
            /// made meanwhile are not replayed when it is cleared; NotifyViews can announce them
            /// afterwards.
            /// </summary>
            private bool _suspendDataChanged;
            [XmlIgnore]
            public bool SuspendDataChanged
            {
                get { return _suspendDataChanged; }
                set { _suspendDataChanged = value; }
            }

            public event EventHandler<DataChangedEventArgs> DataChanged;
            protected virtual void OnDataChanged( DataChangedEventArgs e )
            {
                if( _suspendDataChanged )
                    return;

                try
                {

                    // Each event is raised in its own try block, so an exception from a
                    // DataChanged handler is logged and PropertyChanged is still raised.
                    var ev = DataChanged;
                    if( ev != null )
                        ev( this, e );
                }
                catch( Exception ex )
                {
                    Log.WriteException( this, "DataChanged", ex );
                }
                try
                {
                    // The same DataChangedEventArgs object is passed to PropertyChanged, which
                    // compiles only because DataChangedEventArgs is a PropertyChangedEventArgs.
                    var ev = PropertyChanged;
                    if( ev != null )
                        ev( this, e );
                }
                catch( Exception ex )
                {
                    Log.WriteException( this, "PropertyChanged", ex );
                }
            }

            /// <summary>
            /// Goes through the IntervalTypesToFilter setter, so the RMS rule and group clean-up
            /// apply: enabling part of a group whose other bits are off has no lasting effect.
            /// </summary>
            internal void IntervalTypeEnable( IntervalType intervalType )
            {
                IntervalTypesToFilter |= intervalType;
            }
            /// <summary>
            /// Also routed through the setter; disabling the last RMS types is refused and leaves
            /// the filter as it was.
            /// </summary>
            internal void IntervalTypeDisable( IntervalType intervalType )
            {
                IntervalTypesToFilter &= ~intervalType;
            }
            /// <summary>
            /// True only when every bit of the argument is set; for a multi-bit argument with only
            /// some bits set it returns false.
            /// </summary>
            internal bool ShouldFilter( IntervalType intervalType )
            {
                return ( IntervalTypesToFilter & intervalType ) == intervalType;
            }
            /// <summary>
            /// A partly set mask therefore toggles to fully enabled, subject to the group rules,
            /// and a fully set one is cleared.
            /// </summary>
            internal void IntervalTypeToggle( IntervalType intervalType )
            {
                if( ShouldFilter( intervalType ) )
                    IntervalTypeDisable( intervalType );
                else
                    IntervalTypeEnable( intervalType );
            }

            #region INotifyPropertyChanged Members

            /// <summary>
            /// Raised from OnDataChanged rather than by individual setters, with the
            /// DataChangedEventArgs as its argument.
            /// </summary>
            public event PropertyChangedEventHandler PropertyChanged;
            #endregion
        }

        /// <summary>
        /// Diagnostic switches; only EnableLogging has an effect beyond storing its value.
        /// </summary>
        [Serializable]
        public class DebugViewOptions
        {
            private bool _downloadSingleBlockAlways = true;

            private bool _enableLogging;
            public bool EnableLogging
            {
                get { return _enableLogging; }
                // Also sets the global Log.DebuggingEnabled, so every assignment turns debug
                // logging on or off for the whole process. The field's default alone does not
                // change Log.
                set
                {
                    _enableLogging = value;
                    Log.DebuggingEnabled = value;
                }
            }

            public bool DownloadSingleBlockAlways
            {
                get { return _downloadSingleBlockAlways; }
                set { _downloadSingleBlockAlways = value; }
            }

            private bool _allowRemoteConfigDebugTerminal;
            public bool AllowRemoteConfigDebugTerminal
            {
                get { return _allowRemoteConfigDebugTerminal; }
                set { _allowRemoteConfigDebugTerminal = value; }
            }

            private bool _showLcdSimulatorInSettings;
            public bool ShowLcdSimulatorInSettings
            {
                get { return _showLcdSimulatorInSettings; }
                set { _showLcdSimulatorInSettings = value; }
            }

            /// <summary>
            /// All the settings here are bool fields, so the copy shares no mutable state with the
            /// original once DataChanged is cleared.
            /// </summary>
            public DebugViewOptions GetShallowCopy()
            {
                DebugViewOptions shallow = (DebugViewOptions)MemberwiseClone();
                shallow.DataChanged = null; // remove all event subscribers
                return shallow;
            }

            public event EventHandler DataChanged;

            /// <summary>
            /// Raises DataChanged with null event arguments, so handlers must not read them;
            /// handler exceptions are logged and swallowed.
            /// </summary>
            protected virtual void OnDataChanged()
            {
                try
                {
                    var ev = DataChanged;
                    if( ev != null )
                        ev( this, null );
                }
                catch( Exception ex )
                {
                    Log.WriteException( this, "OnDataChanged", ex );
                }
            }
        }

        /// <summary>
        /// Has no fields besides its DataChanged event, so its shallow copy is a new instance with
        /// no subscribers.
        /// </summary>
        [Serializable]
        public class InstrumentOptions
        {
            public InstrumentOptions GetShallowCopy()
            {
                InstrumentOptions shallow = (InstrumentOptions)MemberwiseClone();
                shallow.DataChanged = null; // remove all event subscribers
                return shallow;
            }

            public event EventHandler DataChanged;
            /// <summary>
            /// Same pattern as DebugViewOptions: null arguments, with handler exceptions logged and
            /// swallowed.
            /// </summary>
            protected virtual void OnDataChanged()
            {
                try
                {
                    var ev = DataChanged;
                    if( ev != null )
                        ev( this, null );
                }
                catch( Exception ex )
                {
                    Log.WriteException( this, "OnDataChanged", ex );
                }
            }
        }

    }
}
