/*
 * Runs TcpConnectionManager and RemoteStatusManager against an in-process RelayServer on loopback
 * ports. The tests cover a registration followed by a call that is put through, a registration the
 * relay refuses, and a relay that cannot be reached. Each test picks fresh ports with FreePort and
 * starts the relay with the serial numbers it accepts. It then points a settable Config's
 * ServerUrl at the relay's PQ/ path, selects an instrument by serial number and opens the manager.
 * WaitFor polls for the state changes, which arrive asynchronously. The tests share no state.
 * FreePort is internal, so other classes in the test assembly can call it.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Elsalix.PowerView.Connections;
using Elsalix.PowerView.RemoteConnection;
using Xunit;

namespace PowerView.Tests.RemoteConnection
{
    public class RemoteInstrumentTests
    {
        [Fact]
        public void InstrumentCallingTheRelayReachesTheRegisteredComputer()
        {
            // This is the port the test later dials when it acts as the instrument, so it is kept
            // in a variable rather than passed inline like the relay's other port.
            int instrumentPort = FreePort();
            // The relay gets two fresh ports and the list of serial numbers it accepts. Only
            // 11500042 is listed, and the refusal test depends on 11500099 not being in the list.
            using (var relay = new RelayServer.RelayServer(FreePort(), instrumentPort, new[] { "11500042" }))
            {
                // The relay must be running before OpenAsync, because opening the manager's socket
                // is what registers it with the relay.
                relay.Start();
                // SocketPort is where the manager listens locally and is separate from both relay
                // ports. The PQ/ suffix is appended to the relay's BaseUrl.
                var config = new NetworkNodeTests.Config { SocketPort = FreePort(), ServerUrl = relay.BaseUrl + "PQ/" };
                // Only the serial number is filled in, because that is the value registered with
                // the relay. The other fields are empty strings or DateTime.MinValue.
                config.SelectedInstrument = new KnownInstrument("11500042", "", "", DateTime.MinValue, DateTime.MinValue, "", "");
                // The using blocks dispose in reverse order, so the status manager is disposed
                // before the socket manager it watches.
                using (var manager = new TcpConnectionManager(config))
                using (var status = new RemoteStatusManager(manager, () => new RelayServerNotifier(config), config))
                {
                    // The event handlers may run off the test thread, so each list is filled under
                    // a lock on itself.
                    var callbacks = new List<ResultType>();
                    var received = new List<byte>();
                    manager.ServerCallbackSuccess += (s, e) => { lock (callbacks) callbacks.Add(e.Type); };
                    manager.DataReceived += (s, e) => { lock (received) received.AddRange(e.Data); };

                    // The socket listening registers it with the relay, which answers with the
                    // address it saw.
                    manager.OpenAsync();
                    // The server node turns Success once the relay has accepted the registration.
                    // Only then is the router IP, the address the relay reported, expected to be
                    // loopback.
                    WaitFor(() => status.Server.Status == NetworkStatus.Success);
                    Assert.Equal("127.0.0.1", status.Router.IP);

                    // Connecting to the relay's instrument port plays the instrument. The relay is
                    // expected to join this connection to the manager's listening socket.
                    using (var instrument = new TcpClient("127.0.0.1", instrumentPort))
                    {
                        // The connection and the callback are separate events, so the test waits
                        // until both have happened.
                        WaitFor(() => manager.State == TcpManagerState.Connected && callbacks.Count > 0);
                        // Exactly one callback, SuccessModemConnect, shows the relay announced the
                        // connection once and only once.
                        Assert.Equal(new[] { ResultType.SuccessModemConnect }, callbacks.ToArray());
                        Assert.Equal(ResultType.SuccessModemConnect, manager.LastServerCallbackResult);
                        // The instrument IP includes the remote port, which varies, so only the
                        // address prefix is checked.
                        Assert.StartsWith("127.0.0.1:", status.Instrument.IP);

                        // Bytes sent to the client are expected to pass through the relay to the
                        // instrument's stream unchanged.
                        manager.SendToClient(new byte[] { 0x10, 0x20 });
                        var command = new byte[2];
                        // Read may return fewer bytes than asked for, so asserting 2 makes a split
                        // delivery fail the test instead of leaving a partial buffer unnoticed.
                        Assert.Equal(2, instrument.GetStream().Read(command, 0, 2));
                        Assert.Equal(new byte[] { 0x10, 0x20 }, command);

                        // Once the instrument talks, even a callback's text is its own.
                        var answer = Encoding.ASCII.GetBytes("ServerCallback Success\n");
                        // The text is written after the connection is up. It must come back as
                        // DataReceived data and must not add a second server callback.
                        instrument.GetStream().Write(answer, 0, answer.Length);
                        // The condition reads the list under the same lock as the handler, so the
                        // count is never read mid-AddRange.
                        WaitFor(() => { lock (received) return received.Count >= answer.Length; });
                        Assert.Equal(answer, received.ToArray());
                        Assert.Single(callbacks);
                    }
                }
            }
        }

        [Fact]
        public void RefusedRegistrationDropsTheComputersEarlierOne()
        {
            int instrumentPort = FreePort();
            using (var relay = new RelayServer.RelayServer(FreePort(), instrumentPort, new[] { "11500042" }))
            {
                relay.Start();
                var config = new NetworkNodeTests.Config { SocketPort = FreePort(), ServerUrl = relay.BaseUrl + "PQ/" };
                config.SelectedInstrument = new KnownInstrument("11500042", "", "", DateTime.MinValue, DateTime.MinValue, "", "");
                // The notifier is created outside the factory lambda, which returns this same
                // instance. That lets the test watch its State and call RegisterClient directly.
                var notifier = new RelayServerNotifier(config);
                using (var manager = new TcpConnectionManager(config))
                using (var status = new RemoteStatusManager(manager, () => notifier, config))
                {
                    manager.OpenAsync();
                    // The first registration uses the listed serial and succeeds.
                    WaitFor(() => notifier.State.Type == ResultType.Success);

                    // Switching to a serial the relay does not list and registering the same port
                    // again makes the relay answer ClientNotRegistered.
                    config.SelectedInstrument = new KnownInstrument("11500099", "", "", DateTime.MinValue, DateTime.MinValue, "", "");
                    notifier.RegisterClient(manager.Port);
                    WaitFor(() => notifier.State.Type == ResultType.ClientNotRegistered);

                    // The relay hangs up on the instrument instead of putting it through.
                    using (var instrument = new TcpClient("127.0.0.1", instrumentPort) { ReceiveTimeout = 5000 })
                        Assert.Equal(0, instrument.GetStream().Read(new byte[1], 0, 1));
                    // The manager was never connected, so it is still waiting for a call.
                    Assert.Equal(TcpManagerState.Listening, manager.State);
                }
            }
        }

        [Fact]
        public void UnreachableRelayIsAnErrorThatTheServerNodeRetries()
        {
            // The URL port comes from FreePort and nothing is started on it, so the notifier's
            // request to the relay cannot connect.
            var config = new NetworkNodeTests.Config { SocketPort = FreePort(), ServerUrl = "http://127.0.0.1:" + FreePort() + "/PQ/" };
            config.SelectedInstrument = new KnownInstrument("11500042", "", "", DateTime.MinValue, DateTime.MinValue, "", "");
            var notifier = new RelayServerNotifier(config);

            using (var manager = new TcpConnectionManager(config))
            using (var status = new RemoteStatusManager(manager, () => notifier, config))
            {
                manager.OpenAsync();
                // Only after the notifier reports UnableToConnectToServer is the server node
                // checked for Error.
                WaitFor(() => notifier.State.Type == ResultType.UnableToConnectToServer);
                Assert.Equal(NetworkStatus.Error, status.Server.Status);
                // The reconnector hears of the failure after the notifier has it.
                WaitFor(() => status.Server.AutoRetrying);
            }
        }

        /// <summary>
        /// Binding to port 0 makes the OS choose a free loopback port, which is read back and
        /// released. Another socket could still take it before the caller binds it.
        /// </summary>
        internal static int FreePort()
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            var port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        /// <summary>
        /// Polls the condition up to 100 times at 50 ms intervals, about five seconds in all. It
        /// then asserts the condition once more, so a timeout fails with its final value.
        /// </summary>
        private static void WaitFor(Func<bool> condition)
        {
            for (int i = 0; i < 100 && !condition(); i++)
                Thread.Sleep(50);
            Assert.True(condition());
        }
    }
}
