namespace Elsalix.PowerView.RemoteConnection
{
    using System;
    using System.ComponentModel;
    using System.Threading;

    /// <summary>
    /// Counts down and reconnects while a link is down, at most a given number of times in a row;
    /// the count starts again once the link is back.
    /// </summary>
    public abstract class ReconnectorBase : INotifyPropertyChanged, IDisposable
    {
        private readonly object _lock = new object();
        private readonly int _allowedNumberOfTries;
        private readonly int _intervalSeconds;
        private readonly Timer _timer;
        private int _tries;
        private bool _retrying;
        private int _secondsRemaining;
        private bool _disposed;

        protected ReconnectorBase(int allowedNumberOfTries, int intervalSeconds)
        {
            _allowedNumberOfTries = allowedNumberOfTries;
            _intervalSeconds = intervalSeconds;
            _timer = new Timer(Tick, null, Timeout.Infinite, Timeout.Infinite);
        }

        protected bool IsRetrying
        {
            get { return _retrying; }
        }

        protected int Remaining
        {
            get { return _secondsRemaining; }
        }

        /// <summary>
        /// True while the link is down and worth reconnecting.
        /// </summary>
        protected abstract bool NeedsReconnect { get; }

        /// <summary>
        /// True once the link works again, which allows a new series of tries.
        /// </summary>
        protected abstract bool IsUp { get; }

        protected abstract void Reconnect();

        /// <summary>
        /// Names under which the subclass shows the retrying flag and the countdown.
        /// </summary>
        protected abstract string[] CountdownProperties { get; }

        /// <summary>
        /// Called by the subclass whenever the watched link changes.
        /// </summary>
        protected void Evaluate()
        {
            lock (_lock)
            {
                if (_disposed)
                    return;

                if (IsUp)
                    _tries = 0;

                if (!NeedsReconnect)
                {
                    StopRetrying();
                    return;
                }

                if (_retrying || _tries >= _allowedNumberOfTries)
                    return;

                _retrying = true;
                _secondsRemaining = _intervalSeconds;
                _timer.Change(1000, 1000);
            }
            OnCountdownChanged();
        }

        public void StopRetrying()
        {
            lock (_lock)
            {
                if (!_retrying)
                    return;
                _retrying = false;
                _secondsRemaining = 0;
                _timer.Change(Timeout.Infinite, Timeout.Infinite);
            }
            OnCountdownChanged();
        }

        private void Tick(object state)
        {
            bool reconnect = false;

            lock (_lock)
            {
                if (!_retrying || _disposed)
                    return;

                _secondsRemaining--;
                if (_secondsRemaining <= 0)
                {
                    _timer.Change(Timeout.Infinite, Timeout.Infinite);
                    _retrying = false;
                    _tries++;
                    reconnect = true;
                }
            }

            OnCountdownChanged();

            if (reconnect)
            {
                Reconnect();
                // A reconnect that fails at once is counted down again.
                Evaluate();
            }
        }

        private void OnCountdownChanged()
        {
            foreach (var name in CountdownProperties)
            {
                OnPropertyChanged(name);
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null) handler(this, new PropertyChangedEventArgs(propertyName));
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                lock (_lock)
                {
                    _disposed = true;
                    _retrying = false;
                }
                _timer.Dispose();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
