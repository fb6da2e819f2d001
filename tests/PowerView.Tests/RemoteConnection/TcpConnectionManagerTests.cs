/*
 * Tests TcpConnectionManager as a plain local listener with no relay. The tests cover accepting an
 * instrument, exchanging bytes and listening again after a hang-up. They also cover the blocking
 * Open timing out and a busy port being retried through ManagerReconnector. Each test builds the
 * private Config, whose only meaningful setting is SocketPort, opens the manager and polls State
 * with WaitFor. Received chunks go through BlockingQueue, so the test thread can wait for each
 * DataReceived event without losing data raised on another thread.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Elsalix.PowerView.Connections;
using Elsalix.PowerView.RemoteConnection;
using Xunit;

namespace PowerView.Tests.RemoteConnection
{
    public class TcpConnectionManagerTests
    {
        [Fact]
        public void InstrumentConnectsSendsAndConnectsAgainAfterHangingUp()
        {
            var config = new Config { SocketPort = FreePort() };
            using (var manager = new TcpConnectionManager(config))
            {
                var received = new BlockingQueue();
                // Each DataReceived payload is queued as one array, so the assertions below expect
                // every Write to arrive as a single chunk.
                manager.DataReceived += (s, e) => received.Add(e.Data);

                manager.OpenAsync();
                // OpenAsync has already put the manager into Listening by the time it returns, so
                // this check does not wait.
                Assert.Equal(TcpManagerState.Listening, manager.State);

                using (var first = new TcpClient("127.0.0.1", config.SocketPort))
                {
                    // The client connect completes before the manager has noticed it, so Connected
                    // is polled for.
                    WaitFor(() => manager.State == TcpManagerState.Connected);
                    Assert.True(manager.LinkActive);
                    first.GetStream().Write(new byte[] { 1, 2, 3 }, 0, 3);
                    // Take waits up to five seconds, then fails the test if nothing has arrived.
                    Assert.Equal(new byte[] { 1, 2, 3 }, received.Take());

                    manager.SendToClient(new byte[] { 9, 8 });
                    var answer = new byte[2];
                    // The return value of Read is not checked, so a short read would show up as a
                    // mismatch in the array comparison.
                    first.GetStream().Read(answer, 0, 2);
                    Assert.Equal(new byte[] { 9, 8 }, answer);
                }

                // The instrument hung up: the manager listens again and takes the next call.
                WaitFor(() => manager.State == TcpManagerState.Listening);
                // The same SocketPort accepts the second call once the manager is back in
                // Listening.
                using (var second = new TcpClient("127.0.0.1", config.SocketPort))
                {
                    WaitFor(() => manager.State == TcpManagerState.Connected);
                    second.GetStream().Write(new byte[] { 4 }, 0, 1);
                    Assert.Equal(new byte[] { 4 }, received.Take());
                }

                // Close returns the manager to Idle directly, with no waiting needed.
                manager.Close();
                Assert.Equal(TcpManagerState.Idle, manager.State);
            }
        }

        [Fact]
        public void OpenGivesUpWhenNoInstrumentCalls()
        {
            var config = new Config { SocketPort = FreePort() };
            using (var manager = new TcpConnectionManager(config))
            {
                // With nobody dialling in, the blocking Open throws TimeoutException and leaves
                // the manager Idle rather than Listening.
                Assert.Throws<TimeoutException>(() => manager.Open());
                Assert.Equal(TcpManagerState.Idle, manager.State);
            }
        }

        [Fact]
        public void BusyPortIsAnErrorThatTheReconnectorRetries()
        {
            // Port 0 gets a free port, and the listener stays started so the manager cannot listen
            // on that port.
            var busy = new TcpListener(IPAddress.Any, 0);
            busy.Start();
            var config = new Config { SocketPort = ((IPEndPoint)busy.LocalEndpoint).Port };
            using (var manager = new TcpConnectionManager(config))
            using (var reconnector = new ManagerReconnector(manager, 2, 1))
            {
                manager.OpenAsync();
                // The failure is already visible when OpenAsync returns, and the reconnector is
                // already retrying.
                Assert.Equal(TcpManagerState.ReceiveError, manager.State);
                Assert.True(reconnector.AutoRetrying);

                // Once the port is released, a later retry can bind it, and a successful listen
                // clears AutoRetrying.
                busy.Stop();
                WaitFor(() => manager.State == TcpManagerState.Listening);
                Assert.False(reconnector.AutoRetrying);
            }
        }

        /// <summary>
        /// Same technique as in the remote instrument tests: bind to port 0, read the chosen port,
        /// release it.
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
        /// Polls up to 100 times at 50 ms intervals, then asserts once more so a timeout fails the
        /// test.
        /// </summary>
        private static void WaitFor(Func<bool> condition)
        {
            for (int i = 0; i < 100 && !condition(); i++)
                Thread.Sleep(50);
            Assert.True(condition());
        }

        /// <summary>
        /// Carries byte arrays from the manager's event thread to the test thread in arrival order.
        /// </summary>
        private class BlockingQueue
        {
            private readonly System.Collections.Concurrent.BlockingCollection<byte[]> _items = new System.Collections.Concurrent.BlockingCollection<byte[]>();
            public void Add(byte[] data) { _items.Add(data); }
            public byte[] Take()
            {
                byte[] data;
                // TryTake with 5000 ms turns a missing chunk into a test failure instead of a
                // hang.
                Assert.True(_items.TryTake(out data, 5000));
                return data;
            }
        }

        /// <summary>
        /// SocketPort, EnableUPnP and ConnectionType are settable, while ServerUrl is fixed.
        /// PropertyChanged ignores subscribers, so no handler is ever raised.
        /// </summary>
        private class Config : IRemoteServerConfiguration
        {
            public string ServerUrl { get { return "http://127.0.0.1/PQ/"; } }
            /// <summary>
            /// Each read of this property returns a new, default KnownInstrument.
            /// </summary>
            public KnownInstrument SelectedInstrument { get { return new KnownInstrument(); } }
            public int SocketPort { get; set; }
            public bool EnableUPnP { get; set; }
            public ConnectionType ConnectionType { get; set; }
            public string ServerUrlViaConnectionType { get { return ServerUrl; } }
            public event PropertyChangedEventHandler PropertyChanged { add { } remove { } }
        }
    }
}
