/*
 * Drives one measuring instrument over a port opened in the constructor, which throws if the port
 * does not become ready. DetectInstrumentModel starts a detection parser, and its ModelDetected
 * handler builds the real parser from the detected instrument properties, so every download start
 * throws until that has happened. Each download start first polls the parser for readiness.
 * Records are fetched one at a time: each finished record is merged into a shared PQData and the
 * next one is requested on a background call until the array is exhausted. State records the
 * current phase; it is copied into progress events and decides whether a parser error gets tagged
 * with the current record entry number.
 */
using System;
using System.Collections.Generic;
using Elsalix.PowerView.Connections;
using Elsalix.PowerView.PQ;
using Elsalix.PowerView.Common;
using Elsalix.PowerView.Instrument.Instruments;
using System.Threading;
using Elsalix.PowerView.Common.Fourier;

namespace Elsalix.PowerView.Instrument
{
	public class InstrumentDataProvider
	{
		#region Declarations
		/// <summary>
		/// Position in recordsToDownload of the record in flight; it only advances after a record
		/// has been merged, so a value above zero means myPQData holds at least one record.
		/// </summary>
		private int recordIndexBeingDownloaded = 0;
		/// <summary>
		/// Set by StartRecordsDownload and read by the progress and error handlers to look up the
		/// entry number of the record at recordIndexBeingDownloaded.
		/// </summary>
		private IRecordEntryInfo[] recordsToDownload;
		private CommunicationParameters myCommunicationParameters;
		private PortWrapper portWrapper;
		/// <summary>
		/// Non-null only while detection runs; DetectInstrumentModel uses that to ignore repeated
		/// calls.
		/// </summary>
		private IModelParser myModelDetection;
		/// <summary>
		/// Created in OnInstrumentDetected; while it is null every Start method throws.
		/// </summary>
		private IParser myParser;
		/// <summary>
		/// Accumulates records across calls when keepPreviousRecords is true; replaced by a fresh
		/// instance otherwise.
		/// </summary>
		private PQData myPQData;
		private bool initSuccess;
		private ProviderState State;
		#endregion

		#region Properties
		public bool InitSuccess
		{
			get { return initSuccess; }
			private set { initSuccess = value; }
		}

		/// <summary>
		/// When true, every record in each downloaded PQData passes through UnitPrefixCalculator
		/// before the first one is added to myPQData.
		/// </summary>
		private bool rescalePQDataUnitPrefixeOnDownload = false;
		public bool RescalePQDataUnitPrefixesOnDownload
		{
			get { return rescalePQDataUnitPrefixeOnDownload; }
			set { rescalePQDataUnitPrefixeOnDownload = value; }
		}

		#endregion

		/// <summary>
		/// Replaced with the detected model in OnInstrumentDetected; GetParser on it creates
		/// myParser.
		/// </summary>
		private InstrumentProperties instrumentProperties = InstrumentProperties.Default;

		#region Constructor
		public InstrumentDataProvider(CommunicationParameters commParams)
		{
			Log.ConstructorStarted(this);
			myCommunicationParameters = commParams;
			initSuccess = false;
			State = ProviderState.Idle;
			// Any exception while creating or opening the port is logged and rethrown. If the port
			// opens but is not ReadyToSendReceive, it is closed and InstrumentConnectException is
			// thrown, so a constructed instance always has InitSuccess true.
			try
			{
				portWrapper = PortWrapperFactory.CreatePortWrapper(commParams);
				portWrapper.Open();
				InitSuccess = portWrapper.ReadyToSendReceive;
			}
			catch (Exception ex)
			{
				Log.WriteException(this, "Could not initialize", ex);
				throw;
			}
			Log.InitSuccess(this, initSuccess);
			if (!initSuccess)
			{
				portWrapper.Close();
				throw new InstrumentConnectException("Instrument connection did not initialize successfully");
			}
		}
		#endregion
		#region Public

        public void DetectInstrumentModel()
        {
            // Handlers are attached before StartInstrumentDetection so a result raised right away
            // is still received; once detection ends the field is cleared again, allowing a new
            // detection.
            if (myModelDetection == null)
            {

                myModelDetection = new Instruments.DeviceTypeParser(portWrapper);
                AttachModelDetectionHandlers();
                myModelDetection.StartInstrumentDetection();

                State = ProviderState.InstrumentDetectionInProgress;
            }
        }

		public class InstrumentConnectException : Exception
		{
			public InstrumentConnectException(string msg) : base(msg) { }
		}

		private void AttachModelDetectionHandlers()
		{
			if (myModelDetection != null)
			{
				myModelDetection.ModelDetected += this.OnInstrumentDetected;
				myModelDetection.ParsingError += this.OnInstrumentModelError;
			}
		}

		private void DetachModelDetectionHandlers()
		{
			if (myModelDetection != null)
			{
				myModelDetection.ModelDetected -= this.OnInstrumentDetected;
				myModelDetection.ParsingError -= this.OnInstrumentModelError;
			}
		}

		private void AttachParserHandlers()
		{
			if (myParser != null)
			{
				myParser.ParsingError += this.OnParserError;
				myParser.RecordListDownloaded += this.OnRecordListDownloaded;
				myParser.RecordDownloaded += this.OnSingleRecordDownloaded;
				myParser.ProgressChanged += this.OnProgressChanged;
			}
		}

		private void DetachParserHandlers()
		{
			if (myParser != null)
			{
				myParser.ParsingError -= this.OnParserError;
				myParser.RecordListDownloaded -= this.OnRecordListDownloaded;
				myParser.RecordDownloaded -= this.OnSingleRecordDownloaded;
				myParser.ProgressChanged -= this.OnProgressChanged;
			}
		}

		public void StartRecordListSingleEntryDownload(RecordEntryInfo recEntryInfo)
		{
			if (myParser != null)
			{
				// Blocks the caller for up to about a second while the parser finishes earlier
				// work; State changes only after the parser accepted the start.
				if (WaitForParser())
				{
					myParser.StartRecordListSingleEntryDownload(recEntryInfo);
					State = ProviderState.RecordListDownloadInProgress;
					return;
				}
				else
					throw new InvalidOperationException("Parser thread can not restart");
			}
			Log.DebugWriteLine(this, "Unable to initialize parser. Instrument model should be detected first");
			throw new Exception("Unable to initialize parser. Instrument model should be detected first");
		}

		public void StartRecordListDownload()
		{
			if (myParser != null)
			{
				if (WaitForParser())
				{
					myParser.StartRecordListDownload();
					State = ProviderState.RecordListDownloadInProgress;
					return;
				}
				else
					throw new InvalidOperationException("Parser thread can not restart");
			}
			Log.DebugWriteLine(this, "Unable to initialize parser. Instrument model should be detected first");
			throw new Exception("Unable to initialize parser. Instrument model should be detected first");
		}

		/// <summary>
		/// Polls ReadyToStartParser every 5 ms, counting 5 per poll rather than measuring elapsed
		/// time, so it gives up after 200 polls (at least one second, longer if sleeps overshoot).
		/// </summary>
		private bool WaitForParser()
		{
			Log.DebugWriteLine(this, "Waiting for parser to become ready");
			int time = 0;
			while (!myParser.ReadyToStartParser && time < 1000)
			{
				Thread.Sleep(5);
				time += 5;
			}
			if (time < 1000)
			{
				Log.DebugWriteLine(this, "Parser is ready");
				return true;
			}
			else
			{
				Log.DebugWriteLine(this, "Parser not ready timeout");
				return false;
			}
		}

		public void StartRecordsDownload(List<IRecordEntryInfo> recordsToDownload, bool keepPreviousRecords)
		{
			// Copies the list into an array, so later changes to the list do not affect the
			// download.
			StartRecordsDownload(recordsToDownload.ToArray(), keepPreviousRecords);
		}

		public void StartRecordsDownload(IRecordEntryInfo[] recordsToDownload, bool keepPreviousRecords)
		{
			// An empty array is stored but starts nothing and raises no event. Null
			// PQDataProperties on a fresh PQData tells OnSingleRecordDownloaded to fill in default
			// properties with the first record.
			this.recordsToDownload = recordsToDownload;

			if (myParser != null)
			{
				if (recordsToDownload.Length > 0)
				{
					if (!keepPreviousRecords || myPQData == null)
					{
						myPQData = new PQData();
						myPQData.PQDataProperties = null;
					}
					recordIndexBeingDownloaded = 0;
					RequestParserStartAsync();
				}
				return;
			}
			else
			{
				Log.DebugWriteLine(this, "Unable to initialize parser. Instrument model should be detected first");
				throw new InvalidOperationException("Unable to initialize parser. Instrument model should be detected first");
			}
		}

		public void StartFlashDownload()
		{
			if (myParser != null)
			{
				if (WaitForParser())
				{
					myParser.StartFlashDownload();
					State = ProviderState.RecordsDownloadInProgress;
					return;
				}
				else
					throw new InvalidOperationException("Parser thread can not restart");
			}
			Log.DebugWriteLine(this, "Unable to initialize parser. Instrument model should be detected first");
			throw new Exception("Unable to initialize parser. Instrument model should be detected first");
		}

		public void StartTestSequenceDownload()
		{
			if (myParser != null)
			{
				// Test sequences are only available on the Parser type; the check runs before
				// waiting, so an unsupported parser fails at once.
				var testSequenceParser = myParser as Parser;
				if (testSequenceParser == null)
				{
					throw new InvalidOperationException("This parser does not support test sequence download");
				}
				if (WaitForParser())
				{
					testSequenceParser.StartTestSequenceDownload();
					State = ProviderState.RecordsDownloadInProgress;
					return;
				}
				else
					throw new InvalidOperationException("Parser thread can not restart");
			}
			Log.DebugWriteLine(this, "Unable to initialize parser. Instrument model should be detected first");
			throw new Exception("Unable to initialize parser. Instrument model should be detected first");
		}

		private delegate void AsyncMethodCaller();
		private void RequestParserStartAsync()
		{
			// Undefined until the background call sets RecordsDownloadInProgress; the progress 0
			// event below is raised on the caller's thread with that state.
			State = ProviderState.Undefined;
			AsyncMethodCaller mc = new AsyncMethodCaller(this.RequestParserStart);
			// BeginInvoke without EndInvoke: an exception thrown by RequestParserStart on that
			// thread does not reach the caller, so a parser that is not ready is reported through
			// ParserError.
			var ar = mc.BeginInvoke(null, null);
			this.OnProgressChanged(this, new ProgressUpdatedEventArgs(0, 0, 0));
		}


		private void RequestParserStart()
		{
			Log.DebugWriteLine(this, "RequestParserStart enter");
			if (WaitForParser())
			{
				State = ProviderState.RecordsDownloadInProgress;
				// Requests the record at the current index; its completion arrives in
				// OnSingleRecordDownloaded, which advances the index.
				myParser.StartRecordDownload(recordsToDownload[recordIndexBeingDownloaded]);
			}
			else
				// Reported, not thrown: on this background call an exception would reach no one.
				OnParserError(this, new ParsingErrorEventArgs(ParsingErrorEventArgs.ErrorType.Unknown, "Undefined", "Parser thread can not restart"));
		}

		public PQData GetPartialData()
		{
			// Null until the first record of the current download has been merged.
			if(recordIndexBeingDownloaded > 0)
				return myPQData;
			return null;
		}

		#endregion

		#region dispose
		// Cleanup code here..
		~InstrumentDataProvider()
		{
			Log.DestructorStarted(this);
			// Dispose(false) only detaches the event handlers; parsers and port are left alone
			// from the finalizer.
			this.Dispose(false);
			Log.ObjectDisposed(this);
		}

		public void Close()
		{
			// Closes the port before Dispose, which also closes it and drops every reference.
			if (portWrapper != null)
			{
				portWrapper.Close();
			}
			Dispose();
		}


		public void Dispose()
		{
			this.Dispose(true);
		}

		protected void Dispose(bool disposing)
		{
			// Handlers are detached on both paths so no parser callback reaches this instance
			// during teardown; only disposing=true disposes the parsers, closes the port and drops
			// the data.
			Log.DebugWriteLine(this, "Trying to shutdown");
			DetachModelDetectionHandlers();
			DetachParserHandlers();
			if (disposing)
			{
				if (myParser != null)
				{
					myParser.Dispose();
					myParser = null;
				}
				if (myModelDetection != null)
				{
					myModelDetection.Dispose();
					myModelDetection = null;
				}
				if (portWrapper != null)
				{
					portWrapper.Close();
					portWrapper = null;
				}
				if (myPQData != null)
				{
					myPQData = null;
				}
			}
			Log.DebugWriteLine(this, "Shutdown successful");
		}


		#endregion

		#region Events

		public event EventHandler<InstrumentDetectedEventArgs> InstrumentDetected;
		/// <summary>
		/// Order matters: the new parser is built on the same port and its handlers attached before
		/// the detection parser is discarded and the port put on standby; subscribers are notified
		/// last, when Start methods can already be called.
		/// </summary>
		private void OnInstrumentDetected(object sender, InstrumentDetectedEventArgs e)
		{
			this.State = ProviderState.Idle;

			instrumentProperties = e.InstrumentModel;
			myParser = instrumentProperties.GetParser(portWrapper);
			AttachParserHandlers();
			DetachModelDetectionHandlers();
			if (myModelDetection != null)
				myModelDetection.Dispose();
			myModelDetection = null;
			portWrapper.Standby();
			if (InstrumentDetected != null)
			{
				InstrumentDetected(this, e);
			}
		}

		public event EventHandler<ProviderProgressUpdatedEventArgs> ProgressChanged;
		private void OnProgressChanged(object sender, ProgressUpdatedEventArgs e)
		{
			// Entry number stays 0 when no record array exists or the index has run past its end,
			// as after the last record.
			int recEntryNumber = 0;
			if (recordsToDownload != null)
			{
				if (recordIndexBeingDownloaded < recordsToDownload.Length)
					recEntryNumber = recordsToDownload[recordIndexBeingDownloaded].RecordEntryNumber;
			}
			if (ProgressChanged != null)
			{
				ProviderProgressUpdatedEventArgs args = new ProviderProgressUpdatedEventArgs(e.Progress, this.State,
					recEntryNumber, e.TotalBytesToDownload, e.ActualBytesDownloaded);
				ProgressChanged(this, args);
			}
		}

		public event EventHandler<ParsingErrorEventArgs> InstrumentModelError;
		private void OnInstrumentModelError(object sender, ParsingErrorEventArgs e)
		{
			this.State = ProviderState.Idle;
			if (InstrumentModelError != null)
			{
				InstrumentModelError(this, e);
			}
		}

		public event EventHandler<RecordListDownloadedEventArgs> RecordListDownloaded;
		private void OnRecordListDownloaded(object sender, RecordListDownloadedEventArgs e)
		{
			// Port and parser are put on standby before subscribers are told, so they can start
			// the next operation right away.
			portWrapper.Standby();
			myParser.Standby();
			this.State = ProviderState.Idle;
			if (RecordListDownloaded != null)
			{
				RecordListDownloaded(this, e);
			}
		}

		private void OnSingleRecordDownloaded(object sender, PQDataEventArgs e)
		{
			// Flash results bypass merging and are forwarded as the final result. If the parser
			// was already disposed, the record is dropped.
			this.State = ProviderState.OperationFinished;
			Log.DebugWriteLine(this, "OnSingleRecordDownload begin");
			if (e is FlashDataEventArgs)
			{
				OnRecordsDownloaded(this, e);
				return;
			}
			if (myParser == null) return;

			// Only the first record of an accumulated PQData receives default properties;
			// DateChanged starts equal to DateCreated.
			if (myPQData.PQDataProperties == null)
			{
				myPQData.PQDataProperties = new PQDataProperties
				{
					Name = "PowerQdata",
					Title = "Unspecified",
					Version = "1.0.0.0",
					Author = Environment.UserName,
					DateCreated = DateTime.Now,
				};
				myPQData.PQDataProperties.DateChanged = myPQData.PQDataProperties.DateCreated;
			}
            // Definitions are merged before the record is added so the shared PQData holds the
            // definitions it refers to.
            myPQData.MergeIdenticalDefinitions(e.PQData);
			if (this.rescalePQDataUnitPrefixeOnDownload)
			{
				UnitPrefixCalculator upCalc = new UnitPrefixCalculator();
				foreach (var item in e.PQData.PQDataRecords)
				{
					upCalc.Process(item);
				}
			}
			// Only the first record of the incoming PQData is kept; the incoming container is
			// disposed after its record has been taken.
			myPQData.PQDataRecords.Add(e.PQData.PQDataRecords[0]);
			e.PQData.Dispose();
            // Reports completion for the entry just merged, read before the index advances.
            OnProgressChanged(this, new ProviderProgressUpdatedEventArgs(1f, State,
                recordsToDownload[recordIndexBeingDownloaded].RecordEntryNumber));
            // Example: with 3 records, the third completion raises the index to 3, which is not
            // below 3, so RecordsDownloaded fires with the accumulated data instead of a new
            // request.
            if (++recordIndexBeingDownloaded < recordsToDownload.Length)
            {
                RequestParserStartAsync();
            }
            else
            {
                OnRecordsDownloaded(this, new PQDataEventArgs(myPQData));
            }
		}

		public event EventHandler<PQDataEventArgs> RecordsDownloaded;
		private void OnRecordsDownloaded(object sender, PQDataEventArgs e)
		{
			// Used both for the final accumulated PQData and for flash results passed straight
			// through.
			portWrapper.Standby();
			this.State = ProviderState.Idle;
			if (RecordsDownloaded != null)
			{
				RecordsDownloaded(this, e);
			}
		}

		public event EventHandler<ParsingErrorEventArgs> ParserError;
		private void OnParserError(object sender, ParsingErrorEventArgs e)
		{
			// The entry number is attached only during record downloads and only while the index
			// is still inside the array; State always returns to Idle.
			if (this.State == ProviderState.RecordsDownloadInProgress)
			{
				if (recordsToDownload != null)
				{
					if (recordIndexBeingDownloaded < recordsToDownload.Length)
						e.RecordEntryNumber = recordsToDownload[recordIndexBeingDownloaded].RecordEntryNumber;
				}
			}
			this.State = ProviderState.Idle;
			if (ParserError != null)
				ParserError(this, e);
		}

		#endregion
	}
}
