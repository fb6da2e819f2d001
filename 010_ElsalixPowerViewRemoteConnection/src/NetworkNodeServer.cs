/*
 * Describes the remote server as a network node, deriving its status and message from the server
 * notifier's latest result type. It owns a ServerReconnector built from the notifier and the
 * connection manager, forwards its changes as AutoRetrying and AutoRetryingSeconds notifications,
 * and stops and releases it on dispose.
 */
namespace Elsalix.PowerView.RemoteConnection
{
    using System.Diagnostics.CodeAnalysis;
    using PowerView.Common;
    using PowerView.Connections;
    using PowerView.Presentation;

    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Needed for complex notifications")]
    public class NetworkNodeServer : NetworkNodeWrapperBase
    {
        private readonly RemoteStatusManager _parent;

        private readonly ServerReconnector _autoReconnector;

        public NetworkNodeServer(RemoteStatusManager parent)
            : base(parent.ServerNotifier, parent.Manager)
        {
            _parent = parent;
            // The node creates and owns this reconnector, so it must be stopped and disposed
            // together with the node.
            _autoReconnector = new ServerReconnector(_parent.ServerNotifier, _parent.Manager, 3, 15);
            _autoReconnector.PropertyChanged += _autoReconnector_PropertyChanged;
        }

        private void _autoReconnector_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Both retry properties are re-raised for any reconnector change, whichever property
            // changed.
            NotifyPropertiesChanged("AutoRetrying", "AutoRetryingSeconds");
        }

        public override string Name
        {
            get { return "Server"; }
        }

        public override NetworkStatus Status
        {
            get
            { 
                var result = GetServerStatus(_parent.Manager, _parent.ServerNotifier.State.Type);
                return result;
            }
        }

        public override string Message
        {
            get
            {
                // The result type's enum name serves as the lookup key for the localized
                // server-response text.
                return Localization.GetServerResponse(EnumHelper<ResultType>.ToString(_parent.ServerNotifier.State.Type));
            }
        }

        public override string IP
        {
            get
            {
                // IP is always empty and Port always zero for this node.
                return "";
            }
        }

        public override int Port
        {
            get { return 0; }
        }

        public override bool AutoRetrying
        {
            get
            {
                return _autoReconnector.Retrying;
            }
        }

        public override int AutoRetryingSeconds 
        {
            get
            {
                return _autoReconnector.SecondsRemaining;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Retrying is stopped before the reconnector is disposed, and both happen before
                // base disposal runs.
                _autoReconnector.StopRetrying();
                _autoReconnector.Dispose();
            }

            base.Dispose(disposing);
        }

        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "These are needed for notifications")]
        public static NetworkStatus GetServerStatus(ITcpConnectionManager tcpConnectionManager, ResultType resultType)
        {
            // Success is the only result that maps to success; Ready counts as an error alongside
            // failures such as UnableToConnectToServer, in-progress results map to Waiting, and
            // any unlisted result to Idle. For example, ResultType.Updating gives Waiting and
            // ResultType.Ready gives Error.
            switch (resultType)
            {
                case ResultType.Success:
                    return NetworkStatus.Success;
                case ResultType.Ready:
                case ResultType.UnableToConnectToServer:
                case ResultType.FtpPasswordUsernameNotSpecified:
                case ResultType.PortNotForwardedSuccessfully:
                case ResultType.ProtocolError:
                case ResultType.ResponseValidationFailed:
                case ResultType.AlreadyLoggedIn:
                    return NetworkStatus.Error;
                case ResultType.WaitingResponse:
                case ResultType.StartingRequest:
                case ResultType.Updating:
                    return NetworkStatus.Waiting;
                default:
                    return NetworkStatus.Idle;
            }
        }
    }
}
