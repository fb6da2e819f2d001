/*
 * Accepts the remote instrument's TCP connection on the configured port and raises its bytes as
 * DataReceived. OpenAsync starts a listener and one background thread per listener. That thread
 * forwards the port over UPnP when enabled, accepts one socket at a time, strips the relay
 * server's callback lines from the start of each connection, and returns to Listening when the
 * instrument hangs up. Close, Failed and the thread share _listener and _client under _lock; a
 * thread whose listener is no longer current exits without touching state. State goes Idle,
 * Listening, Connected, back to Listening on hang-up, ReceiveError on socket error, Idle on Close.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Elsalix.PowerView.Common;
using Elsalix.PowerView.RemoteConnection;

namespace Elsalix.PowerView.Connections.SimpleTCP
{
    /// <summary>
    /// Listens on the configured socket port for the remote instrument and carries its bytes.
    /// One instrument at a time: when it hangs up the manager listens again for the next one; a
    /// socket error stops the listener and leaves the state at ReceiveError.
    /// The relay server that puts an instrument through to this socket first sends its callbacks
    /// on the connection, one text line each ("ServerCallback &lt;ResultType name&gt;\n"); they are
    /// taken off the start of the connection and raised as ServerCallbackSuccess. Every byte after
    /// them, and every byte once this computer has sent on the connection, is the instrument's.
    /// </summary>
    public class SimpleTcpConnectionManager : ITcpConnectionManager
    {
        /// <summary>
        /// How long Open waits for an instrument after it starts listening.
        /// </summary>
        private const int OpenTimeoutMs = 10000;
        private const string ForwardingId = "PowerView";
        private const string CallbackPrefix = "ServerCallback ";
        /// <summary>
        /// A line that begins with the callback prefix but has no newline within this many bytes is
        /// treated as instrument data and not held back.
        /// </summary>
        private const int MaxCallbackLength = 64;

        private readonly IRemoteServerConfiguration _options;
        private readonly object _lock = new object();
        /// <summary>
        /// Set while a client socket is current, and Open blocks on it. It is reset on hang-up, on
        /// failure and when a new listener starts.
        /// </summary>
        private readonly ManualResetEvent _clientConnected = new ManualResetEvent(false);
        private TcpListener _listener;
        private Socket _client;
        private volatile TcpManagerState _state = TcpManagerState.Idle;
        private string _clientIP = "";
        private bool _routerSupportsUPnP;
        private bool _portForwardedSuccessfully;
        private volatile ResultType _lastServerCallbackResult = ResultType.Unknown;
        /// <summary>
        /// Set by SendToClient and cleared for each accepted socket. Once set, no incoming byte on
        /// that connection is scanned for callbacks.
        /// </summary>
        private volatile bool _sentToClient;

        public SimpleTcpConnectionManager(IRemoteServerConfiguration options)
        {
            _options = options;
        }

        #region ITcpConnectionManager Members

        public void Open()
        {
            OpenAsync();

            // WaitOne returns at once if a client is already connected, since the event stays set
            // for the connection's life. On timeout the listener is closed, leaving State at Idle,
            // before the exception is thrown.
            if (!_clientConnected.WaitOne(OpenTimeoutMs))
            {
                Close();
                throw new TimeoutException("No instrument connected to port " + Port + " within " + OpenTimeoutMs / 1000 + " s");
            }
        }

        public void OpenAsync()
        {
            TcpListener listener;

            lock (_lock)
            {
                // Already listening or connected.
                if (_listener != null)
                    return;

                // A Close during a connection leaves the event set, so it is cleared here before
                // Open can wait on it.
                _clientConnected.Reset();
                listener = new TcpListener(IPAddress.Any, Port);

                try
                {
                    // A port already in use fails here. No listener is kept, so State shows
                    // ReceiveError and a later OpenAsync tries again.
                    listener.Start();
                }
                catch (SocketException ex)
                {
                    Log.WriteException(this, ex);
                    State = TcpManagerState.ReceiveError;
                    return;
                }

                // Stored only after Start succeeds. It marks the manager as open and is the value
                // each thread compares its own listener against.
                _listener = listener;
            }

            State = TcpManagerState.Listening;
            // The thread gets its own listener, so after a Close or a later OpenAsync it can tell
            // that it is stale.
            new Thread(() => Run(listener)) { IsBackground = true, Name = "SimpleTcpConnectionManager" }.Start();
        }

        public void Close()
        {
            TcpListener listener;
            Socket client;

            lock (_lock)
            {
                // Both are taken and cleared under the lock, then stopped outside it. Stopping the
                // listener makes AcceptSocket throw on the thread, which finds it is no longer
                // current and exits quietly. Closing the client makes Receive fail, and Failed
                // ignores that.
                listener = _listener;
                client = _client;
                _listener = null;
                _client = null;
            }

            if (listener != null)
                listener.Stop();
            if (client != null)
                client.Close();

            // Port forwarding started by Run is undone here; Failed leaves it in place.
            if (_portForwardedSuccessfully)
            {
                NatHelper.Instance.StopForwarding();
                PortForwardedSuccessfully = false;
            }

            ClientIP = "";
            State = TcpManagerState.Idle;
        }

        public void SendToClient(byte[] data)
        {
            Socket client;
            lock (_lock)
                client = _client;

            if (client == null)
                return;

            // Set before sending, so from now on received bytes go straight to DataReceived, even
            // a line that looks like a server callback.
            _sentToClient = true;
            try
            {
                client.Send(data);
            }
            catch (Exception ex)
            {
                // Socket and disposed errors end the link through Failed, which ignores a socket
                // that Close has already replaced. Any other exception reaches the caller.
                if (ex is SocketException || ex is ObjectDisposedException)
                    Failed(client, ex);
                else
                    throw;
            }
        }

        public int Port
        {
            get { return _options.SocketPort; }
            set
            {
                // Only the stored setting changes. A running listener keeps the port it was bound
                // to until the next OpenAsync.
                if (_options.SocketPort != value)
                {
                    _options.SocketPort = value;
                    OnPropertyChanged("Port");
                }
            }
        }

        public string ClientIP
        {
            get { return _clientIP; }
            private set
            {
                if (_clientIP != value)
                {
                    _clientIP = value;
                    OnPropertyChanged("ClientIP");
                }
            }
        }

        public bool LinkActive
        {
            get { return State == TcpManagerState.Connected; }
        }

        public bool RouterSupportsUPnP
        {
            get { return _routerSupportsUPnP; }
            private set
            {
                if (_routerSupportsUPnP != value)
                {
                    _routerSupportsUPnP = value;
                    OnPropertyChanged("RouterSupportsUPnP");
                }
            }
        }

        public bool PortForwardedSuccessfully
        {
            get { return _portForwardedSuccessfully; }
            private set
            {
                if (_portForwardedSuccessfully != value)
                {
                    _portForwardedSuccessfully = value;
                    OnPropertyChanged("PortForwardedSuccessfully");
                }
            }
        }

        public TcpManagerState State
        {
            get { return _state; }
            private set
            {
                if (_state != value)
                {
                    _state = value;
                    OnPropertyChanged("State");
                    // LinkActive is derived from State, so it is raised along with it.
                    OnPropertyChanged("LinkActive");
                }
            }
        }

        public ResultType LastServerCallbackResult
        {
            get { return _lastServerCallbackResult; }
        }

        public event EventHandler<TcpDataEventArgs> DataReceived;
        public event EventHandler<TcpSocketEventArgs> NewClientConnected;
        public event EventHandler<ServerCallbackEventArgs> ServerCallbackSuccess;

        #endregion

        #region Listening thread

        private void Run(TcpListener listener)
        {
            // The router is asked on this thread, UPnP discovery can take seconds.
            RouterSupportsUPnP = NatHelper.Instance.IsUPnPSupported;
            // The result is stored so that Close knows whether to stop forwarding.
            if (_options.EnableUPnP && RouterSupportsUPnP)
                PortForwardedSuccessfully = NatHelper.Instance.StartForwarding(ForwardingId, Port);

            while (true)
            {
                Socket client;
                try
                {
                    // Blocks until an instrument connects or the listener is stopped.
                    client = listener.AcceptSocket();
                }
                catch (Exception ex)
                {
                    // Stopped by Close, or failed.
                    if (IsCurrent(listener))
                        Failed(null, ex);
                    // For the current listener, Failed with a null client stops it and sets
                    // ReceiveError. A stale listener just ends its thread.
                    return;
                }

                lock (_lock)
                {
                    // Close or a newer OpenAsync replaced this listener while Accept was
                    // returning, so the late socket is dropped.
                    if (_listener != listener)
                    {
                        client.Close();
                        return;
                    }
                    _client = client;
                    // Each new connection starts with callback scanning on.
                    _sentToClient = false;
                }

                ClientIP = client.RemoteEndPoint.ToString();
                State = TcpManagerState.Connected;
                // Released only after State is Connected, so a caller returning from Open sees the
                // connected state.
                _clientConnected.Set();

                var newClient = NewClientConnected;
                if (newClient != null)
                    newClient(this, new TcpSocketEventArgs(client));

                // False means Failed or Close has already dealt with the socket, so the thread
                // ends.
                if (!Receive(client))
                    return;

                // The instrument hung up: wait for it to call again.
                lock (_lock)
                {
                    // Close or Failed may have replaced the client while Receive was returning.
                    if (_client != client)
                        return;
                    _client = null;
                }
                client.Close();
                _clientConnected.Reset();
                ClientIP = "";
                // The same listener accepts the next caller when the loop goes round again.
                State = TcpManagerState.Listening;
            }
        }

        /// <summary>
        /// Reads until the client hangs up (true) or the socket fails or is closed (false).
        /// </summary>
        private bool Receive(Socket client)
        {
            var buffer = new byte[4096];
            // head carries a partial callback line over to the next read; atStart stays true until
            // the first instrument byte.
            var head = new byte[0];
            var atStart = true;

            while (true)
            {
                int count;
                try
                {
                    count = client.Receive(buffer);
                }
                catch (Exception ex)
                {
                    Failed(client, ex);
                    return false;
                }

                // Zero bytes is an orderly hang-up. A partial callback line still held in head is
                // dropped with it.
                if (count == 0)
                    return true;

                var data = new byte[count];
                // Copied because buffer is reused by the next Receive.
                Array.Copy(buffer, data, count);

                if (atStart)
                {
                    data = TakeServerCallbacks(head, data, out head, out atStart);
                    // Nothing is left after the callbacks, so this read raises no event.
                    if (data.Length == 0)
                        continue;
                }

                var handler = DataReceived;
                if (handler != null)
                    handler(this, new TcpDataEventArgs(data));
            }
        }

        /// <summary>
        /// Takes the server's callback lines off the start of a connection (head holds what came
        /// before and may still begin one) and gives back the instrument's bytes after them; once
        /// a byte is no callback's or this computer has sent, atStart is false and the rest is
        /// passed on untouched.
        /// </summary>
        private byte[] TakeServerCallbacks(byte[] head, byte[] data, out byte[] newHead, out bool atStart)
        {
            // The held head and the new bytes are joined, so a callback split across reads is
            // matched as one line.
            var bytes = new byte[head.Length + data.Length];
            Array.Copy(head, bytes, head.Length);
            Array.Copy(data, 0, bytes, head.Length, data.Length);
            newHead = new byte[0];
            atStart = true;

            while (bytes.Length > 0 && !_sentToClient)
            {
                // Only as much of the prefix as has arrived is compared. "ServerCall" (10 bytes)
                // matches the first 10 characters of the 15-byte prefix and is held, while "AB"
                // fails at once and ends the scan.
                var length = Math.Min(bytes.Length, CallbackPrefix.Length);
                if (Encoding.ASCII.GetString(bytes, 0, length) != CallbackPrefix.Substring(0, length))
                    break;

                // Finds the first newline in the joined bytes.
                var end = Array.IndexOf(bytes, (byte)'\n');
                if (end < 0)
                {
                    // More than 64 bytes with no newline is not a callback line, so the scan ends
                    // and the bytes are passed on.
                    if (bytes.Length > MaxCallbackLength)
                        break;
                    // The rest of the line is still on its way.
                    newHead = bytes;
                    return new byte[0];
                }

                // Text between the prefix and the newline, trimmed so that a trailing \r is
                // dropped: "ServerCallback X\r\n" gives "X".
                var name = Encoding.ASCII.GetString(bytes, CallbackPrefix.Length, Math.Max(0, end - CallbackPrefix.Length)).Trim();
                ResultType type;
                // A name Enum.TryParse cannot read is reported as ProtocolError, and the line is
                // still consumed.
                if (!Enum.TryParse(name, out type))
                    type = ResultType.ProtocolError;
                OnServerCallback(type);

                // Drops the line and its newline; the loop then looks for another callback in what
                // follows.
                var rest = new byte[bytes.Length - end - 1];
                Array.Copy(bytes, end + 1, rest, 0, rest.Length);
                bytes = rest;
            }

            // Scanning carries on to the next read only if every byte so far was a callback and
            // nothing was sent. Any leftover bytes end it for this connection.
            atStart = bytes.Length == 0 && !_sentToClient;
            return bytes;
        }

        private void OnServerCallback(ResultType type)
        {
            Log.WriteLine(this, "Server callback ", type.ToString());
            // The property is raised only when the result changes, but the event fires for every
            // callback, repeats included.
            if (_lastServerCallbackResult != type)
            {
                _lastServerCallbackResult = type;
                OnPropertyChanged("LastServerCallbackResult");
            }

            var handler = ServerCallbackSuccess;
            if (handler != null)
                handler(this, new ServerCallbackEventArgs(type));
        }

        /// <summary>
        /// Lets the thread tell a listener stopped by Close or OpenAsync from a real failure.
        /// </summary>
        private bool IsCurrent(TcpListener listener)
        {
            lock (_lock)
                return _listener == listener;
        }

        /// <summary>
        /// A socket error on the current link stops listening; errors after Close are ignored.
        /// </summary>
        private void Failed(Socket client, Exception ex)
        {
            TcpListener listener;

            lock (_lock)
            {
                // A null client means the listener itself failed. An error from a client that is
                // no longer current, closed by Close or replaced, is ignored.
                if (client != null && _client != client)
                    return;
                listener = _listener;
                _listener = null;
                _client = null;
            }

            Log.WriteException(this, ex);

            // The listener stops too, so nothing accepts again until OpenAsync; ManagerReconnector
            // calls it on ReceiveError.
            if (listener != null)
                listener.Stop();
            if (client != null)
                client.Close();

            _clientConnected.Reset();
            State = TcpManagerState.ReceiveError;
        }

        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            // Disposing does the same as Close.
            Close();
        }

        #endregion

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler ph = PropertyChanged;
            if (ph != null)
                ph(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
