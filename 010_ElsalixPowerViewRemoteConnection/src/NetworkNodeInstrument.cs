/*
 * Describes the remote instrument as a network node: its status, message and address all come from
 * the connection manager's current state and client IP.
 */
namespace Elsalix.PowerView.RemoteConnection
{
    using PowerView.Connections;
    using PowerView.Presentation;

    public class NetworkNodeInstrument : NetworkNodeWrapperBase
    {
        private readonly RemoteStatusManager _parent;

        public NetworkNodeInstrument(RemoteStatusManager parent) : base(parent.Manager)
        {
            _parent = parent;
        }

        public override string Name
        {
            get { return "Instrument"; }
        }

        public override NetworkStatus Status
        {
            get
            {
                return GetStatus(_parent.Manager.State);
            }
        }

        public override string Message
        {
            get
            {
                // Connected and ReceiveError have their own texts; every other state, including
                // Idle and Listening, shows the waiting-for-connection text.
                switch (_parent.Manager.State)
                {
                    case TcpManagerState.Connected:
                        return Localization.GetString("ClientConnected");
                    case TcpManagerState.ReceiveError:
                        return Localization.GetString("CommErrorConnectionErrorDescription");
                    default:
                        return Localization.GetString("WaitingForConnection");
                }
            }
        }

        public override string IP
        {
            get { return _parent.Manager.ClientIP; }
        }

        public override int Port
        {
            // Fixed at zero; the instrument node reports only the client IP.
            get { return 0; }
        }

        /// <summary>
        /// Maps the manager state to a node status: Listening is Waiting, ReceiveError is Error,
        /// Connected is Success, and anything else, such as Idle, is Idle; unlike the router
        /// mapping, listening is not yet a success here.
        /// </summary>
        public static NetworkStatus GetStatus(TcpManagerState tcpManagerState)
        {
            switch (tcpManagerState)
            {
                case TcpManagerState.Listening:
                    return NetworkStatus.Waiting;
                case TcpManagerState.ReceiveError:
                    return NetworkStatus.Error;
                case TcpManagerState.Connected:
                    return NetworkStatus.Success;
                default:
                    return NetworkStatus.Idle;
            }
        }
    }
}
