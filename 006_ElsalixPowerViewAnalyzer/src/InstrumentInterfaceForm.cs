using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.ComponentModel.Design;
using System.Threading;
using Elsalix.PowerView.Common;
using Elsalix.PowerView.Connections;
using Elsalix.PowerView.Controls;
using Elsalix.PowerView.Instrument;
using Elsalix.PowerView.PQ;
using Elsalix.PowerView.Presentation;
using InstrumentProperties = Elsalix.PowerView.Instrument.InstrumentProperties;
using Instruments = Elsalix.PowerView.Instrument.Instruments;

namespace Elsalix.PowerView.Analyzer
{
	/// <summary>
	/// Summary description for InstrumentInterfaceForm.
	/// </summary>
	public partial class InstrumentInterfaceForm : Form
	{
		// Specific elements
		InstrumentDataProvider myInstrumentDataProvider;

		// local stuff
		DownloadProgressBar downloadProgressBar;
		IntermediateData[] PQRecordEntries;
		InstrumentProperties instrumentProperties;
		List<DownloadProgressBar> RecordEntryDownloadBars;
		int currentDownloadBarIndex;
		string detectedInstrumentFw = "";		// used for parser errors
		Dictionary<int, int> recordIndexes = new Dictionary<int, int>();
		bool initSuccess = false;
		List<ISiteNodeInfo> listOfSites;

		bool anySelected = false;
		bool allSelected = true;

		bool closing = false;

		/// <summary>
		/// To be set before initialization.  Can not be used when downloading bulk file!
		/// </summary>
		public bool ForcePQPlusPlus = false;

		private readonly ExternalControl _controller;

		public ExternalControl Controller
		{
			get { return _controller; }
		}

		protected enum InternalDownloadMode
		{
			Default,			// Nothing special, the user gets a list of records and can select what to download
			FullFlash,			// Download everything 
			TestSequence,		// Only downloads the test sequence
		};

		protected virtual InternalDownloadMode DownloadMode
		{
			get { return InternalDownloadMode.Default; }
		}

		/// <summary>
		/// Returns null when the index has moved past the last bar.
		/// </summary>
		protected DownloadProgressBar GetCurrentProgressBar()
		{
			if (currentDownloadBarIndex < RecordEntryDownloadBars.Count)
			{
				return RecordEntryDownloadBars[currentDownloadBarIndex];
			}

			return null;
		}

		public InstrumentInterfaceForm()
        {
            this.Font = SystemFonts.MessageBoxFont;
            // Scaling is set to None here, but InitializeComponent runs next and sets it to Font.
            this.AutoScaleMode = AutoScaleMode.None;

            Log.ConstructorStarted(this);

			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			label1.Font = new Font(SystemFonts.MessageBoxFont.FontFamily, 14, FontStyle.Regular);
			label2.Font = SystemFonts.MessageBoxFont;
			// label2 is placed directly below label1 because label1's height changes with its new
			// font size.
			label2.Top = label1.Bottom;

			// Enable scroll wheel functionality manually since it was disabled by the autoscroll property
			this.MouseWheel += new MouseEventHandler(Download_MouseWheel);

			_controller = new ExternalControl(this);
		}
        protected override CreateParams CreateParams
        {
            [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.LinkDemand, Flags = System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
            get
            {
                CreateParams result = base.CreateParams;
                return result;
            }
        }

		protected void Start()
		{
			// Clearing the panel only removes the bars from it. They are not disposed and their
			// handlers stay attached.
			flowLayoutPanel.Controls.Clear();

			InitDataProvider();

			if (initSuccess)
			{
				Log.InitSuccess(this);

				btnRetry.Visible = false;

				// clear all other elements
				flowLayoutPanel.Controls.Clear();
				GetInstrumentModel();

				Log.WriteLine(this, "Get instrument model started");
			}
		}
		#region Stop
		/// <summary>
		/// Very destructive.  stop all that is possible.
		/// </summary>
		protected void Stop()
		{
			Log.DebugWriteLine(this, "Stopping");

			btnRetry.Visible = true;
			btnDownload.Visible = false;

			if (myInstrumentDataProvider != null)
			{
				try
				{
					myInstrumentDataProvider.Dispose();
				}
				catch (Exception ex)
				{
					Log.WriteException(this, ex);
				}
			}

			myInstrumentDataProvider = null;
		}
		#endregion

		/// <summary>
		/// Start communication with instrument
		/// </summary>
		private void InitDataProvider()
		{
			// Once closing has begun, no new provider is created; Stop only clears what is left.
			if (!closing)
			{
				initSuccess = false;

				// get the communication parameters
				try
				{
					CommunicationParameters commparams = CommParametersFactory.CreateCommunicationParameters();
					if (ForcePQPlusPlus)
					{
						commparams.ForcePQPlusPlus = true;
					}

					// create the instrument
					myInstrumentDataProvider = new InstrumentDataProvider(commparams);

					myInstrumentDataProvider.RescalePQDataUnitPrefixesOnDownload = true;

					// attach handlers
					AttachHandlers();

					initSuccess = myInstrumentDataProvider.InitSuccess;
					if (!initSuccess)
					{
						Log.WriteLine(this, "error during start");
						DownloadProgressBar progressBar = new DownloadProgressBar();
						// When the provider reports that initialisation failed, an error bar is
						// shown, the provider is disposed and the settings are opened so the
						// connection can be changed.
						ShowCommErrorInfo(progressBar, Localization.CommErrorInstrumentProviderInitError.Description);
						AddToLayout(progressBar);
						Stop();
						ShowSettings();
					}
				}
				catch (Exception ex)
				{
					Log.WriteException(this, "Could not establish connection", ex);
					
					DownloadProgressBar progressBar = new DownloadProgressBar();
					ShowCommErrorInfo(progressBar, Localization.CommErrorConnectionError.Description);
					// The second call overwrites the generic details from the first with details
					// taken from the exception.
					ShowCommErrorInfo(progressBar, Localization.CommErrorConnectionError.Description, ex);
					AddToLayout(progressBar);
					
					Stop();
					ShowSettings();
				}
			}
			else
			{
				Stop();
			}
		}

		#region ShowSettings
        public void ShowSettings()
        {
            MDIParentForm.MainForm.ShowSettings();
        }

		/// <summary>
		/// Attaching gui events to the dataprovider
		/// </summary>
		private void AttachHandlers()
		{
			if (myInstrumentDataProvider != null)
			{
				myInstrumentDataProvider.InstrumentDetected += new EventHandler<InstrumentDetectedEventArgs>(myInstrumentDataProvider_InstrumentDetected);
				myInstrumentDataProvider.InstrumentModelError += new EventHandler<ParsingErrorEventArgs>(myInstrumentDataProvider_InstrumentModelError);
				myInstrumentDataProvider.RecordListDownloaded += new EventHandler<RecordListDownloadedEventArgs>(myInstrumentDataProvider_RecordListDownloaded);
				myInstrumentDataProvider.RecordsDownloaded += new EventHandler<PQDataEventArgs>(myInstrumentDataProvider_RecordsDownloaded);
				myInstrumentDataProvider.ParserError += new EventHandler<ParsingErrorEventArgs>(myInstrumentDataProvider_ParserError);
				myInstrumentDataProvider.ProgressChanged += new EventHandler<ProviderProgressUpdatedEventArgs>(myInstrumentDataProvider_ProgressChanged);
			}
		}

		/// <summary>
		/// Detaching gui events from the dataprovider
		/// </summary>
		private void DetachHandlers()
		{
			if (myInstrumentDataProvider != null)
			{
				myInstrumentDataProvider.InstrumentDetected -= new EventHandler<InstrumentDetectedEventArgs>(myInstrumentDataProvider_InstrumentDetected);
				myInstrumentDataProvider.InstrumentModelError -= new EventHandler<ParsingErrorEventArgs>(myInstrumentDataProvider_InstrumentModelError);
				myInstrumentDataProvider.RecordListDownloaded -= new EventHandler<RecordListDownloadedEventArgs>(myInstrumentDataProvider_RecordListDownloaded);
				myInstrumentDataProvider.RecordsDownloaded -= new EventHandler<PQDataEventArgs>(myInstrumentDataProvider_RecordsDownloaded);
				myInstrumentDataProvider.ParserError -= new EventHandler<ParsingErrorEventArgs>(myInstrumentDataProvider_ParserError);
				myInstrumentDataProvider.ProgressChanged -= new EventHandler<ProviderProgressUpdatedEventArgs>(myInstrumentDataProvider_ProgressChanged);
			}
		}
		#endregion

		/// <summary>
		/// Attach handlers to a download bar.
		/// </summary>
		/// <param name="singleProgressBar"></param>
		private void AttachBarHandlers(DownloadProgressBar singleProgressBar)
		{
			// add handler for selections
			singleProgressBar.SelectionChanged += new EventHandler(singleEntryInfo_SelectionChanged);
			// add double click handler
			singleProgressBar.DoubleClick += new EventHandler(singleEntryInfo_DoubleClick);
			// add handler for minimumsize changes
			singleProgressBar.MinimumSizeChanged += new EventHandler(singleProgressBar_MinimumSizeChanged);
		}

		/// <summary>
		/// Detach handlers from a download bar.
		/// </summary>
		/// <param name="singleProgressBar"></param>
		private void DetachBarHandlers(DownloadProgressBar singleProgressBar)
		{
			// remove handler for selections
			singleProgressBar.SelectionChanged -= new EventHandler(singleEntryInfo_SelectionChanged);
			// remove double click handler
			singleProgressBar.DoubleClick -= new EventHandler(singleEntryInfo_DoubleClick);
			// remove handler for minimumsize changes
			singleProgressBar.MinimumSizeChanged -= new EventHandler(singleProgressBar_MinimumSizeChanged);
		}

		void singleProgressBar_MinimumSizeChanged(object sender, EventArgs e)
		{
			DownloadProgressBar changedBar = sender as DownloadProgressBar;

			if (changedBar != null)
			{
				// set all other bars to the same size or at least same as amount of controls in bar
				foreach (Control otherControls in flowLayoutPanel.Controls)
				{
					DownloadProgressBar otherBar = otherControls as DownloadProgressBar;

					if (otherBar != null)
					{
						// Every bar takes the minimum size of the bar that changed, so all rows in
						// the panel stay the same size.
						otherBar.MinimumSize = changedBar.MinimumSize;
					}
				}
			}
		}

		/// <summary>
		/// Add item to layout
		/// </summary>
		/// <param name="controlToAdd"></param>
		protected void AddToLayout(Control controlToAdd)
		{
			flowLayoutPanel.SuspendLayout();
			controlToAdd.Anchor = AnchorStyles.Left | AnchorStyles.Right;

			flowLayoutPanel.Controls.Add(controlToAdd);
			flowLayoutPanel.ResumeLayout();

			// In case the bars changed size
			flowLayoutPanel.Refresh();
		}

		/// <summary>
		/// Remove from layout
		/// </summary>
		/// <param name="progressBar"></param>
		protected void RemoveFromLayout(DownloadProgressBar progressBar)
		{
			flowLayoutPanel.SuspendLayout();
			RemoveIfExists(progressBar);
			DetachBarHandlers(progressBar);
			progressBar.Dispose();

			flowLayoutPanel.ResumeLayout();

			// In case the bars changed size
			flowLayoutPanel.Refresh();
		}

		/// <summary>
		/// Show communication error info
		/// </summary>
		/// <param name="target"></param>
		/// <param name="ErrorMessage"></param>
		private void ShowCommErrorInfo(DownloadProgressBar target, string ErrorMessage)
		{
			target.ShowError(ErrorMessage, Localization.ErrorDetailsUnknown, Localization.ErrorDetailsUnknown, Localization.ErrorDetailsUnknown);
		}

		/// <summary>
		/// Show communication error info from an exception
		/// </summary>
		/// <param name="target"></param>
		/// <param name="ErrorMessage"></param>
		private void ShowCommErrorInfo(DownloadProgressBar target, string ErrorMessage, Exception ex)
		{
			target.ShowError(ErrorMessage, Localization.GetCommErrorInfo(ex));
		}

		/// <summary>
		/// Show parser error info
		/// </summary>
		/// <param name="target"></param>
		/// <param name="ErrorMessage"></param>
		private void ShowParsingErrorInfo(DownloadProgressBar target, string ErrorMessage, ParsingErrorEventArgs.ErrorType errorType, string parserState, string additionalInfo)
		{
			// try to get localized info
			LocalizedErrorInfo error = Localization.GetParserErrorInfo(
				EnumHelper<ParsingErrorEventArgs.ErrorType>.ToString(errorType),
				additionalInfo, detectedInstrumentFw);

			// show info
			target.ShowError(ErrorMessage, error, parserState);

			// if the error is busy... try again
			if (errorType == ParsingErrorEventArgs.ErrorType.InstrumentBusy)
			{
				// The retry prompt is queued on the GUI thread rather than shown inline, so the
				// error text is already on the bar when the message box appears.
				GuiThreadQueue.Add(delegate
				{
					AskUserToClickRetryIfInstrumentBusy();
				}, 1);
			}
		}

		void AskUserToClickRetryIfInstrumentBusy()
		{
			DialogResult result = MessageBox.Show(Localization.InstrumentBusyMessage,
				Localization.InstrumentBusyTitle, MessageBoxButtons.RetryCancel, MessageBoxIcon.Asterisk);

			if (result == DialogResult.Cancel)
			{
				return;
			}
			else
			{
				// retry
				btnRetry_Click(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Get details of selected instrument
		/// </summary>
		private void GetInstrumentModel()
		{
			downloadProgressBar = new DownloadProgressBar(
				DownloadProgressBar.ProgressBarType.InstrumentInfo,
				Localization.GetString("DownloadDetectingInstrument"),
				Localization.GetUnit(Unit.None, UnitPrefix.None),
				0); // It will be blank since the record size is 0

			AddToLayout(downloadProgressBar);

			myInstrumentDataProvider.DetectInstrumentModel();
		}

		/// <summary>
		/// Start record download.
		/// </summary>
		private void GetRecordList()
		{
			downloadProgressBar = new DownloadProgressBar(
				DownloadProgressBar.ProgressBarType.ShowTimeRemaining,
				Localization.GetString("DownloadRetrievingRecordList"),
				Localization.GetUnit(Unit.None, UnitPrefix.None), 0);
			AttachBarHandlers(downloadProgressBar);

			AddToLayout(downloadProgressBar);
			
			myInstrumentDataProvider.StartRecordListDownload();
		}

		/// <summary>
		/// Remove control from flowlayoutpanel.
		/// </summary>
		/// <param name="control"></param>
		private void RemoveIfExists(Control control)
		{
			if (flowLayoutPanel.Contains(control))
			{
				try
				{
					flowLayoutPanel.Controls.Remove(control);
				}
				catch (Exception ex)
				{
					Log.WriteException(this, "in RemoveIfExists", ex);
				}
			}
		}

		#region Bar Events
		/// <summary>
		/// Double click handler for download panels
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void singleEntryInfo_DoubleClick(object sender, EventArgs e)
		{
			// if a bar is selected and the download button is visible
			if (anySelected && btnDownload.Enabled)
			{
				// start the download
				btnDownload_Click(this, e);
			}
		}
		#endregion

		#region Instrument Events
		/// <summary>
		/// An instrument was found, it's instrument specific data was checked and we may download records.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
        private void myInstrumentDataProvider_InstrumentDetected(object sender, InstrumentDetectedEventArgs e)
        {

			if (flowLayoutPanel.InvokeRequired)
			{
				// Provider events can arrive on a worker thread; each handler re-posts itself with
				// BeginInvoke so every control access happens on the UI thread.
				flowLayoutPanel.BeginInvoke(new EventHandler<InstrumentDetectedEventArgs>(myInstrumentDataProvider_InstrumentDetected), sender, e);
			}
			else
			{
				instrumentProperties = e.InstrumentModel;

				// show instrument data in progress bar
				downloadProgressBar.ShowInstrumentInfo(e.InstrumentModel.PQInstrumentDefinition);
				detectedInstrumentFw = e.InstrumentModel.PQInstrumentDefinition.FirmwareVersionExtended;

				OnInstrumentDetected(new PQInstrumentEventArgs(e.InstrumentModel.PQInstrumentDefinition));

				if (DownloadMode == InternalDownloadMode.FullFlash)
				{
					Log.WriteLine(this, "Downloading Flash");

					DownloadProgressBar flashDownloadProgressBar = new DownloadProgressBar(
						DownloadProgressBar.ProgressBarType.ShowDownloadUnits | DownloadProgressBar.ProgressBarType.ShowTimeRemaining,
						Localization.GetString("DownloadingFlash"));
					AttachBarHandlers(flashDownloadProgressBar);
					// Flash download uses a fixed entry number for its single bar instead of one
					// taken from the record list.
					flashDownloadProgressBar.EntryNumber = 65534;

					RecordEntryDownloadBars = new List<DownloadProgressBar>();
					RecordEntryDownloadBars.Add(flashDownloadProgressBar);
					flowLayoutPanel.Controls.Add(flashDownloadProgressBar);
					myInstrumentDataProvider.StartFlashDownload();
				}
				else if (DownloadMode == InternalDownloadMode.TestSequence)
				{
					Log.WriteLine(this, "Downloading Test Sequence");

					DownloadProgressBar testDataProgressBar = new DownloadProgressBar(
						DownloadProgressBar.ProgressBarType.ShowDownloadUnits | DownloadProgressBar.ProgressBarType.ShowTimeRemaining,
						Localization.GetString("DownloadingTestSequence"));
					AttachBarHandlers(testDataProgressBar);
					testDataProgressBar.EntryNumber = 0;

					RecordEntryDownloadBars = new List<DownloadProgressBar>();
					RecordEntryDownloadBars.Add(testDataProgressBar);
					flowLayoutPanel.Controls.Add(testDataProgressBar);

					// force download of all because the instr only has one TS record
					SettingsHelper<ViewOptions>.Current.Debug.DownloadSingleBlockAlways = false;

					myInstrumentDataProvider.StartTestSequenceDownload();
				}
				else
				{
					Log.WriteLine(this, "Retrieving Record List");
					GetRecordList();
				}
			}
        }

		/// <summary>
		/// An InstrumentModelError occurred.  This is usually caused by the instrument being busy.  So tell the operator to try again.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
        void myInstrumentDataProvider_InstrumentModelError(object sender, ParsingErrorEventArgs e)
        {
			if (flowLayoutPanel.InvokeRequired)
			{
				flowLayoutPanel.BeginInvoke(new EventHandler<ParsingErrorEventArgs>(myInstrumentDataProvider_InstrumentModelError), sender, e);
			}
			else
			{
				ShowParsingErrorInfo(downloadProgressBar, Localization.GetString("DownloadInstrumentDetectionFailed"),
					e.ActualErrorType, e.ActualParserState, e.AdditionalInfo);

				// Detection failed, so the provider is disposed and the Retry button is shown.
				Stop();
			}
        }

		/// <summary>
		/// Record list downloaded
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void myInstrumentDataProvider_RecordListDownloaded(object sender, RecordListDownloadedEventArgs e)
		{
			if (flowLayoutPanel.InvokeRequired)
			{
				flowLayoutPanel.BeginInvoke(new EventHandler<RecordListDownloadedEventArgs>(myInstrumentDataProvider_RecordListDownloaded), sender, e);
			}
			else
			{
				try
				{
					// show wait cursor
					this.Cursor = Cursors.WaitCursor;

					// This argument holds the list of Recordlist entries.
					PQRecordEntries = e.RecordEntryList;

					// Clear last progressbar
					RemoveFromLayout(downloadProgressBar);

					Log.WriteLine(this, "Recordlist downloaded");

					if ((PQRecordEntries != null) && (PQRecordEntries.Length > 0))
					{
						flowLayoutPanel.SuspendLayout();
						RecordEntryDownloadBars = new List<DownloadProgressBar>();

						int recordsDownloaded = 0;
						// Go through the record list make an entry info from each entry.
						foreach (IntermediateData RecordEntry in PQRecordEntries)
						{
							// System records are either all hidden, or shown except those the
							// instrument reports as invalid; either way a skipped entry gets no
							// bar, so RecordEntryDownloadBars can end up empty even when the list
							// was not.
							if (SettingsHelper<ViewOptions>.Current.Display.ShowSystemRecordsWhenDownloading)
							{
								// don't show invalid system records
								if (instrumentProperties.IsRecordSystem(RecordEntry) && !instrumentProperties.IsRecordSystemValid(RecordEntry))
								{
									continue;
								}
							}
							else
							{
								// hide system records according to setting
								if (instrumentProperties.IsRecordSystem(RecordEntry))
								{
									continue;
								}
							}

							string EntryNumber = instrumentProperties.GetDisplayRecordEntryNumber(RecordEntry);
							// The display entry number is written back onto the record so
							// downloaded data carries the same number the user saw in the list.
							RecordEntry.Properties.DownloadedAsEntryNo = EntryNumber;

							DownloadProgressBar singleProgressBar =
								new DownloadProgressBar(RecordEntry, EntryNumber, listOfSites);
							singleProgressBar.Anchor = AnchorStyles.Left | AnchorStyles.Right;

							AttachBarHandlers(singleProgressBar);

							RecordEntryDownloadBars.Add(singleProgressBar);
							flowLayoutPanel.Controls.Add(singleProgressBar);

							++recordsDownloaded;
						}

						PQSite.UnknownSiteName = Localization.SiteUnknown;
						PQSubSite.UnknownSubSiteName = Localization.SubSiteUnknown;

						flowLayoutPanel.ResumeLayout();
						flowLayoutPanel.Refresh();

						chkSelectAll.Visible = true;
						btnDownload.Visible = true;
						flowLayoutPanel.Focus();
					}
				}
				finally
				{
					// switch back mouse cursor
					this.Cursor = Cursors.Default;
				}

				// For this instrument family every listed record is selected and downloaded
				// without waiting for the user. This runs after the finally block, so the cursor
				// is already restored; it is skipped when the list was empty or every entry was
				// filtered out.
				if ((instrumentProperties.PQInstrumentDefinition.Family == Family.Mi300x) && (RecordEntryDownloadBars != null) && (RecordEntryDownloadBars.Count > 0))
				{
					// Automatically download or update
					SelectAll();
					btnDownload_Click(this, EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// All records downloaded
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void myInstrumentDataProvider_RecordsDownloaded(object sender, PQDataEventArgs e)
		{
			if (flowLayoutPanel.InvokeRequired)
			{
				flowLayoutPanel.BeginInvoke(new EventHandler<PQDataEventArgs>(myInstrumentDataProvider_RecordsDownloaded), sender, e);
			}
			else
			{
				Log.WriteLine(this, "Records downloaded");

				// The provider is disposed before the data is passed on; OnRecordsDownloaded then
				// closes the form.
				Stop();

				try
				{
					OnRecordsDownloaded(this, e);
				}
				catch (Exception ex)
				{
					Log.WriteException(this, "OnRecordsDownloaded", ex);
					System.Windows.Forms.MessageBox.Show(ex.Message + " " + ex.StackTrace, "Error while downloading");
				}
			}
		}

		/// <summary>
		/// A parser error occurred.
		/// The fileformat that is downloaded doesn't match the expexted fileformat or 
		/// the instrument is not pq++.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void myInstrumentDataProvider_ParserError(object sender, ParsingErrorEventArgs e)
		{
			if (flowLayoutPanel.InvokeRequired)
			{
				flowLayoutPanel.BeginInvoke(new EventHandler<ParsingErrorEventArgs>(myInstrumentDataProvider_ParserError), sender, e);
			}
			else
			{
				string errorMessage = Localization.GetString("DownloadParserFailed");

				DownloadProgressBar progressBarControl = null;

				// if record list is downloading then it will be the target
				if (RecordEntryDownloadBars != null)
				{
					// Falls back to default properties so later code that reads
					// instrumentProperties does not hit null when detection never completed.
					if (instrumentProperties == null)
					{
						instrumentProperties = InstrumentProperties.Default;
					}
					if (currentDownloadBarIndex < RecordEntryDownloadBars.Count)
					{
						progressBarControl = RecordEntryDownloadBars[currentDownloadBarIndex];
					}
					else
					{
						// When the index is past the end there is no bar to show the error on, so
						// a blank bar is added just to carry the message.
						progressBarControl = new DownloadProgressBar();
						AddToLayout(progressBarControl);
					}
				}
				else
				{
					// else it must be the downloadinstrumentinfo that is the target (targetprogressbar can have been changed before)
					if (downloadProgressBar != null)
					{
						progressBarControl = downloadProgressBar;
						Stop();
					}
				}

				if (progressBarControl != null)
				{
					ShowParsingErrorInfo(progressBarControl, errorMessage,
						e.ActualErrorType, e.ActualParserState, e.AdditionalInfo);

					// After an error on one record, the download carries on with the bars still in
					// Downloading mode; once none are left, ResumeNextRecordDownload calls Stop.
					if (RecordEntryDownloadBars != null)
					{
						ResumeNextRecordDownload();
					}
				}
				else
				{
					Stop();
				}
			}
		}

		/// <summary>
		/// A progress update from the provider
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void myInstrumentDataProvider_ProgressChanged(object sender, ProviderProgressUpdatedEventArgs e)
		{
			if (flowLayoutPanel.InvokeRequired)
			{
				flowLayoutPanel.BeginInvoke(new EventHandler<ProviderProgressUpdatedEventArgs>(myInstrumentDataProvider_ProgressChanged), sender, e);
			}
			else
			{
				if ((e.ProviderState == ProviderState.DownloadActualRecord)
					|| (e.ProviderState == ProviderState.DownloadOtherRecord))
				{
					// Record entry numbers not found in the index map fall back to bar 0, so
					// progress for an unknown entry number is drawn on the first remaining bar
					// rather than dropped.
					if (!recordIndexes.TryGetValue(e.RecordEntryNo, out currentDownloadBarIndex))
					{
						currentDownloadBarIndex = 0;
					}

					if (currentDownloadBarIndex < RecordEntryDownloadBars.Count)
					{
						if (e.ProviderState == ProviderState.DownloadOtherRecord)
						{
							RecordEntryDownloadBars[currentDownloadBarIndex].UpdateProgressBarType(DownloadProgressBar.ProgressBarType.WaitingInQueue);
						}
						else
						{
							// The progress controlbar may be removed from the layout, e.g when clicking Retry while downloading.
							// Don't update a control that is not in the layout.
							if (flowLayoutPanel.Contains(RecordEntryDownloadBars[currentDownloadBarIndex]))
							{
								RecordEntryDownloadBars[currentDownloadBarIndex].UpdateProgressBarType(DownloadProgressBar.ProgressBarType.ShowDownloadUnits | DownloadProgressBar.ProgressBarType.ShowTimeRemaining);
								RecordEntryDownloadBars[currentDownloadBarIndex].UpdateProgress(
									new DownloadProgressBar.ProgressData(e.Progress, e.TotalBytesToDownload, e.ActualBytesDownloaded));

								// If this is the start of this download let the user see
								if (e.Progress < 0.01)
								{
									flowLayoutPanel.ScrollControlIntoView(RecordEntryDownloadBars[currentDownloadBarIndex]);
								}
							}
						}
					}
				}
				else if ((e.ProviderState != ProviderState.UnInited) && flowLayoutPanel.Contains(downloadProgressBar))
				{
					downloadProgressBar.UpdateProgress(
						new DownloadProgressBar.ProgressData(e.Progress, e.TotalBytesToDownload, e.ActualBytesDownloaded));
				}

				// give away time slice, if the downloader is Sync/Idle and this is executing in that thread.
				Thread.Sleep(0);
			}
		}
		#endregion

		#region Page methods
		/// <summary>
		/// Check if any download boxes are selected
		/// </summary>
		private void CheckSelection()
		{
			anySelected = false;
			allSelected = true;

			foreach (DownloadProgressBar entryInfo in RecordEntryDownloadBars)
			{
				// update return params
				anySelected |= entryInfo.Selected;
				allSelected &= entryInfo.Selected;
			}
		}

		private void SelectAll()
		{
			// go through the progress bars and select them all
			foreach (DownloadProgressBar entryInfo in RecordEntryDownloadBars)
			{
				entryInfo.Selected = true;
			}

			anySelected = true;
			allSelected = true;
		}

		private void DeselectAll()
		{
			// go through the progress bars and deselect them all
			foreach (DownloadProgressBar entryInfo in RecordEntryDownloadBars)
			{
				entryInfo.Selected = false;
			}

			anySelected = false;
			allSelected = false;
		}
		#endregion

		#region GUI events
		/// <summary>
		/// Check if we should update the download button
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void singleEntryInfo_SelectionChanged(object sender, EventArgs e)
		{
			CheckSelection();
			btnDownload.Enabled = anySelected;

			// make sure central button shows right state
			if (allSelected)
			{
				chkSelectAll.CheckState = CheckState.Checked;
			}
			else if (anySelected)
			{
				chkSelectAll.CheckState = CheckState.Indeterminate;
			}
			else
			{
				chkSelectAll.CheckState = CheckState.Unchecked;
			}
		}

		/// <summary>
		/// Form being closed
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Download_FormClosing(object sender, FormClosingEventArgs e)
		{
			closing = true;
			Log.WriteLine(this, "Closing, reason: ", e.CloseReason.ToString());

			DetachHandlers();

			if (myInstrumentDataProvider != null)
			{
				// while multithreaded, get any available data
				PQData recentlyDownloaded = myInstrumentDataProvider.GetPartialData();
				InstrumentDataProvider provider = myInstrumentDataProvider;
				myInstrumentDataProvider = null;
				if (recentlyDownloaded != null)
				{
					// OnRecordsDownloaded calls Close again from inside FormClosing.
					OnRecordsDownloaded(this, new PQDataEventArgs(recentlyDownloaded));
				}

				provider.Dispose();
			}
		}

		/// <summary>
		/// Raised when InstrumentDetected.
		/// </summary>
		[Description("Raised when InstrumentDetected.")]
		public event EventHandler<PQInstrumentEventArgs> InstrumentDetected;

		/// <summary>
		/// Raises the <see cref="InstrumentDetected"/> event.
		/// </summary>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		[DebuggerStepThrough]
		protected virtual void OnInstrumentDetected(PQInstrumentEventArgs e)
		{
			if (InstrumentDetected != null)
            {
                InstrumentDetected(this, e);
            }
		}

		public event EventHandler<PQDataEventArgs> RecordsDownloaded;

		protected virtual void OnRecordsDownloaded(object sender, PQDataEventArgs e)
		{
			if (RecordsDownloaded != null)
			{
				// Subscribers receive the data before the form closes itself.
				RecordsDownloaded(this, e);
			}

			// Close this form
			Close();
		}

		/// <summary>
		/// Button retry clicked
		/// </summary>
		private void btnRetry_Click(object sender, EventArgs e)
		{
			btnRetry.Visible = false;
			this.Refresh();
			Start();
			Log.WriteLine(this, "retry click");
		}

		/// <summary>
		/// Key down
		/// </summary>
		private void Download_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Escape)
			{
				Log.DebugWriteLine(this, "Esc button pressed");

				// Close the form.
				Close();
			}
		}

		/// <summary>
		/// Select all
		/// </summary>
		private void chkSelectAll_Click(object sender, EventArgs e)
		{
			// The selection state is recomputed first; when every bar is already selected the
			// click clears them all, otherwise it selects all, so a partly selected list becomes
			// fully selected.
			CheckSelection();

			if (allSelected)
			{
				DeselectAll();
				chkSelectAll.CheckState = CheckState.Unchecked;
				btnDownload.Enabled = false;
			}
			else
			{
				SelectAll();
				chkSelectAll.CheckState = CheckState.Checked;
				btnDownload.Enabled = true;
			}
		}

		/// <summary>
		/// Start download of the SELECTED records.
		/// </summary>
		private void btnDownload_Click(object sender, EventArgs e)
		{
			try
			{
				// This also guards the double-click and automatic paths. The list must already
				// exist, since Count is read without a null check.
				if (RecordEntryDownloadBars.Count == 0)
				{
					return;
				}

				btnDownload.Enabled = false;
				btnRetry.Visible = false;
				chkSelectAll.Visible = false;

				Log.WriteLine(this, "download click begin");

				flowLayoutPanel.SuspendLayout();

				List<IRecordEntryInfo> recordsToDownload = new List<IRecordEntryInfo>();
				List<DownloadProgressBar> barsToRemove = new List<DownloadProgressBar>();

				// A fresh map is built on each download click because bar positions shift once the
				// unselected bars are removed below; stale indexes would point progress updates at
				// the wrong bar.
				recordIndexes = new Dictionary<int, int>();

				// boot out unselected bars
				foreach (DownloadProgressBar singleBar in RecordEntryDownloadBars)
				{
					if (singleBar.Selected)
					{
						// set according progress bar
						// show preliminary progressbar
						singleBar.ShowProgressBar(DownloadProgressBar.ProgressBarType.None, singleBar.Title, "", 100);
						AddEntryToDownloadList(recordsToDownload, singleBar);
					}
					else
					{
						barsToRemove.Add(singleBar);
					}
				}

				// destroy and remove unselected bars
				foreach (DownloadProgressBar singleBar in barsToRemove)
				{
					singleBar.Dispose();
					RecordEntryDownloadBars.Remove(singleBar);
					flowLayoutPanel.Controls.Remove(singleBar);
				}

				// update indexes
				for (int i = 0; i < RecordEntryDownloadBars.Count; ++i)
				{
					// rebuild the table to allow an O(1) lookup
					if (!recordIndexes.ContainsKey(RecordEntryDownloadBars[i].EntryNumber))
					{
						recordIndexes.Add(RecordEntryDownloadBars[i].EntryNumber, i);
					}
				}
				// Reset so a parser error arriving before the first progress update targets the
				// first selected bar.
				currentDownloadBarIndex = 0;

				flowLayoutPanel.ResumeLayout();
				flowLayoutPanel.Refresh();

				Log.WriteLine(this, "download click end");

				myInstrumentDataProvider.StartRecordsDownload(recordsToDownload, false);
			}
			catch (Exception ex)
			{
				Log.WriteException(this, ex);

				// Setup failures are shown on the current status bar with the parser error layout,
				// and communication is stopped.
				ShowParsingErrorInfo(downloadProgressBar, Localization.GetString("DownloadParserFailed"),
					ParsingErrorEventArgs.ErrorType.Unknown, "", ex.Message);

				Stop();
			}
		}
		#endregion

		#region Download Control
		private void ResumeNextRecordDownload()
		{
			Log.DebugWriteLine(this, "Resuming next record download");

			// check for records left to download
			List<IRecordEntryInfo> recordsToDownload = new List<IRecordEntryInfo>();

			foreach (DownloadProgressBar singleBar in RecordEntryDownloadBars)
			{
				// Only bars still in Downloading mode are requeued, so records that already
				// finished or failed are not fetched again.
				if (singleBar.Mode == DownloadProgressBar.PanelMode.RecordDownloading)
				{
					AddEntryToDownloadList(recordsToDownload, singleBar);
				}
			}

			if (recordsToDownload.Count > 0)
			{
				try
				{
					Log.WriteLine(this, "Records left to download:", recordsToDownload.Count.ToString());
					// Short pause before restarting the transfer after a parser error.
					Thread.Sleep(250);
					// The second argument is true here and false on the first download click,
					// marking this call as a resume.
					myInstrumentDataProvider.StartRecordsDownload(recordsToDownload, true);
				}
				catch (Exception ex)
				{
					Log.WriteException(this, "ResumeNext", ex);
				}
			}
			else
			{
				Stop();
			}
		}

		private void AddEntryToDownloadList(List<IRecordEntryInfo> recordsToDownload, DownloadProgressBar s)
		{
			// A site index outside the list, or a site entry with no node or with NoType,
			// downloads the record without a site assignment. listOfSites must be set before this
			// runs, since Count is read without a null check.
			if (s.SelectedSiteIndex >= 0 && s.SelectedSiteIndex < listOfSites.Count)
			{
				ISiteNodeInfo node = listOfSites[s.SelectedSiteIndex];
				if (node.SiteNode != null && node.SiteType != PQType.Undefined)
				{
					string siteID = (node.SiteNode.ActualData as IPQSimpleProperties).ID;

					recordsToDownload.Add(new Instruments.RecordEntryInfo(s.EntryNumber, siteID, node.SiteType));
				}
				else
				{
					recordsToDownload.Add(new Instruments.RecordEntryInfo(s.EntryNumber));
				}
			}
			else
			{
				recordsToDownload.Add(new Instruments.RecordEntryInfo(s.EntryNumber));
			}
		}

		/// <summary>
		/// List of sites.
		/// </summary>
		public List<ISiteNodeInfo> ListOfSites
		{
			get { return listOfSites; }
			set { listOfSites = value; }
		}
		#endregion

		#region UIEvents
		/// <summary>
		/// This press on 'X' (Close)-button, will stop downloading records and close.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btnCancel_Click(object sender, EventArgs e)
		{
			Log.WriteLine(this, "User close request");

			if (myInstrumentDataProvider != null)
			{
				// Only asks the provider to close; the form itself is closed by the Cancel
				// button's DialogResult.
				myInstrumentDataProvider.Close();
			}
		}
		/// <summary>
		/// Handle mouse wheel manually by adjusting the scrollbar size then focusing the flowlayoutpanel.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void Download_MouseWheel(object sender, MouseEventArgs e)
		{
			// Wheel delta comes in multiples of 120 per notch; with 3 lines per notch, one notch
			// of 120 gives 3 and one of -120 gives -3.
			int numberOfTextLinesToMove = e.Delta * SystemInformation.MouseWheelScrollLines / 120;
			int newPosition = flowLayoutPanel.VerticalScroll.Value + numberOfTextLinesToMove;

			// keep the position in bounds
			if (newPosition < flowLayoutPanel.VerticalScroll.Minimum)
			{
				flowLayoutPanel.VerticalScroll.Value = flowLayoutPanel.VerticalScroll.Minimum;
			}
			else if (newPosition > flowLayoutPanel.VerticalScroll.Maximum)
			{
				flowLayoutPanel.VerticalScroll.Value = flowLayoutPanel.VerticalScroll.Maximum;
			}

			// focus on it so that page down/up and cursor up/down work
			flowLayoutPanel.Focus();
		}
		#endregion

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			Log.DestructorStarted(this);

			if (disposing)
			{
				// detach events and dispose items that are not disposed by default
				List<DownloadProgressBar> controlsToDispose = new List<DownloadProgressBar>();

				// Bars are collected first and disposed in a second loop, because removing
				// controls while enumerating the Controls collection would throw.
				foreach (Control control in flowLayoutPanel.Controls)
				{
					DownloadProgressBar bar = control as DownloadProgressBar;
					if (bar != null)
					{
						controlsToDispose.Add(bar);
					}
				}

				foreach (DownloadProgressBar control in controlsToDispose)
				{
					flowLayoutPanel.Controls.Remove(control);

					control.Dispose();
				}
			}

			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Allows external actions to be made to download form
		/// </summary>
		public class ExternalControl
		{
			private readonly InstrumentInterfaceForm _parent;

			public void AddProgressBar(DownloadProgressBar bar)
			{
				_parent.AddToLayout(bar);
				_parent.AttachBarHandlers(bar);
			}

			public void RemoveProgressBar(DownloadProgressBar bar)
			{
				_parent.RemoveFromLayout(bar);
			}

			public void AddMultipleBars(List<DownloadProgressBar> bars)
			{
				// External callers may add bars before any record list exists, so the list is
				// created on demand.
				if (_parent.RecordEntryDownloadBars == null)
				{
					_parent.RecordEntryDownloadBars = new List<DownloadProgressBar>();
				}

				foreach (DownloadProgressBar bar in bars)
				{
					AddProgressBar(bar);
					_parent.RecordEntryDownloadBars.Add(bar);
				}
			}

			public void RemoveAll()
			{
				// remove and detach all progress bars
				FlowLayoutPanel flow = _parent.flowLayoutPanel;
				flow.SuspendLayout();
				List<DownloadProgressBar> controlsToDispose = new List<DownloadProgressBar>();

				foreach (Control control in flow.Controls)
				{
					DownloadProgressBar bar = control as DownloadProgressBar;
					if (bar != null)
					{
						controlsToDispose.Add(bar);
					}
				}

				foreach (DownloadProgressBar control in controlsToDispose)
				{
					flow.Controls.Remove(control);

					// Handlers are detached so disposed bars no longer raise selection or size
					// events into this form.
					_parent.DetachBarHandlers(control);

					control.Dispose();
				}

				if (_parent.RecordEntryDownloadBars != null)
				{
					_parent.RecordEntryDownloadBars.Clear();
				}

				flow.ResumeLayout();
			}

			public void PrepareForStartDownload()
			{
				// allow download
				_parent.chkSelectAll.Visible = true;
				_parent.btnDownload.Visible = true;
				_parent.btnDownload.Enabled = true;
			}

			public ExternalControl(InstrumentInterfaceForm form)
			{
				_parent = form;
			}
		}
	}
}
