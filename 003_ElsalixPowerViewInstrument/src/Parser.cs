/*
 * Downloads records, the record list, single record-list entries, full flash memory and test
 * sequences from an instrument, and feeds the received bytes to a state machine that subclasses
 * implement. A public Start method records which request is active and resets the retry count. A
 * Try method then clears the receive buffer, sends the request over the InstrumentConnection and
 * starts the background loop. Connection events fill the receive buffer only after the connection
 * signals ReadyToSendData, and they also report block progress and errors into the shared fields.
 * The loop calls SingleStateTransition while bytes are queued, and the watchdog turns stalls into
 * timeout errors. Errors raised through OnParsingError either reissue the last request, while
 * fewer than MaxNumberOfRetries attempts have been made, or reach ParsingError subscribers.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Elsalix.PowerView.Common;
using Elsalix.PowerView.PQ;
using Elsalix.PowerView.Connections;
using System.Diagnostics;
using System.Runtime.InteropServices;

#endregion

namespace Elsalix.PowerView.Instrument
{
    /// <summary>
    /// Base for instrument-specific parsers. It owns the connection, the receive buffer, the shared
    /// StateData and the retry and progress bookkeeping. Derived classes supply the per-state
    /// parsing in SingleStateTransition and their own structures in InitializeNativeData. The
    /// parser thread runs at below-normal priority and is put into standby by the constructor until
    /// a Start method issues a request.
    /// </summary>
    internal abstract class Parser : AsyncProcessor, IParser
    {
        #region Constants

        /// <summary>
        /// Max number of retries for data download and parsing
        /// </summary>
        public const int MaxNumberOfRetries = 3;
        #endregion

        #region Variables

        /// <summary>
        /// State of Parser
        /// </summary>
        private volatile ParserState state;

        /// <summary>
        /// Last command sent to the instrument
        /// </summary>
        protected ParserState lastReceivedCommand;

        /// <summary>
        /// Flag signaling that actual length of data to be downloaded is known
        /// </summary>
        private volatile bool lengthInfoReceived;
        
        /// <summary>
        /// List of all PQ intermediate data records
        /// </summary>
        protected IntermediateData[] pqIntermediateDataList;

        /// <summary>
        /// PQ Data object for one particular record
        /// </summary>
        protected PQDataSingleRecord pqDataSingleRecord;

        /// <summary>
        /// Buffer for data received from instrument
        /// </summary>
        protected BinaryQueue receiveBuffer;

        /// <summary>
        /// Structure containing all intermediate data for current record
        /// </summary>
        protected IntermediateData pqIntermediateData;

        /// <summary>
        /// Record entry to download
        /// </summary>
        protected IRecordEntryInfo currentRecordEntryInfo;

        /// <summary>
        /// Structures used by parser for parsing instrument data
        /// </summary>
        protected BaseStructs parserStructs = null;

        /// <summary>
        /// Structure for holding parser state data
        /// </summary>
        protected StateData stateData = null;

        /// <summary>
        /// Flag ready to start parser
        /// </summary>
        private bool readyToStartParser;       // True if all necessary handlers added and determined that parser can be used

        /// <summary>
        /// Instrument connection for communicating with remote instrument
        /// </summary>
        protected InstrumentConnection instrumentConnection;

        /// <summary>
        /// Flag for signaling stop from caller
        /// </summary>
        protected volatile bool ExternalStopRequest;

        //Handling progress indication

        private float progress = 0.0f;              // Private progress storage
        private float previousProgress = 0.0f;      // Previous progress storage
        /// <summary>
        /// UpdateProgress averages this fraction with the parse fraction, and only while the
        /// connection reports a block download in progress.
        /// </summary>
        private float blockDataDownloadProgress;    // Progress of current block download
        private int actualBytesDownloaded;          // Actual number of bytes downloaded
        /// <summary>
        /// Copied from the connection's block progress event. OnParsingError compares it with the
        /// small-record threshold to decide whether a retry is allowed, and every progress event
        /// carries it.
        /// </summary>
        private int totalBytesExpected;             // Total bytes expected from download of current record
        /// <summary>
        /// Set back to zero when a pass sees no change in the buffer, so it counts consecutive busy
        /// passes. MainLoopBody inserts one 10 ms pause once it exceeds 150.
        /// </summary>
        private int cycleCount;                     // Counter for loop iterations, used by dynamic loop delay

        /// <summary>
        /// Attempts made for the current request. Each Start method sets it to 0 and each Try
        /// method adds 1 before sending, so the first attempt counts as 1. With MaxNumberOfRetries
        /// at 3, failures of attempts 1 and 2 may be retried, and the failure of attempt 3 is
        /// reported.
        /// </summary>
        protected int numberOfRetries;
        #endregion

        #region Abstract methods


        /// <summary>
        /// Performs single state operation
        /// </summary>
        protected abstract void SingleStateTransition();

        /// <summary>
        /// Called once by the constructor after stateData has been created and filled with the
        /// instrument's DataProcessing and properties, so overrides can use stateData.
        /// </summary>
        protected abstract void InitializeNativeData();

        #endregion

        #region Main processor body

        /// <summary>
        /// One pass of the background loop. It runs one state transition when bytes are queued,
        /// then picks the delay before the next pass from whether the queue length changed.
        /// Exceptions from the transition are logged and turned into an Unknown parsing error,
        /// which may already restart the request. The finally block stops the parser only if it is
        /// still in Error after that.
        /// </summary>
        protected override void MainLoopBody()
        {
            // Length is sampled before the transition, so the comparison below sees whether the
            // buffer was consumed or refilled during this pass. After Dispose the buffer is null
            // and counts as empty.
            int bytesInQueue = receiveBuffer == null ? 0 : receiveBuffer.Length;

            // With an empty queue no transition runs, so subclasses are only called when there is
            // something to parse.
            if (bytesInQueue != 0)
            {
                try
                {
                    // A transition runs only while a request is active. Progress is reported only
                    // if that transition left the parser neither failed nor idle, so a pass that
                    // ends the download sends no further intermediate value.
                    if (!IsIdle && !IsError)
                    {
                        SingleStateTransition();
                        if (!IsError && !IsIdle)
                        {
                            UpdateProgress();
                        }
                    }
                }
                catch (Exception ex)
                {
                    string exceptionDetails = string.Format("Exception: {0}, source: {1}", ex.Message, ex.Source);

                    // The inner exception's message is added when present, so the log line carries
                    // the underlying cause as well.
                    if (ex.InnerException != null && ex.InnerException.Message != null)
                    {
                        exceptionDetails += "Inner: " + ex.InnerException.Message;
                    }

                    Log.WriteLine(this, "Main Parser Loop: ", exceptionDetails);
                    Log.WriteException(this, "Main Parser Loop", ex);
                    // The state is turned into text before OnParsingError runs, because
                    // OnParsingError switches it to Error and may then restart the request.
                    OnParsingError(new ParsingErrorEventArgs(ParsingErrorEventArgs.ErrorType.Unknown, EnumHelper<ParserState>.ToString(State), ex.Message));
                }
                finally
                {
                    // in every case
                    if (IsError)
                    {
                        Log.WriteLine(this, "Error state, stopping Parser");
                        //parser has to be stopped in such case
                        Stop();
                    }
                }
            }
            // FB-16761 - when parser disposed it should trigger error state
            if (this.receiveBuffer == null && this.State != ParserState.Idle)
            {
                // An idle parser is left idle. Any other state becomes Error, which
                // ShouldStopRunning reports to the base loop.
                this.State = ParserState.Error;
            }
            if (IsError || IsIdle)
            {
                return;
            }
            try
            {
                // By here the buffer is not null, because both null cases have already returned.
                // An unchanged length means nothing was consumed and nothing new arrived, so the
                // loop backs off to 50 ms. For example, 0 bytes before and after the pass counts
                // as waiting.
                if (receiveBuffer.Length == bytesInQueue)
                {
                    cycleCount = 0;
                    LoopDelayInMs = 50;
                }
                else
                {
                    Log.DebugWriteLine(this, "Receive buffer length: ", receiveBuffer.Length.ToString());
                    // Any change in queue length counts as activity for the watchdog, whether
                    // bytes were parsed or newly received.
                    ResetWatchdogTimer();

                    // During sustained traffic the loop runs with no delay. Once the counter
                    // passes 150, one pass waits 10 ms and the count starts over, so the loop does
                    // not run without pause for long.
                    if (cycleCount > 150)
                    {
                        LoopDelayInMs = 10;
                        cycleCount = 0;
                    }
                    else
                    {
                        LoopDelayInMs = 0;
                    }
                }

                cycleCount++;
            }
            catch (Exception ex)
            {
                Log.WriteException(this, "After main body", ex);
            }
        }

        #endregion

        #region AsyncProcessor overrides

        protected override void FinalCleanup()
        {
        }

        /// <summary>
        /// The base processor is told to stop once the parser is in Error; Idle does not trigger a
        /// stop here.
        /// </summary>
        protected override bool ShouldStopRunning
        {
            get { return IsError; }
        }

        /// <summary>
        /// Reacts only while a request is active and, when a connection exists, only while it is
        /// forwarding data. It stops the loop and reports Timeout when nothing is queued, or
        /// ExpectedDataNotReceived when bytes are left unparsed. OnParsingError uses that
        /// difference when deciding whether to send a stop request before retrying.
        /// </summary>
        protected override void OnWatchdogTimeout()
        {
            // DIA-11738
            // On raw data recorder Parser can be in idle state and this is normal situation
            // after raw data download is finished.
            if (!IsError && !IsIdle)
            {
                // Only trigger parsing error if PowerSquare is connected and forwarding data 
                // or if Instrument connection is not initialize 
                if (instrumentConnection == null || (instrumentConnection != null && instrumentConnection.ForwardingData))
                {
                    Stop();

                    if (receiveBuffer.Length == 0)
                    {
                        Log.DebugWriteLine(this, "Communication Timeout");
                        OnParsingError(new ParsingErrorEventArgs(ParsingErrorEventArgs.ErrorType.Timeout));
                    }
                    else
                    {
                        Log.DebugWriteLine(this, "Expected data was not received");
                        OnParsingError(new ParsingErrorEventArgs(ParsingErrorEventArgs.ErrorType.ExpectedDataNotReceived));
                    }
                    return;
                }
            }
            // If we are here, we should not trigger watchdog
            Log.DebugWriteLine(this, "Watchdog timeout in parser, but error was not triggered");
        }

        /// <summary>
        /// Watchdog period in milliseconds, taken from the connection, or 4000 without one. If
        /// reading it fails, the parser is put into Error, which ShouldStopRunning turns into a
        /// stop, and 4000 is still returned.
        /// </summary>
        public override int WatchdogTime
        {
            get
            {
                // Defaulting to 4 sec
                int watchdogTime = 4000;

                try
                {
                    if (instrumentConnection != null)
                    {
                        watchdogTime = instrumentConnection.WatchdogTime;
                    }
                }
                catch (Exception ex)
                {
                    Log.WriteException(this, ex);
                    State = ParserState.Error;
                    // Defaulting to 4 sec
                    watchdogTime = 4000;
                }
                return watchdogTime;
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// State accessor
        /// </summary>
        protected ParserState State
        {
            get
            {
                return state;
            }
            set
            {
                // Only real changes are stored and logged, so assigning the same state again
                // leaves the log quiet.
                if (state != value)
                {
                    state = value;
                    Log.PropertyChanged(this, "State", EnumHelper<ParserState>.ToString(value));
                }
            }
        }


        /// <summary>
        /// Length info received accessor
        /// </summary>
        public bool LengthInfoReceived
        {
            get
            {
                return lengthInfoReceived;
            }
            set
            {
                // Clearing this flag from outside makes the raw data handler drop incoming bytes
                // until ReadyToSendData sets it again.
                lengthInfoReceived = value;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Advances a running CRC16 and the remaining byte count over one structure at the front of
        /// the receive buffer, sized by its marshalled layout. The buffer must already hold that
        /// many bytes, and remainingDataLength should be at least that size because it is unsigned.
        /// Example: a type that marshals to 24 bytes, with 100 bytes remaining, leaves 76.
        /// </summary>
        protected void UpdateDataLengthAndCRC(ref ushort calculatedCRC, ref uint remainingDataLength, Type anyType)
        {
            ushort structSize = (ushort)Marshal.SizeOf(anyType);

            calculatedCRC = Conversion.CRC16Update(calculatedCRC, receiveBuffer.Peek(structSize));
            remainingDataLength -= structSize;
        }

        #endregion

        #region Handlers

        /// <summary>
        /// Handler for getting new data from Instrument Connection
        /// </summary>
        private void instrumentConnection_NewRawDataReceived(object sender, Elsalix.PowerView.Connections.DataReceivedEventArgs e)
        {
            Log.DebugWriteLine(this, "Parser received data from inst.connection");
            // Bytes that arrive before the connection signals ReadyToSendData are dropped, not
            // queued. Each Try method clears the flag before sending, so late bytes from an
            // earlier response are not mixed into the new one.
            if (this.lengthInfoReceived)
            {
                receiveBuffer.Enqueue(e.DataReceived);
            }
            else
            {
                Log.DebugWriteLine(this, "But length info not received yet !!!!");
            }
        }

        /// <summary>
        /// Handler for communication error
        /// </summary>
        private void instrumentConnection_CommunicationError(object sender, InstrumentCommErrorEventArgs e)
        {
            // Every communication error from the connection is reported as LinkNotEstablished and
            // goes through the same retry logic as parsing errors.
            OnParsingError(new ParsingErrorEventArgs(ParsingErrorEventArgs.ErrorType.LinkNotEstablished));
        }

        /// <summary>
        /// Handler for parsing error
        /// </summary>
        private void instrumentConnection_ParsingError(object sender, ParsingErrorEventArgs e)
        {
            // Errors found by the connection go unchanged through the parser's own retry and
            // reporting path.
            OnParsingError(e);
        }

        /// <summary>
        /// Handler for ready to send data
        /// </summary>
        private void instrumentConnection_ReadyToSendData(object sender, EventArgs e)
        {
            Log.DebugWriteLine(this, "Length info received");
            // Opens the gate in the raw data handler, so received bytes are queued from now on.
            lengthInfoReceived = true;
        }

        /// <summary>
        /// Handler for block download progress change.
        /// </summary>
        private void instrumentConnection_BlockDownloadProgressChanged(object sender, Elsalix.PowerView.Connections.ProgressUpdatedEventArgs e)
        {
            Log.DebugWriteLine(this, "instrumentConnection_BlockDownloadProgressChanged, blockDataDlPrg=", e.Progress.ToString("0.000"));
            this.blockDataDownloadProgress = e.Progress;
            this.actualBytesDownloaded = e.ActualBytesDownloaded;
            this.totalBytesExpected = e.TotalBytesToDownload;
            // The connection's totals drive the parse fraction in UpdateProgress. For example,
            // 1000 bytes expected with 250 downloaded gives remainingDataLength 750. These fields
            // are updated even in Error, so the byte count logged by LogSpecificErrorData stays
            // current.
            this.stateData.totalExpectedData = (uint)e.TotalBytesToDownload;
            this.stateData.remainingDataLength = (uint)(this.stateData.totalExpectedData - actualBytesDownloaded);
            if (IsError)
            {
                //if error happened, then parser is in error state, and stops grabbing chunks of data
                //(that's why mentioned check is present above)
                // The progress bar should not be updated as the actual file download is not complete yet
                Log.DebugWriteLine(this, "Parser is in error state currently");
                return;
            }

            // Only a parser that is still working reports the new value and resets the watchdog
            // for this activity.
            UpdateProgress();
            ResetWatchdogTimer();
        }

        #endregion

        #region Progress reporting

        /// <summary>
        /// Resets progress information for another download
        /// </summary>
        private void ResetProgress()
        {
            // Clears both inputs of the averaged progress and the byte count. previousProgress is
            // kept, so the next UpdateProgress can still see the drop from the last reported value
            // and send it.
            blockDataDownloadProgress = 0f;
            actualBytesDownloaded = 0;
            Progress = 0f;
        }

        /// <summary>
        /// Progress notification sending
        /// </summary>
        protected void UpdateProgress()
        {
            // When a whole record or the record list has been received, 1.0 is reported at once,
            // and the fraction and change filter are skipped.
            if ((this.State == ParserState.RecordRequestAllDataReceived) || (this.State == ParserState.RecordListRequestDataReceived))
            {
                this.OnProgressChanged(new Elsalix.PowerView.Connections.ProgressUpdatedEventArgs(1f, this.totalBytesExpected, this.actualBytesDownloaded));
                return;
            }
            float currProgress = 0.0f;
            Elsalix.PowerView.Connections.InstrumentConnection instrConnection = instrumentConnection;

            if (stateData.totalExpectedData > 0)
            {
                // Parse fraction: 1000 bytes expected with 250 remaining gives 0.75. With no total
                // known yet, the fraction is 0.
                currProgress = (float)(stateData.totalExpectedData - stateData.remainingDataLength) / (float)(stateData.totalExpectedData);
            }
            else
            {
                currProgress = 0;
            }

            // While the connection still downloads blocks, the value is the mean of the parse
            // fraction and the block fraction: 0.75 and 0.5 give 0.625.
            if (instrConnection != null && instrConnection.BlockDownloadInProgress == true)
            {
                currProgress += blockDataDownloadProgress;
                currProgress /= 2f;
            }

            //show progress until actual whole file download is completed, otherwise the progress
            //will jump to 100%completed while waiting to complete the file download operation

            if (currProgress > 0.0f)
            {
                Progress = currProgress;
            }
            else
            {
                // A result of zero or below goes through ResetProgress, which clears the block
                // fraction and byte count as well.
                ResetProgress();
            }

            // Events are sent only when the value moved by more than 0.0001 since the last report,
            // and values above 1.0 are clamped to 1.0 before sending. For example, a move from 0.5
            // to 0.50005 sends nothing.
            if (Math.Abs((double)(Progress - previousProgress)) > 0.0001)
            {
                Log.DebugWriteLine(this, "Progress: ", Progress.ToString(), " Act. bytes dl. ", actualBytesDownloaded.ToString());
                if (Progress > 1.0)
                {
                    Progress = 1.0f;
                    Log.DebugWriteLine(this, "PROGRESS > 100% !!!");
                }
                OnProgressChanged(new ProgressUpdatedEventArgs(Progress, this.totalBytesExpected, this.actualBytesDownloaded));
                previousProgress = Progress;
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Logs specific info for specific error
        /// </summary>
        private void LogSpecificErrorData(ParsingErrorEventArgs e)
        {
            // The copied args exist only to get the current state as text for the log. Each error
            // passed to OnParsingError moves the parser into Error here, before any retry decision
            // is made.
            ParsingErrorEventArgs errorWithData = new ParsingErrorEventArgs(e.ActualErrorType, State.ToString(), e.AdditionalInfo);

            Log.WriteLine(this, "PARSING FAILED! Error: ", e.ActualErrorType.ToString(),
                ", last parser state was ", errorWithData.ActualParserState,
                ", last RunState was ", runState.ToString());
            State = ParserState.Error;

            Log.WriteLine(this, "parsing failed at byte ", actualBytesDownloaded.ToString("#,##0"));

            //Show amount of bytes in queue
            if (receiveBuffer != null)
            {
                int bytesInQueue = receiveBuffer.Length;
                Log.WriteLine(this, "Receive buffer contains ", bytesInQueue.ToString(), " bytes");
                if (bytesInQueue > 0)
                {
                    // At most 8192 bytes are dumped: with 20000 bytes queued, only the first 8192
                    // go to the log.
                    if (bytesInQueue > 8192)
                    {
                        bytesInQueue = 8192;
                    }
                    Log.FlushHexData(this, receiveBuffer.Peek(bytesInQueue), bytesInQueue, "Dumping unparsed data (first " + bytesInQueue + " bytes)");
                }
            }
            else
            {
                Log.WriteLine(this, "Receive buffer is already disposed");
            }
        }

        protected bool IsError
        {
            get { return state == ParserState.Error; }
        }

        protected bool IsIdle
        {
            get { return state == ParserState.Idle; }
        }

        /// <summary>
        /// Starts record download from instrument through connection
        /// </summary>
        protected void TryRecordDownload(int recordNumber)
        {
            try
            {
                Log.DebugWriteLine(this, "TryRecordDownload", " start");
                // Logging the displayed entry number is best effort; any exception from it is
                // swallowed so that it cannot stop the download.
                try
                {
                    InstrumentProperties ip = InstrumentProperties.FromInstrument(this.pqIntermediateData.InstrumentUsed);
                    Log.WriteLine(this, " - - - - - - STARTING RECORD DOWNLOAD (", recordNumber.ToString(), ") - Displayed entry no. ", ip.GetDisplayRecordEntryNumber(this.pqIntermediateDataList[recordNumber]));
                }
                catch
                {
                }
                // The attempt is counted before anything can fail, so an exception below still
                // uses up one attempt.
                this.numberOfRetries++;
                ResetProgress();
                receiveBuffer.Clear();

                //Note, this is entry number - record no + 1 is record number
                if (recordNumber > 0)
                {
                    // Zero and negative numbers both select record 0, while requestedRecordNo
                    // below keeps the number as passed.
                    stateData.currentRecordNo = recordNumber;
                }
                else
                {
                    stateData.currentRecordNo = 0;
                }
                stateData.totalExpectedData = 0;

                // Clearing the flag makes the raw data handler drop bytes until the connection
                // reports ReadyToSendData for this request.
                lengthInfoReceived = false;
                this.stateData.circularMiddleRecEndParsed = false;
                // The requested size comes from the record's entry in pqIntermediateDataList, so
                // that list must already hold an entry at currentRecordNo. When the request is not
                // sent, the state and loop stay as they were and no error is raised.
                bool requestSent = instrumentConnection.TrySendRecordRequest(stateData.currentRecordNo, pqIntermediateDataList[stateData.currentRecordNo].TotalRecordSize);
                if (requestSent)
                {
                    // Clearing again discards anything queued while the request was being sent.
                    // The state is set before Start, so the first loop pass already sees an active
                    // request.
                    receiveBuffer.Clear();
                    stateData.requestedRecordNo = recordNumber;
                    State = ParserState.RecordRequestStarted;
                    Start();
                }
            }
            catch (Exception ex)
            {
                Log.WriteException(this, ex);
                Log.DebugWriteLine(this, "TryRecordDownload", " EXCEPTION");
                OnParsingError(new ParsingErrorEventArgs(ParsingErrorEventArgs.ErrorType.Unknown));
            }
        }

        /// <summary>
        /// Starts flash download from instrument through connection.
        /// </summary>
        private void TryFlashDownload()
        {
            try
            {
                Log.DebugWriteLine(this, "TryFlashDownload", " start");

                numberOfRetries++;
                ResetProgress();
                // The buffer limits are raised before the request, using the same values as
                // TryTestSequenceDownload.
                receiveBuffer.TrimThreshold = 1.0;
                receiveBuffer.Capacity = 9000000;
                receiveBuffer.Clear();
                stateData.totalExpectedData = 0;
                lengthInfoReceived = false;
                bool requestSent = instrumentConnection.TrySendRecordRequest(65534, 8650752);

                if (requestSent)
                {
                    receiveBuffer.Clear();
                    // requestedRecordNo keeps 65534, so that OnParsingError can tell this download
                    // apart from a test sequence; both share FlashDownloadStarted.
                    stateData.requestedRecordNo = 65534;
                    State = ParserState.FlashDownloadStarted;
                    Start();
                }
            }
            catch (Exception ex)
            {
                Log.WriteException(this, ex);
                Log.DebugWriteLine(this, "TryFlashDownload", " EXCEPTION");
                OnParsingError(new ParsingErrorEventArgs(ParsingErrorEventArgs.ErrorType.Unknown));
            }
        }


        /// <summary>
        /// Starts test sequence download from instrument's flash memory through connection.
        /// </summary>
        private void TryTestSequenceDownload()
        {
            try
            {
                Log.DebugWriteLine(this, "TryTestSequenceDownload", " start");
                numberOfRetries++;
                ResetProgress();
                receiveBuffer.TrimThreshold = 1.0;
                receiveBuffer.Capacity = 9000000;
                receiveBuffer.Clear();
                stateData.totalExpectedData = 0;
                lengthInfoReceived = false;
                bool requestSent = instrumentConnection.TryTestSequenceDownload(8650752);

                if (requestSent)
                {
                    receiveBuffer.Clear();
                    // The test sequence uses the flash download's size and state but records
                    // requestedRecordNo 1, which sends a retry back here instead of to
                    // TryFlashDownload.
                    stateData.requestedRecordNo = 1;
                    State = ParserState.FlashDownloadStarted;
                    Start();
                }
            }
            catch (Exception ex)
            {
                Log.WriteException(this, ex);
                Log.DebugWriteLine(this, "TryTestSequenceDownload", " EXCEPTION");
                OnParsingError(new ParsingErrorEventArgs(ParsingErrorEventArgs.ErrorType.Unknown));
            }
        }


        /// <summary>
        /// Starts record list download from instrument through connection.
        /// </summary>
        private void TryRecordListDownload()
        {
            try
            {
                Log.DebugWriteLine(this, "TryRecordListDownload", " start");

                numberOfRetries++;
                ResetProgress();
                receiveBuffer.Clear();
                stateData.totalExpectedData = 0;
                stateData.circularMiddleRecEndParsed = false;
                lengthInfoReceived = false;
                // Unlike flash downloads, the record list request leaves the buffer limits
                // unchanged and does not set requestedRecordNo.
                bool requestSent = instrumentConnection.TrySendRecordListRequest();

                if (requestSent)
                {
                    receiveBuffer.Clear();
                    State = ParserState.RecordListRequestStarted;
                    Start();
                }
            }
            catch (Exception ex)
            {
                Log.WriteException(this, ex);
                Log.DebugWriteLine(this, "TryRecordListDownload", " EXCEPTION");
                OnParsingError(new ParsingErrorEventArgs(ParsingErrorEventArgs.ErrorType.Unknown));
            }
        }

        private void TryRecordEntryDownload(int recordNumber)
        {
            try
            {
                Log.DebugWriteLine(this, "TryRecordEntryDownload", " start");

                numberOfRetries++;
                ResetProgress();
                receiveBuffer.Clear();
                stateData.totalExpectedData = 0;
                stateData.circularMiddleRecEndParsed = false;
                lengthInfoReceived = false;
                bool requestSent = instrumentConnection.TrySendRecordListRequest(recordNumber);

                if (requestSent)
                {
                    receiveBuffer.Clear();
                    State = ParserState.RecordListSingleEntryRequestStarted;
                    stateData.currentRecordNo = recordNumber;
                    stateData.requestedRecordNo = recordNumber;
                    // The state machine is told to expect entries up to and including this one:
                    // entry 4 sets expectedNumberOfItems to 5. The record numbers are set only
                    // after a successful send, so a failed send keeps the previous values.
                    stateData.expectedNumberOfItems = recordNumber + 1;
                    Start();
                }
            }
            catch (Exception ex)
            {
                Log.WriteException(this, ex);
                Log.DebugWriteLine(this, "TryRecordEntryDownload", " EXCEPTION");
                OnParsingError(new ParsingErrorEventArgs(ParsingErrorEventArgs.ErrorType.Unknown));
            }
        }


        #endregion

        /// <summary>
        /// Accessor for progress
        /// </summary>
        protected float Progress
        {
            get
            {
                return progress;
            }
            set
            {
                if (progress != value)
                {
                    progress = value;
                }
            }
        }

        /// <summary>
        /// Ready to start accessor
        /// </summary>
        public bool ReadyToStartParser
        {
            get
            {
                return readyToStartParser;
            }
            protected set
            {
                // Set true at the end of Initialize, after the buffer exists and the connection
                // handlers are attached.
                readyToStartParser = value;
            }
        }

        /// <summary>
        /// Starts getting record list
        /// </summary>
        public void StartRecordListDownload()
        {
            Log.DebugWriteLine(this, "StartRecordListDownload() started");
            // lastReceivedCommand selects which Try method OnParsingError calls on a retry, and
            // the attempt count restarts at zero for each new request.
            this.lastReceivedCommand = ParserState.RecordListRequestStarted;
            this.numberOfRetries = 0;
            TryRecordListDownload();
        }

        public void StartRecordListSingleEntryDownload(IRecordEntryInfo recordEntry)
        {
            // Stored so OnRecordDownloaded can read its Destination when the result is delivered.
            currentRecordEntryInfo = recordEntry;
            Log.DebugWriteLine(this, string.Format("StartRecordListSingleEntryDownload({0:0}) started", recordEntry.RecordEntryNumber));
            this.lastReceivedCommand = ParserState.RecordListSingleEntryRequestStarted;
            this.numberOfRetries = 0;
            TryRecordEntryDownload(recordEntry.RecordEntryNumber);
        }

        public void StartRecordDownload(IRecordEntryInfo recordEntry)
        {
            currentRecordEntryInfo = recordEntry;
            Log.DebugWriteLine(this, string.Format("StartRecordDownload({0:0}) started", recordEntry.RecordEntryNumber));
            this.lastReceivedCommand = ParserState.RecordRequestStarted;
            this.numberOfRetries = 0;
            // The entry number is used directly as the index into pqIntermediateDataList inside
            // TryRecordDownload.
            TryRecordDownload(recordEntry.RecordEntryNumber);
        }

        /// <summary>
        /// Starts getting full flash memory
        /// </summary>
        public void StartFlashDownload()
        {
            Log.DebugWriteLine(this, "Starting full flash download");
            this.lastReceivedCommand = ParserState.FlashDownloadStarted;
            this.numberOfRetries = 0;
            TryFlashDownload();
        }

        /// <summary>
        /// Starts getting full flash memory containing test sequence data
        /// </summary>
        public void StartTestSequenceDownload()
        {
            Log.DebugWriteLine(this, "Starting test sequence download");
            // Shares FlashDownloadStarted with full flash downloads; the requestedRecordNo set by
            // TryTestSequenceDownload tells the two apart on retry.
            this.lastReceivedCommand = ParserState.FlashDownloadStarted;
            this.numberOfRetries = 0;
            TryTestSequenceDownload();
        }

        #region Events

        // Public event emitter for updating PQ Data

        /// <summary>
        /// List of all record descriptions on instrument accessor
        /// </summary>
        public event EventHandler<RecordListDownloadedEventArgs> RecordListDownloaded;
        protected void OnRecordListDownloaded(RecordListDownloadedEventArgs e)
        {
            Log.DebugWriteLine(this, "Record List Request, Parsing was successful");
            EventHandler<RecordListDownloadedEventArgs> handler = RecordListDownloaded;
            if (handler != null)
            {
                // Exceptions from subscribers are logged and neither reach the parser thread nor
                // start a retry.
                try
                {
                    handler(this, e);
                }
                catch (Exception ex)
                {
                    Log.WriteException(this, "Exception while handling OnRecordListDownloaded", ex);
                }
            }
        }


        /// <summary>
        /// One single record (or whole flash on request) accessor
        /// </summary>
        public event EventHandler<Elsalix.PowerView.PQ.PQDataEventArgs> RecordDownloaded;
        protected void OnRecordDownloaded(Elsalix.PowerView.PQ.PQDataEventArgs e)
        {
            Log.DebugWriteLine(this, "Record Request, Parsing was successful");

            // Assign destination subsite to record
            if (e.PQData != null
                && e.PQData.PQDataRecords.Count > 0
                && this.currentRecordEntryInfo.Destination != null)
            {
                // Only the first record of the result is bound to the destination from
                // currentRecordEntryInfo. A PQSite destination is created from its ID and set as
                // the record's site. Any other destination is created as a subsite from its ID,
                // wrapped in a new PQSite and set as the record's subsite. The site is then added
                // unless PQSites already contains it.
                PQSite pq = null;

                if (this.currentRecordEntryInfo.DestinationType == PQType.PQSite)
                {
                    pq = PQSite.CreateUsingID(this.currentRecordEntryInfo.Destination);
                    e.PQData.PQDataRecords[0].PQRecordProperties.ActualSiteUsed = pq;
                }
                else
                {
                    PQSubSite subSite = PQSubSite.CreateUsingID(this.currentRecordEntryInfo.Destination);
                    pq = new PQSite();
                    pq.PQSubSites.Add(subSite);

                    e.PQData.PQDataRecords[0].PQRecordProperties.ActualSubSiteUsed = subSite;
                }

                if (!e.PQData.PQSites.Contains(pq))
                {
                    e.PQData.PQSites.Add(pq);
                }
            }

            EventHandler<Elsalix.PowerView.PQ.PQDataEventArgs> handler = RecordDownloaded;
            if (handler != null)
            {
                // Unlike the other events, a subscriber exception here becomes an Unknown parsing
                // error, which may run the record download again.
                try
                {
                    handler(this, e);
                }
                catch (Exception ex)
                {
                    Log.WriteException(this, "Exception while handling OnRecordDownloaded", ex);
                    OnParsingError(new ParsingErrorEventArgs(ParsingErrorEventArgs.ErrorType.Unknown));
                }
            }
        }
        /// <summary>
        /// Progress accessor - for signaling parsing procedure progress
        /// </summary>
        public event EventHandler<Elsalix.PowerView.Connections.ProgressUpdatedEventArgs> ProgressChanged;

        protected virtual void OnProgressChanged(Elsalix.PowerView.Connections.ProgressUpdatedEventArgs e)
        {
            Log.DebugWriteLine(this, "OnProgressChanged enter");
            EventHandler<Elsalix.PowerView.Connections.ProgressUpdatedEventArgs> handler = ProgressChanged;
            if (handler != null)
            {
                try
                {
                    // Subscriber exceptions are logged and ignored, so progress reporting cannot
                    // interrupt parsing.
                    handler(this, e);
                }
                catch (Exception ex)
                {
                    Log.WriteException(this, "Exception while handling OnProgressChanged", ex);
                }
            }
            Log.DebugWriteLine(this, "OnProgressChanged exit");
        }

        /// <summary>
        /// Error Data report accessor - for signaling of any type of potential errors that happened during parsing
        /// </summary>
        public event EventHandler<ParsingErrorEventArgs> ParsingError;
        protected void OnParsingError(ParsingErrorEventArgs e)
        {
            // Retry conditions are: attempts remain, a connection exists, the error is not
            // PortBusy, and the download is not a block-wise download of a large record. If all
            // hold, the request named by lastReceivedCommand is reissued and subscribers are not
            // told. Otherwise the error goes to ParsingError subscribers.
            Log.WriteLine(this, "PARSING ERROR -------------");
            Log.GetStackTrace(this, "PARSING ERROR");
            LogSpecificErrorData(e);
            EventHandler<ParsingErrorEventArgs> handler = ParsingError;

            if (numberOfRetries < MaxNumberOfRetries && instrumentConnection != null)
            {
                // A retry applies when the instrument cannot download partial blocks, single-block
                // download is forced, or the record is below the small-record threshold. A large
                // record on a block-capable instrument without forcing gets no retry here.
                if (!instrumentConnection.InstrumentModel.SupportsPartialBlockDownload
                    || instrumentConnection.CommunicationParameters.ForceSingleBlockDownload
                    || this.totalBytesExpected < instrumentConnection.CommunicationParameters.SmallRecordSizeThreshold)
                {
                    if (e.ActualErrorType != ParsingErrorEventArgs.ErrorType.PortBusy)
                    {
                        Log.WriteLine(this, "Parser will retry this time (retry ", this.numberOfRetries.ToString(), " of max. ", (MaxNumberOfRetries).ToString(), ")");
                        // A failed forced single-block attempt on a block-capable instrument is
                        // retried block-wise. The flag is cleared on the connection's shared
                        // CommunicationParameters, so later downloads on this connection also use
                        // blocks.
                        if (this.instrumentConnection.InstrumentModel.SupportsPartialBlockDownload
                            && this.instrumentConnection.CommunicationParameters.ForceSingleBlockDownload)
                        {
                            // A stop request goes to the instrument only if the buffer does not
                            // end with "err!" and the failure was neither a timeout nor missing
                            // data.
                            if (!receiveBuffer.EndsWith("err!")
                                && e.ActualErrorType != ParsingErrorEventArgs.ErrorType.Timeout
                                && e.ActualErrorType != ParsingErrorEventArgs.ErrorType.ExpectedDataNotReceived)
                            {
                                instrumentConnection.SendStopRequest();
                            }
                            Log.WriteLine(this, "Downloading in blocks this time");
                            instrumentConnection.CommunicationParameters.ForceSingleBlockDownload = false;
                        }
                        switch (this.lastReceivedCommand)
                        {
                            case ParserState.RecordListRequestStarted:
                                this.TryRecordListDownload();
                                return;
                            case ParserState.RecordListSingleEntryRequestStarted:
                                // The stored number is narrowed to ushort before being passed to
                                // the retry.
                                this.TryRecordEntryDownload((ushort)stateData.requestedRecordNo);
                                return;
                            case ParserState.FlashDownloadStarted:
                                // Test sequence downloads share this state; they ask for record 1,
                                // the full memory for record 65534.
                                if (stateData.requestedRecordNo == 65534)
                                {
                                    this.TryFlashDownload();
                                }
                                else
                                {
                                    this.TryTestSequenceDownload();
                                }
                                return;
                            case ParserState.RecordRequestStarted:
                                // Progress is zeroed and announced before the retry, so listeners
                                // see the restart.
                                ResetProgress();
                                OnProgressChanged(new ProviderProgressUpdatedEventArgs(Progress));
                                this.TryRecordDownload((ushort)this.stateData.currentRecordNo);
                                return;
                            default:
                                // Any other command falls through and is reported to subscribers
                                // like a request with no attempts left.
                                Log.WriteLine(this, "Unknown command? Cannot retry");
                                break;
                        }
                    }
                }
            }

            Log.WriteLine(this, "Parsing was interrupted");
            if (this.instrumentConnection != null)
            {
                Log.WriteLine(this, "Total bytes received: ", this.instrumentConnection.BytesReceived.ToString());
            }
            if (handler != null)
            {
                try
                {
                    handler(this, e);
                }
                catch (Exception ex)
                {
                    Log.WriteException(this, "Exception while handling OnParsingError", ex);
                }
            }
        }
        #endregion

        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public Parser(InstrumentProperties instProperties, PortWrapper port)
            : base("Parser")
        {
            Log.ConstructorStarted(this);

            // Initializing connection
            instrumentConnection = new InstrumentConnection(port, instProperties);

            // Setting thread priority
            ThreadPriority = ThreadPriority.BelowNormal;

            // Parser starting in Idle state (InstrumentCommunicationManager starts it manually later on)
            Standby();


            // Initialize is virtual and runs here from the base constructor, before stateData
            // exists and before any derived constructor body, so overrides cannot use stateData.
            // It creates the buffer and attaches the connection handlers, which can fire from then
            // on.
            Initialize();

            // stateData is built after Initialize and filled in before InitializeNativeData, which
            // depends on it.
            stateData = new StateData();
            stateData.DataProcessing = DataProcessing.CreateFrom(instProperties.PQInstrumentDefinition);

            stateData.ConnectedInstrument = instProperties;

            InitializeNativeData();

            // Watchdog timeouts can be switched off for every parser through the global connection
            // settings.
            this.DisableWatchdogTimer = ConnectionSettings.GlobalSettings.DisableWatchdogTimeouts;
            Log.InitSuccess(this);
        }

        /// <summary>
        /// Destructor
        /// </summary>
        ~Parser()
        {
            Log.DestructorStarted(this);
            // Runs the whole Dispose(false) path, including stopping the loop and detaching from
            // the connection.
            Dispose(false);
            Log.ObjectDisposed(this);
        }

        #endregion

        #region Initialization and cleanup


        /// <summary>
        /// Initializes parser and all class variables
        /// </summary>
        protected virtual void Initialize()
        {
            Log.DebugWriteLine(this, "Initializing");

            ResetProgress();

            receiveBuffer = new BinaryQueue(BinaryQueue.ByteOrder.Swapped);

            AttachHandlers();

            // Marking as ready to start
            ReadyToStartParser = true;
        }

        /// <summary>
        /// Attaches all handlers on connections
        /// </summary>
        private void AttachHandlers()
        {
            Log.DebugWriteLine(this, "Attaching handlers");
            // These handlers are the only way connection data, progress and errors reach the
            // parser; DetachHandlers removes the same five.
            instrumentConnection.NewRawDataReceived += instrumentConnection_NewRawDataReceived;
            instrumentConnection.BlockDownloadProgressChanged += instrumentConnection_BlockDownloadProgressChanged;
            instrumentConnection.CommunicationError += instrumentConnection_CommunicationError;
            instrumentConnection.ParsingError += instrumentConnection_ParsingError;
            instrumentConnection.ReadyToSendData += instrumentConnection_ReadyToSendData;
        }

        /// <summary>
        /// Detaches all handlers on connection
        /// </summary>
        private void DetachHandlers()
        {
            Log.DebugWriteLine(this, "Detaching handlers");
            instrumentConnection.NewRawDataReceived -= instrumentConnection_NewRawDataReceived;
            instrumentConnection.BlockDownloadProgressChanged -= instrumentConnection_BlockDownloadProgressChanged;
            instrumentConnection.CommunicationError -= instrumentConnection_CommunicationError;
            instrumentConnection.ParsingError -= instrumentConnection_ParsingError;
            instrumentConnection.ReadyToSendData -= instrumentConnection_ReadyToSendData;
        }

        // Flag: Has Dispose already been called? 
        private bool _disposed = false;

        /// <summary>
        /// Cleans up all resources
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Later calls return at once; _disposed is set only after the cleanup below.
            if (_disposed)
            {
                return;
            }

            Log.DebugWriteLine(this, "Shutdown started");

            // A download still in progress is ended by forcing Error, which ShouldStopRunning
            // reports to the loop.
            if (State != ParserState.Error && State != ParserState.Idle)
            {
                Log.DebugWriteLine(this, "Download interrupted by user");

                // Interrupt download
                State = ParserState.Error;
            }

            Stop();

            // Stop Connection and parser
            ForceStop();
            if (instrumentConnection != null)
            {
                // Handlers are removed before the reference is dropped, so the connection stops
                // calling into this parser.
                DetachHandlers();
                instrumentConnection = null;
            }

            if (receiveBuffer != null)
            {
                //Clearing data
                receiveBuffer.Dispose();
                // MainLoopBody treats a null buffer as the signal to put a non-idle parser into
                // Error.
                receiveBuffer = null;
            }
            Log.DebugWriteLine(this, "Shutdown done");

            // Call base classes dispose
            _disposed = true;
            base.Dispose(disposing);
        }

        void IParser.Standby()
        {
            // Explicit interface member that forwards to the base Standby, the same call the
            // constructor makes.
            base.Standby();
        }

        #endregion
    }

}
