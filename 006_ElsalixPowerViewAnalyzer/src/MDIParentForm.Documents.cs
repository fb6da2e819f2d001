using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Elsalix.PowerView.Common;
using Elsalix.PowerView.PQ;
using Elsalix.PowerView.Presentation;
using Elsalix.PowerView.Analyzer.Reports;
using Elsalix.PowerView.Analyzer.TaskDialogs;
using WeifenLuo.WinFormsUI.Docking;

namespace Elsalix.PowerView.Analyzer
{
    /// <summary>
    /// The main window's document windows (DocumentParent, one per file, download or records sent
    /// to a new document): opening, saving, closing, exporting and reporting them, and the
    /// IGuiController that drives them.
    /// </summary>
    public partial class MDIParentForm : IGuiController
    {
        private ToolStripMenuItem _saveMenuItem;
        private ToolStripMenuItem _saveAsMenuItem;
        private ToolStripMenuItem _closeMenuItem;
        private ToolStripMenuItem _exportMenuItem;
        private ToolStripMenuItem _reportMenuItem;
        private ToolStripMenuItem _printMenuItem;
        private ToolStripStatusLabel _onlineStatus;
        private ICommandManager _activeCommandManager;
        private readonly List<ToolStripItem> _toolWindowMenuItems = new List<ToolStripItem>();

        partial void InitializeDocuments()
        {
            _saveMenuItem = new ToolStripMenuItem("&Save", Properties.Resources.saveHS, new EventHandler(saveMenuItem_Click), Keys.Control | Keys.S);
            _saveAsMenuItem = new ToolStripMenuItem("Save &As...", null, new EventHandler(saveAsMenuItem_Click));
            _closeMenuItem = new ToolStripMenuItem(Localization.GetString("MenuClose"), null, new EventHandler(closeMenuItem_Click));
            _exportMenuItem = new ToolStripMenuItem("&Export...", Properties.Resources.TableExportHS, new EventHandler(exportMenuItem_Click));
            _reportMenuItem = new ToolStripMenuItem("&Report", null, new EventHandler(reportMenuItem_Click));
            _printMenuItem = new ToolStripMenuItem("&Print...", Properties.Resources.Print, new EventHandler(printMenuItem_Click), Keys.Control | Keys.P);
            InsertMenuItems(_fileMenu, new ToolStripItem[] {
                new ToolStripMenuItem("&Open...", Properties.Resources.openHS, new EventHandler(openMenuItem_Click), Keys.Control | Keys.O),
                _saveMenuItem,
                _saveAsMenuItem,
                _closeMenuItem,
                new ToolStripSeparator(),
                _exportMenuItem,
                _reportMenuItem,
                _printMenuItem,
                new ToolStripSeparator() });
            _fileMenu.DropDownOpening += new EventHandler(documentFileMenu_DropDownOpening);
            _viewMenu.DropDownOpening += new EventHandler(documentViewMenu_DropDownOpening);

            FormClosing += new FormClosingEventHandler(documents_FormClosing);
        }

        /// <summary>
        /// Puts the items at the top of the menu, in their order.
        /// </summary>
        private static void InsertMenuItems(ToolStripMenuItem menu, ToolStripItem[] items)
        {
            for (int i = 0; i < items.Length; i++)
            {
                menu.DropDownItems.Insert(i, items[i]);
            }
        }

        /// <summary>
        /// Opens the model in a new document window of the running main window: the records of
        /// another document sent to a new one, a file, a download.
        /// </summary>
        public static DocumentParent OpenNewWindow(PresentationModel model)
        {
            DocumentParent document = new DocumentParent(model, MainForm);
            document.Show(MainForm.DockPanel, DockState.Document);
            return document;
        }

        partial void OpenDocument(string fileName)
        {
            OpenFile(fileName);
        }

        partial void OpenDocumentWithDialog()
        {
            using (OpenFileDialog openFileDialog = new OpenFileDialog())
            {
                string initialDir = SettingsHelper<ViewOptions>.Current.Environment.LastOpenDialogPath;
                if (!Directory.Exists(initialDir))
                {
                    initialDir = UserFolders.GetMyDocumentsPath();
                }
                openFileDialog.InitialDirectory = initialDir;
                openFileDialog.Filter = Localization.PowerViewFilesExtensionFilters;
                if (openFileDialog.ShowDialog(this) != DialogResult.OK)
                {
                    return;
                }
                SettingsHelper<ViewOptions>.Current.Environment.LastOpenDialogPath = Path.GetDirectoryName(openFileDialog.FileName);
                OpenFile(openFileDialog.FileName);
            }
        }

        /// <summary>
        /// The active document rebuilds its menus and toolbars into the main window's, and the
        /// program's command manager forwards to the active document's (none without a document,
        /// or before its data explorer is there). The manager is switched only when it changed,
        /// since switching raises the command stack change that brings this here again.
        /// </summary>
        partial void RebuildActiveDocumentMenus()
        {
            DocumentParent document = GetActiveDocument();
            ICommandManager activeCommandManager = null;
            if (document != null && document.DataExplorer != null)
            {
                activeCommandManager = document.CommandManager;
            }
            if (activeCommandManager != _activeCommandManager)
            {
                _activeCommandManager = activeCommandManager;
                _commandManager.UseCommandManager(activeCommandManager);
            }
            if (document != null)
            {
                document.RebuildMenuItems();
            }
            else
            {
                // As a document without an analyzer leaves them: nothing to filter or chart.
                SettingsHelper<ViewOptions>.Current.Display.ShouldEnableFilteringForIntervalType = ViewOptions.DisplayViewOptions.NoIntervalTypeFiltering;
                SettingsHelper<ViewOptions>.Current.Display.ChartOptionsVisible = false;
            }
        }

        #region IGuiController

        /// <summary>
        /// Loads the file behind the loading message (the loader reports an invalid or unreadable
        /// file itself) and opens it in a new document window; it heads the recent files then.
        /// </summary>
        public void OpenFile(string fileName)
        {
            PQDataFile pqDataFile = null;
            using (AsyncFileLoader<PQDataFile> loader = new AsyncFileLoader<PQDataFile>(this))
            {
                loader.Finished += delegate(object sender, DeserializedArgs<PQDataFile> e)
                {
                    if (e != null && e.Data != null)
                    {
                        pqDataFile = e.Data;
                        pqDataFile.FileName = e.FileName;
                    }
                };
                loader.Open(fileName, new SerializerAsync<PQDataFile>(new PQDataFileSerializer()));
            }
            if (pqDataFile == null)
            {
                return;
            }
            PresentationModel model = new PresentationModel(pqDataFile.PQData);
            // Building the model regroups each record's events as the file holds them; the document
            // opens as the file is, with nothing to save.
            model.FileShouldBeSaved = false;
            OpenNewWindow(model);
            AddRecentFile(fileName);
        }

        /// <summary>
        /// Opens the file as the data of an instrument that is online.
        /// </summary>
        public void OpenAsOnline(string fileName)
        {
            OpenFile(fileName);
            SetOnline(true);
        }

        /// <summary>
        /// Shows in the status bar whether an instrument is online.
        /// </summary>
        public void SetOnline(bool online)
        {
            if (_onlineStatus == null)
            {
                _onlineStatus = new ToolStripStatusLabel();
                _statusStrip.Items.Add(_onlineStatus);
            }
            _onlineStatus.Image = online ? Properties.Resources.Online : Properties.Resources.Offline;
        }

        /// <summary>
        /// Activates the document window at the index, counted in the order they were opened.
        /// </summary>
        public void ActivateDocument(int index)
        {
            GetDocuments()[index].Activate();
        }

        public DocumentParent GetActiveDocument()
        {
            return _dockPanel.ActiveDocument as DocumentParent;
        }

        /// <summary>
        /// Closes every document window; each asks to save its changes first.
        /// </summary>
        public void CloseAll()
        {
            foreach (DocumentParent document in GetDocuments())
            {
                document.Close();
            }
        }

        #endregion IGuiController

        private List<DocumentParent> GetDocuments()
        {
            List<DocumentParent> documents = new List<DocumentParent>();
            foreach (IDockContent content in _dockPanel.Documents)
            {
                DocumentParent document = content as DocumentParent;
                if (document != null)
                {
                    documents.Add(document);
                }
            }
            return documents;
        }

        private void openMenuItem_Click(object sender, EventArgs e)
        {
            OpenDocumentWithDialog();
        }

        /// <summary>
        /// The document commands are enabled only with a document window active; export only with
        /// a record's node selected.
        /// </summary>
        private void documentFileMenu_DropDownOpening(object sender, EventArgs e)
        {
            DocumentParent document = GetActiveDocument();
            _saveMenuItem.Enabled = document != null;
            _saveAsMenuItem.Enabled = document != null;
            _closeMenuItem.Enabled = document != null;
            _reportMenuItem.Enabled = document != null && document.GetActiveAnalyzer() != null;
            _printMenuItem.Enabled = document != null;
            _exportMenuItem.Enabled = document != null && document.CanExport;
        }

        /// <summary>
        /// The active document's tool windows head the View menu, each checked while it is shown.
        /// </summary>
        private void documentViewMenu_DropDownOpening(object sender, EventArgs e)
        {
            foreach (ToolStripItem item in _toolWindowMenuItems)
            {
                _viewMenu.DropDownItems.Remove(item);
            }
            _toolWindowMenuItems.Clear();
            DocumentParent document = GetActiveDocument();
            if (document == null)
            {
                return;
            }
            foreach (BaseToolbar toolWindow in document.ToolWindows)
            {
                ToolStripMenuItem item = new ToolStripMenuItem(toolWindow.Text, null, new EventHandler(toolWindowMenuItem_Click));
                item.Tag = toolWindow.Name;
                item.Checked = document.IsToolWindowVisible(toolWindow.Name);
                _toolWindowMenuItems.Add(item);
            }
            _toolWindowMenuItems.Add(new ToolStripSeparator());
            InsertMenuItems(_viewMenu, _toolWindowMenuItems.ToArray());
        }

        private void toolWindowMenuItem_Click(object sender, EventArgs e)
        {
            DocumentParent document = GetActiveDocument();
            if (document != null)
            {
                document.ToggleVisibility((string)((ToolStripItem)sender).Tag);
            }
        }

        private void saveMenuItem_Click(object sender, EventArgs e)
        {
            DocumentParent document = GetActiveDocument();
            if (document != null && document.SaveToCurrentFileIfDefined())
            {
                AddRecentFile(document.Model.FileName);
            }
        }

        private void saveAsMenuItem_Click(object sender, EventArgs e)
        {
            DocumentParent document = GetActiveDocument();
            if (document != null && document.SaveToFileWithDialog())
            {
                AddRecentFile(document.Model.FileName);
            }
        }

        private void closeMenuItem_Click(object sender, EventArgs e)
        {
            DocumentParent document = GetActiveDocument();
            if (document != null)
            {
                document.Close();
            }
        }

        private void exportMenuItem_Click(object sender, EventArgs e)
        {
            DocumentParent document = GetActiveDocument();
            if (document == null)
            {
                return;
            }
            ExportTarget target = ExportDialog.GetExportTarget();
            if (target != ExportTarget.None)
            {
                document.Export(target);
            }
        }

        private void reportMenuItem_Click(object sender, EventArgs e)
        {
            DocumentParent document = GetActiveDocument();
            if (document != null)
            {
                document.CreateReport();
            }
        }

        /// <summary>
        /// The print dialog lists the report parts of the active document's record views, to
        /// print or preview; without an open or selected record there is nothing to print.
        /// </summary>
        private void printMenuItem_Click(object sender, EventArgs e)
        {
            DocumentParent document = GetActiveDocument();
            List<ISimpleReportComponent> parts = document != null ? document.GetSupportedReportComponents() : null;
            if (parts == null)
            {
                return;
            }
            using (SimpleReport report = new SimpleReport(parts))
            {
                report.ShowDialog(this);
            }
        }

        /// <summary>
        /// Every document is asked first (save its changes, keep its annotations); one that
        /// refuses keeps the program open. Then they all close without asking again. While they
        /// are asked and closed no document rebuilds the menus: one that agreed has let go of its
        /// data tree, and closing another's record views would rebuild them for it.
        /// </summary>
        private void documents_FormClosing(object sender, FormClosingEventArgs e)
        {
            List<DocumentParent> documents = GetDocuments();
            _startedDisposing = true;
            foreach (DocumentParent document in documents)
            {
                if (!document.IsReadyToClose)
                {
                    _startedDisposing = false;
                    e.Cancel = true;
                    return;
                }
            }
            foreach (DocumentParent document in documents)
            {
                document.CloseUnconditionally();
            }
        }
    }
}
