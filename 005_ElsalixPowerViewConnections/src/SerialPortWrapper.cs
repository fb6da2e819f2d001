/*
 * PortWrapper over System.IO.Ports.SerialPort. The base class's receiver thread polls
 * ReadInputBytes, which returns whatever bytes are waiting without blocking. ClosePort, IsOpen and
 * reads all take the same lock, so a close cannot interleave with a read. OpenDevice builds a new
 * SerialPort from SerialCommunicationParameters on each open and opens it, and the watchdog period
 * is 4000 ms.
 */
using System;
using System.IO.Ports;
using Elsalix.PowerView.Common;

namespace Elsalix.PowerView.Connections
{
    public class SerialPortWrapper : PortWrapper
    {
        /// <summary>
        /// Guards serialPort against being closed or cleared while the receiver thread reads it.
        /// </summary>
        private object exclusivePortAccess = new object();
        private SerialPort serialPort;

        public SerialPort Device
        {
            get { return serialPort; }
        }

        protected override byte[] ReadInputBytes()
        {
            lock (exclusivePortAccess)
            {
                if (serialPort != null && serialPort.IsOpen)
                {
                    // Only the bytes already buffered are requested, which is why a zero
                    // ReadTimeout is enough here.
                    int n = serialPort.BytesToRead;
                    if (n == 0)
                        return EmptyBuffer;
                    var buffer = new byte[n];
                    serialPort.Read(buffer, 0, n);
                    return buffer;
                }
                else
                    return EmptyBuffer;
            }
        }

        protected override void ClosePort()
        {
            Log.DebugWriteLine(this, "ClosePort");

            // Checked once without the lock to skip locking when already closed, then again inside
            // the lock because another thread may have closed the port in the meantime.
            if (serialPort != null && serialPort.IsOpen)
            {
                Log.DebugWriteLine(this, "Closing serial port");
                try
                {
                    lock (exclusivePortAccess)
                    {
                        if (serialPort != null && serialPort.IsOpen)
                        {
                            Log.DebugWriteLine(this, "Started closing");
                            serialPort.DiscardInBuffer();
                            serialPort.DiscardOutBuffer();
                            serialPort.Close();
                        }
                        // Cleared even if the port was found closed inside the lock, so IsOpen
                        // then reports false.
                        serialPort = null;
                    }
                    Log.DebugWriteLine(this, "Closing success");

                }
                catch (Exception ex)
                {
                    Log.WriteException(this, "Error while closing SerialConnection", ex);
                }
            }
        }

        protected override bool OpenDevice(CommunicationParameters commParameters)
        {
            var parameters = commParameters as SerialCommunicationParameters;
            // Only serial parameters are accepted; any other CommunicationParameters subclass
            // throws ArgumentException.
            if (parameters == null) throw new ArgumentException("Expected SerialCommunicationParameters in OpenDevice");

            Log.DebugWriteLine(this, "SerialPortWrapper.OpenDevice");

            // A new SerialPort is created on each open, replacing any earlier instance.
            serialPort = new SerialPort();

            serialPort.ReceivedBytesThreshold = 1;
            serialPort.ReadTimeout = 0; //In current version we read only if we already have something to read so no timeout is needed.

            serialPort.DiscardNull = false; //We want to catch/block zero if we got broken data...


            serialPort.ReadBufferSize = 8192;
            serialPort.WriteBufferSize = 128;

            serialPort.PortName = parameters.PortName;
            serialPort.BaudRate = parameters.BaudRate;

            serialPort.Parity = parameters.Parity;
            serialPort.StopBits = parameters.StopBits;
            serialPort.DtrEnable = parameters.DtrEnable;
            serialPort.RtsEnable = parameters.RtsEnable;
            // Flow control is fixed to none here, independent of the parameters.
            serialPort.Handshake = Handshake.None;

            // Open is not wrapped in a try, so an exception for a missing or busy port reaches
            // OpenConnection's caller instead of producing false.
            serialPort.Open();

            // tell the user, that the port has been opened
            return true;
        }

        protected override bool IsOpen
        {
            get
            {
                lock (exclusivePortAccess) return serialPort != null && serialPort.IsOpen;
            }
        }

        protected override void ClearBuffers()
        {
            try
            {
                Log.DebugWriteLine(this, "Clearing IN/OUT buffers");
                // Called from the base Close before ClosePort; if serialPort is null, the
                // resulting exception is logged and ignored.
                serialPort.DiscardInBuffer();
                serialPort.DiscardOutBuffer();
            }
            catch (Exception ex)
            {
                Log.WriteException(this, "Clearing buffers threw", ex);
            }
        }

        protected override bool WriteToPort(byte[] buffer)
        {
            Log.WriteLine(this, "Writing to port...");
            // Concurrent writes are serialized by the base class's write lock, not by
            // exclusivePortAccess.
            serialPort.Write(buffer,0,buffer.Length);
            Log.WriteLine(this, "Writing to port done");
            return true;
        }

        public override int WatchdogTime
        {
            // Milliseconds the base watchdog sleeps after a watched write before raising Timeout.
            get { return 4000; }
        }

        public static string[] GetDeviceNames()
        {
            return SerialPort.GetPortNames();
        }

        public static int[] GetBaudRates()
        {
            // Fixed ascending list, not queried from the hardware, so a combo using
            // SelectMaxValueOnChange ends on 115200.
            return new[] { 2400, 4800, 9600, 19200, 38400, 57600, 115200 };
        }
    }
}
