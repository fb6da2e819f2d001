/*
 * Drives remote configuration of a connected instrument from a Windows Forms dialog. Each action
 * runs on a worker thread through Sequence, which opens the port, detects the instrument model and
 * queries its version and clock, then runs one action: read, write, start or stop the recorder,
 * trigger, or clear memory. Each action takes an ordered list of protocols from a package cached
 * per firmware version and sends them one by one through SendAndGetResponse, which resends while
 * the instrument reports busy. Replies land in CurrentData, which is bound to the controls and
 * handed to the setup and recorder views; edits to it mark the form dirty and out of sync. Worker
 * threads reach the UI through BeginInvoke.
 */
using Elsalix.PowerView.Analyzer.Properties;
using Elsalix.PowerView.Common;
using Elsalix.PowerView.Connections;
using Elsalix.PowerView.Instrument;
using Elsalix.PowerView.Instrument.Instruments;
using Elsalix.PowerView.Presentation;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Elsalix.PowerView.RemoteConfiguration;
using Elsalix.PowerView.RemoteConfiguration.Data;
using Elsalix.PowerView.RemoteConfiguration.Forms;
using Elsalix.PowerView.RemoteConfiguration.Rules;
using ResultType = Elsalix.PowerView.RemoteConfiguration.Rules.ResultType;

namespace Elsalix.PowerView.Analyzer.RemoteConfiguration
{
    /// <summary>
    /// Keeps one RemoteData instance as the working data (CurrentData from the base class).
    /// Handlers and bindings are re-wired whenever SwapCurrentDataInstance replaces that instance.
    /// </summary>
    public class PQRemoteConfigForm : PQRemoteCFBase
    {
        private CommState _state;
        private bool _debugBoxVisible;
        /// <summary>
        /// Set by the parser event handlers and polled by DetectMostCompatibleModel on another
        /// thread; volatile so the waiting loop sees the write.
        /// </summary>
        private volatile bool _done;

        /// <summary>
        /// Parser for the current detection; the event handlers detach and dispose it once it
        /// reports a model or an error.
        /// </summary>
        private ModelParser _compatibleParser;
        /// <summary>
        /// Error reported during the last detection, or null if there was none; reset at the start
        /// of each detection.
        /// </summary>
        private ParsingErrorEventArgs _nativeInstrumentParsingError;
        /// <summary>
        /// Model reported by compatibleParser_ModelDetected during the last detection.
        /// </summary>
        private IInstrumentProperties _nativeInstrument;
        /// <summary>
        /// Recorder views found on the recorder tab at construction; ShowSelectedRecorder,
        /// UpdateViews and Busy iterate over them.
        /// </summary>
        private RemoteRecorderView[] _recorders;

        /// <summary>
        /// Backing field for LostSyncWithDevice; true when the form's data may differ from what the
        /// instrument holds.
        /// </summary>
        private bool _notInSync;

        /// <summary>
        /// GetProtocolPackage caches the package together with the firmware version it was made
        /// for. A version change, or a data swap that sets it to null, forces a new package.
        /// </summary>
        private IProtocolPackage _currentPackage;
        private int _currentFwVersion;
        /// <summary>
        /// Result of the last ClearMemory run, read on the same worker thread after Sequence
        /// returns.
        /// </summary>
        private bool _memoryCleared;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TabControl tabsContainer;
        private System.Windows.Forms.TabPage tabConfig;
        private RemoteSetupView remoteSetupView;
        private System.Windows.Forms.TabPage tabRecorder;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button btnRead;
        private System.Windows.Forms.Button btnWrite;
        private System.Windows.Forms.TextBox debugTextBox;
        private System.Windows.Forms.ProgressBar progressBar;
        private GeneralRecorderView generalRecorderView;
        private System.Windows.Forms.Label labelRecorder;
        private System.Windows.Forms.ComboBox cmbRecorder;
        private System.Windows.Forms.Button btnStartRec;
        private System.Windows.Forms.Label lblRecStatus;
        private InrushRecorderView inrushRecorderView;
        private System.Windows.Forms.Label lblRunningTime;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Timer instTimeUpdate;
        private WaveformRecorderView waveformRecorderView;
        private TransientRecorderView transientRecorderView;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnTrigger;
        private System.Windows.Forms.Button btnToggleDebug;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem newToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem openToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem closeToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.Label lblSyncStatus;

        public enum CommState
        {
            Idle,
            DetectingInstModel,
            InstModelDetected
        }

        protected CommState State
        {
            get { return _state; }
            set { _state = value; }
        }

        /// <summary>
        /// Hides the debug toggle; for callers that don't pass allowDebug.
        /// </summary>
        public PQRemoteConfigForm()
            : this(false)
        { 
        }

        /// <summary>
        /// Builds the controls. Outside design mode it collects the recorder views, starts with an
        /// empty RemoteData (which attaches handlers and bindings and starts the clock timer), and
        /// shows the debug toggle only when allowDebug is true.
        /// </summary>
        public PQRemoteConfigForm(bool allowDebug)
        {
            Font = SystemFonts.MessageBoxFont;
            InitializeComponent();

            // At design time only the controls are built; data, handlers and bindings are skipped.
            if (Site != null && Site.DesignMode)
            {
                return;
            }

            // Keeps only the children of the recorder tab that are RemoteRecorderView, so the
            // label and combo box on that tab are left out.
            _recorders = tabRecorder.Controls.Cast<Control>().Where(c => c is RemoteRecorderView).Cast<RemoteRecorderView>().ToArray();
            // The handler asks for confirmation and runs the clear sequence.
            remoteSetupView.ClearMemoryRequested += remoteSetupView_ClearMemoryRequested;

            // SwapCurrentDataInstance sets FormDirty to false and LostSyncWithDevice to true, so a
            // new form starts as unedited and not synchronized.
            SwapCurrentDataInstance(new RemoteData());
            
            btnToggleDebug.Visible = allowDebug;
            CurrentFilename = "";
    
            // Refreshes the label directly, since the LostSyncWithDevice setter refreshes it only
            // when the value changes.
            SetSyncStatus();
        }
        #region Reset memory

        /// <summary>
        /// Asks the user to confirm, naming the parts selected by the General settings flags, and
        /// returns on No.
        /// </summary>
        private void remoteSetupView_ClearMemoryRequested(object sender, EventArgs e)
        {
            if (MessageBox.Show(
                Localization.GetAndFormat("RemConfCommandClearMessage", GetClearedParts()),
                Localization.GetString("RemConfCommandClearTitle"), MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.No)
            {
                return;
            }

            // The clear runs off the UI thread. The cleared message is queued to the UI thread
            // once the sequence returns and the clear succeeded.
            Async.Do(() => 
            {
                // Reset before the run, so a failure before ClearMemory runs (port not opened,
                // model not detected) leaves it false and no success message is shown.
                _memoryCleared = false;
                Sequence(ClearMemory, SequenceFinished); 
                if (_memoryCleared)
                {
                    NotifyMemoryCleared();
                }
            });
        }

        /// <summary>
        /// Queued with BeginInvoke because it is called from the worker thread started in
        /// remoteSetupView_ClearMemoryRequested.
        /// </summary>
        private void NotifyMemoryCleared()
        {
            BeginInvoke(new Action(() =>
            MessageBox.Show(
                Localization.GetAndFormat("RemConfCommandClearedMessage", GetClearedParts()),
                Localization.GetString("RemConfCommandClearedTitle"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk)));
        }

        /// <summary>
        /// Builds the list used by both clear messages from the three DoClear flags, in the order
        /// alarms, events, records. For example, alarms and records set gives their two localized
        /// names joined by ", ". With no flag set it returns the localized "none" text.
        /// </summary>
        private string GetClearedParts()
        {
            var parts = new List<string>();

            if (CurrentData.Settings.General.DoClearAlarmList)
            {
                parts.Add(Localization.GetString("RemConfCommandClearAlarms"));
            }

            if (CurrentData.Settings.General.DoClearEventList)
            {
                parts.Add(Localization.GetString("RemConfCommandClearEvents"));
            }

            if (CurrentData.Settings.General.DoClearRecordList)
            {
                parts.Add(Localization.GetString("RemConfCommandClearRecords"));
            }

            if (parts.Count > 0)
            {
                return String.Join(", ", parts.ToArray());
            }
            return Localization.GetString("RemConfCommandClearNone");
        }

        #endregion

        private void cmbRecorder_SelectedIndexChanged(object sender, EventArgs e)
        {
            ShowSelectedRecorder();
        }

        /// <summary>
        /// Shows only the recorder view whose RecorderType matches the combo selection.
        /// SelectedIndex must be a valid index into the supported list, since RecorderTypeFromIndex
        /// indexes it directly.
        /// </summary>
        private void ShowSelectedRecorder()
        {
            RecorderType type = RecorderTypeFromIndex(cmbRecorder.SelectedIndex);
            SuspendLayout();
            foreach (RemoteRecorderView c in _recorders)
            {
                c.Visible = c.RecorderType == type;
            }
            ResumeLayout();
        }

    /// <summary>
    /// Puts the buttons in their idle state before the port is created.
    /// </summary>
    private void RemoteConfigurationForm_Load(object sender, EventArgs e)
    {
        Busy(false);
        CreatePort();
    }

        #region debug?

        /// <summary>
        /// Showing or hiding the debug box resizes the dialog and recenters it. The default size is
        /// 974 or 554 pixels wide by 716 high, with wider sizes for Russian, German and Spanish UI
        /// cultures. Setting the current value again does nothing.
        /// </summary>
        private bool DebugBoxVisible
        {
            get { return _debugBoxVisible; }
            set 
            {
                if (_debugBoxVisible != value)
                {
                    _debugBoxVisible = value;
                    debugTextBox.Visible = value;

                    Size full = new Size(974, 716);
                    Size small = new Size(554, 716);

                    // Cultures other than ru, de and es keep the default widths. For example,
                    // German gives 1053 wide with the box and 624 without.
                    switch (CultureInfo.CurrentCulture.TwoLetterISOLanguageName.ToLowerInvariant())
                    {
                        case "ru":
                            full.Width = 1143;
                            small.Width = 731;
                            break;

                        case "de":
                            full.Width = 1053;
                            small.Width = 624;
                            break;

                        case "es":
                            full.Width = 1053;
                            small.Width = 624;
                            break;
                    }

                    Size = (_debugBoxVisible) ? full : small;
                    CenterToScreen();
                };
            }
        }

        #endregion

        /// <summary>
        /// Runs on the sequence's worker thread. It returns false on a detection timeout, cancel or
        /// parser error, or when the model lacks remote configuration. Otherwise it sends the
        /// version query and, on success, sets the predicted instrument clock and reloads the
        /// recorder list.
        /// </summary>
        private bool DetectModel()
        {
            // The SimplePort wraps Port for the version query and is disposed when this method
            // returns.
            using (var sp = new SimplePort(Port))
            {
                // Detection reads Port through the model parser, not through the SimplePort.
                var compatibleInstrument = DetectMostCompatibleModel();

                if (compatibleInstrument == null)
                {
                    return false;
                }

                if (!compatibleInstrument.SupportsRemoteConfiguration)
                {
                    Action showNotSupported = () => MessageBox.Show(this,
                        Localization.GetString("RemoteConfDeviceNotSupportedMessage"),
                        Localization.GetString("RemoteConfDeviceNotSupportedTitle"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

                    // The message box must open on the UI thread. From a worker thread it is
                    // queued, so the method returns false without waiting for the user.
                    if (InvokeRequired)
                    {
                        BeginInvoke(showNotSupported);
                    }
                    else
                    {
                        showNotSupported();
                    }
                    return false;
                }

                // Discards bytes left over from detection so the version reply is parsed from a
                // clean buffer.
                sp.ClearBuffer();
                IRemoteProtocol query = ProtocolPackageFactory.GetInstrumentVersionProtocol(CurrentData);
                bool result = SendAndGetResponse(sp, query);

                if (result)
                {
                    // Adds half the measured wait, in whole seconds, plus one to the instrument's
                    // reported Unix time to allow for transfer delay. For example, a 3000 ms wait
                    // gives 3000 / 2000 + 1 = 2 seconds; integer division drops the remainder.
                    uint extra = (uint)((sp.LastWaitingTimeMs / 2000) + 1);
                    // The setter stores this value's offset from the local clock.
                    RunningInstrumentTime = UnixTime.ConvertToDateTime(CurrentData.Settings.InstrumentInfo.LastInstTimeUnix + extra);
                    LoadSupportedRecorderTypes();
                }

                return result;
            }
        }

        /// <summary>
        /// Starts model detection and blocks until a parser event sets _done, the form closes,
        /// cancel is requested, or twice the port watchdog time passes. Returns the detected model,
        /// or null on timeout, cancel or parser error; a parser error is also shown to the user.
        /// </summary>
        private IInstrumentProperties DetectMostCompatibleModel()
        {
            // Results from an earlier detection are cleared before the parser starts, so they
            // can't be read as this run's result.
            _done = false;
            _nativeInstrumentParsingError = null;
            _nativeInstrument = null;

            _compatibleParser = new ModelParser(Port);
            // Handlers are attached before detection starts so an early event is not missed.
            AttachModelParser(_compatibleParser);
            _compatibleParser.StartInstrumentDetection();

            Condition.WaitForTrue(() => _done || Closing || CancelRequest, Port.WatchdogTime * 2);

            if (!_done)
            {
                return null; // timeout or cancelled
            }

            // Cleared once read, so the next detection starts from false.
            _done = false;

            if (_nativeInstrumentParsingError != null)
            {
                var error = _nativeInstrumentParsingError;
                string title = Localization.GetString("DownloadParserFailed");
                var info = Localization.GetParserErrorInfo(EnumHelper<ParsingErrorEventArgs.ErrorType>.ToString(error.ActualErrorType), error.AdditionalInfo, "");
                // Puts the description, troubleshooting and extra info on separate lines, followed
                // by the parser state at the failure.
                string message = info.Description + Environment.NewLine + info.Troubleshooting + Environment.NewLine + info.AdditionalInfo + " (Last state: " + error.ActualParserState + ")";

                ShowMessage(title, message);
                return null;
            }

            return _nativeInstrument;
        }

        private void AttachModelParser(ModelParser parser)
        {
            parser.ModelDetected += compatibleParser_ModelDetected;
            parser.ParsingError += compatibleParser_ParsingError;
        }

        /// <summary>
        /// Unsubscribes both handlers before disposing the parser, so it keeps no reference to this
        /// form.
        /// </summary>
        private void DetachAndDisposeModelParser(ModelParser parser)
        {
            parser.ModelDetected -= compatibleParser_ModelDetected;
            parser.ParsingError -= compatibleParser_ParsingError;
            parser.Dispose();
        }

        /// <summary>
        /// Stores the error, detaches and disposes the parser, and clears the port buffers. _done
        /// is set last, so the waiting thread finds the result already stored.
        /// </summary>
        void compatibleParser_ParsingError(object sender, ParsingErrorEventArgs e)
        {
            _nativeInstrumentParsingError = e;
            DetachAndDisposeModelParser(sender as ModelParser);
            Port.ClearBuffersSafe();
            _done = true;
        }

        /// <summary>
        /// Same order as the error handler: store the model first, set _done last.
        /// </summary>
        void compatibleParser_ModelDetected(object sender, InstrumentDetectedEventArgs e)
        {
            _nativeInstrument = e.InstrumentModel;
            DetachAndDisposeModelParser(sender as ModelParser);
            Port.ClearBuffersSafe();
            _done = true;
        }
        #region Timing

        /// <summary>
        /// Offset of the instrument clock from the local clock. Guarded by _instTimeLock because it
        /// is set from the worker thread and read by the UI timer.
        /// </summary>
        private TimeSpan _timeMismatch = new TimeSpan(0);
        private readonly object _instTimeLock = new object();

        protected TimeSpan TimeMismatch
        {
            get { lock (_instTimeLock) { return _timeMismatch; } }
        }

        /// <summary>
        /// Reads as local time plus the stored offset, so the value keeps running between queries.
        /// Setting it stores the value minus the current local time; for example, a value 10 s
        /// ahead of the local clock stores +10 s.
        /// </summary>
        protected DateTime RunningInstrumentTime
        {
            get { lock (_instTimeLock) { return DateTime.Now + _timeMismatch; } }
            set 
            { 
                lock (_instTimeLock) 
                {
                    _timeMismatch = value - DateTime.Now;
                    // Called inside the lock. On a worker thread it only queues itself. On the UI
                    // thread it reads RunningInstrumentTime, which takes the same lock again on
                    // the same thread; Monitor allows that.
                    UpdateInstTime();
                } 
            }
        }

        /// <summary>
        /// Runs on the UI thread on each 1-second timer tick and after each clock change. It copies
        /// the predicted instrument time into the data, which the running-time label is bound to.
        /// When a programmed start time is less than 5 s ahead of that time, it moves the start to
        /// 10 s ahead.
        /// </summary>
        private void UpdateInstTime()
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new Action(UpdateInstTime));
                return;
            }
       
            CurrentData.Settings.InstrumentInfo.CurrentPredictedInstTime = RunningInstrumentTime;

            if (CurrentData.Recorders.General.StartTimeProgrammed)
            {
                // For example, with predicted time T, a start at T+3 s is moved to T+10 s, while a
                // start at T+6 s stays.
                if (UnixTime.ConvertToDateTime(CurrentData.Recorders.General.StartTimeUnix) < CurrentData.Settings.InstrumentInfo.CurrentPredictedInstTime.AddSeconds(5))
                {
                    CurrentData.Recorders.General.StartTimeUnix = UnixTime.FromDateTime(CurrentData.Settings.InstrumentInfo.CurrentPredictedInstTime.AddSeconds(10)).Time;
                }
            }
        }

        private void instTimeUpdate_Tick(object sender, EventArgs e)
        {
            UpdateInstTime();
        }

        #endregion
        #region Recorder list

        /// <summary>
        /// Rebuilds the combo box only when the count of supported recorder types differs from the
        /// item count, so an equal count keeps the existing list. The handler is removed during the
        /// rebuild, so clearing and refilling the items does not run ShowSelectedRecorder on a
        /// partial list.
        /// </summary>
        private void LoadSupportedRecorderTypes()
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action(LoadSupportedRecorderTypes));
                return;
            }

            var recorders = GetSupportedRecorders().ToList();

            if (recorders.Count != cmbRecorder.Items.Count)
            {
                cmbRecorder.SelectedIndexChanged -= cmbRecorder_SelectedIndexChanged;
                cmbRecorder.Items.Clear();
                // Item text is the localized string for "Recorder" plus the enum name. Items
                // follow the order of GetSupportedRecorders, which RecorderTypeFromIndex and
                // IndexFromRecorderType rely on.
                cmbRecorder.Items.AddRange(recorders.Select(t => Localization.GetString("Recorder" + t.ToString())).ToArray());
                cmbRecorder.SelectedIndexChanged += cmbRecorder_SelectedIndexChanged;

                if (cmbRecorder.Items.Count > 0)
                {
                    // Set after the handler is re-attached, so the view for the stored
                    // CurrentRecorder is shown.
                    cmbRecorder.SelectedIndex = IndexFromRecorderType(CurrentData.Recorders.CurrentRecorder);
                }
            }
        }

        #endregion
        #region Bindings

        /// <summary>
        /// Binds the recorder combo to CurrentRecorder through the index mapping, and the status
        /// label's text and colour and the start button's caption to RecorderStatus. The
        /// running-time label is bound to CurrentPredictedInstTime. Recording maps to light green
        /// and the stop caption; Waiting maps to light grey and the start caption.
        /// </summary>
        protected override IEnumerable<BindingDataSource> CreateBindings()
        {
            return new[]
            {
                CurrentData.Recorders.Bind()
                    .To(cmbRecorder)
                    .Using(new ComboBindingInfo<RecorderType>("CurrentRecorder", IndexFromRecorderType, RecorderTypeFromIndex))
                    .To(lblRecStatus)
                    .Using(new TextBoxBindingInfo<RecorderStatus>("RecorderStatus", t => Localization.GetString("RecorderStatus" + t.ToString())))
                    .To(lblRecStatus)
                    .Using(new BindingInfo<RecorderStatus, Color>("RecorderStatus", "BackColor",
                        BindingMap<RecorderStatus, Color>.From(new[] { RecorderStatus.Recording, RecorderStatus.Waiting }).To(new[] { Color.LightGreen, Color.LightGray })))
                    .To(btnStartRec)
                    .Using(new BindingInfo<RecorderStatus, string>("RecorderStatus", "Text",
                        BindingMap<RecorderStatus, string>.From(new[] { RecorderStatus.Recording, RecorderStatus.Waiting }).To(new[] { Localization.GetString("RemConfStopRecorder"), Localization.GetString("RemConfStartRecorder") }))),
                CurrentData.Settings.InstrumentInfo.Bind().To(lblRunningTime).Using(new TextBoxBindingInfo<DateTime>("CurrentPredictedInstTime", Localization.GetLongDateTimeWithoutMs))
            };
        }

        #endregion

        #region LostSyncWithDevice
        /// <summary>
        /// Setting a new value refreshes the sync label; setting the same value does nothing.
        /// </summary>
        public bool LostSyncWithDevice
        {
            get { return _notInSync; }
            set
            {
                if (_notInSync == value)
                {
                    return;
                }
                _notInSync = value;
                SetSyncStatus();
            }
        }
        #endregion

        #region Event handlers

        /// <summary>
        /// Any data change except instrument info, the recorder selection, or the whole
        /// Settings.General object marks the data out of sync and the form dirty. The first two
        /// checks match by substring, so any property path containing those names is ignored; the
        /// third matches only the exact name.
        /// </summary>
        private void RemoteData_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Contains("InstrumentInfo"))
            {
                return;
            }

            if (e.PropertyName.Contains("CurrentRecorder"))
            {
                return;
            }

            if (e.PropertyName == "Settings.General")
            {
                return;
            }

            LostSyncWithDevice = true;
            FormDirty = true;
        }

        /// <summary>
        /// When a start time becomes programmed, UpdateInstTime runs at once, so a start already
        /// too close is pushed forward without waiting for the next tick.
        /// </summary>
        private void General_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "StartTimeProgrammed":
                    if (CurrentData.Recorders.General.StartTimeProgrammed)
                    {
                        UpdateInstTime();
                    }
                    break;
            }
        }

        /// <summary>
        /// A firmware version change can change which recorders are supported, so the combo list is
        /// rebuilt.
        /// </summary>
        private void InstInfo_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Contains("FwVersion"))
            {
                LoadSupportedRecorderTypes();
            }
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Maps a combo index to the recorder type at that position in the supported list. An index
        /// outside the list, such as -1 for no selection, throws.
        /// </summary>
        private RecorderType RecorderTypeFromIndex(int i)
        {
            var supported = GetSupportedRecorders().ToArray();
            return supported[i];
        }

        private int IndexFromRecorderType(RecorderType recType)
        {
            return EnumerableHelper.IndexOfFirst(GetSupportedRecorders(), t => t == recType);
        }

        /// <summary>
        /// Only firmware versions from 110 up to, but not including, 120 report any recorders;
        /// otherwise the protocol package decides. For example, 105 or 120 give an empty list and
        /// so an empty combo.
        /// </summary>
        private IEnumerable<RecorderType> GetSupportedRecorders()
        {
            if (CurrentData.Settings.InstrumentInfo.FwVersion < 110 || CurrentData.Settings.InstrumentInfo.FwVersion >= 120)
            {
                return Enumerable.Empty<RecorderType>();
            }

            return GetProtocolPackage().GetSupportedRecorders();
        }

        #endregion

        /// <summary>
        /// Subscribes to changes on the instrument info, the General recorder and the data root.
        /// The handlers go on CurrentData, not on the data argument, so CurrentData must already be
        /// the intended instance. SwapCurrentDataInstance detaches before the swap and attaches
        /// after it.
        /// </summary>
        protected void AttachHandlers(RemoteData data)
        {
            CurrentData.Settings.InstrumentInfo.PropertyChanged += InstInfo_PropertyChanged;
            CurrentData.Recorders.General.PropertyChanged += General_PropertyChanged;
            CurrentData.PropertyChanged += RemoteData_PropertyChanged;
        }

        protected void DetachHandlers(RemoteData data)
        {
            CurrentData.Settings.InstrumentInfo.PropertyChanged -= InstInfo_PropertyChanged;
            CurrentData.Recorders.General.PropertyChanged -= General_PropertyChanged;
            CurrentData.PropertyChanged -= RemoteData_PropertyChanged;
        }

        /// <summary>
        /// Once an instrument is detected, shows the protocol package's debug state in the debug
        /// box.
        /// </summary>
        private void data_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (!InstrumentDetected)
            {
                return;
            }

            UpdateTextBox(RemoteStateHelper.GetDebugState(GetProtocolPackage()));
        }

        /// <summary>
        /// Replaces the debug text; from a worker thread it queues itself on the UI thread.
        /// </summary>
        private void UpdateTextBox(string txt)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action<string>(UpdateTextBox), txt);
                return;
            }

            debugTextBox.Text = txt;
        }

        /// <summary>
        /// Writes the text to the log and appends it as a line to the debug box, queued to the UI
        /// thread when needed.
        /// </summary>
        protected override void AppendTextBox(string txt)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action<string>(AppendTextBox), txt);
                return;
            }

            Log.WriteLine(this, "Debug txt box: " , txt);
            debugTextBox.AppendText(txt + Environment.NewLine);
        }

        /// <summary>
        /// Returns the cached package, or creates a new one when none is cached or the firmware
        /// version has changed since it was made. Throws ArgumentNullException when there is no
        /// current data.
        /// </summary>
        private IProtocolPackage GetProtocolPackage()
        {
            var remote = CurrentData;

            if (remote == null)
            {
                throw new ArgumentNullException();
            }

            if (_currentPackage == null || _currentFwVersion != remote.Settings.InstrumentInfo.FwVersion)
            {
                _currentPackage = ProtocolPackageFactory.CreateFor(remote);
                _currentFwVersion = remote.Settings.InstrumentInfo.FwVersion;
            }

            return _currentPackage;
        }

        /// <summary>
        /// Copies the protocols into a list so the sequence is enumerated once and the count is
        /// known for progress. Sends them in order and stops at the first failure, setting
        /// CommError and LostSyncWithDevice. Only when every protocol succeeds are the views
        /// refreshed from the package's data. An empty list returns true without touching progress
        /// or views.
        /// </summary>
        private bool HandleAllProtocols(SimplePort sp, IProtocolPackage package, IEnumerable<IRemoteProtocol> protocols)
        {
            Log.WriteLine(this, "Handling protocols");
            CommError = false;

            var isolated = new List<IRemoteProtocol>(protocols);

            if (isolated.Count == 0)
            {
                return true;
            }

            int i = 0;

            foreach (IRemoteProtocol protocol in isolated)
            {
                if (!SendAndGetResponse(sp, protocol))
                {
                    CommError = true;
                    LostSyncWithDevice = true;
                    break;
                }
                ++i;
                // For example, the third of eight protocols reports 3 of 8, which UpdateProgress
                // shows as 300 / 8 = 37 percent.
                UpdateProgress(i, isolated.Count);
            }

            if (!CommError)
            {
                UpdateViews(package.RemoteData);
            }

            return !CommError;
        }

        /// <summary>
        /// Replaces the working data on the UI thread under _remoteDataLock. Old handlers and
        /// bindings are removed before the swap so they stop firing for the old object. The package
        /// cache is dropped because it was made for the old data. Handlers are attached last, to
        /// the new CurrentData.
        /// </summary>
        protected override void SwapCurrentDataInstance(RemoteData newInstance)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action<RemoteData>(SwapCurrentDataInstance), newInstance);
                return;
            }

            lock (_remoteDataLock)
            {
                if (CurrentData != null)
                {
                    DetachHandlers(CurrentData);
                }

                RemoveExistingBindings();
                SwapCurrentDataDirectly(newInstance);
                _currentPackage = null;

                // The recorder list is rebuilt from the new data's firmware version before
                // bindings are added, since the combo binding maps CurrentRecorder through that
                // list.
                LoadSupportedRecorderTypes();

                AddNewBindings();
                AttachHandlers(CurrentData);

                if (cmbRecorder.Items.Count > 0)
                {
                    cmbRecorder.SelectedIndex = 0;
                    // Mono's binding carries the selection to the data only once the combo has
                    // its handle (its tab shown), so the data is given the selected recorder here.
                    CurrentData.Recorders.CurrentRecorder = RecorderTypeFromIndex(cmbRecorder.SelectedIndex);
                }

                UpdateViews(CurrentData);

                // Starts the 1-second clock timer; later swaps start it again while it is already
                // running.
                instTimeUpdate.Start();

                // Outside a running sequence the buttons are reset for the new data; during one,
                // Sequence resets them when it finishes.
                if (!Working)
                {
                    Busy(false);
                }

                // Newly loaded or created data counts as unedited but not yet matched to the
                // instrument.
                FormDirty = false;
                LostSyncWithDevice = true;
            }
        }

        /// <summary>
        /// Hands the same data instance to the setup view and to every recorder view, on the UI
        /// thread.
        /// </summary>
        private void UpdateViews(RemoteData remoteData)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action<RemoteData>(UpdateViews), remoteData);
                return;
            }
            
            remoteSetupView.RemoteData = remoteData;

            foreach (RemoteRecorderView v in _recorders)
            {
                v.RemoteData = remoteData;
            }
        }

        /// <summary>
        /// Converts current/total into a percentage on the UI thread and switches the bar from
        /// marquee to continuous on first use. A current of zero or less is ignored and a current
        /// above total is capped; for example, 5 of 4 shows 100. total must be positive.
        /// </summary>
        private void UpdateProgress(int current, int total)
        {
            if (current <= 0)
            {
                return;
            }

            if (current > total)
            {
                current = total;
            }

            Action doWhenDone = () =>
                {
                    if (progressBar.Style != ProgressBarStyle.Continuous)
                    {
                        progressBar.Value = 0;
                        progressBar.Style = ProgressBarStyle.Continuous;
                    }
                    progressBar.Value = ((int)(100 * current / total));
                };

            BeginInvoke(doWhenDone);
        }

        /// <summary>
        /// Sends the protocol's command and waits up to the configured timeout for a reply the
        /// parser can read. While the reply says busy, it clears the buffer, sleeps 500 ms and
        /// resends, up to 20 resends. On close or cancel it disposes sp, closes Port and returns
        /// false. A timeout, an instrument still busy after the last resend, or an error reply
        /// shows a message, clears the buffer and returns false. Any exception is logged and shown
        /// and gives false.
        /// </summary>
        private bool SendAndGetResponse(SimplePort sp, IRemoteProtocol protocol)
        {
            try
            {
                AppendTextBox(Localization.GetString("RemConfCommandSending") + " " + Localization.GetProtocolName(protocol.Name) );
                var sent = protocol.GetCommand();
                bool receivedValidDataOrError = false;
                bool closing = false;
                bool instrumentBusy = false;
                int remainingAttempts = 20;

                do
                {
                    if (instrumentBusy)
                    {
                        remainingAttempts--;
                        Thread.Sleep(500);
                    }

                    sp.Send(protocol.GetCommand());
                    AppendTextBox("--> " + sent);
                    // The setting is in seconds and is read again on each attempt; for example, 5
                    // becomes 5000 ms.
                    int timeoutMs = SettingsHelper<ViewOptions>.Current.Connection.RemoteConfigCommandTimeout * 1000;
                    // The predicate parses the whole buffered text on each poll. It stops on any
                    // complete reply, a busy reply, or close or cancel.
                    sp.WaitUntil(() => 
                    { 
                        receivedValidDataOrError = ReceivedOrError(sp, protocol);
                        instrumentBusy = IsInstrumentBusy(sp, protocol);
                        closing = Closing || CancelRequest;
                        return (receivedValidDataOrError || closing || instrumentBusy != false); 
                    }, timeoutMs);

                    if (closing)
                    {
                        // On close or cancel the port is closed at once instead of at the end of
                        // the sequence.
                        sp.Dispose();
                        Port.Close();
                        return false;
                    }

                    if (instrumentBusy)
                    {
                        // The busy reply is discarded so the next attempt parses only the new
                        // reply.
                        sp.ClearBuffer();
                    }
                } while (receivedValidDataOrError && instrumentBusy && remainingAttempts > 0 && !closing);

                // Echoes whatever is buffered, even after a timeout.
                AppendTextBox("<-- " + sp.PeekString());

                // instrumentBusy still true here means the resends ran out.
                if (!receivedValidDataOrError || instrumentBusy)
                {
                    Log.WriteLine(this, "response not received");
                    Log.FlushArray(this, sp.Peek(), "Received: ");
                    ShowMessage(Localization.GetString("RemConfCommandTimeoutTitle"),
                        Localization.GetAndFormat("RemConfCommandTimeoutMessage", Localization.GetProtocolName(protocol.Name), sp.PeekString()));
                    sp.ClearBuffer();
                    return false;
                }

                // The protocol's parser decides what counts as an error reply;
                // CheckIfResponseError reports it to the user.
                if (CheckIfResponseError(protocol, protocol.GetCommand(), sp.PeekString()))
                {
                    sp.ClearBuffer();
                    return false;
                }

                // The reply is handed to the protocol only after the completeness and error checks
                // have passed.
                var response = sp.GetResponse();
                protocol.SetResponse(response);

                AppendTextBox("");

                return true;
            }
            catch (Exception ex)
            {
                Log.WriteException(this, ex);
                ShowMessage(Localization.GetString("RemConfParserException"), ex.Message);
                return false;
            }
        }

        private bool IsInstrumentBusy(SimplePort sp, IRemoteProtocol protocol)
        {
            IParserResult result = protocol.GetParserResult(sp.PeekString());
            return result.Type == ResultType.InstrumentBusy;
        }

        /// <summary>
        /// A reply counts as complete once the parser stops reporting NotEnoughData. That includes
        /// busy and error replies, which the caller tells apart.
        /// </summary>
        private bool ReceivedOrError(SimplePort sp, IRemoteProtocol protocol)
        {
            string str = sp.PeekString();
            IParserResult result = protocol.GetParserResult(str);
            return (result.Type != ResultType.NotEnoughData);
        }

        #region Execute actions

        /// <summary>
        /// Runs the clear protocols and stores the outcome in _memoryCleared for the caller. When
        /// the form is out of sync, the update protocols run first in the same list.
        /// </summary>
        private void ClearMemory()
        {
            using (SimplePort sp = new SimplePort(Port))
            {
                IProtocolPackage package = GetProtocolPackage();
                IEnumerable<IRemoteProtocol> protocolsToExecute = Enumerable.Empty<IRemoteProtocol>();

                // Chaining both into one list lets a failed update stop the run before anything is
                // cleared.
                if (LostSyncWithDevice)
                {
                    protocolsToExecute = EnumerableHelper.Chain(package.GetUpdateProtocols(), package.GetClearMemoryProtocols());
                }
                else
                {
                    protocolsToExecute = package.GetClearMemoryProtocols();
                }

                _memoryCleared = HandleAllProtocols(sp, package, protocolsToExecute);
            }
        }

        /// <summary>
        /// Runs the package's query protocols; on success the views show the package's data.
        /// </summary>
        private void DownloadSetup()
        {
            using (SimplePort sp = new SimplePort(Port))
            {
                IProtocolPackage package = GetProtocolPackage();
                HandleAllProtocols(sp, package, package.GetQueryProtocols());
            }
        }

        private void UploadSetup()
        {
            using (SimplePort sp = new SimplePort(Port))
            {
                IProtocolPackage package = GetProtocolPackage();
                HandleAllProtocols(sp, package, package.GetUpdateProtocols());
            }
        }

        /// <summary>
        /// Runs the start protocols, preceded by the update protocols when out of sync, then the
        /// status protocols, so the bound status label and button show the new state.
        /// </summary>
        private void StartRecorder()
        {
            using (SimplePort sp = new SimplePort(Port))
            {
                IProtocolPackage package = GetProtocolPackage();
                IEnumerable<IRemoteProtocol> protocolsToExecute = Enumerable.Empty<IRemoteProtocol>();

                if (LostSyncWithDevice)
                {
                    protocolsToExecute = EnumerableHelper.Chain(package.GetUpdateProtocols(), package.GetStartProtocols(), package.GetRecorderStatusProtocols());
                }
                else
                {
                    protocolsToExecute = EnumerableHelper.Chain(package.GetStartProtocols(), package.GetRecorderStatusProtocols());
                }

                HandleAllProtocols(sp, package, protocolsToExecute);
            }
        }

        /// <summary>
        /// Runs the stop protocols, polls status until the recorder reports Waiting, then runs the
        /// query protocols again.
        /// </summary>
        private void StopRecorder()
        {
            using (SimplePort sp = new SimplePort(Port))
            {
                IProtocolPackage package = GetProtocolPackage();
                HandleAllProtocols(sp, package, package.GetStopProtocols());
                QueryStatusUntilRecorderStopped(sp, package);
                HandleAllProtocols(sp, package, package.GetQueryProtocols());
            }
        }

        /// <summary>
        /// Fires the trigger. If the recorder is not back in Waiting, it polls status when the
        /// current recorder's trigger mode is Auto. The General recorder never polls, and any other
        /// type keeps the default of polling.
        /// </summary>
        private void FireTrigger()
        {
            using (SimplePort sp = new SimplePort(Port))
            {
                IProtocolPackage package = GetProtocolPackage();
                HandleAllProtocols(sp, package, package.GetTriggerProtocols());

                if (CurrentData.Recorders.RecorderStatus != RecorderStatus.Waiting)
                {
                    bool auto = true;

                    switch (CurrentData.Recorders.CurrentRecorder)
                    {
                        case RecorderType.General:
                            auto = false;
                            break;
                        case RecorderType.Inrush:
                            auto = CurrentData.Recorders.Inrush.TriggerMode == TriggerMode.Auto;
                            break;
                        case RecorderType.Waveform:
                            auto = CurrentData.Recorders.Waveform.TriggerMode == TriggerMode.Auto;
                            break;
                        case RecorderType.Transient:
                            auto = CurrentData.Recorders.Transient.TriggerMode == TriggerMode.Auto;
                            break;
                    }

                    if (auto)
                    {
                        QueryStatusUntilRecorderStopped(sp, package);
                    }
                }
            }
        }

        /// <summary>
        /// Runs the status protocols repeatedly, pausing 500 ms between rounds, until the status is
        /// Waiting, the form closes, or cancel is requested. The command timeout is passed as the
        /// wait limit. Each round goes through HandleAllProtocols, so progress and views update
        /// every time.
        /// </summary>
        private void QueryStatusUntilRecorderStopped(SimplePort sp, IProtocolPackage package)
        {
            Condition.WaitForTrue(() =>
                {
                    HandleAllProtocols(sp, package, package.GetRecorderStatusProtocols());

                    if (CurrentData.Recorders.RecorderStatus != RecorderStatus.Waiting && !Closing && !CancelRequest)
                    {
                        Thread.Sleep(500);
                        return false;
                    }

                    return true;
                }, SettingsHelper<ViewOptions>.Current.Connection.RemoteConfigCommandTimeout * 1000);
        }

        /// <summary>
        /// When the parser flags the reply as an error, shows the protocol name, the error code
        /// and, if present, the parser message in parentheses, and returns true.
        /// </summary>
        private bool CheckIfResponseError(IRemoteProtocol protocol, string sent, string received)
        {
            IParserResult result = protocol.GetParserResult(received);

            if (result.IsError)
            {
                string additionalInfo = "";

                if (!string.IsNullOrEmpty(result.Message))
                {
                    additionalInfo = " (" + result.Message + ")";
                }

                ShowMessage(Localization.GetString("RemConfCommandErrorTitle"),
                    Localization.ErrorFollowing + String.Format(Localization.GetString("RemConfCommandErrorMessage"), Localization.GetProtocolName(protocol.Name), result.Code, additionalInfo));
                return true;
            }

            return false;
        }

        #endregion

        private void NotifyMustReadSettingsFirst()
        {
            ShowError(Localization.GetString("RemConfMustReadSettingsFirst"));
        }

        /// <summary>
        /// Needs data already shown in the setup view. Stops the recorder when the data says
        /// Recording, and starts it otherwise.
        /// </summary>
        private void btnStartRec_Click(object sender, EventArgs e)
        {
            if (remoteSetupView.RemoteData == null)
            {
                NotifyMustReadSettingsFirst();
                return;
            }

            if (CurrentData.Recorders.RecorderStatus == RecorderStatus.Recording)
            {
                Async.Do(() => Sequence(StopRecorder, SequenceFinished));
            }
            else
            {
                Async.Do(() => Sequence(StartRecorder, SequenceFinished));
            }
        }

        private void btnTrigger_Click(object sender, EventArgs e)
        {
            if (remoteSetupView.RemoteData == null)
            {
                NotifyMustReadSettingsFirst();
                return;
            }

            Async.Do(() => Sequence(FireTrigger, SequenceFinished));
        }

        /// <summary>
        /// Reading is the one action allowed before any data is shown, since it fills the views.
        /// </summary>
        private void btnRead_Click(object sender, EventArgs e)
        {
            Async.Do(() => Sequence(DownloadSetup, SequenceFinished));
        }

        private void btnWrite_Click(object sender, EventArgs e)
        {
            if (remoteSetupView.RemoteData == null)
            {
                NotifyMustReadSettingsFirst();
                return;
            }

            Async.Do(() => Sequence(UploadSetup, SequenceFinished));
        }

        /// <summary>
        /// Only sets the flag; pending waits and sends check it and give up.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            CancelRequest = true;
        }

        #region Main sequence

        /// <summary>
        /// Runs on a worker thread. It marks the form Working, clears the debug box, shows busy,
        /// opens the port, detects the model, runs mainAction only if detection succeeds, and
        /// closes the port. A failed open returns early, but finally still runs Busy(false), clears
        /// Working and calls whenDone. An exception is written to the debug box and not rethrown,
        /// and ClosePort is then skipped.
        /// </summary>
        private void Sequence(System.Action mainAction, System.Action whenDone)
        {
            Working = true;

            try
            {
                UpdateTextBox("");
                Busy(true);

                if (!OpenPort())
                {
                    return;
                }

                if (DetectModel())
                {
                    mainAction();
                }

                ClosePort();
            }
            catch (Exception ex)
            {
                AppendTextBox(Localization.ErrorFollowing + ex.Message + "\r\n" + ex.StackTrace);
            }
            finally
            {
                Busy(false);
                Working = false;
                whenDone();
            }
        }

        /// <summary>
        /// Marks the data out of sync when the sequence was cancelled or had a communication error,
        /// then resets both flags for the next run.
        /// </summary>
        private void SequenceFinished()
        {
            LostSyncWithDevice = CancelRequest || CommError;
            CancelRequest = false;
            CommError = false;
        }

        #endregion

        /// <summary>
        /// Sets the controls from two values. deviceBusy is true when the window is not busy and an
        /// instrument is detected; recording is true when the status is anything but Recording.
        /// Read is enabled whenever the window is not busy, and cancel only while it is busy.
        /// Trigger and start/stop need deviceBusy. Write, the setup view, the recorder selection
        /// and the menu also need recording, and each recorder view must also be enabled in the
        /// instrument info.
        /// </summary>
        private void Busy(bool isWindowBusy)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new Action<bool>(Busy), isWindowBusy);
                return;
            }

            // For example, with the window idle, an instrument detected and the recorder
            // recording, trigger and start/stop stay enabled so the recorder can be stopped, while
            // write and the editors are disabled.
            bool deviceBusy = !isWindowBusy && InstrumentDetected;
            bool recording = CurrentData.Recorders.RecorderStatus != RecorderStatus.Recording;

            progressBar.Visible = isWindowBusy;

            if (isWindowBusy)
            {
                progressBar.Value = 0;
                progressBar.Style = ProgressBarStyle.Marquee;
            }

            btnCancel.Enabled = isWindowBusy;    // busy
            btnRead.Enabled = !isWindowBusy;      // idle

            btnWrite.Enabled = deviceBusy && recording;
            btnTrigger.Enabled = deviceBusy;
            btnStartRec.Enabled = deviceBusy;
            remoteSetupView.Enabled = deviceBusy && recording;

            foreach (RemoteRecorderView r in _recorders)
            {
                r.Enabled = deviceBusy && recording && CurrentData.Settings.InstrumentInfo.IsRecorderEnabled(r.RecorderType);
            }

            menuStrip1.Enabled = !isWindowBusy && recording;    // !busy && !recording

            cmbRecorder.Enabled = deviceBusy && recording;
            labelRecorder.Enabled = deviceBusy && recording;
            lblRecStatus.Visible = InstrumentDetected;
        }

        /// <summary>
        /// Any firmware version above 100 counts as a detected instrument; 100 or lower counts as
        /// none.
        /// </summary>
        private bool InstrumentDetected
        {
            get { return (CurrentData.Settings.InstrumentInfo.FwVersion > 100); }
        }

        private void btnToggleDebug_Click(object sender, EventArgs e)
        {
            DebugBoxVisible = !DebugBoxVisible;
        }

        /// <summary>
        /// Working takes precedence over the sync flag: during a sequence the label reads
        /// Synchronizing in grey. Otherwise it is red when out of sync and green when in sync.
        /// </summary>
        private void SetSyncStatus()
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new Action(SetSyncStatus));
                return;
            }

            if (Working)
            {
                lblSyncStatus.Text = Localization.GetString("Synchronizing");
                lblSyncStatus.ForeColor = Color.DarkGray;
                return;
            }

            if (LostSyncWithDevice)
            {
                lblSyncStatus.Text = Localization.GetString("NotSynchronized");
                lblSyncStatus.ForeColor = Color.DarkRed;
                return;
            }

            lblSyncStatus.Text = Localization.GetString("Synchronized");
            lblSyncStatus.ForeColor = Color.DarkGreen;
        }

        #region File io
        private void openToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Open();
        }

        private void newToolStripMenuItem_Click(object sender, EventArgs e)
        {
            New();
        }

        private void saveToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Save();
        }

        private void closeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Close();
        }

        #endregion

        private void toolStripMenuItem1_Click(object sender, EventArgs e)
        {
            SaveAs();
        }

        /// <summary>
        /// Sets Closing first so waits on worker threads stop, then removes the data from the setup
        /// view and closes the port. A failure there is logged, so the components are still
        /// disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                Closing = true;

                try
                {
                    remoteSetupView.RemoteData = null;
                    Port.Close();
                }
                catch (Exception ex)
                {
                    Log.WriteException(this, ex);
                }

                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Builds the layout. Text, positions and sizes come from the form's resources. The
        /// buttons, menu items, the 1-second timer and the Load event are wired to the handlers
        /// above.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PQRemoteConfigForm));
            this.tabsContainer = new System.Windows.Forms.TabControl();
            this.tabConfig = new System.Windows.Forms.TabPage();
            this.remoteSetupView = new RemoteSetupView();
            this.tabRecorder = new System.Windows.Forms.TabPage();
            this.transientRecorderView = new TransientRecorderView();
            this.waveformRecorderView = new WaveformRecorderView();
            this.inrushRecorderView = new InrushRecorderView();
            this.labelRecorder = new System.Windows.Forms.Label();
            this.cmbRecorder = new System.Windows.Forms.ComboBox();
            this.generalRecorderView = new GeneralRecorderView();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.btnRead = new System.Windows.Forms.Button();
            this.btnWrite = new System.Windows.Forms.Button();
            this.debugTextBox = new System.Windows.Forms.TextBox();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.btnStartRec = new System.Windows.Forms.Button();
            this.lblRecStatus = new System.Windows.Forms.Label();
            this.lblRunningTime = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.instTimeUpdate = new System.Windows.Forms.Timer(this.components);
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnTrigger = new System.Windows.Forms.Button();
            this.btnToggleDebug = new System.Windows.Forms.Button();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.newToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.saveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.closeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.lblSyncStatus = new System.Windows.Forms.Label();
            this.tabsContainer.SuspendLayout();
            this.tabConfig.SuspendLayout();
            this.tabRecorder.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.menuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabsContainer
            // 
            this.tabsContainer.AccessibleDescription = null;
            this.tabsContainer.AccessibleName = null;
            resources.ApplyResources(this.tabsContainer, "tabsContainer");
            this.tabsContainer.BackgroundImage = null;
            this.tabsContainer.Controls.Add(this.tabConfig);
            this.tabsContainer.Controls.Add(this.tabRecorder);
            this.tabsContainer.Font = null;
            this.tabsContainer.Name = "tabsContainer";
            this.tabsContainer.SelectedIndex = 0;
            // 
            // tabConfig
            // 
            this.tabConfig.AccessibleDescription = null;
            this.tabConfig.AccessibleName = null;
            resources.ApplyResources(this.tabConfig, "tabConfig");
            this.tabConfig.BackgroundImage = null;
            this.tabConfig.Controls.Add(this.remoteSetupView);
            this.tabConfig.Font = null;
            this.tabConfig.Name = "tabConfig";
            this.tabConfig.UseVisualStyleBackColor = true;
            // 
            // remoteSetupView
            // 
            this.remoteSetupView.AccessibleDescription = null;
            this.remoteSetupView.AccessibleName = null;
            resources.ApplyResources(this.remoteSetupView, "remoteSetupView");
            this.remoteSetupView.BackgroundImage = null;
            this.remoteSetupView.Font = null;
            this.remoteSetupView.Name = "remoteSetupView";
            this.remoteSetupView.RemoteData = null;
            // 
            // tabRecorder
            // 
            this.tabRecorder.AccessibleDescription = null;
            this.tabRecorder.AccessibleName = null;
            resources.ApplyResources(this.tabRecorder, "tabRecorder");
            this.tabRecorder.BackgroundImage = null;
            this.tabRecorder.Controls.Add(this.transientRecorderView);
            this.tabRecorder.Controls.Add(this.waveformRecorderView);
            this.tabRecorder.Controls.Add(this.inrushRecorderView);
            this.tabRecorder.Controls.Add(this.labelRecorder);
            this.tabRecorder.Controls.Add(this.cmbRecorder);
            this.tabRecorder.Controls.Add(this.generalRecorderView);
            this.tabRecorder.Font = null;
            this.tabRecorder.Name = "tabRecorder";
            this.tabRecorder.UseVisualStyleBackColor = true;
            // 
            // transientRecorderView
            // 
            this.transientRecorderView.AccessibleDescription = null;
            this.transientRecorderView.AccessibleName = null;
            resources.ApplyResources(this.transientRecorderView, "transientRecorderView");
            this.transientRecorderView.BackgroundImage = null;
            this.transientRecorderView.Font = null;
            this.transientRecorderView.Name = "transientRecorderView";
            this.transientRecorderView.RemoteData = null;
            // 
            // waveformRecorderView
            // 
            this.waveformRecorderView.AccessibleDescription = null;
            this.waveformRecorderView.AccessibleName = null;
            resources.ApplyResources(this.waveformRecorderView, "waveformRecorderView");
            this.waveformRecorderView.BackgroundImage = null;
            this.waveformRecorderView.Font = null;
            this.waveformRecorderView.Name = "waveformRecorderView";
            this.waveformRecorderView.RemoteData = null;
            // 
            // inrushRecorderView
            // 
            this.inrushRecorderView.AccessibleDescription = null;
            this.inrushRecorderView.AccessibleName = null;
            resources.ApplyResources(this.inrushRecorderView, "inrushRecorderView");
            this.inrushRecorderView.BackgroundImage = null;
            this.inrushRecorderView.Font = null;
            this.inrushRecorderView.Name = "inrushRecorderView";
            this.inrushRecorderView.RemoteData = null;
            // 
            // labelRecorder
            // 
            this.labelRecorder.AccessibleDescription = null;
            this.labelRecorder.AccessibleName = null;
            resources.ApplyResources(this.labelRecorder, "labelRecorder");
            this.labelRecorder.Font = null;
            this.labelRecorder.Name = "labelRecorder";
            // 
            // cmbRecorder
            // 
            this.cmbRecorder.AccessibleDescription = null;
            this.cmbRecorder.AccessibleName = null;
            resources.ApplyResources(this.cmbRecorder, "cmbRecorder");
            this.cmbRecorder.BackgroundImage = null;
            this.cmbRecorder.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbRecorder.Font = null;
            this.cmbRecorder.FormattingEnabled = true;
            this.cmbRecorder.Name = "cmbRecorder";
            // 
            // generalRecorderView
            // 
            this.generalRecorderView.AccessibleDescription = null;
            this.generalRecorderView.AccessibleName = null;
            resources.ApplyResources(this.generalRecorderView, "generalRecorderView");
            this.generalRecorderView.BackgroundImage = null;
            this.generalRecorderView.Font = null;
            this.generalRecorderView.Name = "generalRecorderView";
            this.generalRecorderView.RemoteData = null;
            // 
            // pictureBox1
            // 
            this.pictureBox1.AccessibleDescription = null;
            this.pictureBox1.AccessibleName = null;
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.BackgroundImage = Resources.Config;
            this.pictureBox1.Font = null;
            this.pictureBox1.ImageLocation = null;
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // label1
            // 
            this.label1.AccessibleDescription = null;
            this.label1.AccessibleName = null;
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label2
            // 
            this.label2.AccessibleDescription = null;
            this.label2.AccessibleName = null;
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // btnRead
            // 
            this.btnRead.AccessibleDescription = null;
            this.btnRead.AccessibleName = null;
            resources.ApplyResources(this.btnRead, "btnRead");
            this.btnRead.BackgroundImage = null;
            this.btnRead.Font = null;
            this.btnRead.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btnRead.Name = "btnRead";
            this.btnRead.UseVisualStyleBackColor = true;
            this.btnRead.Click += new System.EventHandler(this.btnRead_Click);
            // 
            // btnWrite
            // 
            this.btnWrite.AccessibleDescription = null;
            this.btnWrite.AccessibleName = null;
            resources.ApplyResources(this.btnWrite, "btnWrite");
            this.btnWrite.BackgroundImage = null;
            this.btnWrite.Font = null;
            this.btnWrite.Name = "btnWrite";
            this.btnWrite.UseVisualStyleBackColor = true;
            this.btnWrite.Click += new System.EventHandler(this.btnWrite_Click);
            // 
            // debugTextBox
            // 
            this.debugTextBox.AccessibleDescription = null;
            this.debugTextBox.AccessibleName = null;
            resources.ApplyResources(this.debugTextBox, "debugTextBox");
            this.debugTextBox.BackgroundImage = null;
            this.debugTextBox.Name = "debugTextBox";
            // 
            // progressBar
            // 
            this.progressBar.AccessibleDescription = null;
            this.progressBar.AccessibleName = null;
            resources.ApplyResources(this.progressBar, "progressBar");
            this.progressBar.BackgroundImage = null;
            this.progressBar.Font = null;
            this.progressBar.Name = "progressBar";
            this.progressBar.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            // 
            // btnStartRec
            // 
            this.btnStartRec.AccessibleDescription = null;
            this.btnStartRec.AccessibleName = null;
            resources.ApplyResources(this.btnStartRec, "btnStartRec");
            this.btnStartRec.BackgroundImage = null;
            this.btnStartRec.Font = null;
            this.btnStartRec.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btnStartRec.Name = "btnStartRec";
            this.btnStartRec.UseVisualStyleBackColor = true;
            this.btnStartRec.Click += new System.EventHandler(this.btnStartRec_Click);
            // 
            // lblRecStatus
            // 
            this.lblRecStatus.AccessibleDescription = null;
            this.lblRecStatus.AccessibleName = null;
            resources.ApplyResources(this.lblRecStatus, "lblRecStatus");
            this.lblRecStatus.BackColor = System.Drawing.Color.LightGray;
            this.lblRecStatus.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblRecStatus.Font = null;
            this.lblRecStatus.Name = "lblRecStatus";
            // 
            // lblRunningTime
            // 
            this.lblRunningTime.AccessibleDescription = null;
            this.lblRunningTime.AccessibleName = null;
            resources.ApplyResources(this.lblRunningTime, "lblRunningTime");
            this.lblRunningTime.Font = null;
            this.lblRunningTime.Name = "lblRunningTime";
            // 
            // label4
            // 
            this.label4.AccessibleDescription = null;
            this.label4.AccessibleName = null;
            resources.ApplyResources(this.label4, "label4");
            this.label4.Font = null;
            this.label4.Name = "label4";
            // 
            // instTimeUpdate
            // 
            this.instTimeUpdate.Interval = 1000;
            this.instTimeUpdate.Tick += new System.EventHandler(this.instTimeUpdate_Tick);
            // 
            // btnCancel
            // 
            this.btnCancel.AccessibleDescription = null;
            this.btnCancel.AccessibleName = null;
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.BackgroundImage = null;
            this.btnCancel.Font = null;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnTrigger
            // 
            this.btnTrigger.AccessibleDescription = null;
            this.btnTrigger.AccessibleName = null;
            resources.ApplyResources(this.btnTrigger, "btnTrigger");
            this.btnTrigger.BackgroundImage = null;
            this.btnTrigger.Font = null;
            this.btnTrigger.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btnTrigger.Name = "btnTrigger";
            this.btnTrigger.UseVisualStyleBackColor = true;
            this.btnTrigger.Click += new System.EventHandler(this.btnTrigger_Click);
            // 
            // btnToggleDebug
            // 
            this.btnToggleDebug.AccessibleDescription = null;
            this.btnToggleDebug.AccessibleName = null;
            resources.ApplyResources(this.btnToggleDebug, "btnToggleDebug");
            this.btnToggleDebug.BackgroundImage = null;
            this.btnToggleDebug.Name = "btnToggleDebug";
            this.btnToggleDebug.UseVisualStyleBackColor = true;
            this.btnToggleDebug.Click += new System.EventHandler(this.btnToggleDebug_Click);
            // 
            // menuStrip1
            // 
            this.menuStrip1.AccessibleDescription = null;
            this.menuStrip1.AccessibleName = null;
            resources.ApplyResources(this.menuStrip1, "menuStrip1");
            this.menuStrip1.BackgroundImage = null;
            this.menuStrip1.Font = null;
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem});
            this.menuStrip1.Name = "menuStrip1";
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.AccessibleDescription = null;
            this.fileToolStripMenuItem.AccessibleName = null;
            resources.ApplyResources(this.fileToolStripMenuItem, "fileToolStripMenuItem");
            this.fileToolStripMenuItem.BackgroundImage = null;
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.newToolStripMenuItem,
            this.openToolStripMenuItem,
            this.toolStripSeparator2,
            this.saveToolStripMenuItem,
            this.toolStripMenuItem1,
            this.toolStripSeparator1,
            this.closeToolStripMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.ShortcutKeyDisplayString = null;
            // 
            // newToolStripMenuItem
            // 
            this.newToolStripMenuItem.AccessibleDescription = null;
            this.newToolStripMenuItem.AccessibleName = null;
            resources.ApplyResources(this.newToolStripMenuItem, "newToolStripMenuItem");
            this.newToolStripMenuItem.BackgroundImage = null;
            this.newToolStripMenuItem.Image = Resources.NewDocumentHS;
            this.newToolStripMenuItem.Name = "newToolStripMenuItem";
            this.newToolStripMenuItem.ShortcutKeyDisplayString = null;
            this.newToolStripMenuItem.Click += new System.EventHandler(this.newToolStripMenuItem_Click);
            // 
            // openToolStripMenuItem
            // 
            this.openToolStripMenuItem.AccessibleDescription = null;
            this.openToolStripMenuItem.AccessibleName = null;
            resources.ApplyResources(this.openToolStripMenuItem, "openToolStripMenuItem");
            this.openToolStripMenuItem.BackgroundImage = null;
            this.openToolStripMenuItem.Image = Resources.openHS;
            this.openToolStripMenuItem.Name = "openToolStripMenuItem";
            this.openToolStripMenuItem.ShortcutKeyDisplayString = null;
            this.openToolStripMenuItem.Click += new System.EventHandler(this.openToolStripMenuItem_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.AccessibleDescription = null;
            this.toolStripSeparator2.AccessibleName = null;
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            // 
            // saveToolStripMenuItem
            // 
            this.saveToolStripMenuItem.AccessibleDescription = null;
            this.saveToolStripMenuItem.AccessibleName = null;
            resources.ApplyResources(this.saveToolStripMenuItem, "saveToolStripMenuItem");
            this.saveToolStripMenuItem.BackgroundImage = null;
            this.saveToolStripMenuItem.Image = Resources.saveHS;
            this.saveToolStripMenuItem.Name = "saveToolStripMenuItem";
            this.saveToolStripMenuItem.ShortcutKeyDisplayString = null;
            this.saveToolStripMenuItem.Click += new System.EventHandler(this.saveToolStripMenuItem_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.AccessibleDescription = null;
            this.toolStripMenuItem1.AccessibleName = null;
            resources.ApplyResources(this.toolStripMenuItem1, "toolStripMenuItem1");
            this.toolStripMenuItem1.BackgroundImage = null;
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.ShortcutKeyDisplayString = null;
            this.toolStripMenuItem1.Click += new System.EventHandler(this.toolStripMenuItem1_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.AccessibleDescription = null;
            this.toolStripSeparator1.AccessibleName = null;
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            // 
            // closeToolStripMenuItem
            // 
            this.closeToolStripMenuItem.AccessibleDescription = null;
            this.closeToolStripMenuItem.AccessibleName = null;
            resources.ApplyResources(this.closeToolStripMenuItem, "closeToolStripMenuItem");
            this.closeToolStripMenuItem.BackgroundImage = null;
            this.closeToolStripMenuItem.Image = Resources.DeleteHS;
            this.closeToolStripMenuItem.Name = "closeToolStripMenuItem";
            this.closeToolStripMenuItem.ShortcutKeyDisplayString = null;
            this.closeToolStripMenuItem.Click += new System.EventHandler(this.closeToolStripMenuItem_Click);
            // 
            // lblSyncStatus
            // 
            this.lblSyncStatus.AccessibleDescription = null;
            this.lblSyncStatus.AccessibleName = null;
            resources.ApplyResources(this.lblSyncStatus, "lblSyncStatus");
            this.lblSyncStatus.Font = null;
            this.lblSyncStatus.Name = "lblSyncStatus";
            // 
            // PQRemoteConfigForm
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.BackgroundImage = null;
            this.Controls.Add(this.lblRunningTime);
            this.Controls.Add(this.lblRecStatus);
            this.Controls.Add(this.progressBar);
            this.Controls.Add(this.debugTextBox);
            this.Controls.Add(this.btnToggleDebug);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnWrite);
            this.Controls.Add(this.btnTrigger);
            this.Controls.Add(this.btnStartRec);
            this.Controls.Add(this.btnRead);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.tabsContainer);
            this.Controls.Add(this.lblSyncStatus);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.menuStrip1);
            this.Font = null;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MainMenuStrip = this.menuStrip1;
            this.MaximizeBox = false;
            this.Name = "RemoteConfigurationForm";
            this.Load += new System.EventHandler(this.RemoteConfigurationForm_Load);
            this.tabsContainer.ResumeLayout(false);
            this.tabConfig.ResumeLayout(false);
            this.tabRecorder.ResumeLayout(false);
            this.tabRecorder.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
