using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Elsalix.PowerView.Common;
using Elsalix.PowerView.Controls;
using Elsalix.PowerView.PQ;
using Elsalix.PowerView.Analyzer.ViewControls;
using Elsalix.PowerView.Analyzer.Views;
using Elsalix.PowerView.Presentation;
using Elsalix.Updater;
using WeifenLuo.WinFormsUI.Docking;

namespace Elsalix.PowerView.Analyzer
{
    /// <summary>
    /// The main window: a main menu (the active document's edit and action menus merged into it),
    /// a dock panel (in place of an MDI client) holding the welcome page and the document windows,
    /// a toolbar with undo and redo through the program's command manager, the edit and action
    /// toolbars of the active document, the chart options (in the View menu and their toolbar,
    /// enabled while the active view is a chart), and a status bar whose text and progress the views set
    /// while they update. The running instance is reached through MainForm.
    /// </summary>
    public partial class MDIParentForm : Form, IToolbarManager
    {
        /// <summary>
        /// The number of files the recent files list keeps, newest first.
        /// </summary>
        private const int RecentFilesCount = 10;

        private static MDIParentForm _mainForm;

        private readonly CommandManagerFacade _commandManager = new CommandManagerFacade();
        private readonly DockPanel _dockPanel;
        private readonly ToolStrip _toolStrip;
        private readonly ToolStripButton _undoButton;
        private readonly ToolStripButton _redoButton;
        private readonly ToolStrip _editToolStrip;
        private readonly ToolStrip _actionToolStrip;
        private readonly StatusStrip _statusStrip;
        private readonly ToolStripStatusLabel _statusLabel;
        private readonly ToolStripProgressBar _statusProgress;
        private readonly MenuStrip _menuStrip;
        private readonly ToolStripMenuItem _fileMenu;
        private readonly ToolStripMenuItem _recentFilesMenu;
        private readonly ToolStripMenuItem _viewMenu;
        private readonly ToolStrip _chartToolStrip;
        private readonly List<MultipleMenuItemsManager> _chartItemManagers = new List<MultipleMenuItemsManager>();
        private readonly ToolStripMenuItem _toolsMenu;
        private readonly ToolStripMenuItem _helpMenu;
        private readonly IHelpProviderWrapper _help;
        private ToolStrip _mergedMenuStrip;
        private bool _startedDisposing;

        public MDIParentForm()
        {
            Text = Localization.ApplicationFullName;
            Width = 1024;
            Height = 768;

            _dockPanel = new DockPanel();
            _dockPanel.Dock = DockStyle.Fill;
            _dockPanel.DocumentStyle = DocumentStyle.DockingWindow;
            _dockPanel.Theme = new DockPanelTheme();
            _dockPanel.ActiveDocumentChanged += new EventHandler(dockPanel_ActiveDocumentChanged);

            _undoButton = new ToolStripButton(Localization.GetUndoText(""), null, new EventHandler(undoButton_Click));
            _redoButton = new ToolStripButton(Localization.GetRedoText(""), null, new EventHandler(redoButton_Click));
            // Mono draws no items handed to the ToolStrip constructor, only those added after.
            _toolStrip = new ToolStrip();
            _toolStrip.Items.AddRange(new ToolStripItem[] { _undoButton, _redoButton });
            _editToolStrip = new ToolStrip();
            _editToolStrip.Visible = false;
            _actionToolStrip = new ToolStrip();
            _actionToolStrip.Visible = false;

            _statusLabel = new ToolStripStatusLabel();
            _statusLabel.Spring = true;
            _statusLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            _statusProgress = new ToolStripProgressBar();
            _statusProgress.Visible = false;
            _statusStrip = new StatusStrip();
            _statusStrip.Items.AddRange(new ToolStripItem[] { _statusLabel, _statusProgress });

            // The documents insert their edit menu at index 1 and their action menu at index 3,
            // so they stand after File and after View.
            _recentFilesMenu = new ToolStripMenuItem(Localization.GetString("WelcomeFormRecentDocuments"));
            _fileMenu = new ToolStripMenuItem("&File", null,
                _recentFilesMenu,
                new ToolStripSeparator(),
                new ToolStripMenuItem("E&xit", null, new EventHandler(exitMenuItem_Click)));
            _fileMenu.DropDownOpening += new EventHandler(fileMenu_DropDownOpening);
            _viewMenu = new ToolStripMenuItem("&View");
            _chartToolStrip = new ToolStrip();
            AddChartOption("ChartShowTabularData", "Show &table", Properties.Resources.ChartTableHS);
            AddChartOption("ChartShowDataInMultiplePanes", "Multiple &panes", Properties.Resources.ChartSplitPanes);
            AddChartOption("ChartShowLegend", "&Legend", Properties.Resources.ChartLegend);
            AddChartOption("ChartShowMarkers", "&Markers", Properties.Resources.ChartMarkers);
            AddChartOption("ChartFillMinMaxArea", "&Fill min/max area", Properties.Resources.ChartFillMinMax);
            AddChartOption("ChartUseTransparency", "T&ransparency", Properties.Resources.ChartTransparency);
            AddChartOption("ChartShowEN50160CriteriaRegions", "&EN 50160 regions", Properties.Resources.ChartEN50160Regions);
            AddChartOption("ShowHarmonicIntervalTypesInPercent", "&Harmonics in percent", Properties.Resources.HarmonicsInPercent);
            AddChartOption("ChartZoomMode", "&Zoom", Properties.Resources.ZoomIcon);
            _viewMenu.DropDownItems.Add(new ToolStripSeparator());
            _chartToolStrip.Items.Add(new ToolStripSeparator());
            AddIntervalFilter(IntervalTypeFilters.AllMinIntervals, "M&in", Properties.Resources.IpMin);
            AddIntervalFilter(IntervalTypeFilters.AllAvgIntervals, "&Average", Properties.Resources.IpAvg);
            AddIntervalFilter(IntervalTypeFilters.AllAvgOnIntervals, "Average (o&n)", Properties.Resources.IpAvgOn);
            AddIntervalFilter(IntervalTypeFilters.AllMaxIntervals, "Ma&x", Properties.Resources.IpMax);
            _toolsMenu = new ToolStripMenuItem("&Tools", null,
                new ToolStripMenuItem(Localization.GetString("FirmwareUpdater"), Properties.Resources.download16, new EventHandler(firmwareUpdateMenuItem_Click)),
                new ToolStripSeparator(),
                new ToolStripMenuItem("&Settings", Properties.Resources.OptionsHS, new EventHandler(settingsMenuItem_Click)));
            _helpMenu = new ToolStripMenuItem("&Help", null,
                new ToolStripMenuItem("&Help", Properties.Resources.Help, new EventHandler(helpMenuItem_Click), Keys.F1),
                new ToolStripSeparator(),
                new ToolStripMenuItem("&About", null, new EventHandler(aboutMenuItem_Click)));
            _menuStrip = new MenuStrip();
            _menuStrip.Items.AddRange(new ToolStripItem[] { _fileMenu, _viewMenu, _toolsMenu, _helpMenu });
            MainMenuStrip = _menuStrip;

            HelpProvider helpProvider = new HelpProvider();
            helpProvider.HelpNamespace = SettingsHelper<ViewOptions>.Current.Config.HelpFileName;
            _help = HelpProviderWrapper.CreateFrom(helpProvider);

            Controls.Add(_dockPanel);
            Controls.Add(_actionToolStrip);
            Controls.Add(_chartToolStrip);
            Controls.Add(_editToolStrip);
            Controls.Add(_toolStrip);
            Controls.Add(_menuStrip);
            Controls.Add(_statusStrip);

            _commandManager.CommandStackChanged += new EventHandler(commandManager_CommandStackChanged);
            DataWelcome.CommandClicked += new DataWelcome.CommandClickedDelegate(welcomePage_CommandClicked);
            _mainForm = this;
            InitializeDocuments();
            InitializeInstruments();
            if (SettingsHelper<ViewOptions>.Current.Display.ShowWelcomeScreenOnStartup)
            {
                ShowWelcomePage();
            }
            UpdateToolstrip();
        }

        /// <summary>
        /// Adds the document commands (open, save, close, export, reports) to the File menu and
        /// the closing checks of the open documents; written with the document window
        /// (MDIParentForm.Documents.cs).
        /// </summary>
        partial void InitializeDocuments();

        /// <summary>
        /// Adds the instrument commands (download, remote configuration, dumps) to the Tools menu;
        /// written with the download and remote configuration forms (MDIParentForm.Instruments.cs).
        /// </summary>
        partial void InitializeInstruments();

        /// <summary>
        /// Opens the file in a new document window.
        /// </summary>
        partial void OpenDocument(string fileName);

        /// <summary>
        /// Asks for a file and opens it in a new document window.
        /// </summary>
        partial void OpenDocumentWithDialog();

        /// <summary>
        /// Downloads records from an instrument into a new document window.
        /// </summary>
        partial void DownloadRecords();

        /// <summary>
        /// Lets the active document rebuild its menus and toolbars.
        /// </summary>
        partial void RebuildActiveDocumentMenus();

        /// <summary>
        /// The running main window.
        /// </summary>
        public static MDIParentForm MainForm
        {
            get { return _mainForm; }
        }

        /// <summary>
        /// The program's command manager; it forwards to the manager of what is active.
        /// </summary>
        public ICommandManager CommandManager
        {
            get { return _commandManager; }
        }

        /// <summary>
        /// Set once the window starts closing its documents or disposing, so documents closing
        /// with it stop rebuilding their menus.
        /// </summary>
        public bool StartedDisposing
        {
            get { return _startedDisposing; }
        }

        /// <summary>
        /// The dock panel that holds the document windows.
        /// </summary>
        public DockPanel DockPanel
        {
            get { return _dockPanel; }
        }

        public static void SetStatusText(string text)
        {
            if (_mainForm != null)
            {
                _mainForm._statusLabel.Text = text;
            }
        }

        /// <summary>
        /// Shows or hides the status bar's progress, at the given percentage.
        /// </summary>
        public static void SetStatusProgress(bool visible, int percent)
        {
            if (_mainForm != null)
            {
                ToolStripProgressBar progress = _mainForm._statusProgress;
                progress.Value = Math.Max(progress.Minimum, Math.Min(progress.Maximum, percent));
                progress.Visible = visible;
            }
        }

        /// <summary>
        /// Brings the undo and redo buttons up to date with the command manager.
        /// </summary>
        public void UpdateToolstrip()
        {
            // The command names carry their undo and redo prefixes; the buttons are brought up
            // to date first, since the document's edit menu copies them.
            _undoButton.Enabled = _commandManager.CanUndo;
            _undoButton.Text = _commandManager.CanUndo ? _commandManager.UndoCommandName : Localization.GetUndoText("");
            _redoButton.Enabled = _commandManager.CanRedo;
            _redoButton.Text = _commandManager.CanRedo ? _commandManager.RedoCommandName : Localization.GetRedoText("");
            RebuildActiveDocumentMenus();
        }

        /// <summary>
        /// Shows the active document's edit and action toolbar items in the main window's
        /// toolbars; a group the document leaves out hides its toolbar.
        /// </summary>
        public void Update(MenuGroupList menuGroups)
        {
            ShowToolStripItems(_editToolStrip, menuGroups, MenuGroupType.Edit);
            ShowToolStripItems(_actionToolStrip, menuGroups, MenuGroupType.Action);
        }

        /// <summary>
        /// Puts the main window's own items at the top of a document's main menu: undo and redo
        /// lead the edit menu.
        /// </summary>
        public void PrepareMainMenuItems(MenuGroupType menuGroupType, ToolStripItemCollection items)
        {
            if (menuGroupType == MenuGroupType.Edit)
            {
                ToolStripMenuItem undo = new ToolStripMenuItem(_undoButton.Text, null, new EventHandler(undoButton_Click));
                undo.Enabled = _undoButton.Enabled;
                ToolStripMenuItem redo = new ToolStripMenuItem(_redoButton.Text, null, new EventHandler(redoButton_Click));
                redo.Enabled = _redoButton.Enabled;
                items.Add(undo);
                items.Add(redo);
                items.Add(new ToolStripSeparator());
            }
        }

        private static void ShowToolStripItems(ToolStrip target, MenuGroupList menuGroups, MenuGroupType menuGroupType)
        {
            target.Items.Clear();
            if (menuGroups.Contains(menuGroupType) && menuGroups[menuGroupType] != null)
            {
                ToolStripItemCollection source = menuGroups[menuGroupType].Items;
                ToolStripItem[] items = new ToolStripItem[source.Count];
                source.CopyTo(items, 0);
                target.Items.AddRange(items);
            }
            target.Visible = target.Items.Count > 0;
        }

        public void ShowSettings()
        {
            using (MainSettings ms = new MainSettings())
            {
                ms.ShowDialog(this);
            }
        }

        /// <summary>
        /// Closes the socket that remote instruments connect to and opens it again, on the port
        /// now set.
        /// </summary>
        public void RestartSocket()
        {
            SettingsHelper<ViewOptions>.Current.Connection.TcpManager.Close();
            SettingsHelper<ViewOptions>.Current.Connection.TcpManager.OpenAsync();
        }

        /// <summary>
        /// A chart option of the display settings, in the View menu and on the chart toolbar:
        /// checked while it is on, enabled while the active view is a chart.
        /// </summary>
        private void AddChartOption(string propertyName, string text, Image image)
        {
            ToolStripMenuItem menuItem = new ToolStripMenuItem(text, image);
            ToolStripButton button = new ToolStripButton(text, image);
            button.DisplayStyle = ToolStripItemDisplayStyle.Image;
            _viewMenu.DropDownItems.Add(menuItem);
            _chartToolStrip.Items.Add(button);
            _chartItemManagers.Add(new ReflectionStateMenuItemManager(SettingsHelper<ViewOptions>.Current.Display, propertyName, "ChartOptionsVisible", menuItem, button));
        }

        /// <summary>
        /// An interval type the views show, in the View menu and on the chart toolbar: checked
        /// while it is shown, enabled while the active view can filter it.
        /// </summary>
        private void AddIntervalFilter(IntervalType intervalTypes, string text, Image image)
        {
            ToolStripMenuItem menuItem = new ToolStripMenuItem(text, image);
            ToolStripButton button = new ToolStripButton(text, image);
            button.DisplayStyle = ToolStripItemDisplayStyle.Image;
            _viewMenu.DropDownItems.Add(menuItem);
            _chartToolStrip.Items.Add(button);
            _chartItemManagers.Add(new IntervalTypeMenuItemManager(intervalTypes, menuItem, button));
        }

        /// <summary>
        /// The welcome page, the first document: the samples shipped with the program, the recent
        /// files and the news.
        /// </summary>
        private void ShowWelcomePage()
        {
            ViewOptions options = SettingsHelper<ViewOptions>.Current;
            DataWelcome welcomePage = new DataWelcome(new FileListProvider(options.Environment.RecentFiles), options.Config.SampleFiles);
            welcomePage.Show(_dockPanel, DockState.Document);
        }

        /// <summary>
        /// Puts the file at the top of the recent files, once.
        /// </summary>
        public static void AddRecentFile(string fileName)
        {
            List<string> recentFiles = SettingsHelper<ViewOptions>.Current.Environment.RecentFiles;
            recentFiles.RemoveAll(delegate(string f) { return string.Equals(f, fileName, StringComparison.OrdinalIgnoreCase); });
            recentFiles.Insert(0, fileName);
            if (recentFiles.Count > RecentFilesCount)
            {
                recentFiles.RemoveRange(RecentFilesCount, recentFiles.Count - RecentFilesCount);
            }
        }

        /// <summary>
        /// The welcome page's buttons give "Open", "Download" and "Help"; its lists give the
        /// file that was clicked.
        /// </summary>
        private void welcomePage_CommandClicked(string commandType)
        {
            switch (commandType)
            {
                case "Open":
                    OpenDocumentWithDialog();
                    break;
                case "Download":
                    DownloadRecords();
                    break;
                case "Help":
                    _help.ShowHelp();
                    break;
                default:
                    OpenDocument(commandType);
                    break;
            }
        }

        /// <summary>
        /// The news are fetched once the window shows, when the settings ask for it; the feed set
        /// in the settings replaces the default one only when they say so.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            ViewOptions.EnvironmentOptions environment = SettingsHelper<ViewOptions>.Current.Environment;
            if (environment.FetchRssFeedOnStartup)
            {
                RssBackgroundLoader loader = new RssBackgroundLoader(environment.OverrideRssUrl ? environment.RssUrl : null);
                loader.RssDownloaded += new EventHandler<RssEventArgs>(rssLoader_RssDownloaded);
                loader.Start();
            }
        }

        private void rssLoader_RssDownloaded(object sender, RssEventArgs e)
        {
            SettingsHelper<ViewOptions>.Current.Environment.RssFeed = e.Feed;
        }

        /// <summary>
        /// The recent files submenu lists the files as they stand when the File menu opens.
        /// </summary>
        private void fileMenu_DropDownOpening(object sender, EventArgs e)
        {
            _recentFilesMenu.DropDownItems.Clear();
            foreach (string fileName in SettingsHelper<ViewOptions>.Current.Environment.RecentFiles)
            {
                ToolStripMenuItem item = new ToolStripMenuItem(fileName, null, new EventHandler(recentFileMenuItem_Click));
                item.Tag = fileName;
                _recentFilesMenu.DropDownItems.Add(item);
            }
            if (_recentFilesMenu.DropDownItems.Count > 0)
            {
                _recentFilesMenu.DropDownItems.Add(new ToolStripSeparator());
            }
            _recentFilesMenu.DropDownItems.Add(new ToolStripMenuItem(Localization.GetString("ClearRecentFiles"), null, new EventHandler(clearRecentFilesMenuItem_Click)));
        }

        private void recentFileMenuItem_Click(object sender, EventArgs e)
        {
            OpenDocument((string)((ToolStripItem)sender).Tag);
        }

        private void clearRecentFilesMenuItem_Click(object sender, EventArgs e)
        {
            SettingsHelper<ViewOptions>.Current.Environment.RecentFiles.Clear();
        }

        /// <summary>
        /// Once the main window has closed (its documents agreed), the windows it leaves, such as
        /// the remote connection's (shown or in the notification area), close as at the program's
        /// exit, not as a user closes them: the remote connection then closes its socket and
        /// removes its tray icon instead of hiding, or of being disposed unclosed as the program
        /// ends.
        /// </summary>
        private void exitMenuItem_Click(object sender, EventArgs e)
        {
            // Mono closes the windows this one owns (a remote configuration with unsaved changes)
            // only at the program's exit, where it can show no question, so they are closed first;
            // one that stays open keeps the program open.
            foreach (Form owned in OwnedForms)
            {
                owned.Close();
                if (owned.Visible)
                {
                    return;
                }
            }
            Close();
            if (IsDisposed)
            {
                Application.Exit();
            }
        }

        /// <summary>
        /// The instrument is detected first; the update for its firmware version is then looked
        /// for, downloaded and handed to the flash programmer.
        /// </summary>
        private void firmwareUpdateMenuItem_Click(object sender, EventArgs e)
        {
            using (FirmwareUpdater firmwareUpdater = new FirmwareUpdater())
            {
                if (firmwareUpdater.ShowDialog(this) != DialogResult.OK)
                {
                    return;
                }
                new InstrumentUpdateForm(new MajorMinorVersionInfo(firmwareUpdater.Instrument.FirmwareVersionExtended)).Show(this);
            }
        }

        private void settingsMenuItem_Click(object sender, EventArgs e)
        {
            ShowSettings();
        }

        private void helpMenuItem_Click(object sender, EventArgs e)
        {
            _help.ShowHelp();
        }

        /// <summary>
        /// The splash screen shows the version and the support link; it closes itself, and its
        /// manager lets go of it then.
        /// </summary>
        private void aboutMenuItem_Click(object sender, EventArgs e)
        {
            new SplashScreenManager().ShowSplashScreen();
        }

        /// <summary>
        /// The active document's edit and action menus are merged into the main menu.
        /// </summary>
        private void dockPanel_ActiveDocumentChanged(object sender, EventArgs e)
        {
            if (_mergedMenuStrip != null)
            {
                ToolStripManager.RevertMerge(_menuStrip, _mergedMenuStrip);
                _mergedMenuStrip = null;
            }
            Form document = _dockPanel.ActiveDocument as Form;
            if (document != null && document.MainMenuStrip != null)
            {
                ToolStripManager.Merge(document.MainMenuStrip, _menuStrip);
                _mergedMenuStrip = document.MainMenuStrip;
            }
            UpdateToolstrip();
        }

        private void commandManager_CommandStackChanged(object sender, EventArgs e)
        {
            UpdateToolstrip();
        }

        private void undoButton_Click(object sender, EventArgs e)
        {
            _commandManager.Undo();
        }

        private void redoButton_Click(object sender, EventArgs e)
        {
            _commandManager.Redo();
        }

        protected override void Dispose(bool disposing)
        {
            _startedDisposing = true;
            if (disposing)
            {
                DataWelcome.CommandClicked -= new DataWelcome.CommandClickedDelegate(welcomePage_CommandClicked);
                foreach (MultipleMenuItemsManager manager in _chartItemManagers)
                {
                    manager.Dispose();
                }
                ((IDisposable)_help).Dispose();
                if (_mainForm == this)
                {
                    _mainForm = null;
                }
            }
            base.Dispose(disposing);
        }
    }
}
