using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Reflection;
using Elsalix.PowerView.Connections;

namespace PowerView.Tests.Instrument
{
    /// <summary>
    /// In-memory port: every command written is handed to Answer, and what it returns is read back
    /// as the instrument's reply.
    /// </summary>
    internal class FakeInstrumentPort : PortWrapper
    {
        private readonly Queue<KeyValuePair<DateTime, byte[]>> _input = new Queue<KeyValuePair<DateTime, byte[]>>();
        private bool _open;

        public Func<byte[], byte[]> Answer = command => new byte[0];

        public readonly List<byte[]> Commands = new List<byte[]>();

        public FakeInstrumentPort()
        {
            OpenOneAtATime(() => Open(new CommunicationParameters()));
        }

        /// <summary>
        /// Each open port logs to a temporary file named to the 0.1 ms, so ports are opened one at
        /// a time.
        /// </summary>
        public static void OpenOneAtATime(Action open)
        {
            lock (typeof(FakeInstrumentPort))
            {
                System.Threading.Thread.Sleep(1);
                open();
            }
        }

        /// <summary>
        /// Replies come 50 ms after the command, as from a cable, not within the same call.
        /// </summary>
        protected override byte[] ReadInputBytes()
        {
            lock (_input)
                return _input.Count > 0 && _input.Peek().Key <= DateTime.Now ? _input.Dequeue().Value : EmptyBuffer;
        }

        protected override bool WriteToPort(byte[] buffer)
        {
            lock (Commands) Commands.Add(buffer);
            byte[] reply = Answer(buffer);
            if (reply != null && reply.Length > 0)
                lock (_input) _input.Enqueue(new KeyValuePair<DateTime, byte[]>(DateTime.Now.AddMilliseconds(50), reply));
            return true;
        }

        protected override void ClosePort() { _open = false; }

        protected override bool IsOpen { get { return _open; } }

        /// <summary>
        /// Clears what has arrived; a reply still on its way comes after the clear, as on a cable.
        /// </summary>
        protected override void ClearBuffers()
        {
            lock (_input)
                while (_input.Count > 0 && _input.Peek().Key <= DateTime.Now)
                    _input.Dequeue();
        }

        protected override bool OpenDevice(CommunicationParameters commParameters)
        {
            _open = true;
            return true;
        }

        public override int WatchdogTime { get { return 4000; } }
    }

    /// <summary>
    /// The same in-memory instrument behind a serial port, whose line signals DeviceTypeParser
    /// toggles before it probes for a VoltScanner.
    /// </summary>
    internal class FakeSerialPort : SerialPortWrapper
    {
        private readonly Queue<byte[]> _input = new Queue<byte[]>();
        private bool _open;

        public Func<byte[], byte[]> Answer = command => new byte[0];

        public readonly List<byte[]> Commands = new List<byte[]>();

        public FakeSerialPort()
        {
            typeof(SerialPortWrapper).GetField("serialPort", BindingFlags.NonPublic | BindingFlags.Instance)
                .SetValue(this, new SerialPort());
            FakeInstrumentPort.OpenOneAtATime(() => Open(new CommunicationParameters()));
        }

        protected override byte[] ReadInputBytes()
        {
            lock (_input) return _input.Count > 0 ? _input.Dequeue() : EmptyBuffer;
        }

        protected override bool WriteToPort(byte[] buffer)
        {
            lock (Commands) Commands.Add(buffer);
            byte[] reply = Answer(buffer);
            if (reply != null && reply.Length > 0) lock (_input) _input.Enqueue(reply);
            return true;
        }

        protected override void ClosePort() { _open = false; }

        protected override bool IsOpen { get { return _open; } }

        protected override void ClearBuffers() { lock (_input) _input.Clear(); }

        protected override bool OpenDevice(CommunicationParameters commParameters)
        {
            _open = true;
            return true;
        }
    }
}
