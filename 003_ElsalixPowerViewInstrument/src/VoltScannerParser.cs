/*
 * Drives a byte-level request/response exchange with a voltage-logging instrument over a serial
 * port and turns its replies into power-quality records, events and settings uploads. Bytes from
 * the port's DataReceived event pile up in a receive queue, and a state machine keyed by
 * ParserState picks one transition handler per pass of the worker loop. A record list download
 * must run before a record download, because it decodes the header (mode, frequency, reference
 * time, record length, calibration constants) that the record parsers and GetTime/GetVoltage read
 * from the shared state data. Each finished operation raises its event and returns to Idle, and
 * any failure raises ParsingError and sets Error, which stops the loop.
 */
#region Using Directives

#region System
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO.Ports;
using System.Linq;
using System.Threading;
#endregion

#region Connections
using Elsalix.PowerView.Connections;
#endregion


#region PQ
using Elsalix.PowerView.PQ;
#endregion

#region Common
using Elsalix.PowerView.Common;
#endregion
#endregion

namespace Elsalix.PowerView.Instrument {
	internal class VoltScannerParser : AsyncProcessor, IParser {

		private readonly VoltScannerInstrumentProperties _props;
		private readonly PortWrapper _port;
		/// <summary>
		/// Filled only by _port_DataReceived and drained by the transition handlers, so handlers
		/// must wait until enough bytes are queued before consuming them.
		/// </summary>
		private readonly BinaryQueue _receiveBuffer = new BinaryQueue();
		/// <summary>
		/// Maps each parser state to the handler MainLoopBody runs for it; every ParserState value
		/// needs an entry or the dictionary lookup throws, which MainLoopBody turns into an Unknown
		/// parsing error.
		/// </summary>
		private readonly Dictionary<ParserState, Action> _transitions = new Dictionary<ParserState, Action>();
		private readonly VoltScannerNativeMethods _nativeMethods = new VoltScannerNativeMethods();
		/// <summary>
		/// Holds what the record list header decoded (settings, times, length, calibration
		/// constants, mode-specific settings) plus an open partial interrupt; record download reads
		/// it, so it must be filled first.
		/// </summary>
		private readonly VoltScannerStateData _stateData = new VoltScannerStateData();
		/// <summary>
		/// One instance is reused: the record list step fills its Properties and the record step
		/// attaches those same Properties to the downloaded record.
		/// </summary>
		private readonly IntermediateData _intermediateRecData = new IntermediateData();
		private readonly List<VSSample> _samples = new List<VSSample>();
		private readonly List<PQEvent> _events = new List<PQEvent>();
		private volatile VSUploadSettings _uploadSettings;
		/// <summary>
		/// Queue length seen on the previous loop pass; a change means data is still arriving, so
		/// the watchdog is reset.
		/// </summary>
		private volatile int _previousLength;
		private ParserState _state;

		#region Events

		public event EventHandler<ParsingErrorEventArgs> ParsingError;

		/// <summary>
		/// Sets Error before raising the event, so handlers see the final state and
		/// ShouldStopRunning ends the loop.
		/// </summary>
		protected virtual void OnParsingError(ParsingErrorEventArgs args) {
			State = ParserState.Error;
			if (ParsingError != null)
				ParsingError(this, args);
		}


		public event EventHandler<ProgressUpdatedEventArgs> ProgressChanged;

		protected virtual void OnProgressChanged(ProgressUpdatedEventArgs args) {
			if (ProgressChanged != null)
				ProgressChanged(this, args);
		}


		public event EventHandler<PQDataEventArgs> RecordDownloaded;

		/// <summary>
		/// Idle is set only after handlers run, so a handler that reads State still sees
		/// RecordReceived.
		/// </summary>
		protected virtual void OnRecordDownloaded(PQDataEventArgs args) {
			if (RecordDownloaded != null)
				RecordDownloaded(this, args);
			State = ParserState.Idle;
		}


		public event EventHandler<RecordListDownloadedEventArgs> RecordListDownloaded;

		protected virtual void OnRecordListDownloaded(RecordListDownloadedEventArgs args) {
			if (RecordListDownloaded != null)
				RecordListDownloaded(this, args);
			State = ParserState.Idle;
		}

		public event EventHandler SettingsUploaded;

		protected virtual void OnSettingsUploaded() {
			if (SettingsUploaded != null)
				SettingsUploaded(this, EventArgs.Empty);
			State = ParserState.Idle;
		}

		#endregion Events

		#region Constructors

		public VoltScannerParser(VoltScannerInstrumentProperties props, PortWrapper port)
			: base("VoltScannerParser") {

			_props = props;
			_port = port;

			// Idle and Error map to a no-op so a loop pass in those states leaves the buffer
			// untouched.
			_transitions.Add(ParserState.Idle, DoNothing);
			_transitions.Add(ParserState.Error, DoNothing);
			_transitions.Add(ParserState.RecListRequestSent, TransitionRecListRequestSent);
			_transitions.Add(ParserState.RecListEchoReceived, TransitionRecListEchoReceived);
			_transitions.Add(ParserState.RecListReceived, TransitionRecListReceived);
			_transitions.Add(ParserState.PeriodicsRecordRequestSent, TransitionPeriodicsRecordRequestSent);
			_transitions.Add(ParserState.EventsRecordRequestSent, TransitionEventsRecordRequestSent);
			_transitions.Add(ParserState.RecordReceived, TransitionRecordReceived);
			_transitions.Add(ParserState.SettingsUpload, TransitionSettingsUpload);


			AttachHandlers();
		}

		private void AttachHandlers() {
			_port.DataReceived += _port_DataReceived;
			_port.CommunicationError += _port_CommunicationError;
		}

		private void DetachHandlers() {
			_port.DataReceived -= _port_DataReceived;
			_port.CommunicationError -= _port_CommunicationError;
		}

		private void _port_DataReceived(object sender, DataReceivedEventArgs e) {
			// Appends in arrival order; transitions read from the head, so bytes must never be
			// reordered.
			_receiveBuffer.Enqueue(e.DataReceived);
		}

		private void _port_CommunicationError(object sender, InstrumentCommErrorEventArgs e) {
			// Any link failure is reported as LinkNotEstablished together with the state it
			// happened in.
			OnParsingError(new ParsingErrorEventArgs(ParsingErrorEventArgs.ErrorType.LinkNotEstablished, State.ToString(), e.ActualErrorType.ToString()));
		}


		#endregion Constructors


		#region Methods

		public void StartRecordListDownload() {
			// Clearing Settings forces the next header to be decoded from scratch rather than
			// reused from an earlier download.
			_stateData.Settings = null;
			State = ParserState.RecListRequestSent;
			// The instrument is expected to echo this byte back first;
			// TransitionRecListRequestSent checks for it.
			_port.Write(new byte[] { (byte)'R' });
			Start();
		}


		/// <summary>
		/// Reads the mode from _stateData.Settings, so StartRecordListDownload must have completed
		/// before this call or the dereference fails.
		/// </summary>
		public void StartRecordDownload(IRecordEntryInfo recordEntry) {
			// Results of a previous download are dropped so the new record contains only freshly
			// parsed packets.
			_samples.Clear();
			_events.Clear();

			if (_stateData.Settings.Mode == VSMode.Events)
				State = ParserState.EventsRecordRequestSent;
			else
				State = ParserState.PeriodicsRecordRequestSent;

			_port.Write(new byte[] { (byte)'D' });
			Start();
		}

		public void StartRecordListSingleEntryDownload(IRecordEntryInfo recordEntry) {
			throw new NotSupportedException("The method or operation is not supported by this hardware.");
		}

		public void StartFlashDownload() {
			throw new NotSupportedException("The method or operation is not supported by this hardware.");
		}

		public void UploadSettings(VSUploadSettings settings) {
			// Stored before Start so TransitionSettingsUpload finds it on the first loop pass.
			_uploadSettings = settings;

			State = ParserState.SettingsUpload;
			Start();
		}


		public bool ReadyToStartParser {
			get { return true; }
		}

		protected override void Dispose(bool disposing) {
			DetachHandlers();
			base.Dispose(disposing);
		}
		#endregion Methods

		/// <summary>
		/// One pass of the worker loop: runs the handler for the current state, then reports
		/// progress and feeds the watchdog while an operation is still in progress.
		/// </summary>
		protected override void MainLoopBody() {

			try {

				ParserState initialState = State;
				_transitions[State]();

				if (State != ParserState.Error && State != ParserState.Idle) {
					UpdateProgress();

					// The watchdog is reset only on visible progress, either new bytes or a state
					// change; a silent instrument lets it expire.
					if (_receiveBuffer.Length != _previousLength || State != initialState) {
						ResetWatchdogTimer();
						_previousLength = _receiveBuffer.Length;
					}

				}
			} catch (Exception ex) {
				// Any exception from a handler, including a missing transition entry or a bad
				// index into a packet, ends the operation as an Unknown error.
				OnParsingError(new ParsingErrorEventArgs(ParsingErrorEventArgs.ErrorType.Unknown, State.ToString(), ex.GetType().ToString() + " " + ex.Message));
			}

		}

		private void UpdateProgress() {
			// Progress only exists for record downloads, where the header has supplied the
			// expected byte count; e.g. 300 of 1200 bytes queued reports 0.25.
			if (State == ParserState.PeriodicsRecordRequestSent || State == ParserState.EventsRecordRequestSent) {

				int fullSize = _stateData.RecLengthInBytes;
				int received = _receiveBuffer.Length;
				OnProgressChanged(new ProgressUpdatedEventArgs((float)received / fullSize, fullSize, received));
			}
		}

		protected override void FinalCleanup() {
		}

		/// <summary>
		/// Stops first so no more transitions run, then tells apart total silence (Timeout) from a
		/// partial or unexpected reply (ExpectedDataNotReceived).
		/// </summary>
		protected override void OnWatchdogTimeout() {
			Stop();

			if (_receiveBuffer.Length == 0) {
				Log.DebugWriteLine(this, "Communication Timeout");
				OnParsingError(new ParsingErrorEventArgs(ParsingErrorEventArgs.ErrorType.Timeout, State.ToString()));
			}
			else {
				Log.DebugWriteLine(this, "Expected data was not received");
				OnParsingError(new ParsingErrorEventArgs(ParsingErrorEventArgs.ErrorType.ExpectedDataNotReceived, State.ToString()));
			}
		}

		protected override bool ShouldStopRunning {
			get { return State == ParserState.Error; }
		}


		public override int WatchdogTime {
			// Value handed to the base class as the watchdog period.
			get { return 15000; }
		}

		#region Transition functions

		private void DoNothing() {
		}

		/// <summary>
		/// Waits for the single echo byte; anything other than 'R' at the head aborts the list
		/// download.
		/// </summary>
		private void TransitionRecListRequestSent() {

			if (_receiveBuffer.Length < 1)
				return;
			if (_receiveBuffer.Peek() != 'R') {
				OnParsingError(new ParsingErrorEventArgs(ParsingErrorEventArgs.ErrorType.ExpectedDataNotReceived, State.ToString()));
				return;
			}

			_receiveBuffer.Skip(1);
			State = ParserState.RecListEchoReceived;
		}

		/// <summary>
		/// Parses the record list header: 16 bytes in periodics mode, and in events mode 16 bytes
		/// plus 12 more carrying the event thresholds.
		/// </summary>
		private void TransitionRecListEchoReceived() {
			const int headerLength = 16;

			if (_receiveBuffer.Length < headerLength)
				return;

			byte[] header = null;
			// Settings being non-null means the header was already decoded on an earlier pass that
			// returned while waiting for the longer events block, so decoding is not repeated.
			if (_stateData.Settings == null) {
				header = _receiveBuffer.Peek(headerLength);
				_stateData.Settings = _nativeMethods.DecodeBasicSettings(header[10]);
				_stateData.ReferenceTime = _nativeMethods.DecodeDateTime(header[0], header[1], header[2], header[3], header[4], header[5], header[6], 0);
				_stateData.StartTime = GetTime(header, 7);
				// Calibration constants are picked by the recorded frequency and reused later by
				// GetVoltage and the event decoders.
				_stateData.Consts = _stateData.Settings.Frequency == VSFrequency.Freq50 ? _props.CalibConstants.Const50Hz : _props.CalibConstants.Const60Hz;
			}

			if (_stateData.Settings.Mode == VSMode.Events) {
				int headerAndSettingsLength = headerLength + 12;
				if (_receiveBuffer.Length < headerAndSettingsLength)
					return;

				// In events mode the header variable is replaced by the full 28-byte block, so the
				// checksum and length below are read from its last bytes.
				header = _receiveBuffer.Dequeue(headerAndSettingsLength);
			}
			else {
				_receiveBuffer.Skip(headerLength);
			}

			// The last byte is the checksum; it is compared with the instrument's header checksum
			// constant plus a fixed offset plus the checksum of all preceding bytes, in byte
			// arithmetic that wraps on overflow.
			byte checksum = header[header.Length - 1];
			byte calculatedChecksum = (byte)(_props.HeaderChecksum + 0x52 + _nativeMethods.GetChecksum(header, header.Length - 1));

			if (checksum != calculatedChecksum) {
				Log.WriteLine(this, string.Format("Expected checksum = {0:x2}, Received checksum = {1:x2}", calculatedChecksum, checksum));
				Log.WriteLine(this, "Checksum error");
				OnParsingError(new ParsingErrorEventArgs(ParsingErrorEventArgs.ErrorType.InstrumentErr));
				return;
			}

			// The record length sits in the two bytes just before the checksum.
			_stateData.RecLengthInBytes = _nativeMethods.BytesToDec(0, header[header.Length - 3], header[header.Length - 2]);

			if (_stateData.RecLengthInBytes < 7) { // We want to have enough data to decode the timestamp of the last packet at least
				OnParsingError(new ParsingErrorEventArgs(ParsingErrorEventArgs.ErrorType.InvalidDataLength, State.ToString(), "Invalid rec length: " + _stateData.RecLengthInBytes));
				return;
			}

			switch (_stateData.Settings.Mode) {
				case VSMode.Events:
					_stateData.EventSettings = new VoltScannerEventSettings();
					ICalibConsts consts = _stateData.Consts;
					VoltScannerEventSettings eventSettings = _stateData.EventSettings;

					// Each threshold is read from a byte pair after offset 10; voltage limits are
					// scaled and then corrected with the PN23/PN12 calibration terms, the same way
					// GetVoltage converts measured values.
					eventSettings.SwellP = Math.Round(0.8175 * _nativeMethods.BytesToDec(0, header[10 + 1], header[10 + 2]));
					eventSettings.SwellP = Math.Round(eventSettings.SwellP * (consts.PN23 + (eventSettings.SwellP - 230) * ((consts.PN23 - consts.PN12) / 111)));

					eventSettings.DipP = Math.Round(0.8175 * _nativeMethods.BytesToDec(0, header[10 + 3], header[10 + 4]));
					eventSettings.DipP = Math.Round(eventSettings.DipP * (consts.PN23 + (eventSettings.DipP - 230) * ((consts.PN23 - consts.PN12) / 111)));

					// Rounding the scaled value divided by 10 and multiplying back gives a
					// multiple of ten, e.g. 2.541 times 200 is 508.2, which becomes 510.
					eventSettings.TransP = (Math.Round(2.541 * _nativeMethods.BytesToDec(0, header[10 + 5], header[10 + 6]) / 10)) * 10;
					eventSettings.SwellN = Math.Round(consts.NG1 * 0.4454 * _nativeMethods.BytesToDec(0, header[10 + 7], header[10 + 8]));
					eventSettings.TransN = (Math.Round(2.541 * _nativeMethods.BytesToDec(0, header[10 + 9], header[10 + 10]) / 10)) * 10;
					// The stored word is inverted into a frequency with one decimal, e.g. 19801
					// gives 1000000/19801 = 50.5025, reported as 50.5.
					eventSettings.HighFr = 0.1 * Math.Round(10 * (1000000d / _nativeMethods.BytesToDec(0, header[10 + 11], header[10 + 12])));
					eventSettings.LowFr = 0.1 * Math.Round(10 * (1000000d / _nativeMethods.BytesToDec(0, header[10 + 13], header[10 + 14])));
					break;
				case VSMode.Periodics:
					_stateData.PeriodicsSettings = new VoltScannerPeriodicsSettings();
					VoltScannerPeriodicsSettings pSettings = _stateData.PeriodicsSettings;

					pSettings.IpDuration = _nativeMethods.BytesToDec(0, header[10 + 1], header[10 + 2]);
					break;
			}

			State = ParserState.RecListReceived;
		}

		/// <summary>
		/// Builds the single record entry this instrument exposes from the decoded header and
		/// reports it as the list; the record step later reuses the same Properties object.
		/// </summary>
		private void TransitionRecListReceived() {
			IntermediateData intermediateRecData = _intermediateRecData;
			intermediateRecData.EntryNumber = 1;
			intermediateRecData.InstrumentUsed = _props.PQInstrumentDefinition;
			intermediateRecData.NumberOfPhases= 3;
			intermediateRecData.Properties = new PQRecordProperties();
			intermediateRecData.Settings = new PQRecordSetting();

			intermediateRecData.Properties.ActualSettingsUsed = intermediateRecData.Settings;
			intermediateRecData.Properties.ActualInstrumentUsed = _props.PQInstrumentDefinition;
			intermediateRecData.Properties.ActualStartTime = _stateData.StartTime;
			intermediateRecData.Properties.DateCreated = _stateData.ReferenceTime;
			intermediateRecData.Properties.DateDownloaded = DateTime.Now;
			intermediateRecData.Properties.DownloadedAsEntryNo = "1";
			intermediateRecData.Properties.DownloadedBy = Environment.UserName;
			intermediateRecData.Properties.EntryNumber = 1;
			intermediateRecData.Properties.NumberOfChannels = 3;
			intermediateRecData.Properties.RecordComplexity = RecordComplexity.Simple;
			intermediateRecData.Properties.StopCause = RecordStopCause.Undefined;

			double nominalVoltage = _stateData.Settings.Voltage == VSVoltage.Volt230 ? 230 : 120;
			double nominalFrequency = _stateData.Settings.Frequency == VSFrequency.Freq50 ? 50 : 60;

			intermediateRecData.Settings.VoltageRatios.Add(new PQChannelRatio(1, nominalVoltage, 1));
			intermediateRecData.Settings.WiringConfiguration = WiringConfiguration.FourWire;
			intermediateRecData.Settings.NominalVoltage = nominalVoltage;
			intermediateRecData.Settings.NominalFrequency = nominalFrequency;
			intermediateRecData.Settings.PhaseWiring = PhaseWiring.Unknown;

			if (_stateData.Settings.Mode == VSMode.Events) {
				intermediateRecData.Properties.MainType = RecordMainType.IpVoltageEvents;
				intermediateRecData.Properties.SubType = RecordSubType.General;

				// Count estimated from the byte length, e.g. 1200 bytes gives 1200 / 5 + 1 = 241
				// in integer arithmetic.
				intermediateRecData.Properties.NumberOfEvents = (ulong)(_stateData.RecLengthInBytes / 5 + 1);
				intermediateRecData.Properties.ActualStopTime = DateTime.Now;

				// The stop time is taken from the local clock; if that clock lies before the
				// recorded start, the stop is set one second after start so the span is never
				// negative.
				if (intermediateRecData.Properties.ActualStopTime < intermediateRecData.Properties.ActualStartTime)
					intermediateRecData.Properties.ActualStopTime = intermediateRecData.Properties.ActualStartTime.AddSeconds(1.0);

				intermediateRecData.Properties.AdvancedProperties.Add("VSDipLN", _stateData.EventSettings.DipP.ToString(CultureInfo.InvariantCulture));
				intermediateRecData.Properties.AdvancedProperties.Add("VSSwellLN", _stateData.EventSettings.SwellP.ToString(CultureInfo.InvariantCulture));
				intermediateRecData.Properties.AdvancedProperties.Add("VSTransLN", _stateData.EventSettings.TransP.ToString(CultureInfo.InvariantCulture));
				intermediateRecData.Properties.AdvancedProperties.Add("VSSwellNG", _stateData.EventSettings.SwellN.ToString(CultureInfo.InvariantCulture));
				intermediateRecData.Properties.AdvancedProperties.Add("VSTransNG", _stateData.EventSettings.TransN.ToString(CultureInfo.InvariantCulture));
				intermediateRecData.Properties.AdvancedProperties.Add("VSHFreq", _stateData.EventSettings.HighFr.ToString(CultureInfo.InvariantCulture));
				intermediateRecData.Properties.AdvancedProperties.Add("VSLFreq", _stateData.EventSettings.LowFr.ToString(CultureInfo.InvariantCulture));
				intermediateRecData.Properties.AdvancedProperties.Add("VSMemory", _stateData.Settings.Memory.ToString());

				// Converts absolute thresholds into percentages of nominal, e.g. a dip limit of
				// 207 V on 230 V nominal gives 100 * (1 - 0.9) = 10 percent.
				intermediateRecData.Settings.DipPercentage = 100 * (1 - _stateData.EventSettings.DipP / nominalVoltage);
				intermediateRecData.Settings.SwellPercentage = 100 * (_stateData.EventSettings.SwellP / nominalVoltage - 1);
			}
			else {
				intermediateRecData.Properties.MainType = RecordMainType.IP;
				intermediateRecData.Properties.SubType = RecordSubType.General;

				intermediateRecData.Properties.NumberOfIntervals = (ulong)(_stateData.RecLengthInBytes / 5 + 1);
				intermediateRecData.Settings.IntervalDuration = _stateData.PeriodicsSettings.IpDuration;
				// Stop time is the start plus one interval duration per estimated interval, e.g.
				// 241 intervals of 60 gives 14460 seconds after start.
				intermediateRecData.Properties.ActualStopTime = intermediateRecData.Properties.ActualStartTime.AddSeconds(intermediateRecData.Properties.NumberOfIntervals * intermediateRecData.Settings.IntervalDuration);
			}


			OnRecordListDownloaded(new RecordListDownloadedEventArgs(new[] { intermediateRecData }));
		}

		/// <summary>
		/// Waits until the whole record length is queued, then splits it into 7-byte marker packets
		/// and 10-byte measurement packets, each of which must end in 0xFF.
		/// </summary>
		private void TransitionPeriodicsRecordRequestSent() {

			if (_receiveBuffer.Length < _stateData.RecLengthInBytes)
				return;

			// Seven bytes is the shortest packet, so fewer remaining bytes end the loop and stay
			// in the queue.
			while (_receiveBuffer.Length >= 7) {

				// A packet is treated as the short form only when its first byte is one of these
				// two values and byte 5 also matches; otherwise the 10-byte layout is assumed.
				bool echo = _receiveBuffer[0] == 0x09 || _receiveBuffer[0] == 0x2C;

				if (echo && _receiveBuffer[5] == 0x64) {                              // echo, check cookie
					const int packetLength = 7;
					if (_receiveBuffer.Length < packetLength)
						break;

					if (_receiveBuffer[6] != 0xFF) {
						LogError("End cookie not found");
						// On a missing end byte the queue is advanced past the next 0xFF so
						// parsing can realign on the following packet.
						SkipToNextPacket();
					}
					else {
						byte[] currentPeriodic = _receiveBuffer.Dequeue(packetLength);
						DateTime periodTime = GetTime(currentPeriodic, 1);
						// Short packets carry only a timestamp (at offset 1), recorded with all
						// three values set to zero.
						_samples.Add(new VSSample(periodTime, 0, 0, 0));
						ResetWatchdogTimer();
					}
				}
				else {
					const int packetLength = 10;
					if (_receiveBuffer.Length < packetLength)
						break;

					if (_receiveBuffer[9] != 0xFF) { // normal packet, check end cookie
						LogError("End cookie not found");
						SkipToNextPacket();
					}
					else {
						byte[] currentPeriodic = _receiveBuffer.Dequeue(packetLength);
						DateTime periodTime = GetTime(currentPeriodic, 0);

						float ln = GetVoltage(currentPeriodic, 3);
						float ng = GetVoltage(currentPeriodic, 5);
						float ll = GetVoltage(currentPeriodic, 7);

						// The voltages at offsets 7, 3 and 5 fill the sample's Min, Avg and Max
						// slots, which TransitionRecordReceived later emits as the three
						// measurements.
						_samples.Add(new VSSample(periodTime, ll, ln, ng));
						ResetWatchdogTimer();
					}
				}
			}

			// Reached after all complete packets are consumed; a trailing fragment shorter than
			// its packet length is left unparsed.
			State = ParserState.RecordReceived;
		}

		/// <summary>
		/// Drops bytes up to and including the next 0xFF; if none is found the queue is emptied.
		/// </summary>
		private void SkipToNextPacket() {
			_receiveBuffer.SkipUntil((byte)0xFF);
			if (_receiveBuffer.Length > 0)
				_receiveBuffer.Skip(1);
		}

		/// <summary>
		/// Waits for the full record, then decodes variable-length event packets whose type, length
		/// and meaning come from the first byte.
		/// </summary>
		private void TransitionEventsRecordRequestSent() {
			if (_receiveBuffer.Length < _stateData.RecLengthInBytes)
				return;

			// Counts every packet that gets as far as creating an event, including
			// end-of-interrupt packets and values later dropped by the range check.
			int eventNumber = 0;

			while (_receiveBuffer.Length >= 7) {

				ResetWatchdogTimer();

				VSEventInfo eventInfo = _nativeMethods.DecodeEventType(_receiveBuffer[0]);
				if (eventInfo == null) {
					LogError("Unknown event type");
					SkipToNextPacket();
					continue;
				}

				int packetLen = GetEventPacketLen(eventInfo, _receiveBuffer);

				if (packetLen == 0) {
					LogError("Invalid packet length for event: " + eventInfo.ToString());
					SkipToNextPacket();
					continue;
				}

				// Unlike a bad packet, a truncated one stops parsing, since no later packet can be
				// aligned after it.
				if (_receiveBuffer.Length < packetLen) {
					LogError("Not enough data for this packet: " + eventInfo.ToString() + ", expected length: " + packetLen);
					break;
				}

				if (_receiveBuffer[packetLen - 1] != 0xFF) {
					LogError("End cookie not found");
					SkipToNextPacket();
					continue;
				}

				byte[] packet = _receiveBuffer.Dequeue(packetLen);

				ICalibConsts consts = _stateData.Consts;
				PQEvent evt = new PQEvent(eventInfo.Type);
				evt.TypeCode = (ulong)eventInfo.NativeCode;
				evt.PhaseNo = (byte)eventInfo.PhaseNo;
				evt.Number = (ulong)(eventNumber++);
				if (eventInfo.Type == EventType.Swell || eventInfo.Type == EventType.Dip) {
					evt.QuantityType = QuantityType.Voltage;
					evt.Unit = Unit.Volts;
					evt.PhaseType = PhaseType.Phase;
				}
				else {
					evt.QuantityType = QuantityType.Unknown;
					evt.Unit = Unit.Degrees;
					evt.PhaseType = PhaseType.Undefined;
				}

				// Interval events: start time at offset 1, then a value at offsets 4-5 whose
				// conversion depends on the code.
				if (eventInfo.NativeCode >= 4 && eventInfo.NativeCode <= 8) { // interval events
					evt.StartTime = GetTime(packet, 1);

					if (eventInfo.NativeCode == 6) { // limited swell
						evt.RecordedValue = Math.Round(0.4454 * _nativeMethods.BytesToDec(0, packet[4], packet[5]) * consts.NG1);
					}
					else if (eventInfo.NativeCode == 7 || eventInfo.NativeCode == 8) {// overswell
						evt.RecordedValue = 0.01 * Math.Round(100d * (1000000d / _nativeMethods.BytesToDec(0, packet[4], packet[5])));
					}
					else if (eventInfo.NativeCode == 4 || eventInfo.NativeCode == 5) { // dip, swell
						evt.RecordedValue = GetVoltage(packet, 4);
					}

					// Short 8-byte packets store a duration count at offset 6 in steps of 0.02 s,
					// e.g. 50 gives an end one second after start; 10-byte packets carry an end
					// timestamp instead.
					if (packetLen == 8) {
						evt.EndTime = evt.StartTime.AddSeconds(0.02 * packet[6]);
					}
					else {
						evt.EndTime = GetTime(packet, 6);
					}
				}
				else if (eventInfo.NativeCode >= 0 && eventInfo.NativeCode <= 3) { // transients
					evt.StartTime = GetTime(packet, 1);
					evt.EndTime = evt.StartTime.AddMilliseconds(10);

					// Transients get a fixed 10 ms span and a magnitude scaled by a factor that
					// depends on the code pair.
					if (eventInfo.NativeCode == 0 || eventInfo.NativeCode == 2) {
						evt.RecordedValue = Math.Round(2.541 * _nativeMethods.BytesToDec(0, packet[4], packet[5]));
					}
					else if (eventInfo.NativeCode == 1 || eventInfo.NativeCode == 3) {
						evt.RecordedValue = Math.Round(2.7951 * _nativeMethods.BytesToDec(0, packet[4], packet[5]));
					}

					double startOnSin;
					if (_stateData.Settings.Frequency == VSFrequency.Freq50) {
						startOnSin = Math.Round(0.018 * _nativeMethods.BytesToDec(0, packet[6], packet[7]));
					}
					else {
						// At 60 Hz values above 10000 are reduced by 10000 first, e.g. 10500
						// becomes 500, and 0.0216 times 500 rounds to 11.
						double tempVal = _nativeMethods.BytesToDec(0, packet[6], packet[7]);
						if (tempVal > 10000)
							tempVal -= 10000;
						startOnSin = Math.Round(0.021600864034561382 * tempVal);
					}

					// Below 350 the angle is shifted by 10 degrees, then wrapped: 345 becomes 355,
					// and 400 stays 400 and wraps to 40.
					if (startOnSin < 350)
						startOnSin += 10;
					evt.TransientAngle = startOnSin % 360;

					// Only the 10-byte transient form carries a count byte; the 9-byte form counts
					// as a single transient.
					if (packetLen == 10) {
						evt.NumberOfTransients = packet[8];
					}
					else {
						evt.NumberOfTransients = 1;
					}
				}
				else if (eventInfo.NativeCode == 9) { // partial interrupt start
					evt.StartTime = GetTime(packet, 1);
					// The start event is kept so a later end packet can close it, and it is still
					// added to the list below like any other event.
					_stateData.PartialInterrupt = evt;
				}
				else if (eventInfo.NativeCode == 44) { // partial interrupt end
					// An end packet completes the pending start event in place and is never added
					// as its own event; the pending slot is cleared either way.
					if (_stateData.PartialInterrupt != null) {
						_stateData.PartialInterrupt.EndTime = GetTime(packet, 1);
						_stateData.PartialInterrupt.RecordedValue = 0;
					}
					else {
						LogError("Received End-of-interrupt (code 44) event, but no beginning event (code 9) available");
					}

					_stateData.PartialInterrupt = null;
					continue;
				}
				else {
					LogError("Unknown event type: " + eventInfo.NativeCode);
				}

				// Values outside 0..ErrorLimit drop the event entirely, while values between
				// UpperLimit and ErrorLimit keep the event but mark the value as NaN.
				if (evt.RecordedValue < 0 || evt.RecordedValue > eventInfo.ErrorLimit) {
					continue;
				}
				if (evt.RecordedValue > eventInfo.UpperLimit) {
					evt.RecordedValue = double.NaN;
				}

				_events.Add(evt);
			}

			// An interrupt still open when the data ends is closed at the current local time, but
			// never before its own start.
			if (_stateData.PartialInterrupt != null) {
				_stateData.PartialInterrupt.EndTime = DateTime.Now;
				if (_stateData.PartialInterrupt.StartTime > _stateData.PartialInterrupt.EndTime)
					_stateData.PartialInterrupt.EndTime = _stateData.PartialInterrupt.StartTime;
				_stateData.PartialInterrupt = null;
			}

			State = ParserState.RecordReceived;
		}

		/// <summary>
		/// Runs the whole upload inside one loop pass, sending byte by byte and requiring each
		/// echo; any missing echo has already raised an error, so the method just returns.
		/// </summary>
		private void TransitionSettingsUpload() {

			// Order matters: command byte, current date/time, basic settings byte, then either
			// seven event thresholds or one interval duration.
			if (!SendAndWaitEcho((byte)'T'))
				return;

			if (!SendAndWaitEcho(_nativeMethods.EncodeDateTime(DateTime.Now)))
				return;

			VSBasicSettings bs = _uploadSettings.Settings;
			byte memory = _nativeMethods.EncodeBasicSettings(bs);

			if (!SendAndWaitEcho(memory))
				return;

			ICalibConsts consts = bs.Frequency == VSFrequency.Freq50 ? _props.CalibConstants.Const50Hz : _props.CalibConstants.Const60Hz;

			if (bs.Mode == VSMode.Events) {
				VoltScannerEventSettings es = _uploadSettings.Events;

				// Thresholds are converted back to raw words with the same scale factors the
				// header decoder uses, so a read-back shows the uploaded values.
				ushort swellP = RoundWithCalib(es.SwellP, 0.8175 * consts.PN23);
				ushort dipP = RoundWithCalib(es.DipP, 0.8175 * consts.PN23);
				// e.g. 500 / 2.541 = 196.77, sent as 197.
				ushort transP = (ushort)Math.Round(es.TransP / 2.541);
				ushort swellN = RoundWithCalib(es.SwellN, 0.4454 * consts.NG1);
				ushort transN = (ushort)Math.Round(es.TransN / 2.541);
				// Inverse of the header's frequency decode, e.g. 50.5 gives 1000000 / 50.5 =
				// 19801.98, truncated to 19801.
				ushort highFr = (ushort)Math.Truncate((1 / es.HighFr) * 1000000);
				ushort lowFr = (ushort)Math.Truncate((1 / es.LowFr) * 1000000);

				if (!SendAndWaitEcho(new[] { swellP, dipP, transP, swellN, transN, highFr, lowFr }))
					return;
			}
			else { // periodics
				VoltScannerPeriodicsSettings ps = _uploadSettings.Periodics;
				if (!SendAndWaitEcho((ushort)(int)ps.IpDuration))
					return;
			}

			OnSettingsUploaded();
		}

		/// <summary>
		/// Finds the raw code whose calibrated value, once rounded, lands at or just below the
		/// requested value; e.g. with constant 2.0 and value 241 the first guess is 120, it moves
		/// up to 121 (242), then back to 120 (240).
		/// </summary>
		private ushort RoundWithCalib(double value, double calibConst) {
			ushort numToEnc = (ushort)value;
			ushort tempByte = (ushort)Math.Round(value / calibConst);

			while ((ushort)Math.Round(tempByte * calibConst) < numToEnc) {
				tempByte++;
			}
			while ((ushort)Math.Round(tempByte * calibConst) > numToEnc) {
				tempByte--;
			}
			return tempByte;
		}

		private bool SendAndWaitEcho(ushort[] numbers) {
			for (int i = 0; i < numbers.Length; i++) {
				if (!SendAndWaitEcho(numbers[i]))
					return false;
			}

			return true;
		}

		/// <summary>
		/// Sends the high byte first, e.g. 0x1234 goes out as 0x12 then 0x34.
		/// </summary>
		private bool SendAndWaitEcho(ushort number) {
			return SendAndWaitEcho(new[] { (byte)(number >> 8), (byte)number });
		}

		private bool SendAndWaitEcho(byte[] bytes) {
			for (int i = 0; i < bytes.Length; i++) {
				if (!SendAndWaitEcho(bytes[i]))
					return false;
			}

			return true;
		}

		/// <summary>
		/// Writes one byte and polls every 10 ms for up to 300 polls, about three seconds, until
		/// the same byte heads the queue; the echo is then consumed so the next byte can be
		/// checked.
		/// </summary>
		private bool SendAndWaitEcho(byte b) {
			ResetWatchdogTimer();

			_port.Write(new[] { (byte)b });

			int timeout = 300;

			// Polling also ends early once the processor stops running or another path has moved
			// the state to Error or Idle.
			while (!_receiveBuffer.StartsWith(b) && IsRunning && State != ParserState.Error && State != ParserState.Idle && timeout-- > 0) {
				Thread.Sleep(10);
			}

			bool res = _receiveBuffer.StartsWith(b);

			if (res)
				_receiveBuffer.Skip(1);
			else
				OnParsingError(new ParsingErrorEventArgs(ParsingErrorEventArgs.ErrorType.ExpectedDataNotReceived, State.ToString(), string.Format("Sent 0x{0:X2}, but haven't received echo", b)));

			return res;
		}

		/// <summary>
		/// Magnitudes above 265 are turned into NaN rather than clamped.
		/// </summary>
		private float LimitToValidVoltage(float value) {
			if (Math.Abs(value) > 265)
				return float.NaN;
			else
				return value;
		}

		/// <summary>
		/// Packet length follows from the event code plus a flag bit in the first byte; e.g. an
		/// interval event whose first byte is 0x15 has bit 0x10 set and is 10 bytes long. A return
		/// of 0 marks a code with no known layout.
		/// </summary>
		private int GetEventPacketLen(VSEventInfo eventInfo, BinaryQueue _receiveBuffer) {
			if (eventInfo.NativeCode >= 4 && eventInfo.NativeCode <= 8) { // interval events
				int longTimeInfo = (_receiveBuffer[0] & 0x10) >> 4;
				if (longTimeInfo != 0)
					return 10;

				return 8;
			}
			else if (eventInfo.NativeCode >= 0 && eventInfo.NativeCode <= 3) { // transients
				int longTimeInfo = (_receiveBuffer[0] & 0x20) >> 5;
				if (longTimeInfo != 0)
					return 10;

				return 9;
			}
			else if (eventInfo.NativeCode == 9 || eventInfo.NativeCode == 44) { // partial interrupt
				return 7;
			}
			else {
				return 0;
			}
		}

		/// <summary>
		/// Packs the parsed samples or events into a PQData with one record, reusing the Properties
		/// built during the record list step.
		/// </summary>
		private void TransitionRecordReceived() {
			PQData pqData = new PQData();
			pqData.PQDataProperties.Author = Environment.UserName;
			pqData.PQDataProperties.DateCreated = DateTime.Now;

			PQDataSingleRecord record = new PQDataSingleRecord();
			pqData.PQDataRecords.Add(record);
			record.PQRecordProperties = _intermediateRecData.Properties;
			if (_stateData.Settings.Mode == VSMode.Periodics) {
				List<VSSample> completeSampleList = _samples;

				// Samples are sorted by time so the time axis and the three value columns stay
				// aligned and ascending.
				Introsort.Sort(completeSampleList, new VSSampleComparer());

				var times = completeSampleList.Select(s => s.Time).ToArray();
				var min = completeSampleList.Select(s => s.Min).ToArray();
				var max = completeSampleList.Select(s => s.Max).ToArray();
				var avg = completeSampleList.Select(s => s.Avg).ToArray();

				record.PQRecordProperties.NumberOfIntervals = (ulong)_samples.Count;
				// Stop time and interval count come from the samples actually parsed; with no
				// samples this indexing throws and MainLoopBody reports an error.
				record.PQRecordProperties.ActualStopTime = _samples[_samples.Count - 1].Time;

				record.PQTimeAxis = new PQTimeAxis(times);
				record.PQTimeAxis.Representation = Representation.ActualValues;

				PQChannel channelLn = new PQChannel(new QuantityInfo(QuantityType.Unknown, PhaseType.Undefined, 1));
				channelLn.AddMeasurement(new PQMeasurement(IntervalType.RmsAvg, Unit.Degrees, avg));
				channelLn.AddMeasurement(new PQMeasurement(IntervalType.RmsMin, Unit.Degrees, min));
				channelLn.AddMeasurement(new PQMeasurement(IntervalType.RmsMax, Unit.Degrees, max));

				record.PQRecord = new PQRecord();
				record.PQRecord.PQChannels.Add(channelLn);
			}
			else { // events mode
				Utility.InsertionSort(_events, CompareByEventStartTime);

				// Events with no span or no end time get a 10 ms span so each has a positive
				// duration.
				foreach (PQEvent evt in _events) {
					if (evt.EndTime == evt.StartTime || evt.EndTime == DateTime.MinValue)
						evt.EndTime = evt.StartTime.AddMilliseconds(10);
				}

				{
					PQRecord tempRecord = new PQRecord();
					EnumerableHelper.AddRange<PQEvent>(tempRecord.PQEventGroups, _events);

					record.PQRecord = tempRecord;
					BaseEvents baseEvents = new BaseEvents();
					// The record is handed to BaseEvents.Process after its event groups are
					// filled, so the processing sees the complete event list.
					baseEvents.Process(record);
				}
			}
			{
				PQSite site = new PQSite();
				pqData.PQSites.Add(site);
				record.PQRecordProperties.ActualSiteUsed = site;
				OnRecordDownloaded(new PQDataEventArgs(pqData));
			}
		}

		private int CompareByEventStartTime(PQEvent a, PQEvent b) {
			return Comparer<DateTime>.Default.Compare(a.StartTime, b.StartTime);
		}

		/// <summary>
		/// Logs a non-fatal problem with a hex dump of at most the first 50 queued bytes, taken
		/// before the caller skips any of them.
		/// </summary>
		private void LogError(string message) {
			int showBytes = 50;
			if (showBytes > _receiveBuffer.Length)
				showBytes = _receiveBuffer.Length;

			Log.FlushHexData(this, _receiveBuffer.Peek(showBytes), showBytes, "Non fatal error while parsing: " + message);
		}

		/// <summary>
		/// Immutable time-stamped triple collected during periodics parsing and turned into columns
		/// when the record is built.
		/// </summary>
		private class VSSample {
			public DateTime Time { get { return _time; } }
			public float Min { get { return _min; } }
			public float Avg { get { return _avg; } }
			public float Max { get { return _max; } }

			private readonly DateTime _time;
			private readonly float _min;
			private readonly float _avg;
			private readonly float _max;

			public VSSample(DateTime time, float min, float avg, float max) {
				_time = time;
				_min = min;
				_avg = avg;
				_max = max;
			}
		}

		/// <summary>
		/// Scales the raw word, then applies a calibration factor that grows with distance from 230
		/// V using the PN23 and PN12 constants, and finally replaces implausible magnitudes with
		/// NaN.
		/// </summary>
		private float GetVoltage(byte[] packet, int offset) {
			ICalibConsts consts = _stateData.Consts;
			double voltage = Math.Round(0.8175 * _nativeMethods.BytesToDec(0, packet[offset], packet[offset + 1]));
			voltage = Math.Round(voltage * (consts.PN23 + (voltage - 230) * ((consts.PN23 - consts.PN12) / 111)));
			return LimitToValidVoltage((float)voltage);
		}

		/// <summary>
		/// Timestamps are offsets in seconds from the reference time decoded from the record list
		/// header, read from three consecutive bytes.
		/// </summary>
		private DateTime GetTime(byte[] buff, int offset) {
			return _stateData.ReferenceTime.AddSeconds(_nativeMethods.BytesToDec(buff[offset], buff[offset + 1], buff[offset + 2]));
		}

		/// <summary>
		/// Orders samples by their Time only; samples with equal times compare as equal.
		/// </summary>
		private class VSSampleComparer : IComparer<VSSample> {
			public int Compare(VSSample x, VSSample y) {
				return _compare(x.Time, y.Time);
			}

			private readonly Func<DateTime, DateTime, int> _compare = Comparer<DateTime>.Default.Compare;
		}
		#endregion Transition functions

		#region Enums

		/// <summary>
		/// Idle and Error are the resting states; the other groups each describe the steps of one
		/// operation in the order they are reached.
		/// </summary>
		protected enum ParserState {
			Idle,

			Error,

			// Record list download
			RecListRequestSent, RecListEchoReceived, RecListReceived,

			// Record download
			PeriodicsRecordRequestSent, EventsRecordRequestSent, RecordReceived,

			// Settings
			SettingsUpload
		}
		#endregion Enums

		#region Properties

		protected ParserState State {
			get { return _state; }
			set { _state = value; }
		}

		void IParser.Standby() {
			// Exposes the base class's standby through the interface.
			base.Standby();
		}

		#endregion Properties

	}
}
