/*
 * Describes the router node, combining port-forwarding and UPnP details from the connection
 * manager with the address the server notifier reports. The constructor subscribes to both
 * sources' change events and re-raises notifications for the dependent properties; the static
 * state mapping is also used by the computer node.
 */
namespace Elsalix.PowerView.RemoteConnection
{
    using System.Collections.Generic;
    using System.Linq;
    using PowerView.Connections;
    using PowerView.Controls;
    using PowerView.Presentation;

    public class NetworkNodeRouter : NetworkNodeWrapperBase
    {
        private readonly RemoteStatusManager _parent;
        
        public NetworkNodeRouter(RemoteStatusManager parent)
        {
            _parent = parent;
            // These handlers are how this node's derived properties get re-notified when the
            // manager or the server notifier changes.
            _parent.Manager.PropertyChanged += Manager_PropertyChanged;
            _parent.ServerNotifier.PropertyChanged += ServerNotifier_PropertyChanged;
        }

        protected override IEnumerable<string> ClassProperties
        {
            // Extends the base list of property names with SupportsUPNP, the one extra property
            // this node defines.
            get { return base.ClassProperties.Concat(EnumerableHelper.Yield("SupportsUPNP")); }
        }

        public override string Name
        {
            get { return "Router"; }
        }

        public override NetworkStatus Status
        {
            get
            {
                return GetRouterStatus(_parent.Manager.State);
            }
        }

        public override string Message
        {
            get
            {
                // Checks run in priority order: a confirmed forward wins, then a failed forward
                // reported by the server, then UPnP support, with the no-UPnP text as the
                // fallback.
                if (_parent.Manager.PortForwardedSuccessfully)
                {
                    return Localization.GetAndFormat("PortForwardedSuccessfully", _parent.Manager.Port.ToString());
                }
                // if not, and an attempt has been made
                if (_parent.ServerNotifier.State.Type == ResultType.PortNotForwardedSuccessfully)
                {
                    return Localization.GetAndFormat("PortNotForwardedSuccessfully", _parent.Manager.Port.ToString()); 
                }
                // No manual port forwarding, and UPnP is supported
                if (_parent.Manager.RouterSupportsUPnP)
                {
                    return Localization.GetString("RouterUpnpSupported");
                }
                // No forwarding, no UPnP
                return Localization.GetString("RouterUpnpNotSupported");
            }
        }

        public override string IP
        {
            get
            {
                // A null or empty server IP falls back to the not-available text.
                if (!string.IsNullOrEmpty(_parent.ServerNotifier.State.Ip))
                    return _parent.ServerNotifier.State.Ip;
                return Localization.NotAvailable;
            }
        }

        public override int Port
        {
            get { return _parent.Manager.Port; }
        }

        public virtual bool SupportsUPNP
        {
            get { return _parent.Manager.RouterSupportsUPnP;}
        }

        private void ServerNotifier_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            NotifyPropertiesChanged("IP", "Message");
        }

        private void Manager_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Any manager property change re-raises all four names, since the handler does not
            // look at e.PropertyName.
            NotifyPropertiesChanged("Status", "Port", "SupportsUPNP", "Message");
        }

        /// <summary>
        /// Example: ReceiveError is not listed, so it falls to the default and maps to Error, while
        /// Listening already counts as Success here.
        /// </summary>
        public static NetworkStatus GetRouterStatus(TcpManagerState tcpManagerState)
        {
            switch (tcpManagerState)
            {
                case TcpManagerState.Idle:
                    return NetworkStatus.Idle;
                case TcpManagerState.Listening:
                case TcpManagerState.Connected:
                    return NetworkStatus.Success;
                default:
                    return NetworkStatus.Error;
            }
        }
    }
}
