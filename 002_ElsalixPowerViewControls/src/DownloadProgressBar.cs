/*
 * Shows one row of a download list as a panel in one of several modes: details of a connected
 * instrument, a selectable record with a destination-site choice, a queued, running or finished
 * download with a progress bar, or an error. The Show methods and UpdateProgressBarType set the
 * mode, colours and images, and call SetProgressDataVisibility to choose which group of labels is
 * visible. During a download the caller feeds UpdateProgress, or Progress and UnitsDownloaded. The
 * Progress setter moves the bar and calls UpdateDisplay to refresh the text. A timer runs only
 * while the progress group is shown and estimates the time remaining and the speed from timestamps
 * and unit counts. Selection changes through the check box or a left click on a record panel and
 * raises SelectionChanged, and an error text that widens the panel raises MinimumSizeChanged.
 */
#region using
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Elsalix.PowerView.Common;
using Elsalix.PowerView.PQ;
using Elsalix.PowerView.Presentation;
#endregion

namespace Elsalix.PowerView.Controls
{
    /// <summary>
    /// The panel's state is spread over the mode field, the progressBarType flags and the
    /// visibility of two label groups. Change these only through the Show methods and
    /// UpdateProgressBarType so that they stay consistent.
    /// </summary>
    public class DownloadProgressBar : Elsalix.PowerView.Controls.CustomInfoPanel
    {
        #region [Members]
        #region [Class/Struct members]

        /// <summary>
        /// Bit flags that callers combine with OR, for example ShowDownloadUnits |
        /// ShowTimeRemaining = 0x03. The code tests single bits with &amp;, and tests
        /// InstrumentInfo and RecordInfo by exact equality.
        /// </summary>
        [Flags]
        public enum ProgressBarType
        {
            None = 0x00,
            ShowDownloadUnits = 0x01,
            ShowTimeRemaining = 0x02,
            WaitingInQueue = 0x04,
            FinishedSuccessfully = 0x08,
            InstrumentInfo = 0x10,
            RecordInfo = 0x20,
            Error = 0x10
        }
        /// <summary>
        /// Records which kind of content the panel currently shows. It is set by each Show method
        /// and by UpdateProgressBarType, and callers read it through Mode.
        /// </summary>
        public enum PanelMode
        {
            Undefined = 0,
            InstrumentInfo,
            RecordInfo,
            DownloadPending,
            RecordDownloading,
            ErrorInfo
        }

        /// <summary>
        /// Carries one progress report to UpdateProgress. It holds a fraction from 0 to 1 and two
        /// byte counts, and TotalBytesDownloaded is read as the total size of the download.
        /// </summary>
        public class ProgressData
        {
            [Category("Data Download"), Description("Holds progress data")]
            private int totalBytesDownloaded;
            [Category("Data Download"), Description("Holds progress data")]
            private int actualBytesDownloaded;
            [Category("Data Download"), Description("Holds progress data")]
            private float progress;

            public int TotalBytesDownloaded
            {
                get { return totalBytesDownloaded; }
                set { totalBytesDownloaded = value; }
            }
            public int ActualBytesDownloaded
            {
                get { return actualBytesDownloaded; }
                set { actualBytesDownloaded = value; }
            }
            public float Progress
            {
                get { return progress; }
                set { progress = value; }
            }


            public ProgressData(float progress, int totalBytes, int actualBytes)
            {
                this.totalBytesDownloaded = totalBytes;
                this.actualBytesDownloaded = actualBytes;
                this.progress = progress;
            }
        }
        #endregion

        #region [Data Section]
        #region [Constants]
        /// <summary>
        /// Title colour while the panel is not selected. It is also used for record titles whose
        /// displayed entry number does not start with "-".
        /// </summary>
        private static System.Drawing.Color TextTitleNormalColor = Color.FromArgb(64, 64, 64);
        private static System.Drawing.Color TextTitleSelectedColor = Color.DarkGreen;
        #endregion

        /// <summary>
        /// Current display mode, exposed read-only through Mode.
        /// </summary>
        Elsalix.PowerView.Controls.DownloadProgressBar.PanelMode mode;
        /// <summary>
        /// Units downloaded so far. It is shown by GetDownloadInfo and turned into speed by the
        /// timer.
        /// </summary>
        double actualDownloadedUnits;
        /// <summary>
        /// Unit count at the previous timer tick, the baseline for computing the download speed.
        /// </summary>
        double previousDownloadedUnits = 0d;
        /// <summary>
        /// Estimate of the time remaining. It starts at 10 days so that GetTimeRemaining shows a
        /// "calculating" text until the first real estimate replaces it.
        /// </summary>
        System.TimeSpan actualTimeRemaining;
        /// <summary>
        /// DateTime.MinValue here means timing has not started. The first tick, or the first switch
        /// to the downloading type, stamps the start.
        /// </summary>
        System.DateTime timeOfFirstUpdate;
        /// <summary>
        /// Time of the previous timer tick, used to measure the interval for the speed and pace
        /// estimates.
        /// </summary>
        System.DateTime timeOfPreviousUpdate;
        /// <summary>
        /// Progress fraction at the previous timer tick. Its difference to the current fraction
        /// gives the recent pace.
        /// </summary>
        float previousUpdateValue;
        /// <summary>
        /// Last accepted progress as a fraction between 0.00001 and 1. The Progress getter scales
        /// it to a percentage.
        /// </summary>
        float currentProgressValue;
        /// <summary>
        /// Speed in units per second from the last tick. A value of 0 makes GetDownloadInfo show
        /// "calculating speed".
        /// </summary>
        float downloadSpeed = 0f;
        string stringDownloadUnit;
        /// <summary>
        /// Total size in units. The progress fraction and the UnitsDownloaded clamp are both
        /// derived from it.
        /// </summary>
        int totalDownloadUnits;
        /// <summary>
        /// Last progress value the Progress setter accepted. It is used to skip changes of 0.000001
        /// or less and to detect a restart.
        /// </summary>
        float previousProgress;
        /// <summary>
        /// Destination sites offered in the combo box. They are assigned by the record constructor
        /// before ShowRecordInfo reads them.
        /// </summary>
        List<ISiteNodeInfo> listOfSites;

        /// <summary>
        /// Starts as None (0), so the first UpdateProgressBarType call with any other type passes
        /// its change check and sets up the display.
        /// </summary>
        private Elsalix.PowerView.Controls.DownloadProgressBar.ProgressBarType progressBarType;

        /// <summary>
        /// Text shown as the record title. It is built by ShowRecordInfo from the displayed entry
        /// number and the record details.
        /// </summary>
        public String Title;
        #endregion

        #region [Controls]
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ProgressBar progressBar;
        private System.Windows.Forms.Label labelFirst;
        private System.Windows.Forms.Label labelTitle;
        private System.Windows.Forms.PictureBox pictureBox;
        private System.Windows.Forms.Label labelSecond;
        private System.Windows.Forms.Label labelProgress;
        private System.Windows.Forms.Timer ActualTimeRemainingTimer;
        private System.Windows.Forms.Label labelCompany;
        private System.Windows.Forms.Label labelSN;
        private System.Windows.Forms.Label labelFriendlyName;
        private System.Windows.Forms.Label labelUserData;
        private System.Windows.Forms.Label labelDescription;
        private System.Windows.Forms.Label labelFwVer;
        private System.Windows.Forms.Label labelHwVer;
        private System.Windows.Forms.Label labelModel;
        private System.Windows.Forms.CheckBox chkDownload;
        private System.Windows.Forms.ComboBox cmbSite;
        private System.Windows.Forms.Label lblDestinationSite;
        #endregion

        #region [Data Properties]
        /// <summary>
        /// Read-only view of the current mode. The mode changes only through the Show methods and
        /// UpdateProgressBarType.
        /// </summary>
        [Category("Data"), Browsable(false), Description("Download Mode")]
        public PanelMode Mode
        {
            get { return mode; }
        }
        #endregion
        #endregion

        #region Properties

        /// <summary>
        /// Search for "SelectionChanged +=" to see how events should be wired with this property.
        /// (Search is easier when you avoid the blank between the two minus signs above.)
        /// (Otherwise searched string becomes too common.)
        /// </summary>
        public event EventHandler SelectionChanged;

        /// <summary>
        /// Index of the record in the instrument's record list, copied from the record data in
        /// ShowRecordInfo.
        /// </summary>
        int entryNumber = 0;
        /// <summary>
        /// Gets or sets the entry number inside
        /// of the list filled with instrument records.
        /// </summary>
        public int EntryNumber
        {
            get { return entryNumber; }
            set { entryNumber = value; }
        }


        /// <summary>
        /// The number as shown to the user, which may differ from entryNumber. A leading "-" makes
        /// the title dark red, and a non-null value makes ShowError append to the title instead of
        /// replacing it.
        /// </summary>
        string displayedEntryNumber;
        /// <summary>
        /// Gets the entry number that is displayed
        /// within the user interface.
        /// </summary>
        protected string DisplayedEntryNumber
        {
            get { return displayedEntryNumber; }
        }


        /// <summary>
        /// Backing value for Selected. It is kept in step with the check box and with the panel
        /// colours.
        /// </summary>
        bool selected = false;
        /// <summary>
        /// Gets or sets whether this instance is
        /// selected (marked) for import or not.
        /// </summary>
        public bool Selected
        {
            get
            {
                return selected;
            }
            // Assigning Checked raises the check box's CheckStateChanged when the value differs,
            // and its handler assigns Selected again with the same value. The second pass only
            // reapplies the colours and logs the change again.
            set
            {
                selected = value;
                this.chkDownload.Checked = value;

                // Update the visual appearance of this panel.
                if (selected)
                {
                    this.BackColor = System.Drawing.Color.LightGreen;
                    this.ForeColor = TextTitleSelectedColor;
                }
                else
                {
                    this.BackColor = System.Drawing.Color.White;
                    this.ForeColor = TextTitleNormalColor;
                }

                Log.PropertyChanged(this, "Selected", value);
            }
        }


        #endregion

        #region Design Mode Methods

        /// <summary>
        /// Switches to instrument mode and fills the info labels, showing a localized "not
        /// available" text for each null field. An unofficial build gets a light yellow background
        /// and a dark red name. The picture is chosen in order: the VoltScanner family first, then
        /// firmware version 100 or lower, then all others. progressBarType is assigned directly,
        /// without calling UpdateProgressBarType, so that method's branches do not run here.
        /// </summary>
        public void ShowInstrumentInfo(PQInstrument pqInstDef)
        {
            mode = PanelMode.InstrumentInfo;
            SuspendLayout();
            SetProgressDataVisibility(false);

            chkDownload.Visible = false;
            BackColor = Color.LightBlue;
            if (pqInstDef.IsUnofficialBuild)
            {
                labelFriendlyName.ForeColor = Color.DarkRed;
                BackColor = Color.LightYellow;
            }
            else
            {
                labelFriendlyName.ForeColor = Color.DarkBlue;
            }

            labelFriendlyName.Text = Localization.GetInstrumentIsConnected(pqInstDef);
            
            labelDescription.Text = Localization.GetString("Description") + ": " + (pqInstDef.Description ?? Localization.NotAvailable);
            labelFwVer.Text = Localization.GetString("InstrumentFirmware") + ": " + (pqInstDef.FirmwareVersionExtended ?? Localization.NotAvailable);
            labelHwVer.Text = Localization.GetString("InstrumentHardware") + ": " + (pqInstDef.HardwareVersionExtended ?? Localization.NotAvailable);
            labelModel.Text = Localization.GetString("InstrumentModel") + ": " + (pqInstDef.Model ?? Localization.NotAvailable);
            labelCompany.Text = Localization.GetString("InstrumentCompany") + ": " + (pqInstDef.Company ?? Localization.NotAvailable);
            labelSN.Text = Localization.GetString("InstrumentSerialNo") + ": " + (pqInstDef.SerialNumber ?? Localization.NotAvailable);
            labelUserData.Text = Localization.GetString("InstrumentUserData") + ": " + (pqInstDef.UserData ?? Localization.NotAvailable);

            if (pqInstDef.Family == Family.VoltScanner)
            {
                pictureBox.BackgroundImage = Resources.DownloadVoltscanner;
            }
            else if (pqInstDef.FirmwareVersionSimple <= 100)
            {
                pictureBox.BackgroundImage = Resources.DownloadInstrumentPQPP;
            }
            else
            {
                pictureBox.BackgroundImage = Resources.DownloadInstrumentPQ4;
            }

            this.progressBarType = ProgressBarType.InstrumentInfo;

            ResumeLayout();
        }

        /// <summary>
        /// Switches to record mode and lists each site's FullName in the combo box, selecting the
        /// first site when there is at least one. The info labels are reused for stop cause, start
        /// time, stop time and channel count. The description turns dark red when bit 0x40000000 of
        /// the stop cause is clear. Calling UpdateProgressBarType(RecordInfo) also marks the panel
        /// as clickable for selection in Me_OnMouseDown.
        /// </summary>
        public void ShowRecordInfo(IntermediateData pqIntermediateData, string displayedEntryNumber)
        {
            SuspendLayout();
            this.mode = PanelMode.RecordInfo;

            SetProgressDataVisibility(false);

            this.chkDownload.Visible = false;

            this.cmbSite.Items.Clear();

            if (listOfSites != null && listOfSites.Count > 0)
            {
                foreach (ISiteNodeInfo curSite in listOfSites)
                {
                    this.cmbSite.Items.Add(curSite.FullName);
                }
                this.cmbSite.SelectedIndex = 0;
                this.cmbSite.Visible = true;
            }
            this.lblDestinationSite.Visible = true;

            this.EntryNumber = pqIntermediateData.EntryNumber;
            this.displayedEntryNumber = displayedEntryNumber;
            // Example: a displayed number "3" and details "Rec A" give the title "3. Rec A".
            this.Title = DisplayedEntryNumber + ". " + Localization.GetRecordDetails(pqIntermediateData.Properties);
            this.BackColor = Color.White;

            if (displayedEntryNumber.StartsWith("-"))
            {
                this.labelFriendlyName.ForeColor = System.Drawing.Color.DarkRed;
            }
            else
            {
                this.labelFriendlyName.ForeColor = TextTitleNormalColor;
            }

            this.labelFriendlyName.Text = this.Title;

            if (((int)pqIntermediateData.Properties.StopCause & 0x40000000) == 0)
            {
                this.labelDescription.ForeColor = System.Drawing.Color.DarkRed;
            }
            this.labelDescription.Text = Localization.GetString("RecordPropertiesStopCause") + ": " + Localization.GetRecordStopCause(pqIntermediateData.Properties.StopCause);
            this.labelHwVer.Text = Localization.GetString("InfoItemRecPropStartTime") + ": " + Localization.GetLongDateTimeWithMs(pqIntermediateData.Properties.ActualStartTime);
            this.labelFwVer.Text = Localization.GetString("InfoItemRecPropStopTime") + ": " + Localization.GetLongDateTimeWithMs(pqIntermediateData.Properties.ActualStopTime);

            if (pqIntermediateData.ChannelDefinitions != null) this.labelModel.Text = Localization.GetString("InfoItemRecPropNumberOfChannels") + ": " + pqIntermediateData.ChannelDefinitions.Length;
            else this.labelModel.Text = Localization.GetString("NoChannelsInRecord");

            this.pictureBox.BackgroundImage = Resources.DownloadFolderWave;

            this.pictureBox.Image = Localization.GetSmallRecordTypeIcon(pqIntermediateData.Properties);

            UpdateProgressBarType(Elsalix.PowerView.Controls.DownloadProgressBar.ProgressBarType.RecordInfo);

            // Clears the active control so that no child control keeps the focus after the content
            // is rebuilt.
            this.ActiveControl = null;

            ResumeLayout();
        }

        /// <summary>
        /// Shows either the progress group (bar, progress text, first and second line, title) or
        /// the info group (name, model, hardware, firmware, description), never both. The timer
        /// runs only while the progress group is visible, so estimates are computed only during a
        /// download.
        /// </summary>
        private void SetProgressDataVisibility(bool visible)
        {
            this.progressBar.Visible = visible;
            this.labelProgress.Visible = visible;
            this.labelFirst.Visible = visible;
            this.labelSecond.Visible = visible;
            this.labelTitle.Visible = visible;

            this.labelFriendlyName.Visible = (visible == false);
            this.labelModel.Visible = (visible == false);
            this.labelHwVer.Visible = (visible == false);
            this.labelFwVer.Visible = (visible == false);
            this.labelDescription.Visible = (visible == false);

            this.ActualTimeRemainingTimer.Enabled = visible;
        }

        /// <summary>
        /// Unpacks the localized error into its description, troubleshooting and additional text
        /// and forwards them to the five-string overload.
        /// </summary>
        public void ShowError(string errorName, Elsalix.PowerView.Presentation.LocalizedErrorInfo localizedErrorInfo, string parserState)
        {
            ShowError(errorName, localizedErrorInfo.Description, localizedErrorInfo.Troubleshooting, localizedErrorInfo.AdditionalInfo, parserState);
        }

        /// <summary>
        /// Forwards the call with an empty parser state, so the parser-state line is not written.
        /// </summary>
        public void ShowError(string errorName, Elsalix.PowerView.Presentation.LocalizedErrorInfo localizedErrorInfo)
        {
            ShowError(errorName, localizedErrorInfo, "");
        }

        /// <summary>
        /// Switches to error mode with a salmon background. Each of the four message strings must
        /// be non-null because EndsWith is called on them, and each one gets a trailing period if
        /// it has none. Line breaks in the internal message become spaces so that it stays on one
        /// label line. Resetting timeOfFirstUpdate to MinValue makes a later download restart its
        /// timing.
        /// </summary>
        public void ShowError(string errorMessage, string descriptionMessage, string troubleshootingMessage, string internalErrorMessage, string parserState)
        {
            this.SuspendLayout();

            this.timeOfFirstUpdate = DateTime.MinValue;

            this.mode = PanelMode.ErrorInfo;

            this.SetProgressDataVisibility(false);
            this.chkDownload.Visible = false;

            cmbSite.Visible = false;
            lblDestinationSite.Visible = false;

            if (errorMessage.EndsWith(".") == false) errorMessage += ".";
            if (descriptionMessage.EndsWith(".") == false) descriptionMessage += ".";
            if (troubleshootingMessage.EndsWith(".") == false) troubleshootingMessage += ".";
            if (internalErrorMessage.EndsWith(".") == false) internalErrorMessage += ".";

            internalErrorMessage = internalErrorMessage.Replace("\r\n", " ");

            this.labelFriendlyName.ForeColor = Color.Black;

            // If a record title is already shown, the error is appended to it so the record stays
            // identifiable. Otherwise the error replaces the name text.
            if (this.displayedEntryNumber != null) this.labelFriendlyName.Text += (" " + errorMessage);
            else this.labelFriendlyName.Text = errorMessage;

            this.labelModel.Text = descriptionMessage;
            this.labelHwVer.Text = Localization.GetString("Troubleshooting") + ": " + troubleshootingMessage;
            this.labelFwVer.Text = Localization.GetString("InternalErrorMessage") + ": " + internalErrorMessage;
            if(parserState != "") this.labelDescription.Text = Localization.GetString("ParserStateBeforeError") + ": " + parserState;

            this.BackColor = System.Drawing.Color.Salmon;
            this.ForeColor = System.Drawing.Color.Black;

            this.pictureBox.BackgroundImage = Resources.DownloadError;

            this.progressBarType = ProgressBarType.InstrumentInfo;

            // When the troubleshooting label is wider than the current minimum width, the minimum
            // grows to the label's left edge plus its width plus 20 pixels. Listeners are then
            // notified so that they can resize the list. Example: left 60 and width 500 give a
            // minimum width of 580.
            if (this.MinimumSize.Width < this.labelHwVer.Width)
            {
                this.MinimumSize = new Size(this.labelHwVer.Width + this.labelHwVer.Left + 20, this.MinimumSize.Height);
                OnMinimumSizeChanged();
            }

            this.ResumeLayout();
        }

        //
        // Summary:
        //     Occurs when the minimum size of this panel is enlarged
        //     to fit an error message.
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Description("Occurs when the value of the minimum size changes.")]
        [Category("Layout")]
        public event EventHandler MinimumSizeChanged;
        /// <summary>
        /// Raises the MinimumSizeChanged event.
        /// </summary>
        private void OnMinimumSizeChanged()
        {
            // The handler is copied to a local before the null check, so the check and the call
            // use the same delegate. The event passes null as its EventArgs.
            EventHandler eventHandler = this.MinimumSizeChanged;
            if (eventHandler != null)
            {
                eventHandler(this, null);
            }
        }




        /// <summary>
        /// Forwards the call with an empty parser state.
        /// </summary>
        public void ShowError(string errorMessage, string descriptionMessage, string troubleshootingMessage, string internalErrorMessage)
        {
            ShowError(errorMessage, descriptionMessage, troubleshootingMessage, internalErrorMessage, "");
        }


        /// <summary>
        /// Resets the panel for a new download: the bar goes to 0, the time remaining is set to the
        /// 10-day "calculating" value and both text lines are cleared. It then applies the
        /// requested type and refreshes the text. Because UpdateProgressBarType acts only on a
        /// change, a type equal to the current one leaves the visibility as it was.
        /// </summary>
        public void ShowProgressBar(ProgressBarType progressBarType, string title, string downloadUnit, int totalDownloadUnits)
        {
            this.SuspendLayout();

            this.mode = PanelMode.RecordDownloading;
            this.chkDownload.Visible = false;
            cmbSite.Visible = false;
            lblDestinationSite.Visible = false;
            this.BackColor = Color.White;
            this.ForeColor = Color.Black;
            this.pictureBox.BackgroundImage = Resources.DownloadFolderWave;
            this.labelTitle.Text = title;
            this.stringDownloadUnit = " " + downloadUnit;
            this.totalDownloadUnits = totalDownloadUnits;
            this.progressBar.Value = 0;
            this.actualTimeRemaining = new TimeSpan(10, 0, 0, 0, 0);
            this.labelFirst.Text = "";
            this.labelSecond.Text = "";

            this.UpdateProgressBarType(progressBarType);

            this.UpdateDisplay();

            this.ResumeLayout();
        }

        /// <summary>
        /// Acts only when the type changes, and checks in a fixed order. FinishedSuccessfully wins
        /// over every other bit. Next comes WaitingInQueue, then exact matches of InstrumentInfo
        /// and RecordInfo. Any other value, including combinations of ShowDownloadUnits and
        /// ShowTimeRemaining, is treated as a running download. For example, FinishedSuccessfully |
        /// ShowDownloadUnits shows the success text, and 0x03 shows the units on the first line and
        /// the time remaining on the second.
        /// </summary>
        public void UpdateProgressBarType(ProgressBarType progressBarType)
        {
            if (this.progressBarType != progressBarType)
            {
                this.progressBarType = progressBarType;

                if ((this.progressBarType & Elsalix.PowerView.Controls.DownloadProgressBar.ProgressBarType.FinishedSuccessfully) > 0)
                {
                    SetProgressDataVisibility(true);

                    this.mode = PanelMode.RecordDownloading;
                    this.pictureBox.BackgroundImage = Resources.DownloadDone;
                    this.pictureBox.Image = null;

                    this.progressBar.Visible = false;
                    this.labelProgress.Visible = true;
                    this.labelProgress.Text = Localization.GetString("RecDownloadedSuccessfully");

                    this.labelFirst.Text = "";
                    this.labelSecond.Text = "";
                    this.BackColor = System.Drawing.Color.LightGreen;
                }
                else if ((this.progressBarType & Elsalix.PowerView.Controls.DownloadProgressBar.ProgressBarType.WaitingInQueue) > 0)
                {
                    // The queued state hides both label groups except for the progress text, which
                    // shows the pending message.
                    SetProgressDataVisibility(false);

                    this.mode = PanelMode.DownloadPending;
                    this.labelDescription.Visible = false;
                    this.labelFwVer.Visible = false;
                    this.labelHwVer.Visible = false;
                    this.labelModel.Visible = false;

                    this.labelProgress.Visible = true;
                    this.labelProgress.Text = Localization.GetString("RecDownloadPending");
                    this.labelFirst.Text = "";
                    this.labelSecond.Text = "";
                }
                else if (this.progressBarType == ProgressBarType.InstrumentInfo)
                {
                    // This branch also sets the error mode and salmon colours. ShowError assigns
                    // this type directly, so it does not pass through this branch.
                    SetProgressDataVisibility(false);
                    this.mode = PanelMode.ErrorInfo;
                    this.BackColor = System.Drawing.Color.Salmon;
                    this.ForeColor = System.Drawing.Color.Black;
                }
                else if (this.progressBarType == ProgressBarType.RecordInfo)
                {
                    SetProgressDataVisibility(false);
                }
                else
                {
                    SetProgressDataVisibility(true);
                    // The bar starts in marquee style until the Progress setter receives a
                    // measurable value and switches it to continuous.
                    this.progressBar.Style = ProgressBarStyle.Marquee;
                    this.mode = PanelMode.RecordDownloading;
                    this.pictureBox.BackgroundImage = Resources.DownloadInProgress;
                    this.pictureBox.Image = null;
                    this.labelProgress.Text = "";

                    this.labelProgress.Visible = false;
                    this.progressBar.Visible = true;

                    if ((this.progressBarType & DownloadProgressBar.ProgressBarType.ShowDownloadUnits) > 0)
                    {
                        this.labelFirst.Text = GetDownloadInfo();

                        if ((this.progressBarType & DownloadProgressBar.ProgressBarType.ShowTimeRemaining) > 0)
                        {
                            this.labelSecond.Text = GetTimeRemaining();
                        }
                    }
                    else if ((this.progressBarType & DownloadProgressBar.ProgressBarType.ShowTimeRemaining) > 0)
                    {
                        this.labelFirst.Text = GetTimeRemaining();
                    }
                    else
                    {
                        this.labelFirst.Text = Localization.GetString("PleaseWait");
                    }

                    // Starts the timing on the first switch into the downloading state, unless a
                    // timer tick has already stamped it.
                    if (timeOfFirstUpdate == DateTime.MinValue)
                    {
                        timeOfFirstUpdate = System.DateTime.Now;
                    }
                }
            }
        }

        #endregion

        #region Construction/Destruction

        #region [Constructor]
        /// <summary>
        /// Chains to the four-argument constructor with the time-remaining display, a localized
        /// "Downloading" title, an empty unit and 100 total units.
        /// </summary>
        public DownloadProgressBar()
            : this(DownloadProgressBar.ProgressBarType.ShowTimeRemaining, Localization.GetString("Downloading"), "", 100)
        { }

        /// <summary>
        /// Builds a record panel. The site list must be stored before ShowRecordInfo, because that
        /// method fills the combo box from it.
        /// </summary>
        public DownloadProgressBar(IntermediateData pqIntermediateData, string displayedEntryNumber, List<ISiteNodeInfo> listOfPossibleSites)
        {
            InitializeComponent();

            SetToolTip();

            this.listOfSites = listOfPossibleSites;

            ShowRecordInfo(pqIntermediateData, displayedEntryNumber);
        }

        #endregion

        /// <summary>
        /// Gives the panel and each child control present at the time of the call the same
        /// localized hint. It must run after InitializeComponent, because controls added later get
        /// no tooltip.
        /// </summary>
        private void SetToolTip()
        {
            ToolTip toolTip1 = new ToolTip();
            toolTip1.ShowAlways = true;

            // Set up the ToolTip text for all child controls and the panel itself.
            string tooltip = Localization.GetString("ToolTipClickDownloadBarToSelect");
            foreach (Control curChild in Controls)
            {
                toolTip1.SetToolTip(curChild, tooltip);
            }
            toolTip1.SetToolTip(this, tooltip);
        }

        /// <summary>
        /// Rewrites the progress text lines from the current flags using the same layout as the
        /// downloading branch of UpdateProgressBarType. It does nothing while the download is
        /// waiting in the queue. The Progress setter calls it on each accepted update.
        /// </summary>
        private void UpdateDisplay()
        {
            if ((this.progressBarType & ProgressBarType.WaitingInQueue) == 0)
            {
                if ((this.progressBarType & ProgressBarType.ShowDownloadUnits) > 0)
                {
                    this.labelFirst.Text = GetDownloadInfo();

                    if ((this.progressBarType & ProgressBarType.ShowTimeRemaining) > 0)
                    {
                        this.labelSecond.Text = GetTimeRemaining();
                    }
                }
                else if ((this.progressBarType & ProgressBarType.ShowTimeRemaining) > 0)
                {
                    this.labelFirst.Text = GetTimeRemaining();
                }
                else
                {
                    this.labelFirst.Text = Localization.GetString("PleaseWait");
                }
            }
        }

        /// <summary>
        /// Needs both a positive total and a positive downloaded count. Otherwise it returns
        /// "retrieving data size". The percentage comes from the Progress getter, and the speed
        /// text appears only once the timer has measured a positive speed.
        /// </summary>
        private string GetDownloadInfo()
        {
            if (this.totalDownloadUnits > 0 && this.actualDownloadedUnits > 0)
            {
                string info = Localization.GetDownloadedBytes(GetSizeInfo(this.actualDownloadedUnits), GetSizeInfo(this.totalDownloadUnits), this.Progress) + ", ";

                if (this.downloadSpeed > 0)
                {
                    info += Localization.GetDownloadSpeed(GetSizeInfo(downloadSpeed));
                }
                else
                {
                    info += Localization.GetString("CalculatingDownloadSpeed");
                }

                return info;
            }

            return Localization.GetString("RetrievingDataSize");
        }

        /// <summary>
        /// Scales a byte count to the largest binary prefix it exceeds, using strict comparisons.
        /// Examples: 1536 gives "1.50" with the kilo prefix, 5242880 gives "5.00" with the mega
        /// prefix, and exactly 1024 stays "1024.00" with no prefix. The prefix's unit text comes
        /// from Localization.GetUnit.
        /// </summary>
        private string GetSizeInfo(double actualDownloadedUnits)
        {
            double size = actualDownloadedUnits;
            UnitPrefix unitPrefix = UnitPrefix.None;

            if (actualDownloadedUnits > 1024 * 1024 * 1024)
            {
                size = actualDownloadedUnits / (1024 * 1024 * 1024);
                unitPrefix = UnitPrefix.Giga;
            }
            else if (actualDownloadedUnits > 1024 * 1024)
            {
                size = actualDownloadedUnits / (1024 * 1024);
                unitPrefix = UnitPrefix.Mega;
            }
            else if (actualDownloadedUnits > 1024)
            {
                size = actualDownloadedUnits / 1024;
                unitPrefix = UnitPrefix.Kilo;
            }

            return String.Format("{0:0.00} {1}", size, Localization.GetUnit(Unit.Bytes, unitPrefix));
        }

        /// <summary>
        /// Any estimate above 9 days, including the 10-day starting value, is shown as
        /// "calculating". Shorter estimates are formatted as an approximate duration.
        /// </summary>
        private string GetTimeRemaining()
        {
            if (actualTimeRemaining.TotalDays > 9)
            {
                return Localization.GetString("CalculatingTimeRemaining");
            }
            else
            {
                return Localization.GetApproximateDuration(actualTimeRemaining);
            }
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="DownloadProgressBar" />
        /// class with the specified progress and download unit type descriptions.
        /// </summary>
        /// <param name="progressBarType">
        /// The types of data to show in a progress bar.
        /// </param>
        /// <param name="title">
        /// The actual title of the progress bar.
        /// </param>
        public DownloadProgressBar(ProgressBarType progressBarType, string title)
            : this(progressBarType, title, "", 100)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DownloadProgressBar" />
        /// class with the specified unit type description and value for
        /// total download units.
        /// </summary>
        /// <param name="progressBarType">
        /// The types of data to show in a progress bar.
        /// </param>
        /// <param name="title">
        /// The actual title of the progress bar.
        /// </param>
        /// <param name="downloadUnit">
        /// The type description for the download unit.
        /// </param>
        /// <param name="totalDownloadUnits">
        /// Total number of download units.
        /// </param>
        public DownloadProgressBar(ProgressBarType progressBarType, string title, string downloadUnit, int totalDownloadUnits)
        {
            // The controls must exist before any member below touches them, so InitializeComponent
            // runs first.
            InitializeComponent();

            SetToolTip();

            this.pictureBox.BackgroundImage = Resources.DownloadFolderWave;
            this.pictureBox.Image = null;
            this.labelTitle.Text = title;
            this.stringDownloadUnit = " " + downloadUnit;
            this.totalDownloadUnits = totalDownloadUnits;
            this.progressBar.Value = 0;
            this.actualTimeRemaining = new TimeSpan(10, 0, 0, 0, 0);
            this.downloadSpeed = 0;
            this.labelFirst.Text = "";
            this.labelSecond.Text = "";

            this.progressBar.Style = ProgressBarStyle.Marquee;

            // With progressBarType still at its default of None, any non-None type passes the
            // change check and sets the visibility and labels.
            this.UpdateProgressBarType(progressBarType);

            this.UpdateDisplay();

            Log.InitSuccess(this);
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the current progress value for this progress bar.
        /// </summary>
        public float Progress
        {
            // Returns a percentage: a stored fraction of 0.25 reads back as 25.
            get
            {
                return this.currentProgressValue * 100;
            }
            // Expects a fraction. Values below 0.00001 keep the bar in marquee style, and a value
            // lower than the previous one restarts the timing. Values up to 1 are stored, and a
            // change of more than 0.000001 moves the bar to (int)(value * 100): 0.456 shows as 45.
            // Values above 1 only fill the bar to 100 and do not change the stored fraction or the
            // text.
            set
            {
                if (value < 0.00001)
                {
                    this.progressBar.Style = ProgressBarStyle.Marquee;

                    if (value < previousProgress)
                    {
                        this.timeOfFirstUpdate = System.DateTime.Now;
                        previousProgress = value;
                    }
                }
                else
                {
                    if (value <= 1)
                    {
                        this.currentProgressValue = value;

                        if (System.Math.Abs(this.currentProgressValue - previousProgress) > 0.000001)
                        {
                            previousProgress = currentProgressValue;

                            if (value > 0.00001)
                            {
                                if (this.progressBar.Style != ProgressBarStyle.Continuous)
                                {
                                    this.progressBar.Style = ProgressBarStyle.Continuous;
                                }
                                this.progressBar.Value = (int)(value * 100);
                            }
                            else
                            {
                                if (this.timeOfFirstUpdate == DateTime.MinValue)
                                {
                                    this.timeOfFirstUpdate = System.DateTime.Now;
                                }
                            }
                        }
                        UpdateDisplay();
                    }
                    else
                    {
                        this.progressBar.Value = 100;
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the current number of downloaded units
        /// for this progress bar.
        /// </summary>
        public double UnitsDownloaded
        {
            get
            {
                return this.actualDownloadedUnits;
            }
            // Clamps to the total: with a total of 1000, setting 1200 stores 1000.
            set
            {
                if (value <= this.totalDownloadUnits)
                {
                    this.actualDownloadedUnits = value;
                }
                else
                {
                    this.actualDownloadedUnits = this.totalDownloadUnits;
                }
            }
        }
        #endregion


        /// <summary>
        /// Marks the timing as not started and takes the previous-update stamp from the current
        /// time, so the first speed interval is measured from here.
        /// </summary>
        protected override void Initialize()
        {
            this.timeOfFirstUpdate = DateTime.MinValue;
            this.timeOfPreviousUpdate = DateTime.Now;
        }

        #region Events Handlers
        /// <summary>
        /// Ignores ticks until progress exceeds 0.5%, and the first tick after that only stamps the
        /// start. Later ticks average two projections of the total duration: elapsed time divided
        /// by the progress, and the last interval divided by the progress gained in it. The
        /// remaining time is that average times (1.001 minus the progress). Example: 60 s at 0.5
        /// and 4 s for a gain of 0.05 give 120 s and 80 s, an average of 100 s, and 50.1 s
        /// remaining.
        /// </summary>
        private void ActualTimeRemainingTimer_Tick(object sender, EventArgs e)
        {
            if (currentProgressValue > 0.005)
            {
                if (timeOfFirstUpdate == DateTime.MinValue)
                {
                    timeOfFirstUpdate = System.DateTime.Now;
                }
                else
                {
                    TimeSpan totalDownloadTime = System.DateTime.Now.Subtract(timeOfFirstUpdate);
                    TimeSpan sinceLastUpdate = System.DateTime.Now.Subtract(timeOfPreviousUpdate);
                    timeOfPreviousUpdate = System.DateTime.Now;

                    if (currentProgressValue - previousUpdateValue > 0)
                    {
                        double estimatedTotalProcessingTimeMs = totalDownloadTime.TotalMilliseconds / ((double)currentProgressValue);
                        double currentSpeedBasedEstimationMs = sinceLastUpdate.TotalMilliseconds / ((double)currentProgressValue - previousUpdateValue);
                        double averageEstimationMs = (estimatedTotalProcessingTimeMs + currentSpeedBasedEstimationMs) / 2;

                        actualTimeRemaining = System.TimeSpan.FromMilliseconds(averageEstimationMs * (1.001 - currentProgressValue));
                    }

                    if (this.totalDownloadUnits > 0)
                    {
                        // Units per second over the last interval. Example: 40000 units in 4000 ms
                        // give 10.
                        this.downloadSpeed = (float)(((this.actualDownloadedUnits - previousDownloadedUnits) * 1000) / sinceLastUpdate.TotalMilliseconds);
                        previousDownloadedUnits = this.actualDownloadedUnits;
                    }

                    // A slow speed (below 2 units per second) stretches the tick interval to 8 s,
                    // and a fast one (above 15) sets it to 4 s. Speeds in between keep the current
                    // interval.
                    if (downloadSpeed < 2)
                    {
                        this.ActualTimeRemainingTimer.Interval = 8000;
                    }
                    else if (downloadSpeed > 15)
                    {
                        this.ActualTimeRemainingTimer.Interval = 4000;
                    }

                    previousUpdateValue = currentProgressValue;
                }
            }
        }

        /// <summary>
        /// The handler is copied to a local before the null check, so the check and the call use
        /// the same delegate.
        /// </summary>
        private void OnSelectionChanged()
        {
            EventHandler selectionChanged = this.SelectionChanged;

            if (selectionChanged != null)
            {
                selectionChanged(this, System.EventArgs.Empty);
            }
        }

        /// <summary>
        /// Mirrors the check box into Selected, whose setter updates the colours, then notifies
        /// listeners.
        /// </summary>
        private void chkDownload_CheckStateChanged(object sender, EventArgs e)
        {
            Selected = (chkDownload.CheckState == CheckState.Checked);
            OnSelectionChanged();
        }

        /// <summary>
        /// Every child control's MouseDown is wired here, so a left click anywhere on a record
        /// panel toggles its selection. Other types, and any combined flag value, ignore clicks
        /// because the test is an exact equality with RecordInfo.
        /// </summary>
        private void Me_OnMouseDown(object sender, MouseEventArgs e)
        {
            if (progressBarType == Elsalix.PowerView.Controls.DownloadProgressBar.ProgressBarType.RecordInfo && e.Button == MouseButtons.Left)
            {
                Selected = !Selected;
                OnSelectionChanged();
                ActiveControl = this.labelDescription;
            }
        }
        #endregion

        /// <summary>
        /// Updates the downloaded and total units and the progress value.
        /// </summary>
        /// <param name="progressData">The current download progress data.</param>
        public void UpdateProgress(ProgressData progressData)
        {
            // Overwrites both counts with the reported values, bypassing the clamp in
            // UnitsDownloaded.
            this.actualDownloadedUnits = progressData.ActualBytesDownloaded;
            this.totalDownloadUnits = progressData.TotalBytesDownloaded;

            // With a known total, the progress is derived from the bytes: 250 of 1000 gives 0.25.
            // With a total of 0, the reported fraction is used instead, which also avoids dividing
            // by zero.
            if (totalDownloadUnits > 0)
            {
                this.Progress = (float)((double)actualDownloadedUnits / (double)totalDownloadUnits);
            }
            else
            {
                this.Progress = progressData.Progress;
            }
        }

        /// <summary>
        /// Gets the index of the selected destination site.
        /// </summary>
        public int SelectedSiteIndex
        {
            // Index into the site list given to the record constructor, because the combo box
            // items are added in the same order. The value is -1 when the list was null or empty
            // and no item was added.
            get
            {
                return cmbSite.SelectedIndex;
            }
        }



        /// <summary>
        /// Stops and releases the timer first and clears its reference, so no Tick reaches a panel
        /// that is being disposed. The rest is left to the container and to the base class.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            Log.DestructorStarted(this);

            if (disposing)
            {
                if (this.ActualTimeRemainingTimer != null)
                {
                    this.ActualTimeRemainingTimer.Enabled = false;
                    this.ActualTimeRemainingTimer.Dispose();
                    this.ActualTimeRemainingTimer = null;
                }
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Creates the child controls and applies their localized layout from resources. It wires
        /// each label, the picture and the bar to Me_OnMouseDown, and sets a 4000 ms timer interval
        /// and a 400 by 89 minimum size. The site list is a drop-down list, so the user can only
        /// pick existing sites.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DownloadProgressBar));
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.labelFirst = new System.Windows.Forms.Label();
            this.labelTitle = new System.Windows.Forms.Label();
            this.labelSecond = new System.Windows.Forms.Label();
            this.pictureBox = new System.Windows.Forms.PictureBox();
            this.labelProgress = new System.Windows.Forms.Label();
            this.ActualTimeRemainingTimer = new System.Windows.Forms.Timer(this.components);
            this.labelCompany = new System.Windows.Forms.Label();
            this.labelSN = new System.Windows.Forms.Label();
            this.labelFriendlyName = new System.Windows.Forms.Label();
            this.labelUserData = new System.Windows.Forms.Label();
            this.labelDescription = new System.Windows.Forms.Label();
            this.labelFwVer = new System.Windows.Forms.Label();
            this.labelHwVer = new System.Windows.Forms.Label();
            this.labelModel = new System.Windows.Forms.Label();
            this.chkDownload = new System.Windows.Forms.CheckBox();
            this.cmbSite = new System.Windows.Forms.ComboBox();
            this.lblDestinationSite = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // progressBar
            // 
            resources.ApplyResources(this.progressBar, "progressBar");
            this.progressBar.MarqueeAnimationSpeed = 25;
            this.progressBar.Name = "progressBar";
            this.progressBar.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Me_OnMouseDown);
            // 
            // labelFirst
            // 
            resources.ApplyResources(this.labelFirst, "labelFirst");
            this.labelFirst.Name = "labelFirst";
            this.labelFirst.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Me_OnMouseDown);
            // 
            // labelTitle
            // 
            resources.ApplyResources(this.labelTitle, "labelTitle");
            this.labelTitle.Name = "labelTitle";
            this.labelTitle.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Me_OnMouseDown);
            // 
            // labelSecond
            // 
            resources.ApplyResources(this.labelSecond, "labelSecond");
            this.labelSecond.Name = "labelSecond";
            this.labelSecond.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Me_OnMouseDown);
            // 
            // pictureBox
            // 
            this.pictureBox.BackgroundImage = Resources.DownloadFolderWave;
            resources.ApplyResources(this.pictureBox, "pictureBox");
            this.pictureBox.Name = "pictureBox";
            this.pictureBox.TabStop = false;
            this.pictureBox.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Me_OnMouseDown);
            // 
            // labelProgress
            // 
            resources.ApplyResources(this.labelProgress, "labelProgress");
            this.labelProgress.ForeColor = System.Drawing.Color.Gray;
            this.labelProgress.Name = "labelProgress";
            this.labelProgress.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Me_OnMouseDown);
            // 
            // ActualTimeRemainingTimer
            // 
            this.ActualTimeRemainingTimer.Interval = 4000;
            this.ActualTimeRemainingTimer.Tick += new System.EventHandler(this.ActualTimeRemainingTimer_Tick);
            // 
            // labelCompany
            // 
            resources.ApplyResources(this.labelCompany, "labelCompany");
            this.labelCompany.Name = "labelCompany";
            this.labelCompany.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Me_OnMouseDown);
            // 
            // labelSN
            // 
            resources.ApplyResources(this.labelSN, "labelSN");
            this.labelSN.Name = "labelSN";
            this.labelSN.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Me_OnMouseDown);
            // 
            // labelFriendlyName
            // 
            resources.ApplyResources(this.labelFriendlyName, "labelFriendlyName");
            this.labelFriendlyName.Name = "labelFriendlyName";
            this.labelFriendlyName.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Me_OnMouseDown);
            // 
            // labelUserData
            // 
            resources.ApplyResources(this.labelUserData, "labelUserData");
            this.labelUserData.Name = "labelUserData";
            this.labelUserData.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Me_OnMouseDown);
            // 
            // labelDescription
            // 
            resources.ApplyResources(this.labelDescription, "labelDescription");
            this.labelDescription.Name = "labelDescription";
            this.labelDescription.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Me_OnMouseDown);
            // 
            // labelFwVer
            // 
            resources.ApplyResources(this.labelFwVer, "labelFwVer");
            this.labelFwVer.Name = "labelFwVer";
            this.labelFwVer.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Me_OnMouseDown);
            // 
            // labelHwVer
            // 
            resources.ApplyResources(this.labelHwVer, "labelHwVer");
            this.labelHwVer.Name = "labelHwVer";
            this.labelHwVer.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Me_OnMouseDown);
            // 
            // labelModel
            // 
            resources.ApplyResources(this.labelModel, "labelModel");
            this.labelModel.Name = "labelModel";
            this.labelModel.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Me_OnMouseDown);
            // 
            // chkDownload
            // 
            resources.ApplyResources(this.chkDownload, "chkDownload");
            this.chkDownload.Name = "chkDownload";
            this.chkDownload.UseVisualStyleBackColor = true;
            this.chkDownload.CheckStateChanged += new System.EventHandler(this.chkDownload_CheckStateChanged);
            // 
            // cmbSite
            // 
            resources.ApplyResources(this.cmbSite, "cmbSite");
            this.cmbSite.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbSite.FormattingEnabled = true;
            this.cmbSite.Name = "cmbSite";
            this.cmbSite.MouseWheel += new System.Windows.Forms.MouseEventHandler(this.cmbSite_MouseWheel);
            // 
            // lblDestinationSite
            // 
            resources.ApplyResources(this.lblDestinationSite, "lblDestinationSite");
            this.lblDestinationSite.Name = "lblDestinationSite";
            // 
            // DownloadProgressBar
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.lblDestinationSite);
            this.Controls.Add(this.cmbSite);
            this.Controls.Add(this.labelCompany);
            this.Controls.Add(this.labelSN);
            this.Controls.Add(this.labelFriendlyName);
            this.Controls.Add(this.labelUserData);
            this.Controls.Add(this.labelDescription);
            this.Controls.Add(this.labelFwVer);
            this.Controls.Add(this.labelHwVer);
            this.Controls.Add(this.labelModel);
            this.Controls.Add(this.pictureBox);
            this.Controls.Add(this.labelTitle);
            this.Controls.Add(this.labelSecond);
            this.Controls.Add(this.labelFirst);
            this.Controls.Add(this.progressBar);
            this.Controls.Add(this.labelProgress);
            this.Controls.Add(this.chkDownload);
            this.MinimumSize = new System.Drawing.Size(400, 89);
            this.Name = "DownloadProgressBar";
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Me_OnMouseDown);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        /// <summary>
        /// Passes wheel input on the site list to the panel's own OnMouseWheel, so the panel's
        /// MouseWheel listeners receive it.
        /// </summary>
        private void cmbSite_MouseWheel(object sender, MouseEventArgs e)
        {
            OnMouseWheel(e);
        }
    }
}
