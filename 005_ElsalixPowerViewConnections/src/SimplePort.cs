/*
 * Blocking, synchronous API over an event-driven PortWrapper. The port's receiver thread raises
 * data events, and each received chunk is appended to an 8192-byte BinaryQueue and reported to an
 * ICommListener. The caller's thread sends bytes, then waits by polling that queue until enough
 * data arrives, time runs out or a communication error is seen. ThrowIfNotSuccess decides whether
 * the Wait methods throw SimplePortException or return a Result code or default value. Dispose
 * only detaches the event handlers and does not close the port.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using Elsalix.PowerView.Common;

namespace Elsalix.PowerView.Connections
{
    /// <summary>
    /// Represents simple port based on threaded COM port connections. Meant for special high-speed communications or for debugging.
    /// </summary>
    public class SimplePort : IDisposable
    {
        /// <summary>
        /// Set to true if you want Waiting methods to throw, rather than return error code
        /// </summary>
        public bool ThrowIfNotSuccess { get { return _throwIfNotSuccess; } set { _throwIfNotSuccess = value; } }
        /// <summary>
        /// Defaults to true, so unless changed the waiting methods throw instead of returning
        /// failure codes.
        /// </summary>
        private bool _throwIfNotSuccess = true;

        private readonly PortWrapper _port;
        private readonly ICommListener _listener;
        /// <summary>
        /// Shared between the port's receiver thread, which enqueues, and the caller's thread,
        /// which peeks and dequeues.
        /// </summary>
        private BinaryQueue _receiveBuffer = new BinaryQueue(8192);
        private long _lastWaitingTimeMs = 0;
        /// <summary>
        /// Set by the port's event thread when a communication error is reported; read by the
        /// waiting methods on the caller's thread.
        /// </summary>
        private volatile bool _communicationError;

        public SimplePort(PortWrapper port, ICommListener listener)
        {
            _port = port;
            _listener = listener;
            // Handlers are attached at construction, so data arriving before the first Wait is
            // already queued.
            AttachHandlers();
        }

        /// <summary>
        /// Without a listener, the shared DummyCommListener instance receives the traffic
        /// notifications.
        /// </summary>
        public SimplePort(PortWrapper port)
            : this(port, DummyCommListener.Instance)
        {
        }

        void AttachHandlers()
        {
            _port.DataReceived += _port_NewRawDataReceived;
            _port.Timeout += _port_Timeout;
            _port.CommunicationError += _port_CommunicationError;
        }

        void DetachHandlers()
        {
            _port.DataReceived -= _port_NewRawDataReceived;
            _port.Timeout -= _port_Timeout;
            _port.CommunicationError -= _port_CommunicationError;
        }

        private void _port_CommunicationError(object sender, InstrumentCommErrorEventArgs e)
        {
            _communicationError = true;
        }

        private void _port_Timeout(object sender, EventArgs e)
        {
        }

        private void _port_NewRawDataReceived(object sender, DataReceivedEventArgs e)
        {
            // Enqueued before notifying the listener, so a waiter can see the bytes even while the
            // listener call is still running.
            _receiveBuffer.Enqueue(e.DataReceived);
            _listener.BytesReceived(e.DataReceived);
        }

        public void Send(params char[] chars)
        {
            // Characters are encoded as ASCII; anything outside that range is sent as a question
            // mark.
            Send(Encoding.ASCII.GetBytes(chars));
        }

        public void Send(string chars)
        {
            Send(Encoding.ASCII.GetBytes(chars));
        }

        public void Send(byte singleByte)
        {
            Send(new[] { singleByte });
        }

        public void Send(UInt32 uInt32)
        {
            Send(uInt32, Endianness.LittleEndian);
        }

        /// <summary>
        /// Without an endianness, multi-byte values go out little-endian: 0x1234 is sent as 0x34
        /// then 0x12.
        /// </summary>
        public void Send(UInt16 uInt16)
        {
            Send(uInt16, Endianness.LittleEndian);
        }

        public void Send(UInt16 uInt16, Endianness endiannes)
        {
            Send(EndianBitConverter.Instance(endiannes).GetBytes(uInt16));
        }

        public void Send(UInt32 uInt32, Endianness endiannes)
        {
            Send(EndianBitConverter.Instance(endiannes).GetBytes(uInt32));
        }

        public void Send(byte[] array)
        {
            // Write is called without the watchdog flag, so sends made here never start the base
            // timeout thread.
            _port.Write(array);
            _listener.BytesSent(array);
        }

        public long LastWaitingTimeMs
        {
            get { return _lastWaitingTimeMs; }
        }

        /// <summary>
        /// Polls every 2 ms until count bytes are queued, the time runs out or a communication error
        /// is reported; true only if enough bytes arrived.
        /// </summary>
        private bool WaitDataOrTimeout(int count, int milliseconds)
        {
            var sw = new Stopwatch();
            sw.Start();
            // The error flag is checked on every pass, so a reported failure ends the wait early
            // instead of running out the full time.
            while (sw.ElapsedMilliseconds < milliseconds && _receiveBuffer.Length < count && !_communicationError)
            {
                Thread.Sleep(2);
            }
            // Records the actual time spent, readable through LastWaitingTimeMs.
            _lastWaitingTimeMs = sw.ElapsedMilliseconds;

            Log.DebugWriteLine(this, "Elapsed time: ", _lastWaitingTimeMs.ToString(), " ms");
            if (_communicationError)
            {
                // Cleared once consumed, so one reported error fails exactly one wait.
                _communicationError = false;
                if (ThrowIfNotSuccess)
                    throw new SimplePortException(Result.CommunicationError);
                return false;
            }
            // A timeout returns false rather than throwing; for example, count 4 with 3 bytes
            // queued when time runs out gives false, and the caller decides what follows.
            return _receiveBuffer.Length >= count;
        }

        /// <summary>
        /// Returned by the wait methods when ThrowIfNotSuccess is false, and carried by
        /// SimplePortException when it is true.
        /// </summary>
        public enum Result
        {
            /// <summary>
            /// Communication was successful, nothing went wrong.
            /// </summary>
            Success,

            /// <summary>
            /// Communication was successful, but unexpected data was received.
            /// </summary>
            DataWasDifferent,

            /// <summary>
            /// Communication was successful, but data was not received in time.
            /// </summary>
            Timeout,

            /// <summary>
            /// An error in communication caused Exception to be thrown.
            /// </summary>
            CommunicationError,
        };

        public Result WaitSpecific(byte singleByte, int milliseconds)
        {
            return WaitSpecific(new[] { singleByte }, milliseconds);
        }

        public Result WaitSpecific(char ch, int milliseconds)
        {
            // The cast keeps only the low 8 bits of the char, so characters above 255 are
            // truncated.
            return WaitSpecific((byte)ch, milliseconds);
        }

        public Result WaitSpecific(UInt16 uInt16, int milliseconds)
        {
            return WaitSpecific(uInt16, Endianness.LittleEndian, milliseconds);
        }

        public Result WaitSpecific(UInt16 uInt16, Endianness endiannes, int milliseconds)
        {
            return WaitSpecific(EndianBitConverter.Instance(endiannes).GetBytes(uInt16), milliseconds);
        }

        public Result WaitSpecific(byte[] array, int milliseconds)
        {
            // Waits only until at least as many bytes as the pattern are queued; the comparison
            // below then decides the result.
            if (!WaitDataOrTimeout(array.Length, milliseconds))
            {
                if (ThrowIfNotSuccess)
                    throw new SimplePortException(Result.Timeout);
                return Result.Timeout;
            }

            int length = _receiveBuffer.Length;

            if (length > 0)
                Log.FlushHexData(this, _receiveBuffer.Peek(length), length, "Data received:");

            // Only a match at the front of the queue counts; any other content ends as
            // DataWasDifferent.
            if (_receiveBuffer.SkipIfStartsWith(array))
            {
                return Result.Success;
            }

            if (ThrowIfNotSuccess)
                throw new SimplePortException(Result.DataWasDifferent);
            return Result.DataWasDifferent;
        }

        public T WaitData<T>(int milliseconds)
        {
            // The byte count is the marshalled size of T, so T must be a type Marshal.SizeOf
            // accepts; a sequential struct of an int and a short gives 8 because of padding.
            int byteCount = Marshal.SizeOf(typeof(T));

            if (!WaitDataOrTimeout(byteCount, milliseconds))
            {
                if (ThrowIfNotSuccess)
                {
                    throw new SimplePortException(Result.Timeout);
                }

                // With throwing disabled, a timeout and a failed conversion both yield default(T),
                // which cannot be told apart from real zero data.
                return default(T);
            }

            var array = (byte[])null;
            // byteCount bytes are taken from the queue and handed to RawSerializer for conversion
            // to T.
            _receiveBuffer.TryToDequeue(ref array, byteCount);
            var deserializer = new RawSerializer();
            if (!deserializer.TryDeserialization(array, 0, typeof(T)))
            {
                if (ThrowIfNotSuccess)
                {
                    throw new SimplePortException(Result.DataWasDifferent);
                }

                return default(T);
            }

            return (T)deserializer.GetObject();
        }

        public byte[] WaitData(int count, int milliseconds)
        {
            // A timeout does not throw here regardless of ThrowIfNotSuccess, though a
            // communication error still can; what is returned after a timeout depends on
            // TryToDequeue.
            WaitDataOrTimeout(count, milliseconds);
            int length = _receiveBuffer.Length;
            if (length > count) length = count;
            byte[] rval = null;
            _receiveBuffer.TryToDequeue(ref rval, count);
            return rval;
        }

        /// <summary>
        /// The condition is polled every 10 ms on the caller's thread and evaluated once more at
        /// the end, so the result reflects the latest state even right after the time limit.
        /// </summary>
        public bool WaitUntil(Func<bool> condition, int milliseconds)
        {
            var sw = new Stopwatch();
            sw.Start();
            while (sw.ElapsedMilliseconds < milliseconds && !condition())
            {
                Thread.Sleep(10);
            }
            _lastWaitingTimeMs = sw.ElapsedMilliseconds;

            Log.WriteLine(this, "Elapsed time: ", _lastWaitingTimeMs.ToString(), " ms");
            Log.WriteLine(this, "Buffer: ", PeekString());

            return condition();
        }

        public string GetResponse()
        {
            // Empties the whole receive queue and decodes it as ASCII, leaving nothing for later
            // waits.
            return Encoding.ASCII.GetString(_receiveBuffer.DequeueAll());
        }

        public byte[] Peek()
        {
            // Returns all queued bytes while leaving them in the queue.
            return _receiveBuffer.Peek(_receiveBuffer.Length);
        }

        public string PeekString()
        {
            if (_receiveBuffer.Length == 0)
                return "";
            return Encoding.ASCII.GetString(Peek());
        }

        public byte[] WaitAny(int milliseconds)
        {
            Log.WriteLine(this, "Waiting any data");
            var sw = new Stopwatch();
            sw.Start();

            // Unlike the other waits, this always uses the full time: after the first byte it
            // sleeps out the rest, so with 500 ms and a first byte at 120 ms it sleeps another 380
            // ms before dequeuing everything.
            WaitDataOrTimeout(1, milliseconds);
            var elapsed = sw.ElapsedMilliseconds;
            if (elapsed < milliseconds)
            {
                Log.WriteLine(this, "will wait for another ", (milliseconds - elapsed).ToString(), " ms");
                Thread.Sleep((int)(milliseconds - elapsed));
            }

            _lastWaitingTimeMs = sw.ElapsedMilliseconds;

            Log.WriteLine(this, "Elapsed time: ", _lastWaitingTimeMs.ToString(), " ms");

            var result = _receiveBuffer.DequeueAll();
            Log.FlushHexData(this, result, result.Length, "Data received:");
            return result;
        }

        public void ClearBuffer()
        {
            _receiveBuffer.Clear();
        }

        public void Dispose()
        {
            // Only the event handlers are removed; the PortWrapper stays open and remains the
            // caller's to close.
            DetachHandlers();
        }
    }

    /// <summary>
    /// Carries which Result caused a wait to fail; the message is the enum name, such as "Timeout".
    /// </summary>
    public class SimplePortException : Exception
    {
        private readonly SimplePort.Result _result;
        public SimplePort.Result Result { get { return _result; } }

        public SimplePortException(SimplePort.Result result) : base(result.ToString())
        {
            _result = result;
        }
    }

}
