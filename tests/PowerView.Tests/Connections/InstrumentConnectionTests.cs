/*
 * Runs an instrument connection over a loopback TCP socket. A thread plays the instrument: it
 * reads the six-byte command, echoes it and sends an answer. The connection under test sends an
 * info request through a port wrapper built on a small TCP manager. That manager connects to the
 * listener and raises DataReceived for each chunk it reads. The test checks the bytes sent, that
 * only the answer and not the echo is raised as raw data, and that the connection then turns to
 * forwarding.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Elsalix.PowerView.Connections;
using Xunit;

namespace PowerView.Tests.Connections
{
    public class InstrumentConnectionTests
    {
        private const ushort InfoCommand = 0x4944;

        [Fact]
        public void InstrumentInfoRequestGoesOutAndTheAnswerComesBack()
        {
            // Port 0 lets the system pick a free port, which is read back from LocalEndpoint for
            // the manager.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var answer = new byte[] { 0x50, 0x51, 0x31, 0x30, 0x30 };
            byte[] commandSeen = new byte[6];
            var instrument = new Thread(() =>
            {
                using (var client = listener.AcceptTcpClient())
                {
                    var stream = client.GetStream();
                    // TCP may split the command, so reading loops until all six bytes are in.
                    for (int got = 0; got < 6;)
                        got += stream.Read(commandSeen, got, 6 - got);
                    // The echo goes out before the answer, as the instrument model says it returns
                    // command echoes.
                    stream.Write(commandSeen, 0, 6);
                    stream.Write(answer, 0, answer.Length);
                    // Keeping the socket open for a while gives the connection time to read the
                    // answer before the instrument side closes.
                    Thread.Sleep(500);
                }
            });
            instrument.Start();

            using (var manager = new LoopbackTcpManager(((IPEndPoint)listener.LocalEndpoint).Port))
            {
                var port = PortWrapperFactory.CreatePortWrapper(new TcpCommunicationParameters(manager));
                port.Open();
                var connection = new InstrumentConnection(port, new InstrumentModel());
                var received = new List<byte>();
                var done = new ManualResetEventSlim();
                connection.NewRawDataReceived += (s, e) =>
                {
                    // The event may arrive on another thread, hence the lock around the shared
                    // list.
                    lock (received) received.AddRange(e.DataReceived);
                    // The answer may come in several events, so done is set only once all five
                    // answer bytes are collected.
                    if (received.Count >= answer.Length) done.Set();
                };

                Assert.True(connection.InitSuccess);
                Assert.True(connection.TrySendInstrumentInfoRequest());
                Assert.True(done.Wait(5000));

                // The command goes out as the two code bytes of 0x4944, high byte first, then four
                // zero bytes.
                Assert.Equal(new byte[] { 0x49, 0x44, 0, 0, 0, 0 }, commandSeen);
                Assert.Equal(answer, received.ToArray());
                // The answer is handed on before the state turns to forwarding.
                Assert.True(SpinWait.SpinUntil(() => connection.ForwardingData, 5000));

                connection.Dispose();
                port.Close();
                port.Dispose();
            }
            // The instrument thread ends after its half-second wait; it is joined before the
            // listener stops.
            instrument.Join();
            listener.Stop();
        }

        /// <summary>
        /// Describes an instrument that echoes commands and uses code 0x4944 and a 16-bit length
        /// for every command; all optional features are off.
        /// </summary>
        private class InstrumentModel : IInstrumentProperties
        {
            public uint BlockSize { get { return 16384; } }
            public string FriendlyName { get { return "Test instrument"; } }
            public TypeCode RecordBlockDataLengthType { get { return TypeCode.UInt16; } }
            public TypeCode RecordDataLengthType { get { return TypeCode.UInt32; } }
            public TypeCode RecordListDataLengthType { get { return TypeCode.UInt16; } }
            public bool ReturnsCommandEcho { get { return true; } }
            public bool CanContainMultipleRecords { get { return false; } }
            public bool SupportsPartialBlockDownload { get { return false; } }
            public bool SupportsVoltageEventGroups { get { return false; } }
            public bool SupportsOnlineSnapshot { get { return false; } }
            public bool SupportsStopRequest { get { return false; } }
            public bool SupportsRemoteConfiguration { get { return false; } }
            public TypeCode GetLengthType(InstrumentCommand command) { return TypeCode.UInt16; }
            public ushort GetCommandCode(InstrumentCommand command) { return InfoCommand; }
        }

        /// <summary>
        /// Connects to the test's listener on 127.0.0.1 and hands received chunks on as the
        /// program's TCP manager does.
        /// </summary>
        private class LoopbackTcpManager : ITcpConnectionManager
        {
            /// <summary>
            /// The client connects in the constructor, so the listener must already be started.
            /// </summary>
            private readonly TcpClient _client = new TcpClient();
            private readonly Thread _reader;

            public LoopbackTcpManager(int port)
            {
                Port = port;
                _client.Connect(IPAddress.Loopback, port);
                // A background thread does not keep the test process alive if its read is still
                // blocked.
                _reader = new Thread(Read) { IsBackground = true };
                _reader.Start();
            }

            private void Read()
            {
                var buffer = new byte[256];
                try
                {
                    int n;
                    // Read returns 0 when the peer closes, which ends the loop; closing the client
                    // makes a blocked read throw, and the catch ends the thread quietly.
                    while ((n = _client.GetStream().Read(buffer, 0, buffer.Length)) > 0)
                    {
                        // Each chunk gets its own array because the buffer is reused by the next
                        // read.
                        var chunk = new byte[n];
                        Array.Copy(buffer, chunk, n);
                        // The handler is copied first, so an unsubscribe between the check and the
                        // call cannot lead to a call on null.
                        var handler = DataReceived;
                        if (handler != null) handler(this, new TcpDataEventArgs(chunk));
                    }
                }
                catch (Exception) { }
            }

            public void Open() { }
            public void OpenAsync() { }
            public void Close() { _client.Close(); }
            public void SendToClient(byte[] data) { _client.GetStream().Write(data, 0, data.Length); }
            public int Port { get; set; }
            public string ClientIP { get { return "127.0.0.1:" + Port; } }
            public bool LinkActive { get { return _client.Connected; } }
            public bool RouterSupportsUPnP { get { return false; } }
            public bool PortForwardedSuccessfully { get { return false; } }
            public TcpManagerState State { get { return _client.Connected ? TcpManagerState.Connected : TcpManagerState.Idle; } }
            public ResultType LastServerCallbackResult { get { return ResultType.Unknown; } }
            public event EventHandler<TcpDataEventArgs> DataReceived;
            /// <summary>
            /// Events this manager never raises have empty accessors.
            /// </summary>
            public event EventHandler<TcpSocketEventArgs> NewClientConnected { add { } remove { } }
            public event EventHandler<ServerCallbackEventArgs> ServerCallbackSuccess { add { } remove { } }
            public event PropertyChangedEventHandler PropertyChanged { add { } remove { } }
            public void Dispose() { Close(); }
        }
    }
}
