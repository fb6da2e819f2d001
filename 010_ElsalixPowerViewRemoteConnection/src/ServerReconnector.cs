/*
 * Keeps this computer registered with the relay server by watching both the notifier and the TCP
 * manager. When the manager's State changes to Listening, it registers at once, unless the
 * previous state was Connected. After that, while the manager listens and the server status is
 * Error, the base class counts down and registers again, up to the allowed tries. The try count
 * resets once the status is Success. The countdown is shown as Retrying and SecondsRemaining.
 */
namespace Elsalix.PowerView.RemoteConnection
{
    using System.ComponentModel;
    using Elsalix.PowerView.Connections;

    /// <summary>
    /// Registers with the relay server each time the TCP manager starts listening on its port (not
    /// when it listens again after a connection, which the relay put through on that registration),
    /// and again while the server reports an error and the manager is listening.
    /// </summary>
    public class ServerReconnector : ReconnectorBase
    {
        private readonly IServerNotifier _notifier;
        private readonly ITcpConnectionManager _manager;
        /// <summary>
        /// Manager state seen at the previous State change; it tells a hang-up apart from a fresh
        /// start.
        /// </summary>
        private TcpManagerState _lastState;

        public ServerReconnector(IServerNotifier notifier, ITcpConnectionManager manager, int allowedNumberOfTries, int intervalSeconds)
            : base(allowedNumberOfTries, intervalSeconds)
        {
            _notifier = notifier;
            _manager = manager;
            _notifier.PropertyChanged += Source_PropertyChanged;
            _manager.PropertyChanged += Source_PropertyChanged;
        }

        public bool Retrying
        {
            get { return IsRetrying; }
        }

        public int SecondsRemaining
        {
            get { return Remaining; }
        }

        protected override string[] CountdownProperties
        {
            get { return new[] { "Retrying", "SecondsRemaining" }; }
        }

        private NetworkStatus ServerStatus
        {
            get { return NetworkNodeServer.GetServerStatus(_manager, _notifier.State.Type); }
        }

        protected override bool NeedsReconnect
        {
            // A server error while the manager is Idle, Connected or in ReceiveError starts no
            // retry.
            get { return _manager.State == TcpManagerState.Listening && ServerStatus == NetworkStatus.Error; }
        }

        protected override bool IsUp
        {
            get { return ServerStatus == NetworkStatus.Success; }
        }

        protected override void Reconnect()
        {
            _notifier.RegisterClient(_manager.Port);
        }

        private void Source_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (sender == _manager && e.PropertyName == "State")
            {
                var state = _manager.State;
                // Example: Idle to Listening registers; Connected to Listening, after the
                // instrument hung up, does not; ReceiveError to Listening, after
                // ManagerReconnector reopens, registers again. This direct call is not counted as
                // a try.
                if (state == TcpManagerState.Listening && _lastState != TcpManagerState.Connected)
                    Reconnect();
                _lastState = state;
            }
            // Runs on every change of either source, so a new server result can start or stop the
            // countdown.
            Evaluate();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _notifier.PropertyChanged -= Source_PropertyChanged;
                _manager.PropertyChanged -= Source_PropertyChanged;
            }
            base.Dispose(disposing);
        }
    }
}
