using System;
using System.Linq;
using System.Threading;
using Elsalix.PowerView.Common;

namespace Elsalix.PowerView.Connections
{
    /// <summary>
    /// Carries a chunk of received bytes; a chunk may hold part of a frame or several frames.
    /// </summary>
    public class DataReceivedEventArgs : EventArgs
    {
        public byte[] DataReceived { get; set; }

        public DataReceivedEventArgs(byte[] dataReceived)
        {
            DataReceived = dataReceived;
        }
    }

    /// <summary>
    /// Post version 3.00 port wrapper for an arbitrary device.
    /// This wrapper has dedicated thread for asynchronous reception. When there 
    /// are data to be read it fires DataReceived event. 
    /// </summary>
    public abstract class PortWrapper : IPortWrapper
    {
        /// <summary>
        /// Represents the port name.
        /// </summary>
        public string PortName
        {
            get { return CommunicationParameters == null ? null : CommunicationParameters.PortName; }
        }

        /// <summary>
        /// Closes the connection.
        /// If you want to open again you must call OpenConnection to do that,
        /// because Close and Open should be more completely separated.
        /// For example, we should be able to enter Standby mode over Bluetooth
        /// and open communication when Web uploads are needed.
        /// </summary>
        /// <returns>True if port was closed successfully.</returns>
        public bool Close(bool force = false)
        {
            // The watchdog is stopped first and the receiver gets 100 ms to finish a read before
            // it is aborted.
            TimeOutWatchdog();
            Thread.Sleep(100);
            ShutdownAsyncReceiver();
            // Buffers are cleared before the port closes, since the serial handler cannot clear a
            // closed port.
            ClearBuffers();
            ClosePort();

            return true;
        }

        private Thread asyncReceiver;

        public CommunicationParameters CommunicationParameters { get; set; }

        /// <summary>
        /// Wrapper receives data in async manner, so that we don't have to
        /// check for new data manually. Receiver thread will throw DataReceived event when data are received.
        /// </summary>
        void ReceiverThread()
        {
            Process.SetCurrentThreadName("PortReceiver thread");
            Log.DebugWriteLine(this, "Port receiver thread started");
            // The loop ends when the port closes, on an abort, or on the first read error; the
            // error is only logged and DataReceived stops.
            while (IsOpen)
            {
                try
                {
                    byte[] input = ReadInputBytes();
                    if (input.Length > 0)
                    {
                        // Any received data stops the watchdog.
                        TimeOutWatchdog();
                        TxRxLog(input, "Input:");
                        // Handlers run on this receiver thread, so an exception from them ends
                        // reception.
                        OnDataReceived(new DataReceivedEventArgs(input));
                    }
                    else
                        Thread.Sleep(10);
                }
                catch (ThreadAbortException)
                {
                    break;
                }
                catch (Exception ex)
                {
                    Log.DebugWriteLine(this, "Port receiver thread exception: ", ex.Message);
                    break;
                }
            }
            Log.WriteLine(this, "Port receiver thread exit");
        }

        protected abstract byte[] ReadInputBytes();

        /// <summary>
        /// Watchdog thread has to count some time and after that to throw Timeout event
        /// if properties of the connection allows that. Timeout also causes the connection
        /// to shutdown.
        /// </summary>
        Thread watchdogThread;
        void WatchdogThread()
        {
            // Clearing or replacing watchdogThread ends the loop; the check after the sleep keeps a
            // stopped watchdog from firing after waking.
            while (watchdogThread == Thread.CurrentThread)
            {
                Thread.Sleep(WatchdogTime);
                if (watchdogThread == Thread.CurrentThread)
                {
                    Log.WriteLine(this, "Timeout");
                    InstrumentCommErrorEventArgs comError =
                        new InstrumentCommErrorEventArgs(EventAction.NoAction,
                            new InstrumentCommErrorException(InstrumentCommErrorType.Timeout,
                                "Instrument connection timeout"));
                    Log.WriteException(this, comError.InstrumentCommError);
                    OnTimeout(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Despite the name, this stops the watchdog, it does not start it.
        /// </summary>
        public void TimeOutWatchdog()
        {
            watchdogThread = null;
        }

        private void StartWatchdog()
        {
            Thread watchdog = new Thread(WatchdogThread);
            watchdog.IsBackground = true;
            watchdogThread = watchdog;
            watchdog.Start();
        }

        public abstract int WatchdogTime { get; }

        private void ShutdownAsyncReceiver()
        {
            if (asyncReceiver != null)
            {
                try
                {
                    asyncReceiver.Abort();
                    // Waits at most 100 ms; the reference is dropped even if the thread has not
                    // stopped yet.
                    asyncReceiver.Join(100);
                }
                finally
                {
                    asyncReceiver = null;
                }
            }
        }

        protected abstract void ClosePort();

        protected abstract bool IsOpen { get; }

        /// <summary>
        /// Clears input and output buffers of the port.
        /// </summary>
        protected abstract void ClearBuffers();

        public EventHandler Timeout;

        protected virtual void OnTimeout(EventArgs e)
        {
            EventHandler handler = Timeout;
            if (handler != null)
                handler(this, e);
        }
        public EventHandler<DataReceivedEventArgs> DataReceived;

        protected virtual void OnDataReceived(DataReceivedEventArgs e)
        {
            EventHandler<DataReceivedEventArgs> handler = DataReceived;
            if (handler != null)
                handler(this, e);
        }

        public EventHandler<InstrumentCommErrorEventArgs> CommunicationError;

        private Object writeLock = new Object();

        /// <summary>
        /// Writes data to the port.
        /// </summary>
        /// <param name="buffer">Data to be written to the port.</param>
        /// <param name="timeOutWatchdog">Set to true if you want to initiate watchdog.</param>
        /// <returns>True if data was written successfully, else false.</returns>
        public bool Write(byte[] buffer, bool timeOutWatchdog = false)
        {
            try
            {
                TxRxLog(buffer, "Output: ");
                if (timeOutWatchdog)
                    StartWatchdog();
                // The lock keeps writes from different threads from interleaving on the wire.
                lock (writeLock)
                    return WriteToPort(buffer);
            }
            catch (Exception ex)
            {
                Log.WriteException(this, ex);
                // Every write error is logged and reported as false, never thrown.
                return false;
            }
        }

        protected abstract bool WriteToPort(byte[] buffer);

        protected void TxRxLog(byte[] buffer, string prompt)
        {
            Log.FlushHexData(this, buffer, buffer.Length, prompt + " ");
        }

        /// <summary>
        /// Shared zero-length result; callers must not write into it.
        /// </summary>
        protected static readonly byte[] EmptyBuffer = new byte[0];

        /// <summary>
        /// Stops watchdog, kills receiver thread, closes the port...
        /// </summary>
        public void DisposeInternal()
        {
            // Stopping the watchdog first keeps it from raising Timeout during disposal.
            watchdogThread = null;
            if (IsOpen)
                Close();
            ShutdownAsyncReceiver();
        }

        protected bool RxTraceFlag;
        protected bool TxTraceFlag;

        /// <summary>
        /// Checks if port is attached and if IsOpen
        /// </summary>
        public bool IsConnected
        {
            get
            {
                return IsOpen;
            }
        }

        /// <summary>
        /// Opens this port based on current Configuration.
        /// </summary>
        public bool Open()
        {
            return OpenConnection(CommunicationParameters);
        }

        public bool OpenConnection(CommunicationParameters commParameters)
        {
            CommunicationParameters = commParameters;
            // Any previous receiver is stopped before the device is reopened.
            ShutdownAsyncReceiver();
            bool opened = OpenDevice(commParameters);
            if (opened)
            {
                asyncReceiver = new Thread(ReceiverThread);
                asyncReceiver.IsBackground = true;
                asyncReceiver.Start();
            }
            return opened;
        }

        public void ResetConnection()
        {
            Close();
            Open();
        }

        protected abstract bool OpenDevice(CommunicationParameters commParameters);
    }
}
