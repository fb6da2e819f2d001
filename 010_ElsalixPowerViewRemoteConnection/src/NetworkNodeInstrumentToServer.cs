/*
 * Shows the instrument-to-server link as a network node. Its status and message are derived from
 * the TCP manager's state and the relay server's last registration result, and any change in
 * either raises every node property through the base class.
 */
namespace Elsalix.PowerView.RemoteConnection
{
    using PowerView.Common;
    using PowerView.Connections;
    using PowerView.Presentation;

    /// <summary>
    /// Link from the instrument to the relay server (the instrument's modem call), as the server
    /// reports it; an instrument already connected to this computer has made it.
    /// </summary>
    public class NetworkNodeInstrumentToServer : NetworkNodeWrapperBase
    {
        private readonly RemoteStatusManager _parent;

        public NetworkNodeInstrumentToServer(RemoteStatusManager parent)
            : base(parent.ServerNotifier, parent.Manager)
        {
            _parent = parent;
        }

        public override string Name
        {
            get { return "InstrumentToServer"; }
        }

        public override NetworkStatus Status
        {
            get
            {
                // A connected socket counts as success, whatever the registration state says.
                if (_parent.Manager.State == TcpManagerState.Connected)
                    return NetworkStatus.Success;

                // The states from a needed modem call up to a finished call mean waiting for the
                // instrument. A modem connect reported by the server counts as success. Any other
                // state, errors included, shows idle.
                switch (_parent.ServerNotifier.State.Type)
                {
                    case ResultType.SuccessModemConnect:
                        return NetworkStatus.Success;
                    case ResultType.NeedModemCall:
                    case ResultType.NeedModemConnect:
                    case ResultType.ModemCallPending:
                    case ResultType.SuccessModemCall:
                        return NetworkStatus.Waiting;
                    default:
                        return NetworkStatus.Idle;
                }
            }
        }

        public override string Message
        {
            get
            {
                // When connected, a fixed text is shown; otherwise the message is looked up by the
                // result type's name.
                if (_parent.Manager.State == TcpManagerState.Connected)
                    return Localization.GetString("ClientConnected");
                return Localization.GetServerResponse(EnumHelper<ResultType>.ToString(_parent.ServerNotifier.State.Type));
            }
        }

        public override string IP
        {
            get { return _parent.Manager.ClientIP; }
        }

        public override int Port
        {
            get { return 0; }
        }
    }
}
