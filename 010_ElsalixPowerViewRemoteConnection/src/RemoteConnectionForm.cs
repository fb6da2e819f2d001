/*
 * Shows a status window and tray icon for a remote connection, where a computer, a router, a
 * remote server and an instrument are drawn as linked nodes. It lets the user open or close a
 * listening socket or, for the SSH gateway connection type, start or stop a plink tunnel. The
 * injecting constructor wires up the plink events, a RemoteStatusManager and a ManagerReconnector;
 * once the form has been shown, LoadDelayed binds the controls to the manager's status objects and
 * attaches the change handlers. Each status value becomes a colour, image, icon and text through
 * GetStatusProjection. The _bindings list is shared state: BindControls only appends to it, so
 * every rebind must follow ClearBindings. Closing hides the form to the tray while a socket is
 * listening or connected, unless the tray Close item was used.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using Elsalix.PowerView.Common;
using Elsalix.PowerView.Connections;
using Elsalix.PowerView.RemoteConnection.Plink;
using Elsalix.PowerView.Presentation;
using Elsalix.PowerView.Controls;

namespace Elsalix.PowerView.RemoteConnection
{
    public partial class RemoteConnectionForm : Form
    {
        /// <summary>
        /// Built once per type and shared by all instances; GetStatusProjection hands out these
        /// same four Icon objects, so the tray icon binding switches between them rather than
        /// creating new ones.
        /// </summary>
        private readonly static Icon _offlineIcon = Utility.GetIconFromBitmap(Images.Offline);
        private readonly static Icon _onlineIcon = Utility.GetIconFromBitmap(Images.Online);
        private readonly static Icon _errorIcon = Utility.GetIconFromBitmap(Images.Error);
        private readonly static Icon _waitingIcon = Utility.GetIconFromBitmap(Images.Waiting);

        /// <summary>
        /// Immutable bundle of everything one NetworkStatus value maps to, built by
        /// GetStatusProjection; each getter returns the value given to the constructor unchanged.
        /// </summary>
        public class StatusProjection : IStatusProjection
        {
            private readonly Color _color;
            private readonly Image _image;
            public readonly string _statusLabel;
            public readonly string _buttonText;
            private readonly Icon _icon;
            public Color Color
            { get { return _color; } }

            public Image Image
            { get { return _image; } }

            public string StatusLabel
            { get { return _statusLabel; } }

            public string ButtonText
            { get { return _buttonText; } }

            public Icon Icon
            { get { return _icon; } }

            public StatusProjection(Color color, Image img, Icon icon, string statusLabel, string buttonText)
            {
                _color = color;
                _statusLabel = statusLabel;
                _buttonText = buttonText;
                _image = img;
                _icon = icon;
            }
        }

        /// <summary>
        /// Private view of StatusProjection returned by GetStatusProjection, so each Get*FromStatus
        /// converter reads a single member.
        /// </summary>
        private interface IStatusProjection
        {
            Color Color { get; }
            Image Image { get; }
            Icon Icon { get; }
            string StatusLabel { get; }
            string ButtonText { get; }
        }

        /// <summary>
        /// Every live BindingDataSource. ClearBindings calls Clear on each one and empties the
        /// list, while BindControls only appends, so the two must be paired or a control ends up
        /// bound twice.
        /// </summary>
        private readonly List<BindingDataSource> _bindings = new List<BindingDataSource>();
        /// <summary>
        /// Set only by the injecting constructor; its ConnectionType decides whether the button and
        /// port box drive a plink tunnel or the listening socket directly.
        /// </summary>
        private readonly IRemoteServerConfiguration _config;
        private readonly IPlinkManager _plinkManager;
        private readonly ManagerReconnector _reconnector;
        /// <summary>
        /// Source of the Computer, Router, Server, Instrument, InstrumentToServer, Manager and
        /// ServerNotifier objects that BindControls binds; it stays null after the parameterless
        /// constructor, which AttachHandlers and btnConnect_Click check for.
        /// </summary>
        private readonly RemoteStatusManager _manager;
        /// <summary>
        /// At most one dial prompt at a time; TellUserToDialModem reuses it while it is undisposed,
        /// and its FormClosed handler resets this field to null.
        /// </summary>
        private UserPhoneCallNotifyForm _userShouldCallTheModemNow = null;
        /// <summary>
        /// Set only by the tray menu's Close item; it lets OnFormClosing tear down even while the
        /// socket is Connected.
        /// </summary>
        private bool _allowClosing = false;

        public RemoteConnectionForm()
        {
            Font = SystemFonts.MessageBoxFont;
            AutoScaleMode = AutoScaleMode.None;

            InitializeComponent();

            WindowState = FormWindowState.Normal;

            // Grows the designer font by 2.0 in the font's own size unit and keeps its family, so
            // for example a size of 9 becomes 11, regular style.
            btnConnect.Font = new Font(btnConnect.Font.FontFamily, btnConnect.Font.Size + 2.0F, FontStyle.Regular);

            // The tray icon starts out offline and becomes visible before any binding exists; the
            // icon binding in BindControls replaces it once the instrument status is known.
            _trayIcon.Icon = _offlineIcon;
            _trayIcon.ContextMenuStrip = _mainContextMenu;

            _trayIcon.Visible = true;
        }


        /// <summary>
        /// A custom constructor, intended for writing unit tests (DI: Dependency Injection).
        /// </summary>
        public RemoteConnectionForm(ITcpConnectionManager tcpManager, Func<IServerNotifier> srvNotifierFactory, IRemoteServerConfiguration config, IPlinkManager plinkManager)
            : this()
        {
            // By the time this runs, the chained parameterless constructor has already built every
            // control and the tray icon, so the plink handlers below can touch them.
            _config = config;
            _plinkManager = plinkManager;
            _plinkManager.ConnectedEvent += _plinkManager_ConnectedEvent;
            _plinkManager.DisconnectedEvent += _plinkManager_DisconnectedEvent;
            _plinkManager.IsConnectingChangedEvent += _plinkManager_IsConnectingChangedEvent;
            _manager = new RemoteStatusManager(tcpManager, srvNotifierFactory, config);

            // The reconnector shares tcpManager with the status manager; BindControls shows its
            // AutoRetrying and AutoRetryingSeconds in lblManagerAutoRetrying.
            _reconnector = new ManagerReconnector(tcpManager, 50, 10);

            // Load is hooked only here, so a form built with the parameterless constructor never
            // runs NetworkStatusForm_Load and never binds anything.
            Load += new EventHandler(NetworkStatusForm_Load);
        }

        void _plinkManager_IsConnectingChangedEvent(object sender, EventArgs e)
        {
            // Invoke needs a created window handle, so a change reported before the window exists
            // is dropped and SetLines does not run for it.
            if (!IsHandleCreated) return;

            // Invoke blocks the calling thread until the UI thread has finished redrawing the
            // legs.
            Invoke(new Action(() =>
            {
                // Only the start of connecting is handled here; the ConnectedEvent and
                // DisconnectedEvent handlers are what re-enable the button.
                if (_plinkManager.IsConnecting)
                {
                    btnConnect.Enabled = false;
                    btnConnect.Text = Localization.GetString("ButtonCommandConnect");
                }
                SetLines();
            })
                );
        }

        /// <summary>
        /// Hand-draws the router and server legs from the plink state alone; bindings are cleared
        /// first and rebound afterwards, and server and router are rebound only once the tunnel is up.
        /// </summary>
        private void SetLines()
        {
            ClearBindings();
            // The hand-drawn branches below never set these server labels, so they are blanked
            // until the server binding is added again.
            lblServerRetrying.Text = "";
            lblServerStatus.Text = "";

            // The three branches cover every pair of IsConnecting and IsConnected: connecting wins
            // even if IsConnected is also true, then comes not connected, then connected.
            if (_plinkManager.IsConnecting) 
            {
                serverStatusLineA.ForeColor = Color.Orange;
                serverStatusLineB.ForeColor = Color.Orange;
                routerStatusLine.ForeColor = Color.Orange;
                serverStatusLabel.ForeColor = Color.Orange;
                routerStatusLabel.ForeColor = Color.Orange;
                routerStatusImage.Image = Images.Question;
                serverStatusImage.Image = Images.Question;
                routerStatusLabel.Text = Localization.GetString("RemoteStatusWaiting");
                serverStatusLabel.Text = Localization.GetString("RemoteStatusWaiting");
            }
            else if (!_plinkManager.IsConnecting && !_plinkManager.IsConnected)
            {
                // With the tunnel down, the server and router legs take the Error look from
                // GetStatusProjection, whatever the socket itself reports.
                serverStatusLineA.ForeColor = Color.DarkRed;
                serverStatusLineB.ForeColor = Color.DarkRed;
                routerStatusLine.ForeColor = Color.DarkRed;
                serverStatusLabel.ForeColor = Color.DarkRed;
                routerStatusLabel.ForeColor = Color.DarkRed;
                routerStatusImage.Image = Images.Error1;
                serverStatusImage.Image = Images.Error1;
                routerStatusLabel.Text = Localization.GetString("RemoteStatusError");
                serverStatusLabel.Text = Localization.GetString("RemoteStatusError");
            }
            else if (!_plinkManager.IsConnecting && _plinkManager.IsConnected)
            {
                // This is the same RGB value GetStatusProjection uses for NetworkStatus.Success,
                // so the hand-drawn connected legs match the bound ones.
                serverStatusLineA.ForeColor = Color.FromArgb(142, 176, 42);
                serverStatusLineB.ForeColor = Color.FromArgb(142, 176, 42);
                routerStatusLine.ForeColor = Color.FromArgb(142, 176, 42);
                serverStatusLabel.ForeColor = Color.FromArgb(142, 176, 42);
                routerStatusLabel.ForeColor = Color.FromArgb(142, 176, 42);
                routerStatusImage.Image = Images.Success;
                serverStatusImage.Image = Images.Success;
                routerStatusLabel.Text = Localization.GetString("RemoteStatusConnected");
                serverStatusLabel.Text = Localization.GetString("RemoteStatusConnected");
            }            

            BindControls();
        }

        void _plinkManager_DisconnectedEvent(object sender, EventArgs e)
        {
            Invoke(new Action(() =>
            {
                // Re-enables the button that btnConnect_Click disabled and offers Connect again.
                btnConnect.Enabled = true;
                btnConnect.Text = Localization.GetString("ButtonCommandConnect");

                // The tunnel is gone, so nothing reaches the socket any more.
                _manager.Manager.Close();
            }));
        }

        void _plinkManager_ConnectedEvent(object sender, EventArgs e)
        {
            Invoke(new Action(() =>
            {
                btnConnect.Enabled = true;
                btnConnect.Text = Localization.GetString("ButtonCommandDisconnect");

                // IsConnected is now true, so the rebind also adds the server and router bindings
                // that were left out while the tunnel was down.
                ClearBindings();

                BindControls();

                // The socket listens where the tunnel forwards the instrument's connection (a
                // tunnel brought up again may have moved it); listening registers it.
                _manager.Manager.Close();
                // Port is set between Close and OpenAsync, so the new value is used when the
                // socket reopens.
                _manager.Manager.Port = _plinkManager.Options.RemoteForwardDestinationPort;
                _manager.Manager.OpenAsync();
            }));
        }

        void NetworkStatusForm_Load(object sender, EventArgs e)
        {
            // Shown is subscribed from Load, and a form raises Shown only the first time it is
            // displayed, so the delayed binding starts once.
            Shown += NetworkStatusForm_Shown;

            if (_config.ConnectionType == ConnectionType.SSHGateway)
            {
                // The SSH gateway takes its port from the tunnel, so the box is disabled at once;
                // later the binding through GetPortTbEnableFromStatus keeps it disabled.
                portTb.Enabled = false;
            }

        }

        void NetworkStatusForm_Shown(object sender, EventArgs e)
        {
            // Delay binding, give TcpManager the chance to detect
            // the active network port before we start using it.
            GuiThreadQueue.Add(LoadDelayed, 50);
        }

        private void LoadDelayed()
        {
            // This is the first bind and _bindings is still empty, so no ClearBindings call is
            // needed before it.
            BindControls();

            // Handlers are attached after binding, so a property change before this point only
            // updates bound controls and raises no balloon.
            AttachHandlers();

            // Don't use connection established here, because clients might have connected before us
            if (_manager.Server.Status == NetworkStatus.Success)
            {
                // With the server already at Success, the dial prompt opens straight away with the
                // selected instrument's phone number.
                TellUserToDialModem();
            }
        }

        private void AttachHandlers()
        {
            // Guard for the parameterless constructor, where _manager is null.
            if (_manager != null)
            {
                _manager.Manager.PropertyChanged += Manager_PropertyChanged;
                _manager.ServerNotifier.PropertyChanged += ServerNotifier_PropertyChanged;
                _manager.Manager.ServerCallbackSuccess += Manager_ServerCallbackSuccess;
            }
        }

        private void DetachHandlers()
        {
            if (_manager != null)
            {
                // Mirror of AttachHandlers; OnFormClosing calls it before the manager is disposed.
                _manager.Manager.PropertyChanged -= Manager_PropertyChanged;
                _manager.ServerNotifier.PropertyChanged -= ServerNotifier_PropertyChanged;
                _manager.Manager.ServerCallbackSuccess -= Manager_ServerCallbackSuccess;
            }
        }

        private void ServerNotifier_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // State is read on the raising thread only to filter early. After marshalling, the
            // method starts again and reads State anew, so the balloon shows the state as it is
            // when the UI thread runs, not when the event was raised.
            var type = _manager.ServerNotifier.State.Type;

            if (type == ResultType.NeedModemCall || type == ResultType.NeedModemConnect)
            {
                // These will be sen in more details through ManagerPropertyChanged()
                return;
            }

            if (this.InvokeRequired)
            {
                // BeginInvoke queues the call on the UI thread and does not make the raising
                // thread wait.
                this.BeginInvoke(new PropertyChangedEventHandler(ServerNotifier_PropertyChanged), sender, e);
                return;
            }

            // The result type's enum name is the lookup key for the localized balloon title.
            var title = Localization.GetServerResponse(type.ToString());
            
            var msg = _manager.ServerNotifier.State.Message;
            // A null or empty message becomes the localized NoAdditionalInfo text, so the balloon
            // body is never empty.
            if (string.IsNullOrEmpty(msg))
            {
                msg = Localization.GetString("NoAdditionalInfo");
            }

            ShowBalloonTip(title, msg, ToolTipIcon.Info);
        }

        private void Manager_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new PropertyChangedEventHandler(Manager_PropertyChanged), sender, e);
                return;
            }

            // e.PropertyName is not checked: every change notification reads the current State,
            // and while it is Listening or Connected that state's balloon is shown again.
            var state =  _manager.Manager.State;
            
            switch (state)
            {
                case TcpManagerState.ReceiveError:
                    ShowBalloonTip(Localization.GetString("RemoteConnectionErrorTitle"), 
                                   Localization.GetString("RemoteConnectionErrorMsg"), 
                                   ToolTipIcon.Warning);
                    // A receive error also brings the hidden window back and dismisses any open
                    // dial prompt.
                    ShowForm();
                    CloseNotifyDialForm();
                    break;
                    
                case TcpManagerState.Listening:
                    // The balloon text is formatted with the port being listened on and the
                    // application's short name.
                    ShowBalloonTip(Localization.GetString("SocketOpenTitle"),
                                   Localization.GetAndFormat("SocketOpen", _manager.Manager.Port.ToString(), VendorInfo.AppNameShort),
                                   ToolTipIcon.Info);
                    break;
                
                case TcpManagerState.Connected:
                    // Read on the UI thread after marshalling, so this is the client address
                    // current at that moment.
                    var clientIP = _manager.Manager.ClientIP;

                    ShowBalloonTip(Localization.GetString("ClientConnected"),
                                   Localization.GetAndFormat("ClientIpInfo", clientIP),
                                   ToolTipIcon.Info);
                    
                    // Server values are reset and retrieved periodically. Notifing user that he
                    // needs to perform a modem call is done elsewhere.

                    CloseNotifyDialForm();
                    break;

                default:
                    break;
            }
        }

        private void Manager_ServerCallbackSuccess(object sender, ServerCallbackEventArgs e)
        {
            if (this.InvokeRequired)
            {
                // Marshals like the other handlers; e is passed through unchanged, so e.Type is
                // the value the event carried.
                this.BeginInvoke(new Action<object, ServerCallbackEventArgs>(Manager_ServerCallbackSuccess), sender, e);
                return;
            }

            // The switch only picks a balloon, and SuccessModemCall gets none; the dial prompt is
            // handled after the switch.
            switch (e.Type)
            {
                case ResultType.SuccessModemConnect:
                    ShowBalloonTip(Localization.GetString("RemoteServerQueriedByInstTitle"), 
                                   Localization.GetString("RemoteServerQueriedByInstMessage"), 
                                   ToolTipIcon.Info);
                    break;

                case ResultType.SuccessModemCall:
                    
                    break;

                default:
                    break;
            }

            // ModemCallPending and SuccessModemCall open or re-show the dial prompt,
            // SuccessModemConnect closes it, and any other type leaves it as it is.
            if (e.Type == ResultType.ModemCallPending || e.Type == ResultType.SuccessModemCall)
            {
                TellUserToDialModem();
            }
            else if (e.Type == ResultType.SuccessModemConnect)
            {
                CloseNotifyDialForm();
            }
        }

        private void TellUserToDialModem()
        {
            // A new prompt is built only when none exists or the last one was disposed. The phone
            // number is captured at that moment, so a reused prompt keeps the number it was built
            // with.
            if (_userShouldCallTheModemNow == null || _userShouldCallTheModemNow.IsDisposed)
            {
                _userShouldCallTheModemNow = new UserPhoneCallNotifyForm(_manager.ServerNotifier.Config.SelectedInstrument.PhoneNumber);
                _userShouldCallTheModemNow.FormClosed += _userShouldCallTheModemNow_FormClosed;
            }

            // Owner is set on every call, so the prompt stays above this form and minimizes with
            // it; Show on a prompt that is already visible leaves it open.
            _userShouldCallTheModemNow.Owner = this;
            _userShouldCallTheModemNow.Show();
        }

        private void CloseNotifyDialForm()
        {
            if (_userShouldCallTheModemNow != null && !_userShouldCallTheModemNow.IsDisposed)
            {
                // Closing a non-modally shown form disposes it and raises FormClosed, whose
                // handler clears the field.
                _userShouldCallTheModemNow.Close();
            }
        }

        void _userShouldCallTheModemNow_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Unsubscribing before dropping the instance removes the closed form's reference back
            // to this form.
            _userShouldCallTheModemNow.FormClosed -= _userShouldCallTheModemNow_FormClosed;
            _userShouldCallTheModemNow = null;
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // Only a UserClosing close while listening or connected is turned into hiding. The
            // tray Close item also closes with UserClosing, so it sets _allowClosing to get past
            // this; any other close reason goes to teardown.
            if (e.CloseReason == CloseReason.UserClosing && Connected && !_allowClosing)
            {
                // We are alraedy established a socket connection
                // Pressing close button only minimize the form to tray
                e.Cancel = true;

                // Hide, not HideForm: the window leaves the screen entirely, and a tray
                // double-click or the Show status item brings it back through ShowForm.
                Hide();

                // The balloon title depends on LinkActive, through
                // Localization.GetSocketConnectionStatusTitle.
                ShowBalloonTip(Localization.GetSocketConnectionStatusTitle(_manager.Manager.LinkActive), 
                               Localization.GetString("SocketInfoMinimizedToTray"), 
                               ToolTipIcon.Info);
            }
            else
            {
                // Actual close attempt (not just minimized, set Cancel = false)
                ClearBindings();

                // We must make sure this is removed before exit or tray icon will remain after exit
                _trayIcon.Visible = false;
                _trayIcon.Dispose();

                // The socket is closed only if it is Listening or Connected, but the plink process
                // is ended in every teardown, whatever the connection type.
                if (Connected)
                {
                    _manager.Manager.Close();
                }
                _plinkManager.TryKillPlink();

                // Handlers come off before _manager.Dispose, so nothing raised during disposal
                // reaches this form's handlers.
                DetachHandlers();

                _manager.Dispose();

                _plinkManager.ConnectedEvent -= _plinkManager_ConnectedEvent;
                _plinkManager.DisconnectedEvent -= _plinkManager_DisconnectedEvent;
            }
        }


        public void ClearBindings()
        {
            // A second call is harmless, because it finds the list already empty.
            foreach (var binding in _bindings)
            {
                binding.Clear();
            }

            _bindings.Clear();
        }

        private void BindControls()
        {
            // Set on every rebind; it does not depend on any status.
            lblCompSwVersion.Text = VendorInfo.AppNameShort + " " + VendorInfo.AppVersion;

            // The first argument names the source property and the second the control property,
            // with an optional converter; one instance is reused for several Bind calls below.
            var colorBinding = new BindingInfo<NetworkStatus, Color>("Status", "ForeColor", GetColorFromStatus);
            var bgBinding = new BindingInfo<NetworkStatus, Image>("Status", "BackgroundImage", GetImageFromStatus);
            var statusLblBinding = new BindingInfo<NetworkStatus, string>("Status", "Text", GetStatusLabelFromStatus);
            var buttonTextBinding = new TextBoxBindingInfo<NetworkStatus>("Status", GetButtonTextFromStatus);
            var buttonActiveBinding = new BindingInfo<NetworkStatus, bool>("Status", "Enabled", GetPortTbEnableFromStatus);
            // Port binds both ways: the box shows Manager.Port through IntToTxt and writes back
            // through TxtToInt only when the box validates, for example on leaving it.
            var portBinding = new TextBoxBindingInfo<int>("Port", IntToTxt, TxtToInt, DataSourceUpdateMode.OnValidation);
            var iconBinding = new BindingInfo<NetworkStatus, Icon>("Status", "Icon", GetIconFromStatus);

            var ipBinding = new TextBoxBindingInfo<string>("IP", FormatIpLabel);
            
            // With no converter, Message is shown as it is.
            var messageBinding = new TextBoxBindingInfo<string>("Message");

            // Retry captions: Visible follows AutoRetrying, and Text shows AutoRetryingSeconds
            // through GetRetryText. Two identical compositions serve the reconnector and the
            // server.
            var managerRetryBinding = new CompositeBindingInfo(
                new BindingInfo<bool, bool>("AutoRetrying", "Visible"), 
                new BindingInfo<int, string>("AutoRetryingSeconds", "Text", GetRetryText));

            var serverRetryBinding = new CompositeBindingInfo(
                new BindingInfo<bool, bool>("AutoRetrying", "Visible"), 
                new BindingInfo<int, string>("AutoRetryingSeconds", "Text", GetRetryText));

            // These bindings apply for every connection type: the instrument-to-server leg, the
            // instrument, the computer, the button text, the port box, the reconnector caption and
            // the selected instrument's serial and phone. NotifyIcon is not a Control, so it is
            // wrapped in SyncBindingTarget.
            _bindings.AddRange(new[] { 
	        
                BindingHelper.Bind(_manager.InstrumentToServer).To(instServerStatusLineA, instServerStatusLineB, instServerStatusLabel).Using(colorBinding),
	            BindingHelper.Bind(_manager.InstrumentToServer).To(instServerStatusImage).Using(bgBinding), 
                BindingHelper.Bind(_manager.InstrumentToServer).To(instServerStatusLabel).Using(statusLblBinding),

                BindingHelper.Bind(_manager.Instrument).To(instStatusLine, instStatusLabel).Using(colorBinding),
                BindingHelper.Bind(_manager.Instrument).To(instStatusImage).Using(bgBinding), 
                BindingHelper.Bind(_manager.Instrument).To(instStatusLabel).Using(statusLblBinding), 
                BindingHelper.Bind(_manager.Instrument).To(new SyncBindingTarget(_trayIcon)).Using(iconBinding),
                BindingHelper.Bind(_manager.Instrument).To(lblInstIp).Using(ipBinding),
                BindingHelper.Bind(_manager.Instrument).To(lblInstStatus).Using(messageBinding),

                BindingHelper.Bind(_manager.Computer).To(lblCompStatus).Using(colorBinding),
                BindingHelper.Bind(_manager.Computer).To(lblCompIp).Using(ipBinding),
                BindingHelper.Bind(_manager.Computer).To(lblCompStatus).Using(messageBinding),

                BindingHelper.Bind(_manager.Instrument).To(btnConnect).Using(buttonTextBinding),
                BindingHelper.Bind(_manager.Instrument).To(portTb).Using(buttonActiveBinding),
                BindingHelper.Bind(_manager.Manager).To(portTb).Using(portBinding), 

                BindingHelper.Bind(_reconnector).To(lblManagerAutoRetrying).Using(managerRetryBinding),

                BindingHelper.Bind(_manager.ServerNotifier.Config.SelectedInstrument).OneWay(lblInstSerial).Using(new TextBoxBindingInfo<string>("SerialNumber", GetSerialNumberText)), 
                BindingHelper.Bind(_manager.ServerNotifier.Config.SelectedInstrument).OneWay(lblInstPhone).Using(new TextBoxBindingInfo<string>("PhoneNumber", GetPhoneNumberText))
            });

            // For the SSH gateway the server and router bindings are added only while the tunnel is up;
            // otherwise SetLines drives those controls by hand. Clearing the images first stops
            // the hand-set Image from covering the bound BackgroundImage.
            if (_config.ConnectionType != ConnectionType.SSHGateway
                || (_config.ConnectionType == ConnectionType.SSHGateway && _plinkManager.IsConnected))
            {
                serverStatusImage.Image = null;
                routerStatusImage.Image = null;

                _bindings.AddRange(new[] {
	                BindingHelper.Bind(_manager.Server).To(serverStatusLineA, serverStatusLineB, serverStatusLabel, lblServerStatus).Using(colorBinding),
	                BindingHelper.Bind(_manager.Server).To(serverStatusImage).Using(bgBinding), 
                    BindingHelper.Bind(_manager.Server).To(serverStatusLabel).Using(statusLblBinding),
                    BindingHelper.Bind(_manager.Server).To(lblServerStatus).Using(messageBinding),
                    BindingHelper.Bind(_manager.Server).To(lblServerRetrying).Using(serverRetryBinding),

                    BindingHelper.Bind(_manager.Router).To(routerStatusLine, routerStatusLabel).Using(colorBinding),
                    BindingHelper.Bind(_manager.Router).To(routerStatusImage).Using(bgBinding), 
                    BindingHelper.Bind(_manager.Router).To(routerStatusLabel).Using(statusLblBinding),
                    BindingHelper.Bind(_manager.Router).To(lblRouterIp).Using(ipBinding),
                    BindingHelper.Bind(_manager.Router).To(lblRouterStatus).Using(messageBinding)
                });
            }
        }

        private int TxtToInt(string txt)
        {
            // An out-of-range value falls back to 0: a parsed 70000 or -1 becomes 0, while 8080
            // and 65535 pass through unchanged.
            int port =  Utility.ToInt32(txt);
            
            if (port < 0 || port >= 65536)
            {
                port = 0;
            }

            return port;
        }

        /// <summary>
        /// Display side of the port binding; for example 0 is shown as "0".
        /// </summary>
        private string IntToTxt(int port)
        {
            return port.ToString();
        }

        /// <summary>
        /// Maps a status to its colour, picture, tray icon, label and button text; any status other
        /// than Success, Error or Waiting, including Idle, shows as grey and offers Connect.
        /// Waiting offers Disconnect so a pending attempt can be cancelled.
        /// </summary>
        IStatusProjection GetStatusProjection(NetworkStatus state)
        {
            // Example: Error gives DarkRed, Images.Error1, the error tray icon, the
            // RemoteStatusError label and a Connect button. A new projection is built on every
            // converter call.
            switch (state)
            {
                case NetworkStatus.Success:
                    return new StatusProjection(Color.FromArgb(142, 176, 42), Images.Success, _onlineIcon, Localization.GetString("RemoteStatusConnected"), Localization.GetString("ButtonCommandDisconnect"));

                case NetworkStatus.Error:
                    return new StatusProjection(Color.DarkRed, Images.Error1, _errorIcon, Localization.GetString("RemoteStatusError"), Localization.GetString("ButtonCommandConnect"));

                case NetworkStatus.Waiting:
                    return new StatusProjection(Color.Orange, Images.Question, _waitingIcon, Localization.GetString("RemoteStatusWaiting"), Localization.GetString("ButtonCommandDisconnect"));

                default:
                    return new StatusProjection(Color.LightGray, Images.QuestionDisabled, _offlineIcon, Localization.GetString("RemoteStatusUnknown"), Localization.GetString("ButtonCommandConnect"));
            }
        }
        /// <summary>
        /// The port can be edited only while the socket is idle (Idle) and never for the SSH gateway, where
        /// the tunnel sets the port.
        /// </summary>
        private bool GetPortTbEnableFromStatus(NetworkStatus status)
        {
            // This is bound to the instrument's status, so for example an instrument at Waiting or
            // Success locks the box.
            return status == NetworkStatus.Idle && _config.ConnectionType != ConnectionType.SSHGateway;
        }


        private string GetButtonTextFromStatus(NetworkStatus status)
        {
            return GetStatusProjection(status).ButtonText;
        }

        private string GetRetryText(int secondsRemaining)
        {
            // The count is turned into a plain integer string and placed in the RetryingInNSeconds
            // text.
            return Localization.GetAndFormat("RetryingInNSeconds", secondsRemaining.ToString());
        }

        private string GetSerialNumberText(string serial)
        {
            // The label prefix and the value are joined with ": "; a null serial leaves just the
            // prefix and separator.
            return Localization.GetString("SerialNumber") + ": " + serial;
        }

        private string GetPhoneNumberText(string phone)
        {
            // Same shape as the serial label: prefix, ": ", then the number, or nothing after the
            // separator if it is null.
            return Localization.GetString("PhoneNumber") + ": " + phone;
        }

        private string FormatIpLabel(string ip)
        {
            // A null or empty address shows Localization.NotAvailable after the prefix instead of
            // an empty value.
            return Localization.GetString("IpAddress") + ": " + (string.IsNullOrEmpty(ip) ? Localization.NotAvailable : ip);
        }

        private string GetStatusLabelFromStatus(NetworkStatus state)
        {
            // Each converter from here down picks one member of the projection for its own
            // binding.
            return GetStatusProjection(state).StatusLabel;
        }

        private Image GetImageFromStatus(NetworkStatus state)
        {
            return GetStatusProjection(state).Image;
        }

        private Icon GetIconFromStatus(NetworkStatus state)
        {
            return GetStatusProjection(state).Icon;
        }

        private Color GetColorFromStatus(NetworkStatus state)
        {
            return GetStatusProjection(state).Color;
        }

        public void ShowBalloonTip(string title, string message, ToolTipIcon icon)
        {
            // Callable from any thread: off the UI thread the call is re-queued with BeginInvoke
            // and returns before the balloon appears.
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new Action<string, string, ToolTipIcon>(ShowBalloonTip), title, message, icon);
                return;
            }

            Log.WriteLine(this, "Showing message: (", icon.ToString(), ") ", title, ", ", message);

            // The timeout is given in milliseconds, so 10*1000 asks for 10 seconds.
            _trayIcon.ShowBalloonTip(10*1000, title, message, icon);
        }

        private void trayIcon_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            ShowForm();
        }

        public void ShowForm()
        {
            // Restoring from minimized first undoes HideForm; Activate then brings the window to
            // the front.
            WindowState = FormWindowState.Normal;
            ShowInTaskbar = true;
            Show();

            Activate();
        }

        public void ShowForm(Form parent)
        {
            WindowState = FormWindowState.Normal;
            ShowInTaskbar = true;
            // Same as ShowForm, except that Show(parent) makes parent the owner.
            Show(parent);

            Activate();
        }

        public void HideForm()
        {
            // Unlike the close path, this never calls Hide; the window is only minimized and loses
            // its taskbar button.
            ShowInTaskbar = false;
           
            if (WindowState != FormWindowState.Minimized)
            {
                WindowState = FormWindowState.Minimized;
            }
        }
        
        private void showStatusToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ShowForm();
        }

        private void closeToolStripMenuItem_Click(object sender, EventArgs e)
        {
             // The flag sends OnFormClosing to the teardown branch even while the socket is
             // listening or connected.
             _allowClosing = true;
             Close();
        }

        /// <summary>
        /// Listening counts as connected too, so closing hides to the tray as soon as the socket is
        /// open, before any client arrives.
        /// </summary>
        public bool Connected
        { get { return _manager.Manager.State == TcpManagerState.Listening
                    || _manager.Manager.State == TcpManagerState.Connected; } }

        private void btnConnect_Click(object sender, EventArgs e)
        {
            // Without the injecting constructor there is no manager, so the button then does
            // nothing.
            if (_manager == null) return;

            // On the SSH gateway the button toggles the plink tunnel rather than the listening socket;
            // bindings are cleared and the button disabled until the plink events report the
            // outcome.
            if (_config.ConnectionType == ConnectionType.SSHGateway)
            {
                if (!_plinkManager.IsConnected)
                {
                    ClearBindings();
                    btnConnect.Enabled = false;
                    _plinkManager.Start();
                    return;
                }
                    // Disconnecting the SSH gateway closes the socket first and then ends the plink
                    // process.
                    _manager.Manager.Close();                
                    _plinkManager.TryKillPlink();               

                return;
            }

            // Outside the SSH gateway the button toggles: Listening or Connected closes the
            // socket, and any other state opens it.
            if (!Connected)
            {
                _manager.Manager.OpenAsync();
            }
            else
            {
                _manager.Manager.Close();
            }
        }


        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                try
                {
                    // A failure disposing the reconnector or the manager is swallowed, so the dial
                    // prompt and components are still handled.
                    _reconnector.Dispose();
                    _manager.Dispose();
                }
                catch { /* Nevermind */ }

                if (_userShouldCallTheModemNow != null)
                {
                    // Closes any dial prompt this form still refers to.
                    _userShouldCallTheModemNow.Close();
                }
            }

            if (disposing && (components != null))
            {
                // components owns the tray icon and the context menu, because InitializeComponent
                // created both with this container.
                components.Dispose();
            }

            base.Dispose(disposing);
        }

    }
}
