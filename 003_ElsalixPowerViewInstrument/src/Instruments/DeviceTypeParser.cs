/*
 * Works out which kind of instrument is on the port and reports it through ModelDetected or
 * ParsingError. On a serial port it first drives the control lines and then keeps sending a single
 * "W" byte from thread-pool work items, while incoming bytes collect in a local queue that
 * StartParser inspects after each arrival. A reply of "K" plus 16 data bytes is decoded as a
 * VoltScanner calibration block. A "WWerr!" reply, or any non-serial port, hands detection to a
 * ModelParser whose two events are forwarded unchanged. _state ties these paths together: the send
 * loop and the parser act only while it is VoltscannerDetectionStarted, so any transition stops
 * both.
 */
using System;
using System.Text;
using System.Threading;
using Elsalix.PowerView.Common;
using Elsalix.PowerView.Connections;

namespace Elsalix.PowerView.Instrument.Instruments
{
    public class DeviceTypeParser : IModelParser, IDisposable
    {
        /// <summary>
        /// Holds raw port bytes between DataReceived events until StartParser finds a complete
        /// reply; capacity 2048 bytes, swapped byte order.
        /// </summary>
        private readonly BinaryQueue _receiveBuffer;
        private readonly byte[] _w = Encoding.ASCII.GetBytes("W");
        /// <summary>
        /// Created only when detection falls through to the PowerQ path; it is null until then,
        /// which DetachPQHandlers checks for.
        /// </summary>
        private ModelParser _powerQDetection; 
        private readonly PortWrapper _port;

        private enum ParserState
        {
            Idle,
            Error,
            VoltscannerDetectionStarted,
            VoltstannerDetected,
            PowerQDetectionStarted,
        }
        /// <summary>
        /// Written by every transition and both event raisers; send and StartParser return at once
        /// unless it is VoltscannerDetectionStarted.
        /// </summary>
        private ParserState _state { get; set; }

        public DeviceTypeParser(PortWrapper port)
        {
            _receiveBuffer = new BinaryQueue(2048, BinaryQueue.ByteOrder.Swapped);
            _port = port;
        }

        public event EventHandler<InstrumentDetectedEventArgs> ModelDetected = delegate { };

        private void OnModelDetected(InstrumentDetectedEventArgs e)
        {
            // Leaving VoltscannerDetectionStarted before raising the event makes the send loop
            // stop at its next pass.
            _state = ParserState.Idle;
            ModelDetected(this, e);
        }

        public event EventHandler<ParsingErrorEventArgs> ParsingError = delegate { };

        private void OnParsingError(ParsingErrorEventArgs err)
        {
            _state = ParserState.Error;
            ParsingError(this, err);
        }

        public float Progress
        {
            get { return 0f; }
        }

        public void StartInstrumentDetection()
        {
            if (_port is SerialPortWrapper)
            {
                StartVoltScannerDetection();
                return;
            }
            StartPowerQDetection();
        }

        /// <summary>
        /// Tick count when probing began; send, running on thread-pool threads, compares against it
        /// to give up after 15 seconds.
        /// </summary>
        private volatile int _startTime;

        private void StartVoltScannerDetection()
        {
            _state = ParserState.VoltscannerDetectionStarted;
            AttachCommHandlers();
            _startTime = Environment.TickCount;
            SerialPortWrapper sp = (SerialPortWrapper) _port;
            // RTS and DTR are driven low, then DTR is raised after 500 ms, with another 500 ms
            // before the first probe; the calling thread is blocked for about a second.
            sp.Device.RtsEnable = false;
            sp.Device.DtrEnable = false;
            Thread.Sleep(500);
            sp.Device.DtrEnable = true;
            Thread.Sleep(500);

            send(null);
        }

        /// <summary>
        /// Writes one probe byte, waits 7 ms and queues itself again, so probes repeat roughly
        /// every 7 ms until the state changes or 15000 ms have passed since _startTime; then a
        /// Timeout error carrying the state name is raised. The argument is ignored; the signature
        /// matches WaitCallback.
        /// </summary>
        private void send(object dummy)
        {
            if (_state != ParserState.VoltscannerDetectionStarted)
            {
                return;
            }

            int timeout = 15 * 1000;
            if (Environment.TickCount - _startTime > timeout)
            {
                OnParsingError(new ParsingErrorEventArgs(ParsingErrorEventArgs.ErrorType.Timeout, _state.ToString()));
                return;
            }

            _port.Write(_w);
            Thread.Sleep(7);
            ThreadPool.QueueUserWorkItem(send);
        }

        private void StartPowerQDetection()
        {
            // The raw-data handlers are removed and the ModelParser's events are subscribed before
            // its detection starts, so port data no longer reaches this class's queue and no early
            // result from the ModelParser is missed.
            _powerQDetection = new ModelParser(_port);
            DetachCommHandlers();
            AttachPQHandlers();

            _state = ParserState.PowerQDetectionStarted;
            _powerQDetection.StartInstrumentDetection();
        }


		private void AttachCommHandlers()
		{
			_port.DataReceived += instrumentConnection_NewRawDataReceived;
			_port.CommunicationError += instrumentConnection_CommunicationError;
		}

	    private void DetachCommHandlers()
	    {
            if (_port == null) return;
            _port.DataReceived -= instrumentConnection_NewRawDataReceived;
			_port.CommunicationError -= instrumentConnection_CommunicationError;
	    }

		private void AttachPQHandlers()
		{
			if (_powerQDetection == null) return;
			_powerQDetection.ModelDetected += pqDetect_ModelDetected;
			_powerQDetection.ParsingError += pqDetect_ParsingError;
		}

	    private void DetachPQHandlers()
	    {
		    if (_powerQDetection != null)
		    {
				_powerQDetection.ModelDetected -= pqDetect_ModelDetected;
				_powerQDetection.ParsingError -= pqDetect_ParsingError;
		    }
	    }

		private void pqDetect_ParsingError(object sender, ParsingErrorEventArgs e)
		{
			OnParsingError(e);
		}

		private void pqDetect_ModelDetected(object sender, InstrumentDetectedEventArgs e)
		{
			OnModelDetected(e);
		}

		private void instrumentConnection_NewRawDataReceived(object sender, DataReceivedEventArgs e)
        {
            Log.DebugWriteLine(this, "Received data: ", e.DataReceived.Length.ToString(), " bytes");
            _receiveBuffer.Enqueue(e.DataReceived);
            StartParser();
        }

        private void StartParser()
        {
            if (_state != ParserState.VoltscannerDetectionStarted)
            {
                return;
            }
            
            // This reply means the device is not a VoltScanner; the queued bytes are discarded and
            // detection switches to the PowerQ path.
            if ((_receiveBuffer.Length >= 6) && _receiveBuffer.StartsWith("WWerr!"))
            {
                _receiveBuffer.Clear();
                StartPowerQDetection();
                return;
            }

            // With fewer than 17 bytes queued nothing is removed and the check repeats on the next
            // arrival. Changing the state first stops the probe loop; the port buffers are then
            // cleared before the 16 data bytes are taken from the local queue.
            if ((_receiveBuffer.Length >= 17) && _receiveBuffer.StartsWith("K"))
            {
                _state = ParserState.VoltstannerDetected;
                _port.ClearBuffersSafe();
                Thread.Sleep(100);
                _receiveBuffer.Skip(1);
                var input = _receiveBuffer.Dequeue(16);

                var n = new VoltScannerNativeMethods();
                byte checksum = n.GetChecksum(input);
                var constants = GetVoltScannerCalibConstants(input);
                OnModelDetected(new InstrumentDetectedEventArgs(new VoltScannerInstrumentProperties(constants, checksum)));
            }
        }

        /// <summary>
        /// PN23, NG1 and PN12 come from byte pairs at offsets 0, 2 and 4 for the first set and 8,
        /// 10 and 12 for the second, each with the same range and divider.
        /// </summary>
        private IVoltScannerCalibConstants GetVoltScannerCalibConstants(byte[] input)
        {
            var gain1 = new CalibConsts()
                            {
                                PN23 = GetVoltScannerConst(input, 0*2, 267, 295, 281.346),
                                PN12 = GetVoltScannerConst(input, 2*2, 140, 154, 146.789),
                                NG1  = GetVoltScannerConst(input, 1*2, 256, 283, 269.421)
                            };

            var gain2 = new CalibConsts()
                            {
                                PN23 = GetVoltScannerConst(input, 4*2, 267, 295, 281.346),
                                PN12 = GetVoltScannerConst(input, 6*2, 140, 154, 146.789),
                                NG1  = GetVoltScannerConst(input, 5*2, 256, 283, 269.421)
                            };

            return new VoltScannerCalibConstants(gain1, gain2);
        }

        /// <summary>
        /// Reads a big-endian 16-bit value at idx and returns divider / value, or 1.0 when the
        /// value is outside [min, max]. Example: bytes 0x01 0x19 give 281, inside 267..295, so PN23
        /// becomes 281.346 / 281 ≈ 1.0012; bytes 0x00 0x00 give 0 and fall back to 1.0, so no
        /// division by zero occurs.
        /// </summary>
        private double GetVoltScannerConst(byte[] input, int idx, double min, double max, double divider)
        {
            double gain = (input[idx]*256+input[idx + 1]);

            if (gain < min || gain > max)
                return 1.0;

            return divider/gain;
        }

        private void instrumentConnection_ParsingError(object sender, ParsingErrorEventArgs e)
        {
            OnParsingError(e);
        }

		private void instrumentConnection_CommunicationError(object sender, InstrumentCommErrorEventArgs e)
		{
			// Any communication error is reported as LinkNotEstablished; the event's own details
			// are not passed on.
			OnParsingError(new ParsingErrorEventArgs(ParsingErrorEventArgs.ErrorType.LinkNotEstablished));
		}

        /// <summary>
        /// Setting Idle stops any running probe loop before both sets of handlers are detached.
        /// </summary>
        public void Dispose()
        {
            _state = ParserState.Idle;
            DetachCommHandlers();
            DetachPQHandlers();
        }
    }
}
