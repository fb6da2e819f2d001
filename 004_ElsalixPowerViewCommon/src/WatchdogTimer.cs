using System;
using System.Diagnostics;
using System.Threading;

namespace Elsalix.PowerView.Common
{
    /// <summary>
    /// One-shot watchdog: Start arms it for the given time, and TimeExpired is raised once on a
    /// pool thread if Stop is not called first. Starting again restarts the count from zero.
    /// </summary>
    public class WatchdogTimer
    {
        private readonly int _timeInMs;
        private readonly Timer _timer;
        private readonly object _lock = new object();

        /// <summary>
        /// Measures from the last Start, so a tick that was already queued when the timer was
        /// restarted is ignored.
        /// </summary>
        private readonly Stopwatch _sinceStart = new Stopwatch();
        private bool _armed;

        public event EventHandler TimeExpired;

        public WatchdogTimer(int timeInMs)
        {
            _timeInMs = timeInMs;
            _timer = new Timer(Tick, null, Timeout.Infinite, Timeout.Infinite);
        }

        public void Start()
        {
            lock (_lock)
            {
                _sinceStart.Restart();
                _armed = true;
                _timer.Change(_timeInMs, Timeout.Infinite);
            }
        }

        public void Stop()
        {
            lock (_lock)
            {
                _armed = false;
                _timer.Change(Timeout.Infinite, Timeout.Infinite);
            }
        }

        private void Tick(object state)
        {
            lock (_lock)
            {
                if (!_armed)
                {
                    return;
                }

                // A tick queued before the last restart comes early: wait out the rest.
                long remaining = _timeInMs - _sinceStart.ElapsedMilliseconds;
                if (remaining > 0)
                {
                    _timer.Change(remaining, Timeout.Infinite);
                    return;
                }

                _armed = false;
            }

            EventHandler handler = TimeExpired;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }
}
