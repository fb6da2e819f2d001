using System;
using System.IO.Ports;
using System.Threading;
using Elsalix.PowerView.Common;

namespace Elsalix.PowerView.Connections
{
	/// <summary>
	/// When communication is ongoing, this class provides the logic behind the communication.
	/// Once successfully connected to the instrument, you can communicate to the instrument
	/// through this class.
	/// 
	/// Usage: Send your command through this interface by setting the properties and if 
	/// successful this class will issue the proper commands. Data from the instrument will be 
	/// returned to the client through events.
	/// </summary>
	public class InstrumentConnection
	{
        #region internal cls:  CommandSender
        class CommandSender
        {
            private readonly InstrumentConnection _parent;
            private readonly ushort _main, _ext1, _ext2;
            private readonly ConnectionState _nextState;

            public CommandSender(InstrumentConnection parent, ConnectionState nextState, ushort mainCommand, ushort extendedCommand1, ushort extendedCommand2)
            {
                _parent = parent;
                _nextState = nextState;
                _main = mainCommand;
                _ext1 = extendedCommand1;
                _ext2 = extendedCommand2;
            }

            public bool SendNow()
            {
                Log.WriteLine(this, "Now sending command (stop request finished)");

                // send the command
                if (_parent.asyncPort.ReadyToSendReceive)
                {
                    Log.WriteLine(this, "Port is ready to send");
                    _parent.asyncPort.Standby();

                    if (_parent.BlockDownloadInProgress && _parent.currentBlockNumber > 0)
                    {
                        _parent.totalBytesReceivedWithoutErrors = (int)((_parent.currentBlockNumber - 1) * _parent.previousExpectedDataOrBlockLength);
                    }
                    else
                    {
                        _parent.totalBytesReceivedWithoutErrors = 0;
                    }

                    _parent.State = ConnectionState.Idle;
                    _parent.mainCommand = _main;
                    _parent.extendedCommand1 = _ext1;
                    _parent.extendedCommand2 = _ext2;

                    byte[] command = new byte[6];
                    _parent.CopyToByteArray(command, 0, _parent.mainCommand, _parent.extendedCommand1, _parent.extendedCommand2);

                    // wait until collects ALL of the instrument left-overs (that can come if
                    // last communication ended in an error)

                    int i = 0;

                    // if port is opened in "safe" (modem) mode, one must be very carefull not to send any command to
                    // port before the time has passed to accomodate any left-overs in modem's receiving buffers.
                    // in such cases, a half-second is minimum time needed to wait and guarantee that new communication
                    // session is done cleanly (i.e. without possible inteference from old undetected instrument's responses
                    // which might have arrived over time span induced by any modem delivery latency.
                    if (_parent.asyncPort.SafeMode)
                    {
                        Thread.Sleep(500);
                    }
                    else
                    {
                        // in other (i.e. non-safe IRDA or USB cable) modes, small delay is enough to 
                        // sync instrument side and establish safe communication with it
                        Thread.Sleep(10);
                    }

                    while (_parent.receiveBuffer.Length > 0 &&
                           (i++ < 20) && (_parent.asyncPort != null && _parent.asyncPort.ReadyToSendReceive))
                    {
                        _parent.receiveBuffer.Clear();
                        Thread.Sleep(500);
                    }

                    if (i < 40 && ((_parent.asyncPort != null) && _parent.asyncPort.ReadyToSendReceive))
                    {
                        _parent.State = ConnectionState.CommunicationStarted;
                        _parent.asyncPort.Write(command);

                        Log.WriteLine(this, "NOW ADDING COMMAND TO QUEUE");

                        Log.FlushHexCommand(this, _main, _ext1, _ext2);
                    }
                    else
                    {
                        if (_parent.asyncPort is TcpPortWrapper)
                        {
                            return TcpIpPostponeSending();
                        }

                        // we didn't receive what was expected -- notify clients through event
                        _parent.OnParsingError(new ParsingErrorEventArgs(
                            ParsingErrorEventArgs.ErrorType.ExpectedDataNotReceived,
                            _parent.State.ToString(),
                            "Instrument might still be sending some old data"));                        

                        return false;
                    }

                    return true;
                }

                Log.WriteLine(this, "Port is NOT ready");

                if (_parent.asyncPort is TcpPortWrapper)
                {
                    return TcpIpPostponeSending();
                }

                Log.WriteLine(this, "Port is NOT TCP/IP");


                // port is not open
                Log.DebugWriteLine(this, "SendCommandCode skipped -- AsyncPort is closed!");
                _parent.OnParsingError(new ParsingErrorEventArgs(
                    ParsingErrorEventArgs.ErrorType.LinkNotEstablished,
                    _parent.State.ToString(),
                    "Port was closed during communication"));                        

                return false;
            }

            private bool TcpIpPostponeSending()
            {
                Log.DebugWriteLine(this, "TcpPortWrapper is closed, will wait until connection is reestablished");

                // port is open but this is a TCP/IP connection, it's in reconnect state.

                _parent.State = ConnectionState.WaitingForPortOpen;
                _parent._portOpenTimer.Start();

                return true;
            }

            public override string ToString()
            {
                return string.Format("Command:{0:x2}{1:x2}{2:x2}, NextState:{3}", _main, _ext1, _ext2, _nextState);
            }
        }

        #endregion

        private enum ConnectionState
        {
            Idle = 0,
            Error = 1,
            CommunicationStarted = 2,
            MainCommandEchoReceived = 3,
            ExtCommandEchoReceived = 4,
            LengthReceived = 5,
            DownloadingSingleBlock = 6,
            ReadyToSendData = 7,
            ForwardingData = 8,
            SendingStopRequest = 9,
            WaitingForPortOpen = 10,
        }

        public const ushort RECORD_CONSTANT_CRC = 0x0C4D;
        public const ushort END_RECORD_DUMMY_CRC = 0xC1CE;
        private static readonly byte[] _stopRequest = { 0x1B, 0x1B, 0x1B, 0x1B, 0x1B, 0x1B };
		
        private readonly PortWrapper asyncPort;
		
		protected int totalBytesReceived;
		protected int totalBytesReceivedWithoutErrors;


        private WatchdogTimer _portOpenTimer = null;

		private bool initSuccess = false;
		private ConnectionState state = ConnectionState.Idle;
		private BinaryQueue receiveBuffer;
		private IInstrumentProperties instrumentModel;
		private InstrumentCommand instrumentCommand;
		private uint expectedDataOrBlockLength = 0;
		private uint previousExpectedDataOrBlockLength = 0;

		private ushort mainCommand, extendedCommand1, extendedCommand2;
		private int retryNumber;
		private ushort currentBlockNumber;
		private ushort currentRecordNumber;
        private int expectedRecordSize;


		#region Properties

        public PortWrapper Port
        {
            get { return asyncPort; }
        }

        private int MaxNumberOfRetries
        {
            get
            { 
                return (asyncPort == null ? 5 : asyncPort.CommunicationParameters.NumberOfTimeoutRetries); 
            }
        }

		private ConnectionState State
		{
			get { return state; }
			set
			{
				state = value;

                Log.PropertyChanged(this, "State", value);

				if (value == ConnectionState.ReadyToSendData ||
					value == ConnectionState.DownloadingSingleBlock)
				{
					// notify client that instrument connection is ready to accept
					// the commands
					OnReadyToSendData(null);
				}
			}
		}

        protected string id = Guid.NewGuid().ToString().Substring(4, 4);


		/// <summary>
		/// Returns true if this instance is in a state of data forwarding (data is received
		/// and should be forwarded to clients).
		/// </summary>
		public bool ForwardingData
		{
			get { return this.state == ConnectionState.ForwardingData; }
		}

		/// <summary>
		/// Returns true if the connection is in the data forwarding state.
		/// </summary>
		private bool ForwardData()
		{
            return State == ConnectionState.ForwardingData;
		}
		#endregion

		protected void CopyToByteArray(byte[] byteArray, int offset,
			ushort mainCommand, ushort extendedCommand1, ushort extendedCommand2)
		{
			if (CommunicationParameters.CommandByteOrder ==
				CommunicationParameters.ByteOrder.Swapped)
			{
				byteArray[offset] = (byte)(mainCommand >> 8);
				byteArray[offset+1] = (byte)(mainCommand);
				byteArray[offset+2] = (byte)(extendedCommand1 >> 8);
				byteArray[offset+3] = (byte)(extendedCommand1);
				byteArray[offset+4] = (byte)(extendedCommand2 >> 8);
				byteArray[offset+5] = (byte)(extendedCommand2);
			}
			else
			{
				byteArray[offset+1] = (byte)(mainCommand >> 8);
				byteArray[offset] = (byte)(mainCommand);
				byteArray[offset+3] = (byte)(extendedCommand1 >> 8);
				byteArray[offset+2] = (byte)(extendedCommand1);
				byteArray[offset+5] = (byte)(extendedCommand2 >> 8);
				byteArray[offset+4] = (byte)(extendedCommand2);
			}
		}



		#region Event Handling

		/// <summary>
		/// Called when new data is received from the instrument.
		/// </summary>
		public event EventHandler<DataReceivedEventArgs> NewRawDataReceived;

		protected void OnNewDataReceived(DataReceivedEventArgs e)
		{
            Log.DebugWriteLine(this, "Notifying clients");
            Log.DebugWriteLine(this, "State = ", state.ToString());

			if(NewRawDataReceived != null)
			{
				try
				{
					NewRawDataReceived(this, e);
				}
				catch (Exception ex)
				{
					Log.WriteException(this, "Exception while handling OnNewDataReceived", ex);
				}
			}
		}


		/// <summary>
		/// Communication error event will be triggered in case of a serial port error
		/// or any other irrecoverable communication error.
		/// </summary>
		public event EventHandler<InstrumentCommErrorEventArgs> CommunicationError;

		protected void OnCommunicationError(InstrumentCommErrorEventArgs e)
		{
			if (this.CommunicationError != null)
			{
				try
				{
					CommunicationError(this, e);
				}
				catch (Exception ex)
				{
					Log.WriteException(this, "Exception while handling InstrumentConnection.OnCommunicationError", ex);
				}
			}
		}


		/// <summary>
		/// Parsing error event will be triggered in case of an unrecoverable 
		/// instrument connection error like timeout of the communication or 
		/// unexpected data.
		/// </summary>
		public event EventHandler<ParsingErrorEventArgs> ParsingError;

		protected void OnParsingError(ParsingErrorEventArgs e)
		{
			Log.WriteLine(this, "Parsing error, last state was ", state.ToString());

			// flush instrument state to recover normal operation
			State = ConnectionState.Error;

            // flush/dump the data buffer 
            if (asyncPort != null)
            {
                asyncPort.SafeMode = true;
                if (null != receiveBuffer && !receiveBuffer.Disposed)
                {
                    int dataSize = receiveBuffer.Length;
                    Log.GetStackTrace(this, "OnParsingError");
                    Log.DebugWriteLine(this, "Receive buffer contains ", dataSize.ToString(), " bytes");
                    if (dataSize > 0)
                    {
                        if (dataSize > 8192)
                        {
                            dataSize = 8192;
                        }

                        Log.FlushHexData(
                            this,
                            receiveBuffer.Peek(dataSize),
                            dataSize,
                            "Dumping unparsed data (first " + dataSize + " bytes)"
                            );
                    }
                }
            }

			if (this.ParsingError != null)
			{
				try
				{
					ParsingError(this, e);
				}
				catch (Exception ex)
				{
					Log.WriteException(this, "Exception while handling OnParsingError", ex);
				}
			}
		}

		/// <summary>
		/// Instructs the instrument model to read the decide wait for the received 
		/// 16-bit or 32-bit data length (next state: ReadyToSendData)
		/// 
		/// or
		/// 
		/// Allow ForwardBlock to call SendReceivedData.
		/// Before allowing this condition is checked to avoid infinite loops in 
		/// this class.
		/// </summary>
        public event EventHandler ReadyToSendData;

		protected void OnReadyToSendData(EventArgs e)
		{
			Log.DebugWriteLine(this, "Ready to send data, notifying clients");
			if(ReadyToSendData != null)
			{
				ReadyToSendData(this, e);
			}
		}
	

        /// <summary>
		/// The BlockDownloadProgress occurs when new blocks of data are downloaded
        /// from the instrument. Event args contains values that can be used to create
        /// progress report on download process (e.g. progress bar)
		/// </summary>
        public event EventHandler<ProgressUpdatedEventArgs> BlockDownloadProgressChanged;

        protected virtual void OnBlockDownloadProgressChanged(ProgressUpdatedEventArgs e)
        {
            if (BlockDownloadProgressChanged != null)
            {
                BlockDownloadProgressChanged(this, e);
            }
        }
		#endregion

		public bool BlockDownloadInProgress
		{
			get
			{
                return
				(instrumentCommand == InstrumentCommand.DownloadSingleRecordBlock ||
                instrumentCommand == InstrumentCommand.TestSequence)
                &&
				instrumentModel.SupportsPartialBlockDownload;
			}
		}


		#region Instrument Connection Properties

		public CommunicationParameters CommunicationParameters
		{
			get { return asyncPort.CommunicationParameters; }
		}

        public IInstrumentProperties InstrumentModel
        { 
            get { return instrumentModel; }
            set { instrumentModel = value; }
        }

		public uint ExpectedDataOrBlockLength
		{
			get { return expectedDataOrBlockLength; }
			set
			{
				expectedDataOrBlockLength = value;
				if (expectedDataOrBlockLength > previousExpectedDataOrBlockLength)
				{
					previousExpectedDataOrBlockLength = expectedDataOrBlockLength;
				}
			}
		}

		public int BytesReceived
		{
			get { return totalBytesReceived; }
		}
		public int BytesReceivedWithoutErrors
		{
			get { return totalBytesReceivedWithoutErrors; }
		}

		public bool InitSuccess
		{
			get { return initSuccess; }
			protected set { initSuccess = value; }
		}

		#endregion


		#region Instrument Connection public functions

		public bool TrySendInstrumentInfoRequest()
		{
            instrumentCommand = InstrumentCommand.GetInstrumentInfo;
			Reset();
			totalBytesReceived = 0;
			totalBytesReceivedWithoutErrors = 0;
			return TryToSendCommand();
		}

		public bool TrySendRecordListRequest(int recordNumber)
		{
            instrumentCommand = InstrumentCommand.DownloadSingleRecordListEntry;
			Reset();
			totalBytesReceived = 0;
			totalBytesReceivedWithoutErrors = 0;
			currentRecordNumber = (ushort) (recordNumber+1);
			return TryToSendCommand();
		}

		public bool TrySendRecordListRequest()
		{
            instrumentCommand = InstrumentCommand.DownloadRecordList;
			Reset();
			totalBytesReceived = 0;
			totalBytesReceivedWithoutErrors = 0;
			return TryToSendCommand();
		}

		public bool TrySendRecordRequest(int recordNumber, ulong expectedRecordSize)
		{
			Log.WriteLine(this, "rec.no=", recordNumber.ToString(), ", exp.rec.size=", expectedRecordSize.ToString());
            if (instrumentModel.SupportsPartialBlockDownload && !CommunicationParameters.ForceSingleBlockDownload)
            {
                if (!CommunicationParameters.AlwaysDownloadSmallRecordsInOneBlock ||
                    (int)expectedRecordSize >= CommunicationParameters.SmallRecordSizeThreshold)
                {
                    instrumentCommand = InstrumentCommand.DownloadSingleRecordBlock;
                }
                else
                {
                    instrumentCommand = InstrumentCommand.DownloadCompleteRecord;
                }
            }
            else
            {
                instrumentCommand = InstrumentCommand.DownloadCompleteRecord;
            }
            
            Reset();
			totalBytesReceived = 0;
			totalBytesReceivedWithoutErrors = 0;
            this.expectedRecordSize = (int)expectedRecordSize;
            currentRecordNumber = (ushort)(recordNumber + 1);

            return TryToSendCommand();
		}


        public bool TryTestSequenceDownload(ulong expectedRecordSize)
        {
            int recordNumber = 0;
            Log.WriteLine(this, "rec.no=", recordNumber.ToString(), ", exp.rec.size=", expectedRecordSize.ToString());
            instrumentCommand = InstrumentCommand.TestSequence;

            Reset();
            totalBytesReceived = 0;
            totalBytesReceivedWithoutErrors = 0;
            this.expectedRecordSize = (int)expectedRecordSize;
            currentRecordNumber = (ushort)(recordNumber + 1);

            return TryToSendCommand();
        }


        /// <summary>
        /// Disposing will perform the shutdown of the instrument communication. It will free up all
        /// resources and detach from all events.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);               
        }

        #endregion


        protected virtual void Dispose(bool disposing)
        {
            Log.DebugWriteLine(this, "Dispose(", disposing.ToString(), ")");

            State = ConnectionState.Idle;

            try
            {
                if (asyncPort != null)
                {
                    DetachHandlers();
                }
                Log.DebugWriteLine(this, "Port closed");
                Log.DebugWriteLine(this, "Shutdown successful");
            }
            catch (Exception ex)
            {
                Log.WriteException(this, ex);
            }
        }


        public virtual void Standby()
        {
            Log.DebugWriteLine(this, "Connection standby requested");
            asyncPort.Standby();
        }

        private void AttachHandlers()
        {
            asyncPort.DataReceived += new EventHandler<DataReceivedEventArgs>(asyncPort_NewRawDataReceived);
            asyncPort.CommunicationError += new EventHandler<InstrumentCommErrorEventArgs>(asyncPort_CommunicationError);
            asyncPort.Timeout += new EventHandler(asyncPort_Timeout);
        }

        private void DetachHandlers()
        {
            asyncPort.DataReceived -= new EventHandler<DataReceivedEventArgs>(asyncPort_NewRawDataReceived);
            asyncPort.CommunicationError -= new EventHandler<InstrumentCommErrorEventArgs>(asyncPort_CommunicationError);
            asyncPort.Timeout -= new EventHandler(asyncPort_Timeout);
        }

		private void Reset()
		{
			retryNumber = 0;

            if (instrumentCommand == InstrumentCommand.DownloadSingleRecordBlock ||
                instrumentCommand == InstrumentCommand.TestSequence)
			{
                if (!CommunicationParameters.ForceSingleBlockDownload)
                {
                    currentBlockNumber = 1;
                }
                else
                {
                    currentBlockNumber = 0;
                }
            }
			else
			{
				currentBlockNumber = 0;
			}
            currentRecordNumber = 0;
			previousExpectedDataOrBlockLength = 0;
			expectedDataOrBlockLength = 0;
		}

		private bool TryToSendCommand()
		{
            if (instrumentCommand == InstrumentCommand.TestSequence)
            {
                // This command is special one: the block number is sent raw as four ASCII
                // digits, two of them in each extended command word.

                string blockId = currentBlockNumber.ToString("0000");

                byte[] bytes = System.Text.Encoding.ASCII.GetBytes(blockId);

                ushort extendedCommand1 = (ushort)(bytes[0] << 8 | bytes[1]);
                ushort extendedCommand2 = (ushort)(bytes[2] << 8 | bytes[3]);

                return
                    TryToSendCommandCode(
                        instrumentModel.GetCommandCode(instrumentCommand),
                        extendedCommand1,
                        extendedCommand2
                        );
            }

            return
                TryToSendCommandCode(
				    instrumentModel.GetCommandCode(instrumentCommand),
					    currentRecordNumber,
					    currentBlockNumber
					    );
		}

        private CommandSender _commandSender = null;
        private DateTime _stopReqSent = DateTime.Now;
        private object communicationStartup = new object();


        private bool TryToSendCommandCode(ushort mainCommand, ushort extendedCommand1,
                                          ushort extendedCommand2)
        {
            CommandSender sender = new CommandSender(this, ConnectionState.CommunicationStarted, mainCommand,
        								             extendedCommand1, extendedCommand2);

            if (State == ConnectionState.SendingStopRequest)
            {
                Log.WriteLine(this, "Connection is in 'SendingStopRequest' state. This command will be saved for later.");
                _commandSender = sender;

                return true;
            }

            bool sent = sender.SendNow();
            if (State == ConnectionState.WaitingForPortOpen)
            {
                _commandSender = sender;
            }

            return sent;
        }

#region Event Handlers for Async. COM Port

		/// <summary>
		/// Communication error event handler from the Async. COM Port.
		/// </summary>
		/// <param name="sender">Async. COM Port instance.</param>
		/// <param name="e">Event args.</param>
		private void asyncPort_CommunicationError(object sender, InstrumentCommErrorEventArgs e)
		{
			Log.WriteLine(this, "asyncPort_CommunicationError!");

			OnCommunicationError(e);
		}


		/// <summary>
		/// New data received event handler from the Async. COM Port.
		/// </summary>
		/// <param name="sender">Async. COM Port instance.</param>
		/// <param name="e">Event args.</param>
		private void asyncPort_NewRawDataReceived(object sender, DataReceivedEventArgs e)
		{
			Log.DebugWriteLine(this, @"AsyncPort.NewRawDataReceived handler ====================================");
            if (e.DataReceived == null) return;

			totalBytesReceived += e.DataReceived.Length;
			totalBytesReceivedWithoutErrors += e.DataReceived.Length;

			switch (State)
			{
				case ConnectionState.Idle:
					 break;

				case ConnectionState.ForwardingData:
					 OnNewDataReceived(e);
					 break;

				case ConnectionState.ReadyToSendData:
					SendBufferOrForwardData(e);
					break;

				case ConnectionState.DownloadingSingleBlock:
					receiveBuffer.Enqueue(e.DataReceived);
					DownloadSingleBlockData();
					break;

				default:
					receiveBuffer.Enqueue(e.DataReceived);

                    if (instrumentModel.ReturnsCommandEcho)
                    {
                        SimpleParserLoop();                                                                
                    }
                    else if (BlockDownloadInProgress)
                    {
                        State = ConnectionState.DownloadingSingleBlock;
                    }
                    else
                    {
                        State = ConnectionState.ReadyToSendData;
                    }

                    if (State == ConnectionState.ReadyToSendData)
                    {
                        SendBufferOrForwardData(null);
                    }

					break;
			} 

            // use expected data size to calculate more accurate data download rpogress
            if (expectedRecordSize != 0)
            {
                int totalBytesReceivedPerState =
                    (int)(receiveBuffer.Length + (currentBlockNumber - 1) * previousExpectedDataOrBlockLength);

                if (state == ConnectionState.ForwardingData)
                {
                    totalBytesReceivedPerState = totalBytesReceivedWithoutErrors;
                }                            

                OnBlockDownloadProgressChanged(
                    new ProgressUpdatedEventArgs(
                        ((float)totalBytesReceivedPerState) / ((float)expectedRecordSize),
                        expectedRecordSize, 
                        totalBytesReceivedWithoutErrors
                    )
                );
            }
		}

		private void DownloadSingleBlockData()
		{
			Log.DebugWriteLine(this, "BytesDownloaded: ", receiveBuffer.Length.ToString());
			if (receiveBuffer.Length >= expectedDataOrBlockLength + 2)
			{
                ushort numBytesToTest = (ushort)expectedDataOrBlockLength;

				ushort checksum = Conversion.GetCRC16(receiveBuffer.Peek(numBytesToTest));

                if ((instrumentCommand == InstrumentCommand.TestSequence &&
                     receiveBuffer.EndsWith("AA")) ||
                    receiveBuffer.EndsWith(checksum))
				{
					// CRC OK
					Log.DebugWriteLine(this, "CRC ok");
					receiveBuffer.TrimEnd(2);
					SendBuffer();

					// If the downloaded block had the maximum size of 16384, it is possible that there are more blocks
					// to download. In that case we check to see if more recors exists and if they do then we request the
					// next block.
                    
					if (expectedDataOrBlockLength >= 16384)
					{
                        Log.DebugWriteLine(this, "Must download another block");

						currentBlockNumber++;
						retryNumber = 0;
						State = ConnectionState.CommunicationStarted;

						TryToSendCommand();
					}
					else // All done
					{
						Log.DebugWriteLine(this, "Finished downloading");
                        State = ConnectionState.Idle;

                        receiveBuffer.Enqueue((ushort)END_RECORD_DUMMY_CRC);
                        SendBuffer();
					}
				}
				else
				{
					if (retryNumber < MaxNumberOfRetries) // CRC failed
					{
						Log.DebugWriteLine(this, "CRC NOT OK!!! Retrying.");
						retryNumber++;

						TryToSendCommand();
					}
					else
					{
						OnParsingError(new ParsingErrorEventArgs(ParsingErrorEventArgs.ErrorType.CrcFailed,
																 this.State.ToString(),
																 "CRC Error in block "+currentBlockNumber));
					}
				}
			}
		}


		/// <summary>
		/// Called when timout occours with the serial port.
		/// </summary>
		/// <param name="sender">Event source ID.</param>
		/// <param name="e">Event arguments.</param>
		private void asyncPort_Timeout(object sender, EventArgs e)
		{
			switch (state)
			{
				// Nothing to do here. Data is simply passed back to the requestor.
				case ConnectionState.Idle:
				case ConnectionState.ForwardingData:
					break;

				// Request retry number of times, and then convey failure.
				default:

                    if (BlockDownloadInProgress)
                    {
                        if (retryNumber < MaxNumberOfRetries)
                        {
                            Log.WriteLine(this, "TIMEOUT!!! Retrying.");
                            retryNumber++;
                            TryToSendCommand();
                        }
                        else
                        {
                            Log.WriteLine(this, "MAX Number of retries reached -- communication error!");
                            OnParsingError(new ParsingErrorEventArgs(ParsingErrorEventArgs.ErrorType.Timeout,
                                                                     this.State.ToString(),
                                                                     "Timeout while downloading block "+currentBlockNumber));
                        }
                    }
                    else
                    {                                                
                        if (asyncPort.IsRunning)
                        {
                            Log.WriteLine(this, "Timeout -- not downloading blocks, not forwarding.. Parser should restart download.");

                            OnParsingError(new ParsingErrorEventArgs(ParsingErrorEventArgs.ErrorType.Timeout,
                                                                     this.State.ToString(),
                                                                     "Timeout " ));
                        }
                    }

					break;
            }
        }


        #endregion


#region Private Functions

        void _portOpenTimer_TimeExpired(object sender, EventArgs e)
        {
            Log.WriteLine(this, "Port open timer retrying");
            _portOpenTimer.Stop();

            Log.WriteLine(this, "State is ", State.ToString(), ", command sender ", (_commandSender == null ? "null" : _commandSender.ToString()));
            if (State == ConnectionState.WaitingForPortOpen && _commandSender != null)
            {
                _commandSender.SendNow();
            }
        }

        private bool Read16BitLength()
        {
            ushort buff = 0;

            if (receiveBuffer.TryToDequeue(ref buff))
            {
                ExpectedDataOrBlockLength = buff;                
                return true;
            }
            return false;
        }

        private bool Read32BitLength()
        {
            uint buff = 0;

            if (receiveBuffer.TryToDequeue(ref buff))
            {
                ExpectedDataOrBlockLength = buff;
                return true;
            }
            return false;
        }      
#endregion


#region Simple parser
        void SimpleParserLoop()
        {
            Log.DebugWriteLine(this, "SimpleParserLoop enter");

            ConnectionState lastState = ConnectionState.Idle;

            while (State != lastState)
            {
                lastState = State;

                switch (state)
                {
                    case ConnectionState.SendingStopRequest:

                        // start sending other commands

                        bool bufferEmpty = (receiveBuffer.Length == 0);
                        bool TimeElapsedSinceStopReqOk = ((DateTime.Now - _stopReqSent).TotalSeconds > 10.0);

                        if (receiveBuffer.Length >= 6 || (bufferEmpty && TimeElapsedSinceStopReqOk))
                        {
                            receiveBuffer.SkipUntil(new byte[] { 0x1B, 0x1B, 0x65, 0x72, 0x72, 0x21 });
                            if (receiveBuffer.StartsWith(new byte[] { 0x1B, 0x1B, 0x65, 0x72, 0x72, 0x21 }) || 
                                (bufferEmpty && TimeElapsedSinceStopReqOk))
                            {
                                Log.WriteLine(this, "Stop request done");

                                receiveBuffer.Clear();
                                State = ConnectionState.Idle;

                                if (_commandSender != null)
                                {
                                    _commandSender.SendNow();
                                }

                                break;
                            }
                        }

                        if (!bufferEmpty)
                        {
                            if (TimeElapsedSinceStopReqOk)
                            {
                                SendStopRequest();

                                OnParsingError(new ParsingErrorEventArgs(
                                    ParsingErrorEventArgs.ErrorType.InstrumentDidNotStopOnRequest,
                                    state.ToString(),
                                    "Instrument is not connected, or is sending some old data"
                                ));

                            }                                    
                        }

                        break;

                    case ConnectionState.CommunicationStarted:

                        // echo of the command 
                        if (receiveBuffer.Length >= 6)
                        {                            
                            // check if we have a valid command code
                            if (receiveBuffer.SkipIfStartsWithCommand(mainCommand))
                            {
                                if (receiveBuffer.Length >= 4)
                                {
                                    // check for ERROR responses

                                    if (receiveBuffer.SkipIfStartsWithCommand(extendedCommand1, extendedCommand2))
                                    {
                                        State = ConnectionState.ExtCommandEchoReceived;
                                    }
                                    else if (receiveBuffer.SkipIfStartsWith("NORE"))
                                    {
                                        Log.DebugWriteLine(this, "Instrument Replied: No records in memory");
                                        
                                        OnParsingError(
                                            new ParsingErrorEventArgs(
                                                ParsingErrorEventArgs.ErrorType.InstrumentEmpty
                                            )
                                        );
                                    }
                                    else if (receiveBuffer.SkipIfStartsWith("BUSY"))
                                    {
                                        Log.DebugWriteLine(this, "Instrument Replied: Busy");

                                        OnParsingError(
                                            new ParsingErrorEventArgs(
                                                ParsingErrorEventArgs.ErrorType.InstrumentBusy
                                            )
                                        );
                                    }
                                    else if (receiveBuffer.SkipIfStartsWith("ERR!"))
                                    {
                                        Log.DebugWriteLine(this, "Instrument Replied: Unknown command");

                                        OnParsingError(
                                            new ParsingErrorEventArgs(
                                                ParsingErrorEventArgs.ErrorType.InstrumentErr
                                            )
                                        );
                                    }
                                    else
                                    {
                                        OnParsingError(
                                            new ParsingErrorEventArgs(
                                                ParsingErrorEventArgs.ErrorType.ExpectedDataNotReceived,
                                                state.ToString(),
                                                "Instrument might still be sending some old data"
                                            )
                                        );
                                    }
                                }
                            }
                            else if (receiveBuffer.StartsWith(new byte[] { 0x1B, 0x1B, 0x65, 0x72, 0x72, 0x21 }))
                            {
                                receiveBuffer.Skip(6);
                                Log.WriteLine(this, "Received 0x1B 0x1B ERR, repeating command");

                                receiveBuffer.Clear();
                                State = ConnectionState.Idle;

                                if (_commandSender != null)
                                {
                                    _commandSender.SendNow();
                                }
                            }
                            else
                            {
                                // skip data until we find a valid command
                                receiveBuffer.SkipUntil(mainCommand);
                            }
                        }

                        break;
                    case ConnectionState.ExtCommandEchoReceived:

                        // If we requested Instrument info, there is no parsing requred any
                        // further. Simply go ahead and release the data to requestor
                        if (instrumentCommand == InstrumentCommand.GetInstrumentInfo)
                        {
                            State = ConnectionState.ReadyToSendData;
                            return;
                        }

                        Log.DebugWriteLine(this, "Detected instrument: ",
                            instrumentModel.FriendlyName,
                            ", data length should be: ",
                            instrumentModel.GetLengthType(instrumentCommand).ToString());

                    	if (instrumentCommand == InstrumentCommand.TestSequence)
						{
							ExpectedDataOrBlockLength = 16384;
							State = ConnectionState.LengthReceived;
						}
                    	else
						{
	                        switch (instrumentModel.GetLengthType(instrumentCommand))
	                        {
	                            case TypeCode.UInt16:
	                                if (Read16BitLength())
	                                {
	                                    State = ConnectionState.LengthReceived;
	                                }
	                                break;
	                            case TypeCode.UInt32:
	                                if (Read32BitLength())
	                                {
	                                    State = ConnectionState.LengthReceived;
	                                }
	                                break;
	                            default:
	                                throw new ArgumentException("Length data type must be UInt16 or UInt32");
	                        }
						}
                        break;

                    case ConnectionState.LengthReceived:
                        Log.DebugWriteLine(this, "Block/Record length: ", expectedDataOrBlockLength.ToString());

                        if (BlockDownloadInProgress)
                        {
                            if (expectedDataOrBlockLength > 0)
                            {
                                State = ConnectionState.DownloadingSingleBlock;
                            }
                            else
                            {
                                Log.DebugWriteLine(this, "Finished downloading");
                                State = ConnectionState.Idle;

                                receiveBuffer.Enqueue((ushort)END_RECORD_DUMMY_CRC);
                                SendBuffer();
                                return;
                            }
                        }
                        else
                        {
                            State = ConnectionState.ReadyToSendData;
                        }
                        break;
                    case ConnectionState.DownloadingSingleBlock:
                        DownloadSingleBlockData();
                        break;
                }
            }

            Log.DebugWriteLine(this, "SimpleParserLoop END");
        }

#endregion

		/// <summary>
		/// Concurrent call for sending data as well as forwarding data to the event receiver.
		/// </summary>
		/// <param name="e">The args of the data received event. Used in the ForwardData state.</param>
		protected void SendBufferOrForwardData(DataReceivedEventArgs e)
		{
            Log.DebugWriteLine(this, "SendBufferOrForwardData");
			if (this.NewRawDataReceived == null)
			{
				Log.WriteLine(this, "WARNING !!! Data was received but nobody is handling the NewDataReceived event! Data will be buffered, state will not change.");
                if (e != null)
                {
                    receiveBuffer.Enqueue(e.DataReceived);
                }
				return;
			}

			if (receiveBuffer.Length == 0)
			{
				// buffer is empty and we can go straight to forward the data
				State = ConnectionState.ForwardingData;
                Log.DebugWriteLine(this, "Length == 0, forwarding");

                if (e != null)
                {
                    OnNewDataReceived(e);
                }
			}
			else
			{
                if (e != null)
                {
                    Log.DebugWriteLine(this, "Length != 0, enqueuing");
                    receiveBuffer.Enqueue(e.DataReceived);
                }

				SendBuffer();

				// When we send the current buffer, we can also set the forwarding mode when the
				// buffer is empty
				if (receiveBuffer.Length == 0 &&
					State != ConnectionState.CommunicationStarted &&
					state != ConnectionState.Idle &&
					state != ConnectionState.Error)
				{
					State = ConnectionState.ForwardingData;
				}
			}
		}

		/// <summary>
		/// Sends all of the contents buffered in the receiveBuffer and clears the contents afterward.
		/// </summary>
		protected void SendBuffer()
		{
			if (receiveBuffer.Length > 0)
			{
				Log.DebugWriteLine(this, "SendBuffer");
				byte[] retVal = null;
				if (receiveBuffer.TryToDequeue(ref retVal, receiveBuffer.Length))
				{
					OnNewDataReceived(new DataReceivedEventArgs(retVal));
				}
			}
		}

        public int WatchdogTime
        {
            get { return asyncPort.WatchdogTime; }
        }

        public void Close()
        {            
            SendStopRequest();
            Dispose();
        }

        public void SendStopRequest()
        {
            Log.WriteLine(this, "Sending stop request (escape sequence)");

            if (state != ConnectionState.Idle && asyncPort.IsRunning)
            {
                try
                {
                    _stopReqSent = DateTime.Now;
                    State = ConnectionState.SendingStopRequest;

                    asyncPort.Write(_stopRequest);
                }
                catch
                {
                }
            }
        }


        ~InstrumentConnection()
        {
            Log.DestructorStarted(this);

            Dispose(false);

            Log.ObjectDisposed(this);
        }


        #region Construction/Initialization

        public InstrumentConnection(PortWrapper portWrapper, IInstrumentProperties instModel)
        {
            Log.ConstructorStarted(this);
            this.initSuccess = false;
            this.receiveBuffer = new BinaryQueue(1024);

            this.asyncPort = portWrapper;

            Log.DebugWriteLine(this, "Attaching event handlers here");

            State = ConnectionState.Idle;


            _portOpenTimer = new WatchdogTimer(20000);
            _portOpenTimer.TimeExpired += new EventHandler(_portOpenTimer_TimeExpired);
            _portOpenTimer.Stop();
        

			InitSuccess = false;

			try
			{
                AttachHandlers();
				InitSuccess = asyncPort.ReadyToSendReceive;
			}
			catch (Exception ex)
			{
				Log.WriteException(this, "SerialPort.Open() failed during InstrumentConnection initialization.", ex);
				throw;
			}

			Log.InitSuccess(this, initSuccess);
            instrumentModel = instModel;
        }

        #endregion


        public override string ToString()
        {
            return base.ToString() + ", ID=" + id;
        }
    }
}
