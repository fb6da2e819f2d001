using System;
using System.Windows.Forms;
using Elsalix.PowerView.Common;
using Elsalix.PowerView.Analyzer.Views;
using Elsalix.PowerView.Presentation;
using WeifenLuo.WinFormsUI.Docking;

namespace Elsalix.PowerView.Analyzer
{
    /// <summary>
    /// The main window: a dock panel (in place of an MDI client) holding the document windows, a
    /// toolbar with undo and redo through the program's command manager, the edit and action
    /// toolbars of the active document, and a status bar whose text and progress the views set
    /// while they update. The running instance is reached through MainForm.
    /// </summary>
    public class MDIParentForm : Form, IToolbarManager
    {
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
            _toolStrip = new ToolStrip(_undoButton, _redoButton);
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

            Controls.Add(_dockPanel);
            Controls.Add(_actionToolStrip);
            Controls.Add(_editToolStrip);
            Controls.Add(_toolStrip);
            Controls.Add(_statusStrip);

            _commandManager.CommandStackChanged += new EventHandler(commandManager_CommandStackChanged);
            _mainForm = this;
            UpdateToolstrip();
        }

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
        /// Set once the window starts disposing, so documents closing with it stop rebuilding
        /// their menus.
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
            _undoButton.Enabled = _commandManager.CanUndo;
            _undoButton.Text = Localization.GetUndoText(_commandManager.CanUndo ? _commandManager.UndoCommandName : "");
            _redoButton.Enabled = _commandManager.CanRedo;
            _redoButton.Text = Localization.GetRedoText(_commandManager.CanRedo ? _commandManager.RedoCommandName : "");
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

        private void dockPanel_ActiveDocumentChanged(object sender, EventArgs e)
        {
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
            if (disposing && _mainForm == this)
            {
                _mainForm = null;
            }
            base.Dispose(disposing);
        }
    }
}
