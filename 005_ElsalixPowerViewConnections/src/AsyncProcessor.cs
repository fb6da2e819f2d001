using System;
using System.Diagnostics;
using System.Threading;
using Elsalix.PowerView.Common;

namespace Elsalix.PowerView.Connections
{
    /// <summary>
    /// Runs MainLoopBody over and over on a thread of its own, with a pause of LoopDelayInMs
    /// between passes. Standby keeps the thread but skips the passes; Start wakes it at once. A
    /// watchdog calls OnWatchdogTimeout when no pass has called ResetWatchdogTimer for
    /// WatchdogTime ms while running. The loop ends on Stop or when ShouldStopRunning turns true,
    /// and then FinalCleanup runs on the same thread.
    /// </summary>
    public abstract class AsyncProcessor : IDisposable
    {
        protected enum RunState { Stopped, Standby, Running, EarlyStopRequested }

        /// <summary>
        /// EarlyStopRequested lasts from Stop until the loop has left its current pass.
        /// </summary>
        protected volatile RunState runState = RunState.Stopped;

        private readonly string _name;
        private readonly object _stateLock = new object();
        private readonly AutoResetEvent _wakeUp = new AutoResetEvent(false);
        private readonly Stopwatch _sinceWatchdogReset = new Stopwatch();
        private Thread _thread;
        private volatile int _loopDelayInMs = 10;
        private volatile bool _disableWatchdogTimer;
        private ThreadPriority _threadPriority = ThreadPriority.Normal;

        protected AsyncProcessor(string name)
        {
            _name = name;
        }

        #region For derived classes

        /// <summary>
        /// One pass of the work; called again after LoopDelayInMs while running.
        /// </summary>
        protected abstract void MainLoopBody();

        /// <summary>
        /// Runs on the loop's thread after its last pass.
        /// </summary>
        protected abstract void FinalCleanup();

        /// <summary>
        /// Checked after each pass; true ends the loop as Stop does.
        /// </summary>
        protected abstract bool ShouldStopRunning { get; }

        /// <summary>
        /// Called on the loop's thread when WatchdogTime ms passed without ResetWatchdogTimer.
        /// </summary>
        protected abstract void OnWatchdogTimeout();

        /// <summary>
        /// Quiet time in ms after which the watchdog fires.
        /// </summary>
        public abstract int WatchdogTime { get; }

        /// <summary>
        /// Pause between passes; 0 runs the next pass at once.
        /// </summary>
        protected int LoopDelayInMs
        {
            get { return _loopDelayInMs; }
            set { _loopDelayInMs = value; }
        }

        /// <summary>
        /// Starts the watchdog's quiet time again from now.
        /// </summary>
        protected void ResetWatchdogTimer()
        {
            lock (_sinceWatchdogReset)
            {
                _sinceWatchdogReset.Restart();
            }
        }

        #endregion

        #region Public state and control

        public bool DisableWatchdogTimer
        {
            get { return _disableWatchdogTimer; }
            set { _disableWatchdogTimer = value; }
        }

        public ThreadPriority ThreadPriority
        {
            get { return _threadPriority; }
            set
            {
                _threadPriority = value;
                lock (_stateLock)
                {
                    if (_thread != null && _thread.IsAlive)
                    {
                        _thread.Priority = value;
                    }
                }
            }
        }

        public bool IsRunning
        {
            get { return runState == RunState.Running; }
        }

        public bool StandbyOrRunning
        {
            get
            {
                RunState state = runState;
                return state == RunState.Standby || state == RunState.Running;
            }
        }

        /// <summary>
        /// Runs the passes, starting the thread if there is none. A Start before a stopping loop
        /// has left its pass keeps that loop running.
        /// </summary>
        public void Start()
        {
            ResetWatchdogTimer();
            SetState(RunState.Running);
        }

        /// <summary>
        /// Keeps (or starts) the thread but runs no passes until Start.
        /// </summary>
        public void Standby()
        {
            SetState(RunState.Standby);
        }

        /// <summary>
        /// Asks the loop to end after its current pass; does not wait for it.
        /// </summary>
        public void Stop()
        {
            lock (_stateLock)
            {
                if (_thread == null)
                {
                    runState = RunState.Stopped;
                    return;
                }

                runState = RunState.EarlyStopRequested;
            }
            _wakeUp.Set();
        }

        /// <summary>
        /// Stops and waits up to 2 s for the loop to end, unless called from the loop itself.
        /// </summary>
        public void ForceStop()
        {
            Stop();

            Thread thread;
            lock (_stateLock)
            {
                thread = _thread;
            }

            if (thread != null && thread != Thread.CurrentThread)
            {
                if (!thread.Join(2000))
                {
                    Log.WriteLine(this, _name, " thread did not stop in time");
                }
            }
        }

        #endregion

        private void SetState(RunState newState)
        {
            lock (_stateLock)
            {
                runState = newState;
                if (_thread == null)
                {
                    _thread = new Thread(Loop);
                    _thread.Name = _name;
                    _thread.IsBackground = true;
                    _thread.Priority = _threadPriority;
                    _thread.Start();
                }
            }
            _wakeUp.Set();
        }

        private void Loop()
        {
            while (true)
            {
                lock (_stateLock)
                {
                    if (runState == RunState.EarlyStopRequested)
                    {
                        break;
                    }
                }

                if (runState == RunState.Standby)
                {
                    _wakeUp.WaitOne();
                    continue;
                }

                try
                {
                    MainLoopBody();
                }
                catch (Exception ex)
                {
                    Log.WriteException(this, _name + " main loop", ex);
                }

                if (ShouldStopRunning)
                {
                    lock (_stateLock)
                    {
                        if (runState == RunState.Running)
                        {
                            runState = RunState.EarlyStopRequested;
                        }
                    }
                    continue;
                }

                if (runState == RunState.Running)
                {
                    CheckWatchdog();
                }

                int delay = LoopDelayInMs;
                if (delay > 0)
                {
                    _wakeUp.WaitOne(delay);
                }
            }

            try
            {
                FinalCleanup();
            }
            catch (Exception ex)
            {
                Log.WriteException(this, _name + " final cleanup", ex);
            }

            lock (_stateLock)
            {
                _thread = null;
                // A Start or Standby during the cleanup gets a new thread.
                if (runState == RunState.EarlyStopRequested)
                {
                    runState = RunState.Stopped;
                }
                else if (runState != RunState.Stopped)
                {
                    SetState(runState);
                }
            }
        }

        private void CheckWatchdog()
        {
            if (DisableWatchdogTimer)
            {
                return;
            }

            long quietMs;
            lock (_sinceWatchdogReset)
            {
                quietMs = _sinceWatchdogReset.ElapsedMilliseconds;
            }

            if (quietMs < WatchdogTime)
            {
                return;
            }

            ResetWatchdogTimer();
            try
            {
                OnWatchdogTimeout();
            }
            catch (Exception ex)
            {
                Log.WriteException(this, _name + " watchdog", ex);
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Asks the loop to stop; derived classes free their own resources and call this last.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            Stop();
        }
    }
}
