/*
 * Runs the plink executable as a hidden child process with redirected streams, and decides whether
 * its port forwards came up by matching each output or error line against expected success and
 * failure messages. Start kills any earlier process, builds a new one from Options and resets the
 * port flags. It then arms a one-shot timeout timer and a one-second watchdog that looks for the
 * process ID among running "plink" processes. IsConnected needs both port flags; reaching it stops
 * the timeout and raises ConnectedEvent. Each failure path goes through OnConnectionClosed, which
 * kills the process and raises DisconnectedEvent, and timer and stream callbacks can raise these
 * events on thread-pool threads.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Timers;
using Timer = System.Timers.Timer;

namespace Elsalix.PowerView.RemoteConnection.Plink
{
    public class PlinkManager : IPlinkManager, INotifyPropertyChanged
    {
        private readonly string _plinkPath;
        private readonly Action<object, string[]> _logMethod;
        /// <summary>
        /// Replaced on every Start by ConfigureProcess; it stays null until the first Start, so
        /// TryKillPlink has to cope with that.
        /// </summary>
        private Process _proccess;
        private readonly Timer _timeoutTimer;
        private readonly Timer _procDogTimer;
        /// <summary>
        /// ID of the running plink process for the watchdog to look up; TryKillPlink sets it back
        /// to 0.
        /// </summary>
        private int _proccessId;

        /// <summary>
        /// Set true only when the matching success line is read; ResetConditions clears it.
        /// </summary>
        private bool _remotePortOk;
        private bool _localPortOk;


        public event EventHandler<EventArgs> ConnectedEvent;
        public event EventHandler<EventArgs> DisconnectedEvent;
        public event EventHandler<EventArgs> IsConnectedChangedEvent;
        public event EventHandler<EventArgs> IsConnectingChangedEvent;

        private bool _isConnecting = false;
        public bool IsConnecting
        {
            get { return _isConnecting; }
            set
            {
                // There is no equality check, so every assignment raises IsConnectingChangedEvent,
                // even when the value does not change.
                _isConnecting = value;
                OnIsConnectingChanged();
            }
        }




        public IPlinkOptions Options { get; set; }

        public bool IsConnected
        {
            // Each flag setter raises IsConnectedChangedEvent on every write, so handlers also see
            // in-between states, for example once after the local success line while IsConnected
            // is still false.
            get { return LocalPortOk && RemotePortOk; }
        }

        private bool LocalPortOk
        {
            get { return _localPortOk; }
            set
            {
                _localPortOk = value;
                OnIsConnectedChanged();
            }
        }

        private bool RemotePortOk
        {
            get { return _remotePortOk; }
            set
            {
                _remotePortOk = value;
                OnIsConnectedChanged();
            }
        }





        public PlinkManager(string plinkPath, int timeoutMiliSeconds, Action<object, string[]> logMethod, IPlinkOptions options)
        {
            _plinkPath = plinkPath;

            _logMethod = logMethod;
            Options = options;


            // Single-shot: it fires once, timeoutMiliSeconds after the last RestartTimeoutTimer,
            // unless CheckForSuccess stops it first.
            _timeoutTimer = new Timer(timeoutMiliSeconds);
            _timeoutTimer.Elapsed += TimeoutTimerElapsed;
            _timeoutTimer.AutoReset = false;

            // Repeating 1000 ms watchdog; its handler stops and restarts it, so a slow process
            // scan does not overlap the next tick.
            _procDogTimer = new Timer(1000) { AutoReset = true };
            _procDogTimer.Elapsed += ProcDogTimerElapsed;

        }

        private void ProcDogTimerElapsed(object sender, ElapsedEventArgs e)
        {


            // The timer is restarted only when the process is still listed or the tunnel is not
            // yet connected; once the process vanishes after connecting, the watchdog stays
            // stopped and the connection is closed.
            _procDogTimer.Stop();

            if (Process.GetProcessesByName("plink").All(p => p.Id != _proccessId) && IsConnected)
            {

                //Not found..
                OnConnectionClosed();
            }
            else
            {
                _procDogTimer.Start();
            }
        }

        private void TimeoutTimerElapsed(object sender, ElapsedEventArgs e)
        {
            // This check covers the case where the final success line arrived just as the timer
            // fired; otherwise the attempt has run out of time.
            if (!IsConnected)
            {
                OnConnectionClosed();
            }
        }

        public void Start()
        {
            // A missing executable is written to the log and then handled like any other failure,
            // so DisconnectedEvent fires and a listener can retry.
            if (!File.Exists(_plinkPath))
            {
                _logMethod(this, new[] { "Can't find " + _plinkPath });
                OnConnectionClosed();
                return;
            }

            // The order matters: the old process is killed and the flags are reset before
            // ConfigureProcess replaces _proccess, otherwise Kill would hit the new, unstarted
            // instance.
            TryKillPlink();
            ConfigureProcess();
            ResetConditions();
            try
            {
                // Any exception from starting the process ends as a closed connection instead of
                // reaching the caller.
                _proccess.Start();
                IsConnecting = true;
                _proccessId = _proccess.Id;
                _procDogTimer.Start();
            }
            catch (Exception)
            {
                OnConnectionClosed();
                return;
            }

            // Asynchronous reading can begin only after the process has started; each line then
            // arrives through the DataReceived handlers.
            _proccess.BeginOutputReadLine();
            _proccess.BeginErrorReadLine();
            RestartTimeoutTimer();
        }

        private void RestartTimeoutTimer()
        {
            // Calling Stop and then Start runs the full interval again instead of continuing one
            // that has partly elapsed.
            _timeoutTimer.Stop();
            _timeoutTimer.Start();
        }

        private void ConfigureProcess()
        {
            // The streams are redirected so the output can be parsed, and redirection needs
            // UseShellExecute set to false.
            _proccess = new Process
            {
                StartInfo =
                {

                FileName = _plinkPath,
                Arguments = Options.GetParameters(),
                RedirectStandardOutput = true,
                RedirectStandardInput = true,
                RedirectStandardError = true,
                UseShellExecute = false,
                CreateNoWindow = true,
                WindowStyle = ProcessWindowStyle.Hidden
                }
            };

            _proccess.ErrorDataReceived += ProccessErrorDataReceived;
            _proccess.OutputDataReceived += ProccessOutputDataReceived;
            _proccess.Exited += ProccessExited;
        }

        private void ResetConditions()
        {
            LocalPortOk = false;
            RemotePortOk = false;
            // TryKillPlink also calls this, so every kill clears IsConnecting and raises all three
            // change events.
            IsConnecting = false;
        }

        public string GetLocalForwardSuccessString()
        {

            // Example: listen port 8000, server "S" and destination port 22 give "Local port 8000
            // forwarding to S:22"; an output line must equal this, ignoring case, and containing
            // it is not enough.
            return string.Format("Local port {0} forwarding to {1}:{2}", Options.LocalForwardListenPort,
           Options.Server, Options.LocalForwardDestinationPort);
        }

        public string GetRemoteForwardSuccessString()
        {

            return string.Format("Remote port forwarding from {0} enabled",
                    Options.RemoteForwardListenPort);
        }

        private void ProccessOutputDataReceived(object sender, DataReceivedEventArgs e)
        {
            EvaluateOutput(e.Data);
            _logMethod(this, new[] { e.Data });
        }

        private void ProccessErrorDataReceived(object sender, DataReceivedEventArgs e)
        {

            EvaluateOutput(e.Data);
            _logMethod(this, new[] { e.Data });
        }

        public void EvaluateOutput(string data)
        {
            // The stream handlers pass null when a stream ends, and this check skips it.
            if (string.IsNullOrEmpty(data))
            {
                return;
            }


            // Success lines are ignored once connected, so each attempt raises ConnectedEvent at
            // most once; the error checks run either way.
            if (!IsConnected)
            {
                CheckForSuccess(data);
            }

            CheckForError(data);
        }

        private void CheckForSuccess(string data)
        {
            if (string.Compare(data, GetLocalForwardSuccessString(), StringComparison.OrdinalIgnoreCase) == 0)
            {
                LocalPortOk = true;
            }

            if (string.Compare(data, GetRemoteForwardSuccessString(), StringComparison.OrdinalIgnoreCase) == 0)
            {
                RemotePortOk = true;
            }

            // Both flags are needed, and the two success lines can arrive in either order and on
            // either stream.
            if (IsConnected)
            {
                _timeoutTimer.Stop();
                _logMethod(this, new[] { "CONNECTED : " + Options.GetParameters() });
                InvokeEvent(ConnectedEvent);
            }
        }

        private void CheckForError(string data)
        {

            // These substring checks are case-sensitive, unlike the prefix and exact comparisons
            // below. Several checks can match one line, which calls OnConnectionClosed more than
            // once.
            if (data.Contains("network error"))
            {
                OnConnectionClosed();
            }

            if (data.StartsWith("fatal error", StringComparison.OrdinalIgnoreCase))
            {
                OnConnectionClosed();
            }


            if (data.Contains("access denied"))
            {
                OnConnectionClosed();
            }


            // When the host key is unknown, the attempt is aborted rather than the prompt being
            // answered.
            if (data.Contains("Store key in cache?"))
            {
                _logMethod(this, new[] { "Host key is not in the cache; connection aborted." });
                OnConnectionClosed();
            }


            // Built like the remote success string; for example, listen port 8000 gives "Remote
            // port forwarding from 8000 refused".
            var forwardfailerror = string.Format("Remote port forwarding from {0} refused",
                   Options.RemoteForwardListenPort);
            if (string.Compare(data, forwardfailerror, StringComparison.OrdinalIgnoreCase) == 0)
            {
                OnConnectionClosed();
            }

        }

        private void SendInput()
        {
            _proccess.StandardInput.WriteLine("y");
        }

        private void OnConnectionClosed()
        {

            // The kill comes first, so the flags are already cleared when the DisconnectedEvent
            // handlers run, and those handlers may call Start again from inside this call.
            TryKillPlink();
            InvokeEvent(DisconnectedEvent);



        }

        private void OnIsConnectedChanged()
        {
            InvokeEvent(IsConnectedChangedEvent);
        }

        private void OnIsConnectingChanged()
        {
            InvokeEvent(IsConnectingChangedEvent);
        }


        private void ProccessExited(object sender, EventArgs e)
        {
            OnConnectionClosed();
        }

        public void TryKillPlink()
        {
            // Both timers are stopped first so neither can trigger another close while the process
            // is being killed.
            _procDogTimer.Stop();
            _timeoutTimer.Stop();
            ResetConditions();
            _proccessId = 0;

            try
            {
                // Exceptions are swallowed, which covers a null process before the first Start and
                // a process that has already exited.
                _proccess.Kill();
            }
            catch
            {
                // ignored
            }

        }
        private void InvokeEvent(EventHandler<EventArgs> myEvent)
        {
            EventHandler<EventArgs> handler = myEvent;
            if (handler != null)
            {
                // Handlers receive null as their EventArgs.
                handler(this, null);
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null) handler(this, new PropertyChangedEventArgs(propertyName));
        }

    }
}
