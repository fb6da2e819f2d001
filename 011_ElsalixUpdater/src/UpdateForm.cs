/*
 * Drives one update run in a small progress window. Load builds an update manager and background
 * updater through virtual factory methods, subscribes to their events and starts the check. The
 * events then lead through a prompt, the download and the unzip. In the base form, running
 * PowerView processes are then closed on a pool thread and Setup.exe is started from the extracted
 * folder. Events may arrive off the UI thread, so status and progress updates are marshalled with
 * BeginInvoke. Closing takes two passes: the first FormClosing cancels, detaches handlers and
 * stops the updater, and its Done event closes the form again with _reallyDone set.
 */
using System;
using System.Windows.Forms;
using Elsalix.PowerView.Common;
using Elsalix.Updater.Properties;
using System.Threading;
using Elsalix.PowerView.Presentation;
using System.Net;
using Elsalix.PowerView;
using System.Net.Security;
using System.Diagnostics;
using Elsalix.PowerView.Flash;
using System.Drawing;

namespace Elsalix.Updater
{
    public partial class UpdateForm : Form
    {
        /// <summary>
        /// Null until Load succeeds; AttachHandlers, DetachHandlers and FormClosing all check for
        /// that.
        /// </summary>
        private IBackgroundUpdate _backgroundUpdater;

        /// <summary>
        /// Cache behind CurrentVersion, because PowerViewVersionInfo builds a new object on every
        /// read.
        /// </summary>
        private IVersionInfo _currentVersion;

        /// <summary>
        /// Method for providing UpdateManager
        /// </summary>
        /// <returns>UpdateManager subclass that finds correct version of software</returns>
        protected virtual IUpdateManager CreateUpdateManager()
        {
            // Called once from Load. A NotImplementedException thrown here or in
            // CreateBackgroundUpdater is caught there and shown as an unsupported-instrument
            // message.
            return UpdateManagerFactory.CreateForPowerView(CurrentVersion);
        }

		protected virtual IBackgroundUpdate CreateBackgroundUpdater(IUpdateManager updateManager)
		{
			// Receives the manager just created, together with the same CurrentVersion the manager
			// was built with.
			return new BackgroundUpdate(updateManager, CurrentVersion);
		}

        protected virtual IVersionInfo CurrentVersion
        {
            get
            {
                if(_currentVersion == null)
                {
                    _currentVersion = UpdateManagerFactory.PowerViewVersionInfo;
                }

                return _currentVersion;
            }
        }

        public static Bitmap ElsalixUpdaterBitmap
        {
            get
            {
                return Resources.bkground;
            }
        }
		/// <summary>
		/// Fed the downloaded byte count on each progress event. It supplies UpdateSpeed, which is
		/// divided by 1024 for the kb/s figure, and IsUpdateNecessary, which limits how often
		/// progress is logged.
		/// </summary>
		private ProgressUpdateHelper _lazyUpdater = new ProgressUpdateHelper(5d);

        /// <summary>
        /// These three fields are shared between the pool-thread wait loop and the UI-thread
        /// FormClosing; volatile makes each side see the other's writes.
        /// </summary>
        private volatile bool _cancelClosingPowerview;
        private volatile bool _closingPowerview;
        private volatile DownloadEventArgs _setupInformation;

        public UpdateForm()
        {
            // enable logging before trying something that could potentially fail
            if (!LogU.TracingEnabled)
            {
                // Logging is set up before InitializeComponent so that failures later in
                // construction can still be traced.
                LogU.SetLogFileName(UserFolders.GetMyDocumentsPath() + "Elsalix\\PowerView\\Log", "Elsalix.Updater", "Log", true);
                LogU.TryTracing();
            }

            try
            {
                LogU.WriteLine("Elsalix.Updater: Program started");
                LogU.WriteLine("APPLICATION INFO:    ",
                    string.Format("Assembly product name: {0}, version {1}", Application.ProductName, Application.ProductVersion));
            }
            catch
            {
                // A failure while writing the first lines turns tracing off instead of stopping
                // the form from opening.
                LogU.TracingEnabled = false;
            }
            
            InitializeComponent();

            // Set after InitializeComponent, because ApplyResources on the form there may assign
            // Text.
            Text = Localization.ApplicationVendorName + " " + Localization.GetString("ApplicationUpdater") + " " + Localization.ApplicationFullVersion;
			BackgroundImage = ElsalixUpdaterBitmap;

            ResetGui();

            // Process-wide: replaces any earlier callback for every request in the process and
            // accepts a server certificate only when no policy errors were reported.
            ServicePointManager.ServerCertificateValidationCallback = delegate(object sender, System.Security.Cryptography.X509Certificates.X509Certificate certificate, System.Security.Cryptography.X509Certificates.X509Chain chain, SslPolicyErrors sslPolicyErrors)
            {
                return sslPolicyErrors == SslPolicyErrors.None;
            };

            // The managers are built in Load, not here, so that a subclass constructor (such as
            // the instrument form setting its version) has finished first.
            Load += new EventHandler(UpdateForm_Load);
            
            FormClosing += new FormClosingEventHandler(UpdateForm_FormClosing);
        }

        private void AttachHandlers()
        {
            // Nothing to subscribe when Load failed to create the updater.
            if (_backgroundUpdater == null)
            {
                return;
            }

            _backgroundUpdater.NewVersionAvailable += new EventHandler<AppVersionEventArgs>(_backgroundUpdater_NewVersionAvailable);
            _backgroundUpdater.LatestVersionAlreadyInstalled += new EventHandler<AppVersionEventArgs>(_backgroundUpdater_LatestVersionAlreadyInstalled);
            _backgroundUpdater.ExceptionThrown += new EventHandler<StatusEventArgs>(_backgroundUpdater_ExceptionThrown);
            _backgroundUpdater.StatusChanged += new EventHandler<StatusEventArgs>(_backgroundUpdater_StatusChanged);
            _backgroundUpdater.ProgressChanged += new EventHandler<ProgressEventArgs>(_backgroundUpdater_ProgressChanged);
            _backgroundUpdater.DataDownloaded += new EventHandler<DownloadEventArgs>(_backgroundUpdater_DataDownloaded);
            _backgroundUpdater.ZipExtracted += new EventHandler<DownloadEventArgs>(_backgroundUpdater_ZipExtracted);
        }



        private void DetachHandlers()
        {
            if (_backgroundUpdater == null)
            {
                return;
            }

            // New delegates with the same target and method compare equal, so these lines remove
            // the subscriptions added in AttachHandlers.
            _backgroundUpdater.NewVersionAvailable -= new EventHandler<AppVersionEventArgs>(_backgroundUpdater_NewVersionAvailable);
            _backgroundUpdater.LatestVersionAlreadyInstalled -= new EventHandler<AppVersionEventArgs>(_backgroundUpdater_LatestVersionAlreadyInstalled);
            _backgroundUpdater.ExceptionThrown -= new EventHandler<StatusEventArgs>(_backgroundUpdater_ExceptionThrown);
            _backgroundUpdater.StatusChanged -= new EventHandler<StatusEventArgs>(_backgroundUpdater_StatusChanged);
            _backgroundUpdater.ProgressChanged -= new EventHandler<ProgressEventArgs>(_backgroundUpdater_ProgressChanged);
            _backgroundUpdater.DataDownloaded -= new EventHandler<DownloadEventArgs>(_backgroundUpdater_DataDownloaded);
            _backgroundUpdater.ZipExtracted -= new EventHandler<DownloadEventArgs>(_backgroundUpdater_ZipExtracted);
        }

        private void _backgroundUpdater_ZipExtracted(object sender, DownloadEventArgs e)
        {
           // Last event of the download path; the virtual hook lets the firmware form replace the
           // setup step.
           OnSuccesullyCompleted(e);
        }

        protected virtual void OnSuccesullyCompleted(DownloadEventArgs e)
        {
            LogU.WriteLine(this, "Succesfully completed.");

            // Tells the user that PowerView will be closed and where the setup can be found if
            // running it manually is needed.
            var basicInfo = Localization.GetAndFormat("UpdaterWillClosePowerViewMessage", VendorInfo.AppNameShort);
            var howToInstallInfo = basicInfo + Environment.NewLine + Environment.NewLine + Localization.GetAndFormat("UpdaterManualSetupLocation", e.FileName);

            MessageBox.Show(howToInstallInfo, 
                Localization.GetAndFormat("UpdaterWillClosePowerViewTitle", VendorInfo.AppNameShort), MessageBoxButtons.OK, MessageBoxIcon.Information);
            // Marquee shows that work is ongoing while the pool thread waits for PowerView to
            // exit.
            progressBar.Style = ProgressBarStyle.Marquee;
            SetStatusText(Localization.GetAndFormat("UpdaterTryingToClosePowerView", VendorInfo.AppNameShort));
            // The wait runs on the thread pool so the UI thread keeps processing messages,
            // including a user's attempt to close.
            ThreadPool.QueueUserWorkItem(new WaitCallback(ClosePowerViewAndStartSetup), e);
        }

        private void ClosePowerViewAndStartSetup(object args)
        {
            // Example: timeout starts at 0, so 0 % 30 == 0 asks the windows to close at once. With
            // one-second sleeps the request repeats about every 30 seconds, while the loop itself
            // runs until no process remains or a cancel is set.
            int timeout = 0;
            const int TIMEOUT_FACTOR = 30;
            const int CLOSE_INTERVAL_MS = 1000;

            try
            {
                // Kept in a field so FormClosing can show the manual setup location if the user
                // gives up waiting.
                _setupInformation = args as DownloadEventArgs;
                // Tells FormClosing that a wait is in progress, so a close request cancels it.
                _closingPowerview = true;

                LogU.WriteLine(this, "Currently active processes:");
                foreach (Process process in Process.GetProcesses())
                {
                    LogU.WriteLine(this, "  - ", process.ProcessName, " WinTitle: ", process.MainWindowTitle, ", responding: ", process.Responding.ToString());
                }

                Process[] proc;
                // Matches by process name; the loop also ends as soon as FormClosing sets
                // _cancelClosingPowerview.
                while ((proc=Process.GetProcessesByName("Elsalix.PowerView")).Length > 0 && !_cancelClosingPowerview)
                {
                    if (timeout++%TIMEOUT_FACTOR == 0)
                    {
                        LogU.WriteLine(this, "Closing PowerView");
                        Array.ForEach(proc, p => p.CloseMainWindow());
                    }
                    Thread.Sleep(CLOSE_INTERVAL_MS);
                }
            }
            catch (Exception ex)
            {
                // ignore
                LogU.WriteException(this, ex);
            }
            // Cleared even when the loop threw, so a later close is not treated as an interruption
            // of the wait.
            _closingPowerview = false;
            // A close during the wait skips the setup; the user was already shown where to run it
            // manually.
            if (!_cancelClosingPowerview)
            {
                StartSetupAndClose(_setupInformation);
            }
        }

        private void StartSetupAndClose(DownloadEventArgs e)
        {
            // Reached from the pool thread, so the call is re-posted to the UI thread before
            // controls or dialogs are touched.
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new Action<DownloadEventArgs>(StartSetupAndClose), e);
                return;
            }

            try
            {

                // e.FileName is the extraction folder, and Setup.exe is expected directly inside
                // it.
                var filename = e.FileName + "\\Setup.exe";
                LogU.WriteLine(this, "Starting setup: ", filename);
                Process.Start(new System.Diagnostics.ProcessStartInfo(filename)
                                  {
                                      UseShellExecute = true
                                  });
            }
            catch (Exception ex)
            {
                LogU.WriteException(this, ex);

                // If the start fails, the user gets the folder so the setup can be run by hand.
                MessageBox.Show(Localization.GetString("UpdaterSetupProblemMessage") + Environment.NewLine + Environment.NewLine +
                    Localization.GetAndFormat("UpdaterManualSetupLocation", e.FileName),
                    Localization.GetString("UpdaterSetupProblemTitle"), MessageBoxButtons.OK, MessageBoxIcon.Information);
            }

            // Runs whether or not the setup started; this enters FormClosing, which stops the
            // updater before the form really closes.
            this.Close();
        }

		private void UpdateForm_Load(object sender, EventArgs e)
		{
            try
            {
                // Both factory calls sit in this try, so an unsupported variant in either one ends
                // the same way.
                IUpdateManager updateManager = CreateUpdateManager();
                _backgroundUpdater = CreateBackgroundUpdater(updateManager);
            }
            catch (NotImplementedException ex)
            {
                LogU.WriteException(this, ex);

                MessageBox.Show(Localization.GetAndFormat("UpdaterInstrumentNotSupportedMessage", VendorInfo.AppNameShort), 
                    Localization.GetString("UpdaterInstrumentNotSupportedTitle"), 
                    MessageBoxButtons.OK, 
                    MessageBoxIcon.Information);
                // If the updater was never created, FormClosing sees it as null and lets this
                // close go through at once.
                Close();
                return;
            }

			// Handlers are attached before Start so no event from the check is missed.
			AttachHandlers();
			Start();
		}

        /// <summary>
        /// Set once the updater has stopped, or when there is none; it lets the next FormClosing
        /// pass straight through.
        /// </summary>
        private volatile bool _reallyDone;

        private void UpdateForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (_closingPowerview)
            {
                // Includes the setup folder only when the pool thread has already stored it.
                string cannotCloseMsg = _setupInformation == null
                                            ? ""
                                            : Environment.NewLine + Environment.NewLine +
                                              Localization.GetAndFormat("UpdaterManualSetupLocation",
                                                                        _setupInformation.FileName);

                // Makes the wait loop exit within about one second and skip starting the setup.
                _cancelClosingPowerview = true;

                var msg = Localization.GetAndFormat("UpdaterCouldNotClosePowerViewMessage", VendorInfo.AppNameShort) +
                    cannotCloseMsg;

				MessageBox.Show(msg,
								Localization.GetAndFormat("UpdaterCouldNotClosePowerViewTitle", VendorInfo.AppNameShort),
								MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }

            if(_reallyDone)
            {
            	LogU.WriteLine(this, "Closing, reason = ", e.CloseReason.ToString());
            	e.Cancel = false;
            	return;
            }

            // Detached first so events raised while the updater stops no longer reach this closing
            // form.
            DetachHandlers();

			// Called directly rather than raised by the updater, to show that the connection is
			// being closed.
			_backgroundUpdater_StatusChanged(this, new StatusEventArgs(Localization.GetString("UpdaterClosingConnection")));

            // With no updater to stop, the close proceeds at once.
            if(_backgroundUpdater == null)
            {
                _reallyDone = true;
                e.Cancel = false;
                return;
            }

			// This first close is cancelled; the Done handler closes the form again after the
			// updater has stopped.
			e.Cancel = true; //assuming that update manager is still running and should be shut down
			// Subscribed before Stop so a Done raised during Stop itself is not missed.
			_backgroundUpdater.Done += _backgroundUpdater_Done;
			_backgroundUpdater.Stop();
		}

		private void _backgroundUpdater_Done(object sender, EventArgs e)
		{
			// Done may be raised on a worker thread, so handling is moved to the UI thread first.
			if (this.InvokeRequired)
			{
				this.BeginInvoke(new EventHandler(_backgroundUpdater_Done), sender, e);
				return;
			}

			_reallyDone = true;
			// Re-enters FormClosing, which now finds _reallyDone set and lets the close proceed.
			Close();
		}

		private void _backgroundUpdater_DataDownloaded(object sender, DownloadEventArgs e)
		{
            // An empty name means no file was saved. The form stays open after the message, and
            // the user closes it with the button.
            if (string.IsNullOrEmpty(e.FileName))
            {
                // very bad
                MessageBox.Show(Localization.GetString("UpdaterDownloadingInterruptedMessage"), Text, MessageBoxButtons.OK);
            }
            else
                _backgroundUpdater.Unzip();
		}

		private void _backgroundUpdater_StatusChanged(object sender, StatusEventArgs e)
		{
			SetStatusText(e.Message);
		}

		private void _backgroundUpdater_ProgressChanged(object sender, ProgressEventArgs e)
		{
			SetStatusProgress(e);
		}

		private void SetStatusProgress(ProgressEventArgs e)
		{
			if (this.InvokeRequired)
			{
				this.BeginInvoke(new Action<ProgressEventArgs>(SetStatusProgress), e);
				return;
			}

            // A zero total would divide by zero below, so the bar is simply reset.
            if (e.BytesTotal==0)
            {
                progressBar.Value = 0;
                return;
            }

            // Start set Marquee while checking; real byte counts switch the bar back to showing a
            // value.
            if(progressBar.Style != ProgressBarStyle.Continuous)
            {
                progressBar.Style = ProgressBarStyle.Continuous;
            }

		    _lazyUpdater.UpdateProgress((double)e.BytesDownloaded);

			// Example: 3,145,728 of 10,485,760 bytes gives 30.0; the total exceeds 1,048,576, so
			// the label shows 3.0 of 10.0 Mb.
			double progress = e.BytesDownloaded*100.0/e.BytesTotal;
			progressBar.Value = (int) progress;
			
            string units = "kb";
            double units_r = 1024;
            if (e.BytesTotal > 1024*1024)
            {
                units = "Mb";
                units_r = 1024*1024;
            }
			statusLabel.Text = Localization.GetUpdaterDownloadStatus(e.BytesDownloaded / units_r, e.BytesTotal / units_r, units, _lazyUpdater.UpdateSpeed / 1024);
			// Only some progress events are logged, as decided by the helper, so the log is not
			// flooded.
			if(_lazyUpdater.IsUpdateNecessary)
            	LogU.WriteLine(this, "Progress: ", progress.ToString("#,##0.0"), ", Speed: ", (_lazyUpdater.UpdateSpeed / 1024).ToString("#,##0.0"), " kb/s");
		}

		private void SetStatusText(string message)
		{
			// Called both from updater events and from UI code, so it marshals only when needed.
			if (this.InvokeRequired)
			{
				this.BeginInvoke(new Action<string>(SetStatusText), message);
				return;
			}

			statusLabel.Text = message;
		}

		private void _backgroundUpdater_LatestVersionAlreadyInstalled(object sender, AppVersionEventArgs e)
		{
			OnLatestVersionAlreadyInstalled(e);
		}

        protected virtual void OnLatestVersionAlreadyInstalled(AppVersionEventArgs e)
        {
            progressBar.Style = ProgressBarStyle.Continuous;
            progressBar.Value = 0;

            if(e.Version.Version == VersionInfo.Unknown.Version)
            {
                NoCompatibleVersionFound();
                Close();
                return;
            }

            // Otherwise the found version is no newer than the installed one; only a Yes answer
            // downloads it anyway.
            DialogResult ans = ShouldDownloadOlderVersion(e);

            if (ans != DialogResult.Yes)
            {
                Close();
            }
            else 
            {
                // The download continues through ProgressChanged and then DataDownloaded.
                _backgroundUpdater.DownloadNewVersion();
            }
        }

	    /// <summary>
	    /// Virtual so the firmware form can show its own wording.
	    /// </summary>
	    protected virtual void NoCompatibleVersionFound()
	    {
            MessageBox.Show(Localization.GetString("UpdaterSoftwareUpToDateMessage"),
                                                Localization.GetString("UpdaterUpToDateTitle"), MessageBoxButtons.OK,
                                                MessageBoxIcon.Information);
	    }

	    protected virtual DialogResult ShouldDownloadOlderVersion(AppVersionEventArgs e)
	    {
	        return MessageBox.Show(Localization.GetString("UpdaterSoftwareUpToDateMessage") +
                                                        Environment.NewLine + Environment.NewLine +
                                                        Localization.GetAndFormat("UpdaterSoftwareUpToDateDetails", e.PreviousVersion, e.Version),
                                                        Localization.GetString("UpdaterUpToDateTitle"), MessageBoxButtons.YesNo,
                                                        MessageBoxIcon.Information);
	    }

        private void button1_Click(object sender, EventArgs e)
		{
			// Goes through the same two-pass FormClosing shutdown as every other close.
			Close();
		}

        private void Start()
		{
			// Proxy settings are loaded before the first network check.
			SettingsHelper<ProxySettings>.Load();
			// Marquee stays until the first progress event with a known total switches it back.
			progressBar.Style = ProgressBarStyle.Marquee;
            _backgroundUpdater.CheckForUpdates();
		}

		private void _backgroundUpdater_ExceptionThrown(object sender, StatusEventArgs e)
		{
			MessageBox.Show(e.Message, Localization.GetString("Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
			// The form stays open in its idle state with the Close button; the check is not
			// restarted.
			ResetGui();
		}

		private void _backgroundUpdater_NewVersionAvailable(object sender, AppVersionEventArgs e)
		{
			progressBar.Style = ProgressBarStyle.Continuous;
			progressBar.Value = 0;
			// Only Yes continues to the download; any other answer closes the form through the
			// normal shutdown.
			DialogResult ans = MessageBox.Show(Localization.GetAndFormat("UpdaterNewVersionFound", e.Version), 
                                                            Localization.GetString("UpdaterNewVersionFoundTitle"), MessageBoxButtons.YesNo, MessageBoxIcon.Information);
			if (ans != DialogResult.Yes)
			{
				Close();
			}
			else
			{
				_backgroundUpdater.DownloadNewVersion();
			}
		}

		/// <summary>
		/// Puts the controls back into the idle state used after construction and after an updater
		/// error.
		/// </summary>
		private void ResetGui()
		{
			button1.Enabled = true;
			progressBar.Value = 0;
			progressBar.Style = ProgressBarStyle.Continuous;
            statusLabel.Text = Localization.GetString("StatusBarReady");
            button1.Text = Localization.GetString("CloseButton");
		}
    }
}
