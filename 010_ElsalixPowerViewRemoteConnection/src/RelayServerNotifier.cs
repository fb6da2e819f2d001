using System;
using System.ComponentModel;
using System.Net;
using Elsalix.PowerView.Common;
using Elsalix.PowerView.Connections;

namespace Elsalix.PowerView.RemoteConnection
{
    /// <summary>
    /// Registers this computer with the relay server, which puts remote instruments through to
    /// its socket. The registration is one plain HTTP request:
    ///   GET {ServerUrlViaConnectionType}Register?port=P&amp;serial=S&amp;phone=N
    /// with the socket port and the selected known instrument's serial and phone number. The
    /// server answers text/plain in three lines: the ResultType name, the address it saw the
    /// request come from, and a message. A server that cannot be reached gives
    /// UnableToConnectToServer, an answer that is no result type ProtocolError.
    /// </summary>
    public class RelayServerNotifier : IServerNotifier
    {
        private readonly IRemoteServerConfiguration _config;
        private readonly object _lock = new object();
        private volatile IServerRegistrationResult _state = new ServerRegistrationResult(ResultType.Ready, "");
        private WebClient _client;

        public RelayServerNotifier(IRemoteServerConfiguration config)
        {
            _config = config;
        }

        #region IServerNotifier Members

        /// <summary>
        /// Sends the registration in the background; a registration still on its way is dropped.
        /// </summary>
        public void RegisterClient(int port)
        {
            var instrument = _config.SelectedInstrument;
            var url = _config.ServerUrlViaConnectionType + "Register?port=" + port
                      + "&serial=" + Uri.EscapeDataString(instrument.SerialNumber ?? "")
                      + "&phone=" + Uri.EscapeDataString(instrument.PhoneNumber ?? "");

            var client = new WebClient();
            client.DownloadStringCompleted += Client_DownloadStringCompleted;
            lock (_lock)
            {
                if (_client != null)
                    _client.CancelAsync();
                _client = client;
            }

            SetState(new ServerRegistrationResult(ResultType.WaitingResponse, url));
            client.DownloadStringAsync(new Uri(url), client);
        }

        public void Stop()
        {
            lock (_lock)
            {
                if (_client != null)
                    _client.CancelAsync();
                _client = null;
            }
        }

        public IRemoteServerConfiguration Config
        {
            get { return _config; }
        }

        public IServerRegistrationResult State
        {
            get { return _state; }
        }

        public event EventHandlerExt<IServerNotifier, IServerRegistrationResult> DataReceived;

        #endregion

        private void Client_DownloadStringCompleted(object sender, DownloadStringCompletedEventArgs e)
        {
            var client = (WebClient)e.UserState;
            lock (_lock)
            {
                // Stopped, or a newer registration was sent.
                if (e.Cancelled || _client != client)
                    return;
                _client = null;
            }
            client.Dispose();

            ServerRegistrationResult result;
            if (e.Error != null)
                result = new ServerRegistrationResult(ResultType.UnableToConnectToServer, e.Error.Message);
            else
                result = Parse(e.Result);

            SetState(result);

            var handler = DataReceived;
            if (handler != null)
                handler(this, new EventArgsExt<IServerRegistrationResult>(result));
        }

        private static ServerRegistrationResult Parse(string answer)
        {
            var lines = answer.Replace("\r", "").Split('\n');
            ResultType type;
            if (!Enum.TryParse(lines[0].Trim(), out type) || !Enum.IsDefined(typeof(ResultType), type))
                return new ServerRegistrationResult(ResultType.ProtocolError, answer);

            return new ServerRegistrationResult(type, lines.Length > 2 ? lines[2] : "", lines.Length > 1 ? lines[1] : "");
        }

        private void SetState(IServerRegistrationResult state)
        {
            _state = state;
            Log.WriteLine(this, "State changed to ", state.ToString());
            OnPropertyChanged("State");
        }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler ph = PropertyChanged;
            if (ph != null)
                ph(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
