/*
 * Follows RemoteStatusManager's node tree as a TcpConnectionManager goes from idle to listening to
 * connected, and as a server notifier reports registration results. Notifier and Config are
 * minimal implementations of the server interfaces, and RemoteConnectionFormTests reuses them.
 * Setting Notifier.State raises PropertyChanged, which is how the status manager learns each
 * result. Stop counts its calls, so disposal can be checked to stop the notifier once. The
 * listening port is chosen free beforehand so a TcpClient can connect to it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Elsalix.PowerView.Common;
using Elsalix.PowerView.Connections;
using Elsalix.PowerView.RemoteConnection;
using Xunit;

namespace PowerView.Tests.RemoteConnection
{
    public class NetworkNodeTests
    {
        [Fact]
        public void NodeTreeFollowsTheManagerAndTheServerFromIdleToConnected()
        {
            var config = new Config { SocketPort = FreePort() };
            config.SelectedInstrument = new KnownInstrument("300", "38610010101", "", DateTime.MinValue, DateTime.MinValue, "v1", "Made up");
            var notifier = new Notifier(config);
            using (var manager = new TcpConnectionManager(config))
            using (var status = new RemoteStatusManager(manager, () => notifier, config))
            {
                var nodes = new[] { "Computer", "Router", "Server", "Instrument", "InstrumentToServer" };
                // Nodes is indexed by name, and each of the five names maps to a node whose Name
                // is that same string.
                Assert.All(nodes, n => Assert.Equal(n, status.Nodes[n].Name));
                Assert.Equal(NetworkStatus.Idle, status.Computer.Status);
                Assert.Equal(NetworkStatus.Idle, status.Instrument.Status);
                // Not yet registered counts as a server error, which the server node retries.
                Assert.Equal(NetworkStatus.Error, status.Server.Status);

                var changed = new List<string>();
                // The handler may run off the test thread, so additions to the list are locked.
                status.Instrument.PropertyChanged += (s, e) => { lock (changed) changed.Add(e.PropertyName); };

                // Once OpenAsync returns, Computer and Router already read Success and Instrument
                // reads Waiting, without any waiting before these assertions.
                manager.OpenAsync();
                Assert.Equal(NetworkStatus.Success, status.Computer.Status);
                Assert.Equal(NetworkStatus.Success, status.Router.Status);
                Assert.Equal(NetworkStatus.Waiting, status.Instrument.Status);
                Assert.Contains("Status", changed);
                Assert.True(status.Server.AutoRetrying);
                // While registration has not succeeded, the server node counts down 15 seconds
                // between retries.
                Assert.Equal(15, status.Server.AutoRetryingSeconds);

                // A successful registration stops the retry and carries the reported IP into the
                // Router node.
                notifier.State = new ServerRegistrationResult(ResultType.Success, "", "203.0.113.5");
                Assert.Equal(NetworkStatus.Success, status.Server.Status);
                Assert.False(status.Server.AutoRetrying);
                Assert.Equal("203.0.113.5", status.Router.IP);

                // NeedModemCall puts the instrument-to-server link into Waiting until an
                // instrument connects.
                notifier.State = new ServerRegistrationResult(ResultType.NeedModemCall, "");
                Assert.Equal(NetworkStatus.Waiting, status.InstrumentToServer.Status);

                // The connection is accepted off this thread, so the loop polls for up to 100 × 50
                // ms = 5 seconds.
                using (new TcpClient("127.0.0.1", config.SocketPort))
                {
                    for (int i = 0; i < 100 && status.Instrument.Status != NetworkStatus.Success; i++)
                        Thread.Sleep(50);
                    Assert.Equal(NetworkStatus.Success, status.Instrument.Status);
                    Assert.Equal(NetworkStatus.Success, status.InstrumentToServer.Status);
                    // The Instrument node's IP holds the remote endpoint as address:port.
                    Assert.StartsWith("127.0.0.1:", status.Instrument.IP);
                }
            }
            // Disposing the status manager calls Stop on the notifier exactly once.
            Assert.Equal(1, notifier.Stops);
        }

        /// <summary>
        /// Binding to port 0 makes the OS assign a free port, which is read back and released for
        /// the test to use.
        /// </summary>
        private static int FreePort()
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            var port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        /// <summary>
        /// DataReceived drops its subscribers, so only State changes reach listeners.
        /// </summary>
        internal class Notifier : IServerNotifier
        {
            /// <summary>
            /// Starts as Ready; the status manager still shows the server as Error until a Success
            /// arrives.
            /// </summary>
            private IServerRegistrationResult _state = new ServerRegistrationResult(ResultType.Ready, "");
            public Notifier(IRemoteServerConfiguration config) { Config = config; }
            public int Stops;
            public void RegisterClient(int port) { }
            public void Stop() { Stops++; }
            public IRemoteServerConfiguration Config { get; private set; }
            public IServerRegistrationResult State
            {
                get { return _state; }
                // PropertyChanged is raised synchronously on the setter's thread, so listeners
                // have updated before the setter returns.
                set { _state = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("State")); }
            }
            public event EventHandlerExt<IServerNotifier, IServerRegistrationResult> DataReceived { add { } remove { } }
            public event PropertyChangedEventHandler PropertyChanged;
        }

        /// <summary>
        /// Its PropertyChanged keeps no handlers, so changing a property after construction
        /// notifies no one, and ServerUrlViaConnectionType returns ServerUrl whatever the
        /// ConnectionType is.
        /// </summary>
        internal class Config : IRemoteServerConfiguration
        {
            private string _serverUrl = "http://127.0.0.1/PQ/";
            public string ServerUrl { get { return _serverUrl; } set { _serverUrl = value; } }
            public KnownInstrument SelectedInstrument { get; set; }
            public int SocketPort { get; set; }
            public bool EnableUPnP { get; set; }
            public ConnectionType ConnectionType { get; set; }
            public string ServerUrlViaConnectionType { get { return ServerUrl; } }
            public event PropertyChangedEventHandler PropertyChanged { add { } remove { } }
        }
    }
}
