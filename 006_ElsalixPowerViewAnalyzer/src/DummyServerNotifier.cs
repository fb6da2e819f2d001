/*
 * Implements the server notifier contract without any network activity. RegisterClient and Stop do
 * nothing, and Config reads the Connection section of the current ViewOptions settings. State
 * holds a result in a volatile field and reads as Success until something assigns a different
 * object. A changed State is logged and raises PropertyChanged. DataReceived is raised only when a
 * caller passes a result to FireDataReceived.
 */
using System.Diagnostics;
using Elsalix.PowerView.RemoteConnection;
using Elsalix.PowerView.Connections;
using Elsalix.PowerView.Common;
using System.ComponentModel;

namespace Elsalix.PowerView.Analyzer
{
    public class DummyServerNotifier : IServerNotifier, INotifyPropertyChanged
    {
        volatile IServerRegistrationResult _state = new ServerRegistrationResult(ResultType.Success, "Success", "203.0.113.10");

        #region IServerNotifier Members

        public void RegisterClient(int port)
        {
            
        }

        public void Stop()
        {
            
        }

        public IRemoteServerConfiguration Config
        {
            get { return SettingsHelper<ViewOptions>.Current.Connection; }
        }

        public IServerRegistrationResult State
        {
            get
            {
                return _state;
            }

            set
            {
                // IServerRegistrationResult is an interface, so this compares references:
                // assigning a new object with the same content still logs and raises
                // PropertyChanged.
                if (this._state != value)
                {
                    _state = value;
                    OnPropertyChanged("State");
                }
            }
        }

        public void FireDataReceived(IServerRegistrationResult result)
        {
            // Handlers run synchronously on the caller's thread, and with no subscribers the
            // result is dropped.
            if (DataReceived != null)
                DataReceived(this, new EventArgsExt<IServerRegistrationResult>(result));
        }
            

        public event EventHandlerExt<IServerNotifier, IServerRegistrationResult> DataReceived;
        

        #endregion

        #region INotifyPropertyChanged Members

        [DebuggerStepThrough]
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // The log line reads the property back through PropertyAccessorCache and calls
            // ToString on it, so a null value would throw here before any handler runs.
            Log.WriteLine(this, propertyName.ToString(), " changed to ", PropertyAccessorCache.GetValue(this, propertyName).ToString());
            // Copying the delegate to a local means an unsubscribe on another thread cannot turn
            // it null between the check and the call.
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
