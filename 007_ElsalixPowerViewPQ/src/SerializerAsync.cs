/*
 * Loads a file on a background thread through an injected serializer and reports the outcome
 * through events. TryOpenAsync stores the name and hands TryOpen to Async.Do. TryOpen interrupts
 * any earlier live loader thread, then starts a new background thread running TryOpenLoop. That
 * loop runs the watchdog around the deserialize call: a result raises FileOpened, while an
 * exception or null result raises OpeningFailed. If the watchdog expires, the handler only logs
 * and raises Timeout and does not stop the load.
 */
using System;
using System.Threading;
using Elsalix.PowerView.Common;


namespace Elsalix.PowerView.PQ
{
    public class SerializerAsync<T>
    {
        // events
        public event EventHandler Timeout;
        public event EventHandler<DeserializedArgs<T>> FileOpened;
        public event EventHandler ValidationFailed;
        public event EventHandler OpeningFailed;

        protected void OnTimeout()
        {
            var handler = Timeout;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Reports the name most recently given to TryOpenAsync. A later call could have replaced
        /// it while an earlier load was still running, so the loop itself uses the private overload
        /// with the name it was started with.
        /// </summary>
        protected void OnFileOpened(T data)
        {
            OnFileOpened(data, _fileName);
        }

        private void OnFileOpened(T data, string fileName)
        {
            var handler = FileOpened;
            if (handler != null)
            {
                handler(this, new DeserializedArgs<T>(fileName, data));
            }
        }

        protected void OnValidationFailed()
        {
            var handler = ValidationFailed;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        protected void OnOpeningFailed()
        {
            var handler = OpeningFailed;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }


        private Thread _backgroundThread;
        private IPQSerializer<T> _pqSerializer;
        private WatchdogTimer _watchdogTimer;

        public SerializerAsync(IPQSerializer<T> customSerializer)
        {
            _pqSerializer = customSerializer;
            _watchdogTimer = new WatchdogTimer(10000);
            AttachHandlers();
        }

        ~SerializerAsync() { Dispose(); }

        public void Dispose()
        {
            DetachHandlers();
            StopWatchdog();
            EndPreviousThread();
            _watchdogTimer = null;
            _backgroundThread = null;
        }


        private void AttachHandlers()
        {
            if (_watchdogTimer != null)
            {
                _watchdogTimer.TimeExpired += _watchdogTimer_TimeExpired;
            }
        }

        private void DetachHandlers()
        {
            if (_watchdogTimer != null)
            {
                _watchdogTimer.TimeExpired -= _watchdogTimer_TimeExpired;
            }
        }


        private void EndPreviousThread()
        {
            var tmp = _backgroundThread;
            // The loader thread is never asked to interrupt itself, for example when Dispose runs
            // from one of its event handlers. Interrupt only takes effect once the thread blocks,
            // sleeps or joins. The field is left set here because TryOpen overwrites it right
            // after.
            if (tmp != null && Thread.CurrentThread != tmp && tmp.IsAlive)
            {
                tmp.Interrupt();
            }
            else
            {
                _backgroundThread = null;
            }
        }

        private void StartWatchdog()
        {
            if (_watchdogTimer != null)
            {
                _watchdogTimer.Start();
            }
        }

        private void StopWatchdog()
        {
            var tmp = _watchdogTimer;
            if (tmp != null)
            {
                tmp.Stop();
            }
        }

        private string _fileName;
        public void TryOpenAsync(string fileName)
        {
            _fileName = fileName;
            Async.Do(() => TryOpen(fileName));
        }

        private void TryOpen(string fileName)
        {
            EndPreviousThread();
            _backgroundThread = new Thread(() => TryOpenLoop(fileName));
            _backgroundThread.IsBackground = true;
            _backgroundThread.Start();
        }


        private void TryOpenLoop(string fileName)
        {
            // Started on the loader thread, so only the deserialize call is timed, not the wait
            // for Async.Do or the thread start.
            StartWatchdog();
            var data = default(T);

            try
            {
                data = _pqSerializer.XmlDeserialize(fileName);
            }
            catch (Exception ex)
            {
                Log.WriteException(this, "Xml Unsafe Deserialization failed", ex);
                if (ex.InnerException != null)
                {
                    Log.WriteException(this, "Inner exception: ", ex.InnerException);
                }
                // Forces the failure path: the null check below turns any thrown exception into
                // OpeningFailed.
                data = default(T);
            }

            // Stopped before any event is raised, so the time handlers take cannot trigger a
            // Timeout for a load that has already finished.
            StopWatchdog();
            if (data == null)
            {
                OnOpeningFailed();
                return;
            }
            OnFileOpened(data, fileName);
        }

        void _watchdogTimer_TimeExpired(object sender, EventArgs e)
        {
            Log.WriteLine(this, "Watchdog timeout while loading PQData");
            OnTimeout();
        }
    }
}
