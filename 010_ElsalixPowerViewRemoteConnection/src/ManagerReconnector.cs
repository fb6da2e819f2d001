/*
 * Restarts the TCP manager's listener after a socket error, using the countdown in
 * ReconnectorBase. Each change of the manager's State calls Evaluate: ReceiveError starts a
 * countdown that ends in OpenAsync, and Connected resets the try count. The countdown is shown as
 * AutoRetrying and AutoRetryingSeconds, the same names NetworkNodeWrapperBase raises for a node,
 * and Dispose unsubscribes from the manager.
 */
namespace Elsalix.PowerView.RemoteConnection
{
    using System.ComponentModel;
    using Elsalix.PowerView.Connections;

    /// <summary>
    /// Opens the TCP manager again after a socket error.
    /// </summary>
    public class ManagerReconnector : ReconnectorBase
    {
        private readonly ITcpConnectionManager _manager;

        public ManagerReconnector(ITcpConnectionManager manager, int allowedNumberOfTries, int intervalSeconds)
            : base(allowedNumberOfTries, intervalSeconds)
        {
            _manager = manager;
            _manager.PropertyChanged += Manager_PropertyChanged;
        }

        public bool AutoRetrying
        {
            get { return IsRetrying; }
        }

        public int AutoRetryingSeconds
        {
            get { return Remaining; }
        }

        protected override string[] CountdownProperties
        {
            // These names are raised as PropertyChanged names, so they must match the public
            // properties above.
            get { return new[] { "AutoRetrying", "AutoRetryingSeconds" }; }
        }

        protected override bool NeedsReconnect
        {
            get { return _manager.State == TcpManagerState.ReceiveError; }
        }

        protected override bool IsUp
        {
            get { return _manager.State == TcpManagerState.Connected; }
        }

        protected override void Reconnect()
        {
            _manager.OpenAsync();
        }

        private void Manager_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Other manager properties, such as ClientIP or Port, play no part in the decision.
            if (e.PropertyName == "State")
                Evaluate();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                _manager.PropertyChanged -= Manager_PropertyChanged;
            base.Dispose(disposing);
        }
    }
}
