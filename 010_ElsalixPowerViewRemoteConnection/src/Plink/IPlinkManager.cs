using System;

namespace Elsalix.PowerView.RemoteConnection.Plink
{
    /// <summary>
    /// Runs the SSH tunnel to the relay server and reports when it is up or gone.
    /// </summary>
    public interface IPlinkManager
    {
        event EventHandler<EventArgs> ConnectedEvent;
        event EventHandler<EventArgs> DisconnectedEvent;
        event EventHandler<EventArgs> IsConnectingChangedEvent;

        bool IsConnecting { get; }
        bool IsConnected { get; }

        /// <summary>
        /// The tunnel's ports; the instrument's connection arrives on RemoteForwardDestinationPort.
        /// </summary>
        IPlinkOptions Options { get; }

        void Start();
        void TryKillPlink();
    }
}
