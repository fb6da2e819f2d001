/*
 * Implements the TCP connection manager contract as in-memory state with no sockets. Open and
 * Close only switch State between Listening and Idle, and SendToClient ignores its data. The other
 * settable properties just hold what callers assign. Each setter logs and raises PropertyChanged
 * only when the new value differs from the stored one. NewClientConnected and
 * ServerCallbackSuccess are raised only through their Fire methods, and nothing in this class
 * raises DataReceived.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using Elsalix.PowerView.Connections;
using Elsalix.PowerView.Common;

namespace Elsalix.PowerView.Analyzer
{
    public class DummyTcpConnectionMgr : ITcpConnectionManager, IDisposable, INotifyPropertyChanged
    {
        volatile bool _open = false;
        /// <summary>
        /// The getters report these starting values until a setter changes them. Assigning the
        /// current value again raises nothing.
        /// </summary>
        volatile int _port = 5000;
        volatile string _clientIp = "203.0.113.23";
        volatile bool _linkActive = false;
        volatile bool _fwdSuccess = false;
        volatile TcpManagerState _state = TcpManagerState.Idle;
        /// <summary>
        /// LastServerCallbackResult starts as ServerOffline, not as a success value.
        /// </summary>
        volatile ResultType _resultType = ResultType.ServerOffline;

        #region ITcpConnectionManager Members

        /// <summary>
        /// Open moves to Listening. PropertyChanged fires only if State actually changes.
        /// </summary>
        public void Open()
        {
            _open = true;
            State = TcpManagerState.Listening;
        }

        public void OpenAsync()
        {
            // Open is wrapped in a Dlg and handed to Async.Do, so the State change and its
            // PropertyChanged event happen wherever Async.Do runs it, not necessarily on the
            // caller's thread.
            Async.Do(new Dlg(Open));
        }

        public void Close()
        {
            this._open = false;
            // If State is already Idle, no PropertyChanged is raised.
            State = TcpManagerState.Idle;
        }

        public void SendToClient(byte[] data)
        {
           
        }

        public int Port
        {
            get
            {
                return _port;
            }
            set
            {
                if (_port != value)
                {
                    _port = value;
                    OnPropertyChanged("Port");
                }
            }
        }

        public string ClientIP
        {
            get
            {
                return _clientIp;
            }
            set
            {
                // String inequality compares by value, so assigning an equal string from another
                // source raises nothing.
                if (_clientIp != value)
                {
                    _clientIp = value;
                    OnPropertyChanged("ClientIP");
                }
            }
        }


        public bool LinkActive
        {
            get
            {
                return _linkActive;
            }
            set
            {
                if (_linkActive != value)
                {
                    _linkActive = value;
                    OnPropertyChanged("LinkActive");
                }
            }
        }

        public bool RouterSupportsUPnP
        {
            // Always true with no setter, so this property never raises PropertyChanged.
            get { return true; }
        }

        public bool PortForwardedSuccessfully
        {
            get
            {
                return _fwdSuccess;
            }
            set
            {
                if (_fwdSuccess != value)
                {
                    _fwdSuccess = value;
                    OnPropertyChanged("PortForwardedSuccessfully");
                }
            }
        }

        public TcpManagerState State
        {
            get
            {
                return _state;
            }
            set
            {
                // Open called twice gives one notification, because the second call finds State
                // already Listening.
                if (_state != value)
                {
                    _state = value;
                    OnPropertyChanged("State");
                }
            }
        }

        public ResultType LastServerCallbackResult
        {
            get
            {
                return _resultType;
            }
            set
            {
                if (_resultType != value)
                {
                    _resultType = value;
                    OnPropertyChanged("LastServerCallbackResult");
                }
            }
        }

        public event EventHandler<TcpDataEventArgs> DataReceived;


        public void FireNewClientConnected(TcpSocketEventArgs sock)
        {
            // The caller's args go to handlers unchanged, and nothing happens if no handler is
            // attached.
            if (this.NewClientConnected != null)
                this.NewClientConnected(this, sock);
        }

        public event EventHandler<TcpSocketEventArgs> NewClientConnected;

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Safe to call repeatedly. Later calls raise nothing because State is already Idle.
        /// </summary>
        public void Dispose()
        {
            // Only closes. Event subscribers stay attached after disposal.
            this.Close();
        }

        public void FireServerCallbackSuccess(ServerCallbackEventArgs args)
        {
            if (this.ServerCallbackSuccess != null)
                ServerCallbackSuccess(this, args);
        }

        public event EventHandler<ServerCallbackEventArgs> ServerCallbackSuccess;

        #endregion

        #region INotifyPropertyChanged Members

        [DebuggerStepThrough]
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // The log reads the property back by name and calls ToString on it. The name must
            // match a real property, and a null value would throw before handlers run.
            Log.WriteLine(this, propertyName.ToString(), " changed to ", PropertyAccessorCache.GetValue(this, propertyName).ToString());
            // The local copy guards against the handler list turning null between the check and
            // the invoke.
            PropertyChangedEventHandler ph = PropertyChanged;
            if (ph != null)
                ph(this, new PropertyChangedEventArgs(propertyName));
        }

        [DebuggerStepThrough]
        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            Log.WriteLine(this, e.PropertyName.ToString(), " changed to ", PropertyAccessorCache.GetValue(this, e.PropertyName).ToString());
            PropertyChangedEventHandler ph = PropertyChanged;
            if (ph != null)
                ph(this, e);
        }

        [Description("Raised when PropertyChanged.")]
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion
    }
}
