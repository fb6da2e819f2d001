using System;
using System.Collections.Generic;
using System.Threading;

namespace Elsalix.PowerView.Analyzer
{
    /// <summary>
    /// Runs an action once, on a pool thread, after a delay.
    /// </summary>
    public static class PostponeTimer
    {
        /// <summary>
        /// The timers wait here until they fire, so they are not collected before then.
        /// </summary>
        private static readonly List<Timer> _pending = new List<Timer>();

        public static void Execute(Action action, int delayMilliseconds)
        {
            Timer timer = null;
            timer = new Timer(state =>
            {
                lock (_pending)
                {
                    _pending.Remove(timer);
                }
                timer.Dispose();
                action();
            });
            lock (_pending)
            {
                _pending.Add(timer);
            }
            timer.Change(delayMilliseconds, Timeout.Infinite);
        }
    }
}
