/*
 * Wraps a PlinkManager and retries failed connections. Each Start picks fresh random ports from
 * 7781 to 8888, writes them into the shared options and starts the manager. Each DisconnectedEvent
 * from the manager counts as one try and triggers a restart until the allowed count is reached; at
 * that point this class raises its own DisconnectedEvent. ConnectedEvent is passed on, and both
 * outcomes reset the count. Connected state is read from the manager.
 */
using System;
using System.ComponentModel;

namespace Elsalix.PowerView.RemoteConnection.Plink
{
    public class PlinkReconnector : IPlinkManager, INotifyPropertyChanged
    {
        private readonly PlinkManager _plinkManager;
        private readonly int _allowedNumberOfTries;
        private readonly Random _rnd;
        public event EventHandler<EventArgs> ConnectedEvent;
        public event EventHandler<EventArgs> DisconnectedEvent;
        public event EventHandler<EventArgs> IsConnectedChangedEvent;
        public event EventHandler<EventArgs> IsConnectingChangedEvent;

        /// <summary>
        /// Counts failed attempts since the last success or give-up; Reset sets it back to 0.
        /// </summary>
        public int CurrentNumberOfTries { get; private set; }

        public IPlinkOptions Options
        {
            get { return _plinkManager.Options; }
        }

        private bool _isConnecting = false;

        public bool IsConnecting
        {
            get { return _isConnecting; }
            set
            {
                _isConnecting = value;
                InvokeEvent(IsConnectingChangedEvent);
            }
        }

        public bool IsConnected
        {
            get { return PlinkManager.IsConnected; }
        }

        public PlinkManager PlinkManager
        {
            get { return _plinkManager; }
        }

        public PlinkReconnector(PlinkManager plinkManager, int allowedNumberOfTries)
        {
            _plinkManager = plinkManager;
            _allowedNumberOfTries = allowedNumberOfTries;
            PlinkManager.ConnectedEvent += PlinkManagerConnectedEvent;
            PlinkManager.DisconnectedEvent += PlinkManagerDisconnectedEvent;
            PlinkManager.IsConnectedChangedEvent += PlinkManagerIsConnectedChangedEvent;
            _rnd = new Random();
        }

        private void PlinkManagerIsConnectedChangedEvent(object sender, EventArgs e)
        {
            InvokeEvent(IsConnectedChangedEvent);
        }

        public void Start()
        {
            var localforwardport = GetRandomPort();
            var remoteforwardport = GetRandomPort();


            // There is only one redraw on a collision, and the new value is not compared again.
            if (localforwardport == remoteforwardport)
            {
                remoteforwardport = GetRandomPort();
            }


            // The first port serves as both the remote listen port and the remote destination
            // port, and the second becomes the local listen port; for example, draws of 8000 and
            // 8100 give remote 8000 to 8000 and local 8100.
            _plinkManager.Options.RemoteForwardDestinationPort = localforwardport;
            _plinkManager.Options.RemoteForwardListenPort = localforwardport;
            _plinkManager.Options.LocalForwardListenPort = remoteforwardport;


            PlinkManager.Start();
            IsConnecting = true;

        }

        public void TryKillPlink()
        {
            PlinkManager.TryKillPlink();
        }

        private void PlinkManagerDisconnectedEvent(object sender, EventArgs e)
        {


            // Example with allowedNumberOfTries 3: the first two failures raise the count to 1 and
            // 2, and each is followed by a restart. The third failure reaches 3, so IsConnecting
            // becomes false, DisconnectedEvent is raised and the count returns to 0. A limit of 1
            // or less gives up on the first failure.
            CurrentNumberOfTries++;
            if (CurrentNumberOfTries < _allowedNumberOfTries)
            {
                // Start runs inside the manager's disconnect callback, before that callback
                // returns.
                Start();
            }
            else
            {
                IsConnecting = false;
                InvokeEvent(DisconnectedEvent);
                Reset();
            }


        }


        private void PlinkManagerConnectedEvent(object sender, EventArgs e)
        {
            IsConnecting = false;
            InvokeEvent(ConnectedEvent);
            Reset();
        }

        private int GetRandomPort()
        {
            // The upper bound of Random.Next is exclusive, so the ports range from 7781 to 8888.
            return _rnd.Next(7781, 8889);
        }
        private void Reset()
        {
            CurrentNumberOfTries = 0;
        }
        private void InvokeEvent(EventHandler<EventArgs> myEvent)
        {
            EventHandler<EventArgs> handler = myEvent;
            if (handler != null)
            {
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
