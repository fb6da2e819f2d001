/*
 * Detects which instrument model sits on a port by sending an info request and parsing the reply
 * with a small state machine. StartInstrumentDetection attaches the connection handlers and then
 * either reports a forced model at once or sends the request. Each received chunk is appended to a
 * byte queue, and the parser loop advances the state until it reaches Idle and raises
 * ModelDetected. Send failures, connection errors and watchdog timeouts all go through
 * OnParsingError, which re-sends the request for error types other than LinkNotEstablished and
 * Unknown until the retry cap is reached, and then raises ParsingError. Every State assignment
 * stamps the time that the watchdog measures from.
 */
using System;
using System.Threading;
using System.Timers;
using Elsalix.PowerView.Common;
using Elsalix.PowerView.Connections;
using Elsalix.PowerView.PQ;
using Timer = System.Timers.Timer;

namespace Elsalix.PowerView.Instrument.Instruments
{
    public class ModelParser : IModelParser, IDisposable
    {
        #region State

        /// <summary>
        /// Caps the total number of sends, because TryInstrumentDetection increments the counter
        /// before each send. SendStartCommand resets it to 0, so the first send makes it 1 and four
        /// retries bring it to 5. At 5 the check 5 &lt; 5 fails and the error is reported.
        /// </summary>
        public const int MaxNumberOfRetries = 5;

        /// <summary>
        /// StartParser handles only InstrumentModelRequestStarted and
        /// InstrumentModelRequestBasicInfoReceived. Idle and Error make the watchdog skip its
        /// check.
        /// </summary>
        private enum ParserState
        {
            Idle,
            Error,
            InstrumentModelRequestStarted,
            InstrumentModelRequestMainCommandEchoReceived,
            InstrumentModelRequestExtendedCommandEchoReceived,
            InstrumentModelRequestBasicInfoReceived
        }

        #endregion State

        #region Events definition

        public event EventHandler<InstrumentDetectedEventArgs> ModelDetected;

        public event EventHandler<ParsingErrorEventArgs> ParsingError;

        #endregion 

        #region Fields
      
        
        /// <summary>
        /// Filled by NewRawDataReceived and consumed by the parser structs. It is cleared before
        /// every request so that replies cannot mix.
        /// </summary>
        private readonly BinaryQueue _receiveBuffer;
        /// <summary>
        /// Volatile because the watchdog timer thread reads it while the data and parser path
        /// writes it.
        /// </summary>
        private volatile ParserState state;
        private int _numberOfRetries;

        private readonly InstrumentConnection _instrumentConnection;

        /// <summary>
        /// Created anew on each first-stage pass, then handed unchanged to the extended-stage
        /// parser so that both stages share it.
        /// </summary>
        private IntermediateData _pqIntermediateData;
        
        private PQ92Constants commConst;
        /// <summary>
        /// Starts as PQ92Structs for the basic reply, is replaced by PQ100Structs for the extended
        /// stage, and is reset to PQ92Structs on every retry.
        /// </summary>
        private BaseStructs _parserStructs;
        private float _progress;

        private Family _actualFamily;

        private PQInstrument _pqDataSingleInstrument;

        #endregion

        /// <summary>
        /// The watchdog timer is only created when the connection initialised. Otherwise an Unknown
        /// error is raised, which never retries. The ParsingError event cannot have subscribers yet
        /// at that point, so only the log and the state change take effect.
        /// </summary>
        public ModelParser(PortWrapper port)
        {
            _receiveBuffer = new BinaryQueue(2048, BinaryQueue.ByteOrder.Swapped);

            _instrumentConnection = new InstrumentConnection(port, InstrumentProperties.Default);

            Log.ConstructorStarted(this);

            if (_instrumentConnection.InitSuccess)
            {
                // Ticks every 1000 ms but stays disabled until TryInstrumentDetection has sent a
                // request.
                _watchdogTimer = new Timer(1000) { Enabled = false };
                _watchdogTimer.Elapsed += watchdogTimer_OneCycle;
                Log.InitSuccess(this);
            }
            else
            {
                Log.DebugWriteLine(this, "Unable to initialize, instrument connection is not open");
                OnParsingError(new ParsingErrorEventArgs(ParsingErrorEventArgs.ErrorType.Unknown));
            }
        }

        public float Progress
        {
            get { return _progress; }
            private set
            {
                if (_progress == value)
                    return;

                _progress = value;

                Log.PropertyChanged(this, "Progress", value);
            }
        }

        /// <summary>
        /// Written only by the State setter and read by ElapsedTime, so it measures time since the
        /// parser last made progress.
        /// </summary>
        protected DateTime TimeOfLastStateChange { get; set; }


        /// <summary>
        /// The parser runs synchronously on the caller's thread. When a chunk does not move parsing
        /// forward, it stays queued until later chunks complete it.
        /// </summary>
        private void NewRawDataReceived(object sender, DataReceivedEventArgs e)
        {
            Log.DebugWriteLine(this, "Received data: ", e.DataReceived.Length.ToString(), " bytes");

            _receiveBuffer.Enqueue(e.DataReceived);

            StartParser();
        }

        public void StartInstrumentDetection()
        {
            Log.DebugWriteLine(this, "StartInstrumentDetection() started");
            
            commConst = new PQ92Constants();

            _actualFamily = Family.Unknown;

            Log.DebugWriteLine(this, "Attaching event handlers here");
            // Handlers are attached before anything is sent so that the reply cannot arrive
            // unobserved.
            AttachHandlers();

           
            Log.DebugWriteLine(this, "SendStartCommandAsync");
            // In forced mode no request is sent at all, and StartParser reports a fixed model
            // straight away.
            if (_instrumentConnection.CommunicationParameters.ForcePQPlusPlus)
                StartParser();
            else
                SendStartCommand();
        }

        private void AttachHandlers()
        {
            _instrumentConnection.NewRawDataReceived += NewRawDataReceived;
            _instrumentConnection.ParsingError += instrumentConnection_ParsingError;
            _instrumentConnection.CommunicationError += instrumentConnection_CommunicationError;
        }

        private void DetachHandlers()
        {
            if (_instrumentConnection != null)
            {
                _instrumentConnection.NewRawDataReceived -= NewRawDataReceived;
                _instrumentConnection.ParsingError -= instrumentConnection_ParsingError;
                _instrumentConnection.CommunicationError -= instrumentConnection_CommunicationError;
            }
        }


        private void instrumentConnection_ParsingError(object sender, ParsingErrorEventArgs e)
        {
            OnParsingError(e);
        }

        private void instrumentConnection_CommunicationError(object sender, InstrumentCommErrorEventArgs e)
        {
            OnParsingError(new ParsingErrorEventArgs(ParsingErrorEventArgs.ErrorType.Unknown));
        }

        private void SendStartCommand()
        {
            Log.DebugWriteLine(this, "SendStartCommand");
            _parserStructs = new PQ92Structs();
            // The same StateData serves both parse stages and every retry, because only
            // SendStartCommand replaces it.
            _stateData = new StateData
                            {
                                DataProcessing = DataProcessing.CreateMostCompatible()
                            };

            State = ParserState.InstrumentModelRequestStarted;
            
            try
            {
                // Retries are counted from zero for each detection run. Exceptions thrown while
                // sending become an Unknown error, which OnParsingError does not retry.
                _numberOfRetries = 0;
                TryInstrumentDetection();
            }
            catch (Exception ex)
            {
                Log.WriteException(this, "Failed sending command", ex);
                OnParsingError(new ParsingErrorEventArgs(ParsingErrorEventArgs.ErrorType.Unknown, State.ToString(),
                                                         ex.Message));
            }
            Log.DebugWriteLine(this, "SendStartCommand done");
        }

        private void SendStartCommandAsync()
        {
            // Runs SendStartCommand on a new thread so that the caller is not blocked while the
            // request is sent.
            Thread thread = new Thread(SendStartCommand);
            thread.Start();
        }

        private ParserState State
        {
            get { return state; }
            set
            {
                state = value;
                Log.PropertyChanged(this, "State", value);
                // Any state change, including the reset on each retry, restarts the watchdog
                // window.
                TimeOfLastStateChange = DateTime.Now;
            }
        }

        private Timer _watchdogTimer;
        private StateData _stateData;

        /// <summary>
        /// If reading the connection's watchdog time throws, the parser moves to Error without
        /// raising ParsingError. Later ticks then return early.
        /// </summary>
        private void watchdogTimer_OneCycle(object sender, ElapsedEventArgs e)
        {
            if (State == ParserState.Idle || State == ParserState.Error)
                return;

            var watchDogTime = 0;
            try
            {
                watchDogTime = _instrumentConnection.WatchdogTime;
            }
            catch (Exception ex)
            {
                Log.WriteException(this, ex);

                State = ParserState.Error;

                return;
            }

            // Example: with WatchdogTime 3 and the last state change 3.5 s ago, 3.5 > 3 raises a
            // Timeout. A Timeout can trigger a retry, which enables the timer again.
            if (ElapsedTime.TotalSeconds > watchDogTime)
            {
                // The timer is disabled before reporting so that further ticks cannot raise a
                // second Timeout for the same attempt.
                _watchdogTimer.Enabled = false;
                Log.DebugWriteLine(this, "Communication Timeout");
                OnParsingError(new ParsingErrorEventArgs(ParsingErrorEventArgs.ErrorType.Timeout));
            }
        }

        private TimeSpan ElapsedTime
        {
            get { return DateTime.Now - TimeOfLastStateChange; }
        }

        #region Cleaning

        ~ModelParser()
        {
            Log.DestructorStarted(this);
            Dispose(false);
            Log.ObjectDisposed(this);
        }

        public void Dispose()
        {
            Dispose(true);
        }

        protected void Dispose(Boolean disposing)
        {
            Log.DebugWriteLine(this, "ModelParser Shutdown request");

            // Setting Idle first makes the watchdog and the parser loop treat the parser as
            // finished.
            State = ParserState.Idle;

            if (_watchdogTimer != null)
            {
                _watchdogTimer.Stop();
                _watchdogTimer.Dispose();
                _watchdogTimer = null;
            }

            if (_instrumentConnection != null)
            {
                DetachHandlers();
                _instrumentConnection.Dispose();
            }
            Log.DebugWriteLine(this, "ModelParser Shutdown finished");


        }

        #endregion

        #region Parser

        /// <summary>
        /// Each loop pass needs queued bytes, a state other than Idle, and progress since the
        /// previous pass: either the buffer shrank or the state changed. On entry oldState is Idle,
        /// so at least one pass runs whenever bytes are queued and the parser is not Idle. Example:
        /// 40 bytes in Started; the first stage consumes 20 and moves to BasicInfoReceived, so the
        /// loop repeats. If the extended parse then fails without consuming, the length and state
        /// are unchanged and the loop stops to wait for more data. Error has no case, so it ends
        /// after one pass.
        /// </summary>
        private void StartParser()
        {
            Log.DebugWriteLine(this, "ModelParser single loop cycle enter");

            var oldBufferCount = 0;
            var oldState = ParserState.Idle;

            if (_instrumentConnection.CommunicationParameters.ForcePQPlusPlus)
            {
                _pqDataSingleInstrument = PQInstrument.GetForcedPQPlusPlus();
                // The forced path sets the model and family directly and skips all parsing of the
                // buffer.
                _actualFamily = InstrumentProperties.GetInstrumentFamily(_pqDataSingleInstrument);

                State = ParserState.Idle;

                OnModelDetected(new InstrumentDetectedEventArgs(_pqDataSingleInstrument));

                return;
            }

            while (_receiveBuffer.Length > 0 && State != ParserState.Idle &&
                   (_receiveBuffer.Length < oldBufferCount || State != oldState))
            {
                Log.DebugWriteLine(this, "Trying to parse receive buffer..");
                oldBufferCount = _receiveBuffer.Length;
                oldState = State;

                switch (State)
                {
                    case ParserState.InstrumentModelRequestStarted:
                        TransitionInstrumentModelRequestStarted();
                        break;

                    case ParserState.InstrumentModelRequestBasicInfoReceived:
                        InstrumentModelRequestBasicInfoReceived();
                        break;
                }

                Thread.Sleep(1);
            }
        }

        /// <summary>
        /// Runs the first-stage parse. A non-success result changes nothing, so the bytes wait for
        /// more data.
        /// </summary>
        private void TransitionInstrumentModelRequestStarted()
        {
            var parserData = _parserStructs.GetInstData();
            _pqIntermediateData = new IntermediateData();
            // Parse failures are thrown rather than returned, so they leave this method instead of
            // being reported through OnParsingError here.
            ParserResult parserResult = parserData.GetParserResult(ParserExceptionHandling.ThrowAllExceptions,
                                                                   _receiveBuffer, _stateData, _pqIntermediateData);
            if (parserResult == ParserResult.Success)
            {
                _pqDataSingleInstrument = _pqIntermediateData.InstrumentUsed;
                _actualFamily = InstrumentProperties.GetInstrumentFamily(_pqDataSingleInstrument);

                if (_actualFamily != Family.Unknown)
                {
                    switch (_actualFamily)
                    {
                        // PowerQ and PowerQPlus are fully identified by the basic reply. Every
                        // other known family also needs the extended stage.
                        case Family.PowerQPlus:
                        case Family.PowerQ:
                            State = ParserState.Idle;

                            OnModelDetected(new InstrumentDetectedEventArgs(_pqDataSingleInstrument));

                            break;

                        default:
                            State = ParserState.InstrumentModelRequestBasicInfoReceived;
                            break;
                    }
                }
                else
                {
                    Log.DebugWriteLine(this, "All data parsed ok, but instrument not supported");
                    // InstrumentNotSupported is not in the no-retry set, so OnParsingError sends
                    // the request again until the cap is reached. The message carries the model
                    // and versions for the log.
                    OnParsingError(new ParsingErrorEventArgs(ParsingErrorEventArgs.ErrorType.InstrumentNotSupported,
                                                             State.ToString(),
                                                             "Model:" + _pqDataSingleInstrument.Model + ",Hw:" +
                                                             _pqDataSingleInstrument.HardwareVersionSimple + ",Fw:" +
                                                             _pqDataSingleInstrument.FirmwareVersionSimple));
                }
                
            }
        }

        /// <summary>
        /// Reuses the IntermediateData from the first stage and reports the instrument captured
        /// there once the extended parse succeeds.
        /// </summary>
        private void InstrumentModelRequestBasicInfoReceived()
        {
            _parserStructs = new PQ100Structs();

            var parserExtData = _parserStructs.GetInstDataExt();

            ParserResult parserResult = parserExtData.GetParserResult(ParserExceptionHandling.ThrowAllExceptions,
                                                                      _receiveBuffer, _stateData,
                                                                      _pqIntermediateData);
            if (parserResult != ParserResult.Success)
                return;

            State = ParserState.Idle;

            OnModelDetected(new InstrumentDetectedEventArgs(_pqDataSingleInstrument));
        }

        #endregion

        #region Signaling event

        protected virtual void OnModelDetected(InstrumentDetectedEventArgs e)
        {
            Log.DebugWriteLine(this, "Instrument model detected");

            int remainingBytes = _receiveBuffer.Length;
            
            Log.DebugWriteLine(this, "Receive buffer contains ", remainingBytes.ToString(), " bytes");

            // Copying the delegate first means that a handler removed between the null check and
            // the call cannot cause a null invocation.
            EventHandler<InstrumentDetectedEventArgs> handler = ModelDetected;
            if (handler != null)
                handler(this, e);
        }

        protected virtual void OnParsingError(ParsingErrorEventArgs e)
        {
            // Only LinkNotEstablished and Unknown stop retrying at once. Timeout and
            // InstrumentNotSupported, for example, retry while _numberOfRetries is below the cap.
            bool keepRetrying = e.ActualErrorType != ParsingErrorEventArgs.ErrorType.LinkNotEstablished &&
                                e.ActualErrorType != ParsingErrorEventArgs.ErrorType.Unknown;

            if (_numberOfRetries < MaxNumberOfRetries && keepRetrying)
            {
                // On a retry the error is not raised and the state returns to
                // InstrumentModelRequestStarted.
                TryInstrumentDetection();
                return;
            }

            // The args are rebuilt so that the reported parser state is the one in effect before
            // Error is set below.
            var parsingErrorEventArgs = new ParsingErrorEventArgs(e.ActualErrorType, State.ToString(), e.AdditionalInfo);
            Log.DebugWriteLine(this, "PARSING FAILED! Last state was ", parsingErrorEventArgs.ActualParserState);

            State = ParserState.Error;
            int remainingBytes = _receiveBuffer.Length;

            Log.DebugWriteLine(this, "Receive buffer contains ", remainingBytes.ToString(), " bytes");

            if (remainingBytes > 0)
            {
                // The hex dump is capped at 8192 bytes, so a 10000-byte backlog logs only its
                // first 8192 bytes.
                const int kMaxBytes = 8192;
                if (remainingBytes > kMaxBytes)
                    remainingBytes = kMaxBytes;
                Log.FlushHexData(this, _receiveBuffer.Peek(remainingBytes), remainingBytes, "Dumping unparsed data (first " + remainingBytes + " bytes)");
            }

            EventHandler<ParsingErrorEventArgs> handler = ParsingError;

            if (handler != null)
                handler(this, parsingErrorEventArgs);
        }

        private void TryInstrumentDetection()
        {
            // Each attempt clears the buffer so that bytes from an earlier reply cannot mix into
            // the new one. If the request cannot be sent, the parser disposes itself, which sets
            // the state to Idle and detaches handlers; the connection has already raised the error.
            _numberOfRetries++;
            _receiveBuffer.Clear();
            _parserStructs = new PQ92Structs();
            State = ParserState.InstrumentModelRequestStarted;
            if (_instrumentConnection.TrySendInstrumentInfoRequest())
            {
                // Enabling the timer here, together with the State reset just above, starts a
                // fresh timeout window for each attempt.
                _watchdogTimer.Enabled = true;
            }
            else
            {
                Dispose();
            }
        }

        #endregion
    }
}
