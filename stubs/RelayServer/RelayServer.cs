// Stands in for the relay server: the maker's server between remote instruments and the computers
// that wait for them. Wire format (the Analyzer's RelayServerNotifier and SimpleTcpConnectionManager
// speak it):
//   Registration, plain HTTP:  GET <any path>/Register?port=P&serial=S&phone=N
//     answered text/plain in three lines: the result type's name (Success, InputValidationError for
//     a port that is no TCP port, ClientNotRegistered for an instrument this server does not know),
//     the address the request came from, a message.
//   A refused registration drops the computer's (the address's) earlier one. A registration that
//   names a phone number waits for the instrument's modem call: the server connects to the
//   computer's address and registered port, sends "ServerCallback ModemCallPending\n" and hangs up.
//   Instruments dial the instrument port. The server puts such a call through to the computer
//   registered last (it does not ask the instrument for its serial number): it connects to that
//   computer's address and registered port, sends its callback "ServerCallback SuccessModemConnect\n"
//   on that connection and then carries the bytes both ways until either side hangs up.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace RelayServer
{
    public class RelayServer : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();
        private readonly TcpListener _instruments;
        private readonly HashSet<string> _knownSerials;
        private readonly List<Registration> _registrations = new List<Registration>();

        public RelayServer(int port, int instrumentPort, IEnumerable<string> knownSerials)
        {
            BaseUrl = string.Format("http://127.0.0.1:{0}/", port);
            _listener.Prefixes.Add(BaseUrl);
            _instruments = new TcpListener(IPAddress.Loopback, instrumentPort);
            _knownSerials = new HashSet<string>(knownSerials);
        }

        public string BaseUrl { get; private set; }

        public TextWriter Log { get; set; }

        public void Start()
        {
            _listener.Start();
            _instruments.Start();
            new Thread(ServeRegistrations) { IsBackground = true }.Start();
            new Thread(ServeInstruments) { IsBackground = true }.Start();
        }

        public void Dispose()
        {
            if (_listener.IsListening)
                _listener.Stop();
            _listener.Close();
            _instruments.Stop();
        }

        private class Registration
        {
            public IPAddress Address;
            public int Port;
            public string Serial;
            public string Phone;
        }

        #region Registrations

        private void ServeRegistrations()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = _listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                ThreadPool.QueueUserWorkItem(_ => Register(context));
            }
        }

        private void Register(HttpListenerContext context)
        {
            HttpListenerRequest request = context.Request;
            WriteLog("{0} {1} from {2}", request.HttpMethod, request.Url.PathAndQuery, request.RemoteEndPoint);
            try
            {
                if (!request.Url.AbsolutePath.EndsWith("/Register"))
                {
                    Answer(context, 404, "Not found");
                    return;
                }

                IPAddress address = request.RemoteEndPoint.Address;
                string serial = request.QueryString["serial"] ?? "";
                int port;
                string type, message;
                Registration registration = null;
                if (!int.TryParse(request.QueryString["port"], out port) || port < 1 || port > 65535)
                {
                    type = "InputValidationError";
                    message = "Port '" + request.QueryString["port"] + "' is no TCP port";
                }
                else if (!_knownSerials.Contains(serial))
                {
                    type = "ClientNotRegistered";
                    message = "Instrument '" + serial + "' is not registered with this server";
                }
                else
                {
                    registration = new Registration { Address = address, Port = port, Serial = serial, Phone = request.QueryString["phone"] };
                    lock (_registrations)
                    {
                        _registrations.RemoveAll(r => r.Serial == serial);
                        _registrations.Add(registration);
                    }
                    type = "Success";
                    message = "Instrument " + serial + " is put through to " + address + ":" + port + " when it calls";
                }

                if (registration == null)
                {
                    lock (_registrations)
                        _registrations.RemoveAll(r => r.Address.Equals(address));
                }

                WriteLog("  {0}: {1}", type, message);
                Answer(context, 200, type + "\n" + address + "\n" + message + "\n");

                if (registration != null && !string.IsNullOrEmpty(registration.Phone))
                    CallPending(registration);
            }
            catch (Exception ex)
            {
                WriteLog("  error: {0}", ex.Message);
                try { Answer(context, 500, ex.Message); } catch { }
            }
        }

        /// <summary>
        /// Tells the computer that the server waits for the instrument's modem call.
        /// </summary>
        private void CallPending(Registration registration)
        {
            using (var computer = new TcpClient())
            {
                try
                {
                    computer.Connect(registration.Address, registration.Port);
                    byte[] callback = Encoding.ASCII.GetBytes("ServerCallback ModemCallPending\n");
                    computer.GetStream().Write(callback, 0, callback.Length);
                    WriteLog("  waiting for the modem call to {0}, told {1}:{2}", registration.Phone, registration.Address, registration.Port);
                }
                catch (SocketException ex)
                {
                    WriteLog("  computer {0}:{1} not reached ({2})", registration.Address, registration.Port, ex.Message);
                }
            }
        }

        private static void Answer(HttpListenerContext context, int status, string text)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(text);
            context.Response.StatusCode = status;
            context.Response.ContentType = "text/plain; charset=utf-8";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        #endregion

        #region Instruments

        private void ServeInstruments()
        {
            while (true)
            {
                TcpClient instrument;
                try
                {
                    instrument = _instruments.AcceptTcpClient();
                }
                catch (Exception)
                {
                    return;
                }
                ThreadPool.QueueUserWorkItem(_ => PutThrough(instrument));
            }
        }

        private void PutThrough(TcpClient instrument)
        {
            WriteLog("Instrument calls from {0}", instrument.Client.RemoteEndPoint);
            Registration registration;
            lock (_registrations)
                registration = _registrations.LastOrDefault();

            if (registration == null)
            {
                WriteLog("  no computer is registered, hanging up");
                instrument.Close();
                return;
            }

            var computer = new TcpClient();
            try
            {
                computer.Connect(registration.Address, registration.Port);
            }
            catch (SocketException ex)
            {
                WriteLog("  computer {0}:{1} not reached ({2}), hanging up", registration.Address, registration.Port, ex.Message);
                computer.Close();
                instrument.Close();
                return;
            }

            WriteLog("  put through to {0}:{1} (instrument {2})", registration.Address, registration.Port, registration.Serial);
            byte[] callback = Encoding.ASCII.GetBytes("ServerCallback SuccessModemConnect\n");
            computer.GetStream().Write(callback, 0, callback.Length);

            new Thread(() => Carry(computer, instrument)) { IsBackground = true }.Start();
            Carry(instrument, computer);
        }

        /// <summary>
        /// Copies from one side to the other until one hangs up, then closes both.
        /// </summary>
        private void Carry(TcpClient from, TcpClient to)
        {
            var buffer = new byte[4096];
            try
            {
                int count;
                while ((count = from.GetStream().Read(buffer, 0, buffer.Length)) > 0)
                    to.GetStream().Write(buffer, 0, count);
            }
            catch (Exception)
            {
            }
            from.Close();
            to.Close();
        }

        #endregion

        private void WriteLog(string format, params object[] args)
        {
            TextWriter log = Log;
            if (log != null)
                lock (log)
                    log.WriteLine(DateTime.Now.ToString("HH:mm:ss ") + format, args);
        }
    }
}
