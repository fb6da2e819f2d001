/*
 * Describes the local computer as a network node, deriving its status and message from the
 * connection manager's state and reading the port from the same manager.
 */
namespace Elsalix.PowerView.RemoteConnection
{
    using PowerView.Presentation;

    public class NetworkNodeComputer : NetworkNodeWrapperBase
    {
        private readonly RemoteStatusManager _parent;

        public NetworkNodeComputer(RemoteStatusManager parent) : base(parent.Manager)
        {
            _parent = parent;
        }

        public override string Name
        {
            get { return "Computer"; }
        }

        public override NetworkStatus Status
        {
            get
            {
                // Reuses the router mapping, so Listening and Connected show as success and Idle
                // as idle; any other state reads as an error.
                return NetworkNodeRouter.GetRouterStatus(_parent.Manager.State);
            }
        }

        public override string Message
        {
            get
            {
                // The port is reported open in every state except Idle and ReceiveError, which
                // both give an empty message.
                if (_parent.Manager.State != Elsalix.PowerView.Connections.TcpManagerState.Idle &&
                    _parent.Manager.State != Elsalix.PowerView.Connections.TcpManagerState.ReceiveError)
                    return Localization.GetAndFormat("PortIsOpen", _parent.Manager.Port.ToString());
                return "";
            } 
        }

        public override string IP
        {
            get { return Elsalix.PowerView.Connections.NatHelper.LocalIPAddress; }
        }

        public override int Port
        {
            get { return _parent.Manager.Port; }
        }
    }
}
