/*
 * Docked tree window that shows the presentation model's sites, records and their sub-nodes with
 * check boxes, a search filter and a grouping combo, and turns tree actions into model changes and
 * public events for analyzer windows. The constructor builds the controls; Load fills the tree,
 * attaches every handler and shows the properties pane; closing or disposal detaches them.
 * Selection, check and data changes are climbed to their record node and re-raised, marshalled to
 * the UI thread where needed. Two flags, suspendEventNotification and
 * _switchingSnapshotInProgress, stop the control's own node updates from echoing back through its
 * handlers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Security.Permissions;
using System.Windows.Forms;
using Elsalix.PowerView.Analyzer.Views;
using Elsalix.PowerView.Common;
using Elsalix.PowerView.Controls;
using Elsalix.PowerView.Controls.CommonCommands;
using Elsalix.PowerView.Controls.NodeControls;
using Elsalix.PowerView.Presentation;
using Elsalix.PowerView.Presentation.ModelCommands;
using Elsalix.PowerView.PQ;

namespace Elsalix.PowerView.Analyzer
{
    public class DataExplorer : BaseToolbar, ISupportTreeViewModel
    {
        /// <summary>
        /// Positions of the two entries in comboGroupBy; GroupRecords maps SelectedIndex back to a
        /// GroupCriteria through them, and any other index gives None.
        /// </summary>
        const int ComboGroupPhaseIdx = 0;
        const int ComboGroupQuantityIdx = 1;

        /// <summary>
        /// Shared settings instance from SettingsHelper, read in the constructor; its
        /// Display.DataChanged event drives regrouping and redraws.
        /// </summary>
        private ViewOptions viewOptions;
        public PropertiesForm PropertiesForm { get { return propertiesForm; } }
        /// <summary>
        /// Created once in the constructor and kept for the control's life; a user close only hides
        /// it.
        /// </summary>
        PropertiesForm propertiesForm = null;

        private PresentationModel model;
        /// <summary>
        /// Grouping last applied to the model; viewOptions_DataChanged compares the option against
        /// it to choose between regrouping and redrawing.
        /// </summary>
        private GroupCriteria groupBy;
        private DataExplorerClipboard _clipboard;
        /// <summary>
        /// True while a snapshot switch rewrites check states, so model_NodeCheckStateChanged does
        /// not start a nested switch for each snapshot node it unchecks.
        /// </summary>
        private volatile bool _switchingSnapshotInProgress;
        /// <summary>
        /// When true, the model and selection handlers return at once; set by TreeUpdateBegin and
        /// briefly while a record node is auto-checked.
        /// </summary>
        private bool suspendEventNotification;
        /// <summary>
        /// Record of the last RecordAnalyzer document that became active; kept when a non-analyzer
        /// document takes over.
        /// </summary>
        private DataNode _previousRecordDataNode;

        private IContainer components;
        private TreeViewAdv treeView;
        private ExtendedTextBox txtSearch;
        private ComboBox comboGroupBy;
        private MenuStrip menuStripAnalyzer;
        private ToolStripMenuItem editToolStripMenu;
        private ToolStripMenuItem actionToolStripMenu;

        /// <summary>
        /// Raised with the parent record node after any node under it changes check state.
        /// </summary>
        public event EventHandler<DataNodeEventArgs> RecordSubnodesCheckStateChanged;

        protected void OnRecordSubnodesCheckStateChanged(DataNode recordNode)
        {
            // The delegate is read into a local once, so the null test and the call see the same
            // subscriber list even if a handler unsubscribes in between.
            EventHandler<DataNodeEventArgs> handler = RecordSubnodesCheckStateChanged;
            if (handler != null)
                handler(this, new DataNodeEventArgs(recordNode));
        }

        /// <summary>
        /// Raised with the selected node itself, not its record, when the selection lies under a
        /// record.
        /// </summary>
        public event EventHandler<DataNodeEventArgs> RecordSubnodesSelectionChanged;

        protected void OnRecordSubnodesSelectionChanged(DataNode recordNode)
        {
            EventHandler<DataNodeEventArgs> handler = RecordSubnodesSelectionChanged;
            if (handler != null)
                handler(this, new DataNodeEventArgs(recordNode));
        }

        /// <summary>
        /// Raised with the parent record node when the model reports changed data for a node inside
        /// it.
        /// </summary>
        public event EventHandler<DataNodeEventArgs> RecordSubnodesDataChanged;

        protected void OnRecordSubnodesDataChanged(DataNode recordNode)
        {
            EventHandler<DataNodeEventArgs> handler = RecordSubnodesDataChanged;
            if (handler != null)
                handler(this, new DataNodeEventArgs(recordNode));
        }

        public event EventHandler TreeSelectionChanged;

        protected void OnTreeSelectionChanged()
        {
            EventHandler handler = TreeSelectionChanged;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        /// <summary>
        /// Handlers fill ViewSnapshotEventArgs.ViewSnapshot for the active record;
        /// CreateViewSnapshot reads the result.
        /// </summary>
        public event EventHandler<ViewSnapshotEventArgs> GetViewSnapshotRequested;

        protected void OnGetViewSnapshotRequested(ViewSnapshotEventArgs args)
        {
            EventHandler<ViewSnapshotEventArgs> handler = GetViewSnapshotRequested;
            if (handler != null)
                handler(this, args);
        }

        [Description("Raised when CreateReportRequested.")]
        public event EventHandler CreateReportRequested;

        [DebuggerStepThrough]
        protected virtual void OnCreateReportRequested()
        {
            EventHandler handler = CreateReportRequested;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Raised first in SwitchToViewSnapshot, before any check state changes, so listeners can
        /// apply the chosen snapshot.
        /// </summary>
        public event EventHandler<ViewSnapshotEventArgs> SetViewSnapshotRequested;

        protected void OnSetViewSnapshotRequested(ViewSnapshotEventArgs args)
        {
            EventHandler<ViewSnapshotEventArgs> handler = SetViewSnapshotRequested;
            if (handler != null)
                handler(this, args);
        }

        // Double buffering - reduces flicker
        protected override CreateParams CreateParams
        {
            [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
            get
            {
                CreateParams baseParams = base.CreateParams;
                // The composited style is added only when Utility.IsXpOrLater is true; otherwise
                // the base parameters pass through unchanged.
                if (Utility.IsXpOrLater)
                    baseParams.ExStyle |= 0x02000000;   // WS_EX_COMPOSITED
                return baseParams;
            }
        }

        public PresentationModel Model
        {
            get { return model; }
        }

        public TreeViewAdv TreeView
        {
            get { return treeView; }
        }

        public ICommandManager CommandManager
        {
            get { return _commandManager; }
        }

        private Font fontStd = SystemFonts.DefaultFont;
        private Font fontIta = new Font(SystemFonts.DefaultFont.FontFamily, SystemFonts.DefaultFont.SizeInPoints, FontStyle.Italic);

        /// <summary>
        /// Shared by the keyboard and right-click paths; GenerateContextMenuItems clears and
        /// refills it before each show.
        /// </summary>
        protected ContextMenuStrip contextMenu = new ContextMenuStrip();
        /// <summary>
        /// Handed to the tree in LoadTreeView, replacing the designer's DummyCommandManager;
        /// drag-drop copy and move commands run through it.
        /// </summary>
        private readonly CommandManager _commandManager = new CommandManager();

        public DataExplorer(PresentationModel model)
        {
            // Font and scaling are set before InitializeComponent, which sets AutoScaleMode to
            // Font again.
            Font = SystemFonts.MessageBoxFont;
            AutoScaleMode = AutoScaleMode.None;

            InitializeComponent();

            // Runs only when the designer's bold font family differs from the message-box family,
            // so bold text stays in the same family as normal text.
            if (treeView.BoldFont.FontFamily != SystemFonts.MessageBoxFont.FontFamily)
            {
                treeView.Font = SystemFonts.MessageBoxFont;
                // For some reason if we change the font family, we have to re-create also the BoldFont - TreeView bug  
                treeView.BoldFont = new Font(SystemFonts.MessageBoxFont.FontFamily, SystemFonts.MessageBoxFont.Size, System.Drawing.FontStyle.Bold);
            }

            // The clipboard helper needs this instance to build its node menu items, so it is made
            // after the controls exist.
            _clipboard = new DataExplorerClipboard(this);
            viewOptions = SettingsHelper<ViewOptions>.Current;

            this.model = model;
            // Node controls: a state icon, a check box bound to each node's CheckState property
            // that allows a third, mixed value, and a text box bound to Text.
            NodeStateIcon stateIcon = new NodeStateIcon();
            NodeCheckBox checkBox = new NodeCheckBox();
            NodeTextBox textBox = new NodeTextBox();
            treeView.NodeControls.Add(stateIcon);
            treeView.NodeControls.Add(checkBox);
            treeView.NodeControls.Add(textBox);

            stateIcon.LeftMargin = 1;
            stateIcon.ParentColumn = null;

            checkBox.DataPropertyName = "CheckState";
            checkBox.LeftMargin = 0;
            checkBox.ThreeState = true;

            textBox.DataPropertyName = "Text";
            textBox.LeftMargin = 3;

            // Created here but shown only in LoadDelayed, which needs DockPanel and Parent to be
            // set.
            propertiesForm = new PropertiesForm();

            Log.InitSuccess(this);
        }

        /// <summary>
        /// Subtree - specified by parameter - is searched for any checked node - including that node.
        /// </summary>
        private bool IsAnyNodeChecked(TreeNodeCollection treeNodeCollection)
        {
            // Depth-first: a checked node ends the search at once, otherwise its children are
            // searched before the next sibling; an empty collection gives false.
            foreach (TreeNode node in treeNodeCollection)
            {
                if (node.Checked)
                    return true;

                if (node.Nodes.Count > 0)
                    if (IsAnyNodeChecked(node.Nodes))
                        return true;
            }

            return false;
        }
        
        private void DataExplorer_Load(object sender, EventArgs e)
        {
            // All tree setup waits for Load, when the control has a parent and a dock panel.
            LoadDelayed();
        }

        private void LoadDelayed()
        {
            Log.WriteLine(this, "DataExplorer_Load");

            // The tree is filled and handlers attached before the properties form is shown.
            LoadTreeView();

            propertiesForm.Show(DockPanel, WeifenLuo.WinFormsUI.Docking.DockState.DockRightAutoHide);
            propertiesForm.FormClosing += new FormClosingEventHandler(propertiesForm_FormClosing);
            // The properties pane takes a third of the parent's width, e.g. 300 pixels for a
            // parent 900 wide.
            propertiesForm.Width = Parent.Width / 3;

            // With the option on and exactly one record in the file, that record's tree node is
            // expanded and selected; zero or several records, or a record with no model or tree
            // node, keep the selection LoadTreeView made.
            if (SettingsHelper<ViewOptions>.Current.Display.OpenRecordAutomaticallyIfOnlyOneInFile)
            {
                if (model.PQDataManager.GetRecordsList().Count == 1)
                {
                    var recordToCheck = model.FindNodeByActualData(model.PQDataManager.GetRecordsList()[0]);
                    if (recordToCheck != null)
                    {
                        var recordNode = treeView.FindTreeNodeByDataNode(recordToCheck);

                        if (recordNode != null)
                        {
                            recordNode.Expand();
                            treeView.SelectedNode = recordNode;
                        }
                    }
                }
            }
        }

        void propertiesForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // A user close is cancelled and the form hidden, so ShowPropertiesForm can show the
            // same instance again; closes for other reasons go ahead.
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                propertiesForm.Hide();
            }
        }

        /// <summary>
        /// Called once from LoadTreeView; each subscription has a matching removal in
        /// DetachHandlers, so a new subscription needs its removal added there too.
        /// </summary>
        private void AttachHandlers()
        {
            if (treeView != null)
            {
                treeView.DragDrop += new DragEventHandler(treeView_DragDrop);
                treeView.ItemDrag += new ItemDragEventHandler(treeView_ItemDrag);
                treeView.DragOver += new DragEventHandler(treeView_DragOver);
                treeView.DoubleClick += new EventHandler(treeView_DoubleClick);
                treeView.NodeMouseClick += TreeView_NodeMouseClick;

                treeView.KeyUp += treeView_KeyUp;
                treeView.SelectionChanged += treeView_SelectionChanged;

                if (treeView.EditorControl != null)
                {
                    treeView.EditorControl.EditorShown += new System.ComponentModel.CancelEventHandler(EditorControl_EditorShown);
                    treeView.EditorControl.EditorHidden += new EventHandler(EditorControl_EditorHidden);
                }
            }

            if (DockPanel != null)
            {
                // Both dock events go to the same handler, which reads only
                // DockPanel.ActiveDocument.
                DockPanel.ActiveContentChanged += new EventHandler(DockPanel_ActiveContentChanged);
                // Under Mono the panel tracks no focused content, only the document it shows.
                DockPanel.ActiveDocumentChanged += new EventHandler(DockPanel_ActiveContentChanged);
            }

            if (txtSearch != null)
            {
                // Search functionality
                txtSearch.TextChanged += new EventHandler(txtSearch_TextChanged);
            }

            if (comboGroupBy != null)
            {
                comboGroupBy.SelectedIndexChanged += new EventHandler(comboGroupBy_SelectedIndexChanged);
            }

            if (model != null)
            {
                model.FileNameChanged += new EventHandler(pqData_FileNameChanged);
                // Both checked-list events share one handler, which reads the node's current
                // CheckState rather than which event fired.
                model.NodeAddedToCheckedList += new EventHandler<DataNodeEventArgs>(model_NodeCheckStateChanged);
                model.NodeRemovedFromCheckedList += new EventHandler<DataNodeEventArgs>(model_NodeCheckStateChanged);
                model.RecordDataChanged += new EventHandler<DataNodeEventArgs>(model_RecordDataChanged);
                model.RecordPropertiesChanged += new EventHandler<DataNodeEventArgs>(model_RecordPropertiesChanged);
                model.MultipleIntervalsRequested += new EventHandler<MultipleIntervalsEventArgs>(model_MultipleIntervalsRequested);
            }

            if (viewOptions != null)
            {
                viewOptions.Display.DataChanged += this.viewOptions_DataChanged;
            }
        }

        /// <summary>
        /// Removing with new delegate instances works because delegates compare equal by target and
        /// method. Called from OnFormClosing, Dispose and the finalizer, so it can run more than
        /// once; removing a handler that is not attached does nothing.
        /// </summary>
        private void DetachHandlers()
        {
            if (treeView != null)
            {
                treeView.DragDrop -= new DragEventHandler(treeView_DragDrop);
                treeView.ItemDrag -= new ItemDragEventHandler(treeView_ItemDrag);
                treeView.DragOver -= new DragEventHandler(treeView_DragOver);
                treeView.DoubleClick -= new EventHandler(treeView_DoubleClick);
                treeView.NodeMouseClick -= TreeView_NodeMouseClick;

                treeView.KeyUp -= treeView_KeyUp;
                treeView.SelectionChanged -= treeView_SelectionChanged;

                if (treeView.EditorControl != null)
                {
                    treeView.EditorControl.EditorShown -= new System.ComponentModel.CancelEventHandler(EditorControl_EditorShown);
                    treeView.EditorControl.EditorHidden -= new EventHandler(EditorControl_EditorHidden);
                }
            }

            if (txtSearch != null)
            {
                txtSearch.TextChanged -= new EventHandler(txtSearch_TextChanged);
            }

            if (DockPanel != null)
            {
                DockPanel.ActiveContentChanged -= new EventHandler(DockPanel_ActiveContentChanged);
                DockPanel.ActiveDocumentChanged -= new EventHandler(DockPanel_ActiveContentChanged);
            }

            if (comboGroupBy != null)
            {
                comboGroupBy.SelectedIndexChanged -= new EventHandler(comboGroupBy_SelectedIndexChanged);
            }

            if (model != null)
            {
                model.FileNameChanged -= pqData_FileNameChanged;
                model.NodeAddedToCheckedList -= model_NodeCheckStateChanged;
                model.NodeRemovedFromCheckedList -= model_NodeCheckStateChanged;
                model.RecordDataChanged -= model_RecordDataChanged;
                model.RecordPropertiesChanged -= model_RecordPropertiesChanged;
                model.MultipleIntervalsRequested -= model_MultipleIntervalsRequested;
            }

            if (viewOptions != null)
            {
                viewOptions.Display.DataChanged -= this.viewOptions_DataChanged;
            }
        }

        //*******************************************************************************
        // Methods
        //*******************************************************************************
        
        void viewOptions_DataChanged(object sender, DataChangedEventArgs e)
        {
            // A grouping change rebuilds the model's groups and skips the redraw checks; otherwise
            // the change's Impact flags select cache invalidation for checked record nodes, a tree
            // repaint, or both.
            Log.DebugWriteLine(this, "viewOptions_DataChanged: ", e.PropertyName);

            if (viewOptions.Display.GroupBy != groupBy)
            {
                groupBy = viewOptions.Display.GroupBy;
                model.Group(groupBy, PresentationModel.GetGroupOptionsFromVisibility(viewOptions.Display.ShowSystemChannels));
            }   
            else
            {
                if ((e.Impact & ChangedDataImpact.DataRedraw) > 0)
                {
                    // Only record nodes among the checked nodes have their view cache cleared;
                    // other checked nodes are left as they are.
                    foreach (var recordNode in model.GetCheckedNodes())
                    {
                        if (NodeType.IsNodeTypeRecord(recordNode.DataNodeType))
                        {
                            recordNode.DataNodeView.InvalidateCache();
                        }
                    }
                }

                if ((e.Impact & ChangedDataImpact.MustRefreshDataExplorer) > 0)
                {
                    treeView.Invalidate();
                }
            }

            // These two flags are copied to the model on every change, whichever branch ran.
            model.ShowSystemEvents = viewOptions.Display.ShowNativeEventsInRecordAnalyzer;
            model.ShowSystemChannels = viewOptions.Display.ShowSystemChannels;
        }

        /// <summary>
        /// None is not offered in the combo, so it is replaced by Quantity before the combo is
        /// filled. Handlers are attached only after the initial Group call, so that call does not
        /// trigger them.
        /// </summary>
        private void LoadTreeView()
        {
            Log.WriteLine(this, "Populating tree view");

            if (viewOptions.Display.GroupBy == GroupCriteria.None)
                viewOptions.Display.GroupBy = GroupCriteria.Quantity;

            //Set proper grouping selection
            groupBy = viewOptions.Display.GroupBy;
            // Phase is added first and Quantity second, matching ComboGroupPhaseIdx and
            // ComboGroupQuantityIdx; SelectedItem is set before AttachHandlers, so this selection
            // does not call GroupRecords.
            comboGroupBy.Items.Add(Localization.GetGroupCriteriaType(GroupCriteria.Phase));
            comboGroupBy.Items.Add(Localization.GetGroupCriteriaType(GroupCriteria.Quantity));
            comboGroupBy.SelectedItem = Localization.GetGroupCriteriaType(groupBy);


            Model.Group(groupBy, PresentationModel.GetGroupOptionsFromVisibility( viewOptions.Display.ShowSystemChannels ));
            
            AttachHandlers();

            // The color scheme is set on the model before the tree is bound to it.
            model.ColorScheme = SettingsHelper<ViewOptions>.Current.Display.TextColorScheme;
            treeView.Model = model;
            treeView.CommandManager = CommandManager;
            
            // A single top-level node is expanded. Selecting the first top-level node comes after
            // AttachHandlers, so the selection handler fills the properties pane; an empty tree
            // leaves nothing selected.
            if (treeView.Root.HasChildren)
            {
                if (treeView.Root.Children.Count == 1)
                {
                    treeView.Root.Children[0].Expand();
                }

                treeView.SelectedNode = treeView.Root.Children[0];
            }
        }

        private void treeView_KeyUp(object sender, KeyEventArgs e)
        {
            // The menu key or right button opens the context menu for the current selection at a
            // fixed offset of 5,5 inside the tree, as no mouse position is at hand.
            if (e.KeyCode == Keys.Apps ||  e.KeyCode == Keys.RButton)
            {
                GenerateContextMenuItems();
                ShowContextMenu(treeView.SelectedNode, 5, 5);
                e.Handled = true;
            }
            // F4 is the properties item's shortcut; the item's copy in the merged main menu does
            // not get it under Mono, so the tree answers it as the item does.
            if (e.KeyData == Keys.F4 && treeView.SelectedNode != null)
            {
                ShowPropertiesForm();
                e.Handled = true;
            }
        }

        private void TreeView_NodeMouseClick(object sender, TreeNodeAdvMouseEventArgs e)
        {
            // Only the right button opens a menu, built for the clicked node and shown at the
            // click position.
            if (e.Button == MouseButtons.Right)
            {
                GenerateContextMenuItems(e.Node);
                Log.DebugWriteLine(this, "context show");
                ShowContextMenu(e.Node, e.X, e.Y);
                e.Handled = true;
            }
       }

        public void AppendMenuItems(MenuGroupType menuType, ToolStripItemCollection menu, ToolStripItemCollection toolbar)
        {
            // A fresh item list is built on each call, then filtered by the requested group type.
            AppendNodeMenuItems(CreateNodeMenuItems(), menuType, menu, toolbar);
        }

        private List<NodeMenuItem> CreateNodeMenuItems()
        {
            // Each item decides through SupportsNode or SupportsNullNode whether it applies; list
            // order is attach order.
            List<NodeMenuItem> nodeMenuItems = new List<NodeMenuItem>() 
                   {
                       new AddViewSnapshotMenuItem(this),
                       new UpdateViewSnapshotMenuItem(this),
                       new ChangeDemandCurrentMenuItem(this),
                       new ReportCreateFromViewsMenuItem(this),
                       new EditAnalysisCriteriaMenuItem(this),
                       new CreateGOSTReportMenuItem(this),
                       new CreateEN50160ReportMenuItem(this),
                       new SelectChildNodesMenuItem(this),
                       new DeselectChildNodesMenuItem(this),
                       new AddSiteMenuItem(this),
                       new AddSubSiteMenuItem(this),
                       new MergeMenuItem(this),
                       new RepairRecordMenuItem(this),
                       new ExportMenuItem(this),
                       new NodeSendToMenuItem(this),
                       new SetCustomColorMenuItem(this),
                       new NodePropertiesMenuItem(this)
                   };
            return nodeMenuItems;
        }

        protected void AppendNodeMenuItems(IEnumerable<NodeMenuItem> nodeMenuItems, MenuGroupType menuType, ToolStripItemCollection menu, ToolStripItemCollection toolbar)
        {

            // Only items of the requested group are attached. With a selection, support is tested
            // against the selected node's data alone, even when several nodes are selected;
            // unsupported items are still attached, but disabled.
            if (treeView.SelectedNode != null)
            {
                foreach (NodeMenuItem nodeMenuItem in nodeMenuItems)
                {
                    if (nodeMenuItem.MenuGroupType == menuType)
                    {
                         if (nodeMenuItem.MenuGroupType == menuType && nodeMenuItem.SupportsNode(treeView.SelectedNode.DataNode))
                            nodeMenuItem.AttachEnabledItems(menu, toolbar);
                        else 
                             nodeMenuItem.AttachDisabledItems(menu, toolbar);
                    }
                }
            }
            else
            {
                // With nothing selected, SupportsNullNode decides between enabled and disabled.
                foreach (NodeMenuItem nodeMenuItem in nodeMenuItems)
                {
                    if (nodeMenuItem.MenuGroupType == menuType)
                    {
                        if (nodeMenuItem.SupportsNullNode())
                            nodeMenuItem.AttachEnabledItems(menu, toolbar);
                        else
                            nodeMenuItem.AttachDisabledItems(menu, toolbar);
                    }
                }
            }

        
            // menu is null when only toolbar items are wanted, as in
            // DataExplorerClipboard.AppendToolbarItems; separators are cleaned in the menu only.
            if (menu != null)
            {
                RemoveExtraSeparators(menu);
            }
        }

        protected void GenerateContextMenuItems()
        {
            // Keyboard path: the menu is built for whatever node is selected, possibly none.
            GenerateContextMenuItems(treeView.SelectedNode);
        }

        protected void GenerateContextMenuItems(TreeNodeAdv treeNodeAdv)
        {
            // Edit items come first, judged by AppendNodeMenuItems against the selected node
            // rather than the node passed in, then a separator, then the other node items.
            contextMenu.Items.Clear();
            _clipboard.AppendMenuItems(contextMenu.Items);
            contextMenu.Items.Add(new ToolStripSeparator());


            if (treeNodeAdv != null)
            {
                // Unlike the main menu, unsupported items are left out of the context menu instead
                // of shown disabled, and items of every group type are included.
                foreach (NodeMenuItem nodeMenuItem in CreateNodeMenuItems())
                {
                    if (nodeMenuItem.SupportsNode(treeNodeAdv.DataNode))
                        nodeMenuItem.AttachEnabledItems(contextMenu.Items);
                }
            }
            else
            {
                foreach (NodeMenuItem nodeMenuItem in CreateNodeMenuItems())
                {
                    if (nodeMenuItem.SupportsNullNode())
                        nodeMenuItem.AttachEnabledItems(contextMenu.Items);
                }
            }
            
            // Leading, trailing and doubled separators are removed, e.g. when no node item
            // applies, the separator after the edit items would otherwise end the menu.
            RemoveExtraSeparators(contextMenu.Items);
        }

        public IClipboardMenuProvider CurrentNodeClipboard
        {
            get
            {
                // While a node's text is edited in place, clipboard commands target the editor's
                // text box; otherwise they act on tree nodes through the node clipboard.
                if (treeView.EditorActive && treeView.EditorControl.Editor != null)
                    return new TextBoxClipboardMenuProvider(CommandManager, new TextBoxEditableWrapper(treeView.EditorControl.Editor));

                return _clipboard;
            }
        }

        private void RemoveExtraSeparators(ToolStripItemCollection toolStripItemCollection)
        {
            // remove start seaprator
            if (toolStripItemCollection.Count > 0 && toolStripItemCollection[0] is ToolStripSeparator)
            {
                toolStripItemCollection.Remove(toolStripItemCollection[0]);
            }

            // remove end separator
            if (toolStripItemCollection.Count > 0 && toolStripItemCollection[toolStripItemCollection.Count - 1] is ToolStripSeparator)
            {
                toolStripItemCollection.RemoveAt(toolStripItemCollection.Count - 1);
            }

            // remove doubled separator
            for (int i = toolStripItemCollection.Count - 1; i > 1; i--)
            {
                if (toolStripItemCollection[i] is ToolStripSeparator && toolStripItemCollection[i - 1] is ToolStripSeparator)
                {
                    toolStripItemCollection.RemoveAt(i);
                }
            }
        }

        private void ShowContextMenu(TreeNodeAdv treeNodeAdv, int x, int y)
        {
            try
            {
                // An empty menu is not shown; any exception while showing is reported in a message
                // box with its stack trace instead of propagating.
                if (contextMenu.Items.Count > 0)
                {
                    contextMenu.Show(treeView, x, y);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message + " " + ex.StackTrace);
            }
        }

        private void GroupRecords()
        {
            // Only writes the chosen criteria into the shared view options; regrouping is left to
            // viewOptions_DataChanged, which compares the new value with groupBy.
            Log.WriteLine(this, "GroupRecords -- setting viewoptions to a new value");

            if (viewOptions != null)
            {

                // The index constants must match the add order in LoadTreeView: Phase first,
                // then Quantity.
                switch (comboGroupBy.SelectedIndex)
                {
                    case ComboGroupPhaseIdx:
                        viewOptions.Display.GroupBy = GroupCriteria.Phase;
                        break;
                    case ComboGroupQuantityIdx:
                        viewOptions.Display.GroupBy = GroupCriteria.Quantity;
                        break;
                    // A SelectedIndex of -1, meaning no entry is selected, ends here as None.
                    default:
                        viewOptions.Display.GroupBy = GroupCriteria.None;
                        break;
                }
            }
        }

        private void treeView_DoubleClick(object sender, EventArgs e)
        {
            // Double-click on a snapshot node switches to that snapshot; on any other node it
            // makes sure the node's record is checked.
            if (treeView.SelectedNode != null)
            {
                DataNode node = treeView.SelectedNode.DataNode;

                if (node.DataNodeType == DataNodeType.ViewSnapshot)
                {
                    // The editing placeholder and snapshot nodes without snapshot data are
                    // ignored.
                    if (node is CurrentSnapshotActiveNode || node.ActualData == null)
                        return;

                    var e1 = new ViewSnapshotEventArgs(node);

                    SwitchToViewSnapshot(e1);

                    return;
                }

                if (node != null)
                {
                    // Nodes outside any record have no parent record, so nothing is checked for
                    // them.
                    node = node.GetParentRecordNode();
                    if (node != null)
                    {
                        if ( node.CheckState != ChkState.Checked )
                            node.CheckState = ChkState.Checked;
                   }
                }
            }
        }

        public void SwitchToViewSnapshot(ViewSnapshotEventArgs vsEventArgs)
        {
            // Order matters: listeners apply the snapshot before check states change, and the flag
            // stops model_NodeCheckStateChanged from switching again for each node checked or
            // unchecked here. The selected node must have a parent group, and its tree node must
            // be found for the final Expand.
            _switchingSnapshotInProgress = true;
            OnSetViewSnapshotRequested(vsEventArgs);

            var viewSnapshotsGroup = vsEventArgs.SelectedNode.Parent;

            vsEventArgs.SelectedNode.CheckState = ChkState.Checked;

            // Remove editing active node from charts - cannot use treeview search as it will generate a new node
            var currentSnapshotActiveNode = viewSnapshotsGroup.FindChildNode(node => node is CurrentSnapshotActiveNode);

            // The placeholder is removed before the loop, so the selected snapshot ends as the
            // only checked entry in its group.
            if (currentSnapshotActiveNode != null)
                viewSnapshotsGroup.DataNodes.Remove(currentSnapshotActiveNode);

            foreach (var viewSnapshotNode in viewSnapshotsGroup.DataNodes)
            {
                if (viewSnapshotNode != vsEventArgs.SelectedNode)
                    viewSnapshotNode.CheckState = ChkState.Unchecked;
            }

            _switchingSnapshotInProgress = false;
            treeView.FindTreeNodeByDataNode(vsEventArgs.SelectedNode).Expand();
        }

        public void RemoveUnsavedSnapshot(DataNodeEventArgs recNode)
        {
            // Returns without change when the record has no snapshot group or the group holds no
            // placeholder.
            var viewSnapshotsGroup = recNode.DataNode.FindChildNode(node => node is ViewSnapshotsGroup);

            if (viewSnapshotsGroup == null)
                return;

            var currentSnapshotActiveNode = viewSnapshotsGroup.FindChildNode(node => node is CurrentSnapshotActiveNode);

            if (currentSnapshotActiveNode == null)
                return;

            viewSnapshotsGroup.DataNodes.Remove(currentSnapshotActiveNode);
        }


        public void SwitchToEditingViewSnapshot(DataNodeEventArgs recNode)
        {
            // Makes the editing placeholder the single checked entry in the record's snapshot
            // group, creating the group and the placeholder when missing.
            _switchingSnapshotInProgress = true;

            var viewSnapshotsGroup = recNode.DataNode.FindChildNode(node => node is ViewSnapshotsGroup);

            // New groups and placeholders are inserted at index 0, so both sit first among their
            // siblings.
            if (viewSnapshotsGroup == null)
            {
                viewSnapshotsGroup = new ViewSnapshotsGroup();
                recNode.DataNode.DataNodes.Insert(0, viewSnapshotsGroup);
            }

            var currentSnapshotActiveNode = viewSnapshotsGroup.FindChildNode(node => node is CurrentSnapshotActiveNode);

            if (currentSnapshotActiveNode == null)
            {
                currentSnapshotActiveNode = new CurrentSnapshotActiveNode();
                viewSnapshotsGroup.DataNodes.Insert(0, currentSnapshotActiveNode);
            }

            currentSnapshotActiveNode.CheckState = ChkState.Checked;

            // go through all other nodes and uncheck them
            foreach (DataNode viewSnapshotNode in viewSnapshotsGroup.DataNodes)
            {
                if (viewSnapshotNode != currentSnapshotActiveNode)
                    viewSnapshotNode.CheckState = ChkState.Unchecked;
            }

            // Unlike SwitchToViewSnapshot, no SetViewSnapshotRequested event is raised here.
            _switchingSnapshotInProgress = false;

            treeView.FindTreeNodeByDataNode(currentSnapshotActiveNode).Expand();
        }

        private void treeView_Click(object sender, EventArgs e)
        {
        }

        void model_RecordPropertiesChanged(object sender, DataNodeEventArgs e)
        {
            // Reuses the selection handler to refresh the properties pane and selection listeners,
            // repaints the tree, and has an active RecordAnalyzer document redraw its view.
            treeView_SelectionChanged(treeView, EventArgs.Empty);
            treeView.Invalidate();

            RecordAnalyzer recordAnalyzer = DockPanel.ActiveDocument as RecordAnalyzer;
            if (recordAnalyzer != null)
                recordAnalyzer.InvalidateActiveView();

        }

        void model_RecordDataChanged(object sender, DataNodeEventArgs e)
        {
            Log.WriteLine(this, "model_RecordDataChanged");
            if (!suspendEventNotification)
            {
                Log.WriteLine(this, "MODEL RECORD DATA CHANGED");
                // Events may arrive on another thread: the call is posted to the UI thread with
                // BeginInvoke and this method runs again there, testing the suspend flag a second
                // time.
                if (InvokeRequired)
                {
                    BeginInvoke(new EventHandler<DataNodeEventArgs>(model_RecordDataChanged), new object[] { sender, e });

                    return;
                }

                Log.WriteLine(this, "MODEL RECORD DATA CHANGED -- GUI THREAD");
                // The event's node is climbed to its record node; nodes outside any record raise
                // nothing.
                DataNode recordDataNode = e.DataNode;
                if (recordDataNode != null)
                {
                    recordDataNode = recordDataNode.GetParentRecordNode();

                    if (recordDataNode != null)
                        OnRecordSubnodesDataChanged(recordDataNode);
                }
            }
        }
	
        void treeView_SelectionChanged(object sender, EventArgs e)
        {
            if (!suspendEventNotification)
            {
                if (InvokeRequired)
                {
                    // Posts the tree and empty args when marshalling, whatever sender came in.
                    BeginInvoke(new EventHandler(treeView_SelectionChanged), new object[] { treeView, EventArgs.Empty });
                    return;
                }

                Log.WriteLine(this, "TREEVIEW SELECTION CHANGED -- GUI THREAD");
                
                // TreeSelectionChanged is raised before the properties pane updates; with nothing
                // selected the pane is cleared with null.
                OnTreeSelectionChanged();
                
                TreeNodeAdv node = treeView.SelectedNode;
                DataNode dataNode = null;
                
                if (node != null)
                    dataNode = node.DataNode;

                if (dataNode != null)
                    propertiesForm.UpdateView(dataNode.DataNodeView);
                else
                    propertiesForm.UpdateView(null);

                if (dataNode != null)
                {
                    // The record node is only tested here; listeners receive the selected node
                    // itself.
                    DataNode recordDataNode = dataNode.GetParentRecordNode();
                    if (recordDataNode != null)
                        OnRecordSubnodesSelectionChanged(dataNode);
                }

                Log.WriteLine(this, "TREEVIEW SELECTION CHANGED -- GUI THREAD (done)");
            }
        }

        public void RefreshViews(DataNode dataNode)
        {
            // Replays the check-state handler for a node: a snapshot node triggers a switch, any
            // other node re-raises its record's event and checks the record.
            model_NodeCheckStateChanged(this, new DataNodeEventArgs(dataNode));
        }

        void model_NodeCheckStateChanged(object sender, DataNodeEventArgs e)
        {
            if (!suspendEventNotification && e.DataNode != null)
            {
                // A snapshot node whose check changed outside a running switch starts a switch;
                // the flag keeps the switch's own check changes from re-entering here.
                if (e.DataNode.DataNodeType == DataNodeType.ViewSnapshot && !_switchingSnapshotInProgress)
                {
                    var e1 = new ViewSnapshotEventArgs(e.DataNode);
                    SwitchToViewSnapshot(e1);

                    return;
                }

                ChkState newCheckState = e.DataNode.CheckState;
                
                DataNode recordDataNode = e.DataNode.GetParentRecordNode();
                if (recordDataNode != null)
                {
                    Log.DebugWriteLine(this, "NodeSelectionChanged, parent record node = ", recordDataNode.ToString());

                    // Listeners hear of the change before the record itself is checked.
                    OnRecordSubnodesCheckStateChanged(recordDataNode);

                    // Any record state other than Checked is set to Checked, with notifications
                    // suspended so the model events it causes are ignored; the finally block
                    // clears the flag even if setting the state throws.
                    if (recordDataNode.CheckState != ChkState.Checked)
                    {
                        try
                        {
                            suspendEventNotification = true;
                            recordDataNode.CheckState = ChkState.Checked;
                        }
                        finally
                        {
                            suspendEventNotification = false;
                        }
                    }
                }
            }
        }

        void model_MultipleIntervalsRequested(object sender, MultipleIntervalsEventArgs e)
        {
            // Series are wrapped before display: energy quantities become cumulative when that
            // option is on, and displacement factor series are shown in degrees when that option
            // is on. The second test reads QuantityInfo from the series as it stands after the
            // first wrap.
            if (viewOptions.Display.ShowEnergyAsCumulativeValues)
            {
                if (e.MultipleIntervals.QuantityInfo.QuantityCategory == QuantityCategory.Energy)
                {
                    e.MultipleIntervals = new CumulativeEnergyMultipleIntervals(e.MultipleIntervals);
                }
            }

            if (viewOptions.Display.ShowDPFactorInDegrees)
            {
                if (e.MultipleIntervals.QuantityInfo.QuantityTypeWithoutQualifierAndSign == QuantityType.DisplacementFactor)
                {
                    e.MultipleIntervals = new DisplacementFactorInDegreesMultipleIntervals(e.MultipleIntervals);
                }
            }
        }
                
        void pqData_FileNameChanged(object sender, EventArgs e)
        {
        }

        void treeView_ItemDrag(object sender, ItemDragEventArgs e)
        {
            // A drag starts only when the first dragged node is a record or a site; the whole
            // selection is then dragged with both copy and move allowed.
            TreeNodeAdv[] nodes = e.Item as TreeNodeAdv[];
            if (nodes != null && nodes.Length > 0 && nodes[0].DataNode != null)
            {
                if (NodeType.IsNodeTypeRecord(nodes[0].DataNode.DataNodeType) || NodeType.IsNodeTypeSite(nodes[0].DataNode.DataNodeType))
                    treeView.DoDragDropSelectedNodes(DragDropEffects.Copy | DragDropEffects.Move);
            }
        }

        private void SetMoveCopyDragIcon(DragEventArgs e)
        {
            // Copy is chosen only when key-state bit 8 is set and the source allows copying; every
            // other case shows move.
            if ((e.KeyState & 8) > 0 && (e.AllowedEffect & DragDropEffects.Copy) > 0)
            {
                e.Effect = DragDropEffects.Copy;
            }
            else
            {
                e.Effect = DragDropEffects.Move;
            }
        }

        void treeView_DragOver(object sender, DragEventArgs e)
        {
            // Only tree-node drags are accepted. Validity is judged for the first dragged node
            // against the node under the cursor, null over empty space; the last argument is true
            // for Before and After, false for Inside.
            if (e.Data.GetDataPresent(typeof(TreeNodeAdv[])))
            {
                TreeNodeAdv[] nodesd = e.Data.GetData(typeof(TreeNodeAdv[])) as TreeNodeAdv[];
                TreeNodeAdv node = treeView.DropPosition.Node;
                
                if ( nodesd.Length > 0 && nodesd[0].DataNode != null )
                {
                    DataNode nodeToDrag = nodesd[0].DataNode;
                    DataNode destinationNode = null;
                    if (node != null)
                        destinationNode = node.DataNode;

                    if (model.IsDragDropDestinationValid(nodeToDrag, destinationNode, (treeView.DropPosition.Position != NodePosition.Inside)))
                    {
                        SetMoveCopyDragIcon(e);
                        treeView.HighlightDropPosition = true;
                    }
                    else
                    {
                        e.Effect = DragDropEffects.None;
                        treeView.HighlightDropPosition = false;
                    }
                }
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }

        void treeView_DragDrop(object sender, DragEventArgs e)
        {
            // Each dragged tree node's data node is collected and passed to one copy or move
            // command.
            TreeNodeAdv[] nodesd = (TreeNodeAdv[]) e.Data.GetData(typeof(TreeNodeAdv[]));
            if (nodesd.Length > 0 && nodesd[0].DataNode != null)
            {
                try
                {
                    Log.WriteLine(this, "TREE VIEW DRAG/DROP");

                    DataNode[] nodesToDrag = new DataNode[nodesd.Length];
                    DataNode firstNodeToDrag = nodesToDrag[0];
                    
                    treeView.BeginUpdate();

                    for (int i = 0; i < nodesd.Length; i++)
                    {
                        nodesToDrag[i] = nodesd[i].DataNode;
                    }

                    // A drop on empty space targets the root's data node.
                    DataNode destinationNode;
                    TreeNodeAdv dragDestinationNodeAdv = treeView.DropPosition.Node;
                    if (treeView.DropPosition.Node != null)
                        destinationNode = dragDestinationNodeAdv.DataNode;
                    else
                        destinationNode = treeView.Root.DataNode;

                    if (destinationNode != null )
                    {
                        // An After drop targets the next sibling, or the parent when the drop node
                        // is last; e.g. dropping after the second of three siblings gives the
                        // third. Before and Inside keep the drop node.
                        if (treeView.DropPosition.Position == NodePosition.After)
                        {
                            if (destinationNode.NextNode != null)
                                destinationNode = destinationNode.NextNode;
                            else if (destinationNode.Parent != null)
                                destinationNode = destinationNode.Parent;
                        }
                    }

                    // Same key-state bit as SetMoveCopyDragIcon: set means copy, clear means move.
                    if ((e.KeyState & 8) > 0)
                    {
                        CommandManager.Execute(new NodeCopyCommand(model, destinationNode, nodesToDrag)); 
                    }
                    else
                    {
                        CommandManager.Execute(new NodeMoveCommand(model, destinationNode, nodesToDrag));
                    }
                }
                catch (Exception ex)
                {
                    Log.WriteException(this, "Exception while dropping dragged nodes", ex);
                }
                finally
                {
                    // EndUpdate runs even when the command throws; the exception is only logged.
                    treeView.EndUpdate();
                }
            }
        }

        internal void TreeUpdateBegin()
        {
            // Pairs with TreeUpdateEnd around bulk changes: tree painting is held and the model
            // and selection handlers do nothing meanwhile. The flag is a plain bool, so one
            // TreeUpdateEnd clears it even after nested TreeUpdateBegin calls.
            suspendEventNotification = true;
            treeView.BeginUpdate();
        }

        internal void TreeUpdateEnd()
        {
			suspendEventNotification = false;
            treeView.EndUpdate();
        }

        void comboGroupBy_SelectedIndexChanged(object sender, EventArgs e)
        {
            GroupRecords();
        }

        void txtSearch_TextChanged(object sender, EventArgs e)
        {
            // Selected text; the hint shown in the empty box filters nothing
            string filterText = txtSearch.Text == txtSearch.InactiveText ? string.Empty : txtSearch.Text;
            // InactiveText holds the box's initial resource text, set in InitializeComponent, so
            // the hint never becomes a filter.
            treeView.UpdateSearchFilter(filterText);

        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // The base runs first so closing handlers can cancel; handlers are detached only for a
            // close that goes ahead.
            base.OnFormClosing(e);

            if (!e.Cancel)
            {
                DetachHandlers();
            }
        }        

        public void FilterTree(string filter)
        {
            // Applies a filter directly, leaving the search box text as it is.
            treeView.UpdateSearchFilter(filter);
        }

        public void ShowPropertiesForm()
        {
            propertiesForm.Show();
            // Showing an auto-hidden window only activates its tab; the panel slides it out, and it
            // stays out while its grid holds the focus (Mono gives a form's focus to no control).
            if (WeifenLuo.WinFormsUI.Docking.DockHelper.IsDockStateAutoHide(propertiesForm.DockState))
                DockPanel.ActiveAutoHideContent = propertiesForm;
            propertiesForm.Focus();
            // Moves focus to the first tab stop inside the form, searching nested controls and
            // wrapping around.
            propertiesForm.SelectNextControl(null, true, true, true, true);
        }

        public void AdjustTreeForOnlineView()
        {
            // Every node in the tree is expanded.
            treeView.ExpandAll();
        }

        internal IEnumerable<DataNode> GetSiteNodes()
        {
            return Model.GetSiteNodes();
        }

        ~DataExplorer()
        {
            // Runs Dispose(false), which still detaches handlers but leaves components alone.
            Dispose(false);
        }

        void DockPanel_ActiveContentChanged(object sender, EventArgs e)
        {
           // Marks the record shown by the active analyzer document in the tree; any other active
           // document clears the mark. Only setting a record repaints the tree here.
           RecordAnalyzer recordAnalyzer = DockPanel.ActiveDocument as RecordAnalyzer;
           if (recordAnalyzer == null || recordAnalyzer.RecordDataNode == null)
           {
               treeView.ActiveDataNode = null;
           }
           else
           {
               treeView.ActiveDataNode = recordAnalyzer.RecordDataNode;
               _previousRecordDataNode = recordAnalyzer.RecordDataNode;
               treeView.Invalidate();
           }
        }

        private void EditorControl_EditorHidden(object sender, EventArgs e)
        {
            // The main toolstrip is refreshed as in-place editing ends and starts, the moments
            // when CurrentNodeClipboard changes its answer.
            MDIParentForm.MainForm.UpdateToolstrip();
        }

        private void EditorControl_EditorShown(object sender, CancelEventArgs e)
        {
            MDIParentForm.MainForm.UpdateToolstrip();
        }

        public ViewSnapshot CreateViewSnapshot()
        {
            // Without an active record node a blank snapshot is returned and no listener is asked.
            var currentNode = treeView.ActiveDataNode;
            if (currentNode == null)
                return new ViewSnapshot();

            var viewSnapshotEventArgs = new ViewSnapshotEventArgs(currentNode);
            // Listeners fill the snapshot; its Name must be non-null afterwards, as the numbering
            // below reads it.
            OnGetViewSnapshotRequested(viewSnapshotEventArgs);
            PQDataSingleRecord recordData = currentNode.DataNodeView.ParentRecord;
            if (recordData != null)
            {
                bool found = false;
                int number = 1;
                string name = viewSnapshotEventArgs.ViewSnapshot.Name;

                // Numbering: a trailing bracketed part is cut off, then every saved snapshot whose
                // name starts with the base is scanned for its number. E.g. new name 'Load (2)'
                // gives base 'Load'; with saved 'Load' and 'Load (3)' the result is 'Load (4)'.
                int firstBracket = -1, secondBracket = -1;

                for (int i = name.Length; --i > 0 && firstBracket == -1; )
                    if (name[i] == ')')
                        firstBracket = i;

                // This loop keeps overwriting, so it ends on the leftmost '(' after index 0. For
                // 'Load (2)': ')' at 7, '(' at 5, and Substring(0, 4) gives 'Load', dropping the
                // space before the bracket.
                for (int i = name.Length; --i > 0; )
                    if (name[i] == '(')
                        secondBracket = i;

                if (firstBracket >= 0 && secondBracket >= 0)
                    name = name.Substring(0, secondBracket - 1).Trim();

                foreach (ViewSnapshot viewSnapshot in recordData.ViewSnaphots)
                {
                    string viewSnapshotName = viewSnapshot.Name;
                    // A prefix match counts even without a number: if only 'Load' is saved, found
                    // is set with number still 1, giving 'Load (1)'.
                    if (viewSnapshotName.StartsWith(name))
                    {
                        found = true;

                        // check brackets
                        viewSnapshotName = viewSnapshotName.Replace(name, "").Trim().Replace("(", "").Replace(")", "").Trim();

                        int numberFromTheView;
                        bool success = int.TryParse(viewSnapshotName, out numberFromTheView);
                        if (success)
                        {
                            if (numberFromTheView >= number)
                            {
                                number = numberFromTheView + 1;
                            }
                        }
                    }
                }

                // When no saved name starts with the base, the listener's name is kept untouched,
                // brackets included.
                if (found)
                {
                    viewSnapshotEventArgs.ViewSnapshot.Name = string.Format("{0} ({1})", name, number);
                }

            }

            return viewSnapshotEventArgs.ViewSnapshot;
        }

        public void CreateNewReport()
        {
            // Only raises CreateReportRequested; the report is built by its listeners.
            OnCreateReportRequested();
        }

        protected override void Dispose(bool disposing)
        {
            // Handlers are detached on both the disposing and finalizer paths; components are
            // disposed only when disposing.
            DetachHandlers();
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: the tree starts with a DummyCommandManager and no model, both replaced
        /// in LoadTreeView; the search box's InactiveText copies its initial resource text; the
        /// menu strip is built but not added to Controls, its items set to insert at merge indices
        /// 1 and 3; AutoScaleMode becomes Font.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(DataExplorer));
            DummyCommandManager dummyCommandManager = new DummyCommandManager();
            this.treeView = new TreeViewAdv();
            this.txtSearch = new ExtendedTextBox();
            this.comboGroupBy = new ComboBox();
            this.menuStripAnalyzer = new MenuStrip();
            this.editToolStripMenu = new ToolStripMenuItem();
            this.actionToolStripMenu = new ToolStripMenuItem();
            this.menuStripAnalyzer.SuspendLayout();
            this.SuspendLayout();
            // 
            // treeView
            // 
            this.treeView.ActiveDataNode = null;
            this.treeView.AllowDrop = true;
            resources.ApplyResources(this.treeView, "treeView");
            this.treeView.BackColor = SystemColors.Window;
            this.treeView.BoldFont = new Font("Segoe UI", 9F, FontStyle.Bold);
            this.treeView.BorderStyle = BorderStyle.FixedSingle;
            this.treeView.CommandManager = dummyCommandManager;
            this.treeView.DefaultToolTipProvider = null;
            this.treeView.DisplayDraggingNodes = true;
            this.treeView.DragDropMarkColor = Color.SteelBlue;
            this.treeView.FilterValue = null;
            this.treeView.ForeColor = SystemColors.Control;
            this.treeView.HighlightDropPosition = false;
            this.treeView.LineColor = SystemColors.ControlDark;
            this.treeView.Model = null;
            this.treeView.MouseHoverNode = null;
            this.treeView.Name = "treeView";
            this.treeView.RowHeight = 18;
            this.treeView.SelectedNode = null;
            this.treeView.SelectionMode = TreeSelectionMode.MultiSameParent;
            this.treeView.ShowNodeToolTips = true;
            // 
            // txtSearch
            // 
            this.txtSearch.ActiveFont = new Font("Tahoma", 8.25F);
            resources.ApplyResources(this.txtSearch, "txtSearch");
            this.txtSearch.ForeColor = SystemColors.ControlText;
            this.txtSearch.InactiveFont = new Font("Tahoma", 8.25F, FontStyle.Italic);
            this.txtSearch.InactiveText = this.txtSearch.Text;
            this.txtSearch.Name = "txtSearch";
            // 
            // comboGroupBy
            // 
            resources.ApplyResources(this.comboGroupBy, "comboGroupBy");
            this.comboGroupBy.BackColor = SystemColors.Window;
            this.comboGroupBy.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboGroupBy.FormattingEnabled = true;
            this.comboGroupBy.Name = "comboGroupBy";
            // 
            // menuStripAnalyzer
            // 
            resources.ApplyResources(this.menuStripAnalyzer, "menuStripAnalyzer");
            this.menuStripAnalyzer.Items.AddRange(new ToolStripItem[] {
                this.editToolStripMenu,
                this.actionToolStripMenu});
            this.menuStripAnalyzer.Name = "menuStripAnalyzer";
            // 
            // editToolStripMenu
            // 
            this.editToolStripMenu.MergeAction = MergeAction.Insert;
            this.editToolStripMenu.MergeIndex = 1;
            this.editToolStripMenu.Name = "editToolStripMenu";
            resources.ApplyResources(this.editToolStripMenu, "editToolStripMenu");
            // 
            // actionToolStripMenu
            // 
            this.actionToolStripMenu.MergeAction = MergeAction.Insert;
            this.actionToolStripMenu.MergeIndex = 3;
            this.actionToolStripMenu.Name = "actionToolStripMenu";
            resources.ApplyResources(this.actionToolStripMenu, "actionToolStripMenu");
            // 
            // DataExplorer
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.treeView);
            this.Controls.Add(this.txtSearch);
            this.Controls.Add(this.comboGroupBy);
            this.DoubleBuffered = true;
            this.Icon = Properties.VendorImages.ApplicationIcon;
            this.Name = "DataExplorer";
            this.Load += new EventHandler(this.DataExplorer_Load);
            this.menuStripAnalyzer.ResumeLayout(false);
            this.menuStripAnalyzer.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    
        /// <summary>
        /// Carries the node a snapshot action concerns; the snapshot starts as that node's data
        /// when it is a ViewSnapshot and null otherwise, and handlers may replace it.
        /// </summary>
        public class ViewSnapshotEventArgs : EventArgs
        {
            private ViewSnapshot _viewSnapshot;

            /// <summary>
            /// Gets or sets the view snapshot.
            /// </summary>
            /// <value>
            /// The view snapshot.
            /// </value>
            public ViewSnapshot ViewSnapshot { get { return _viewSnapshot; } set { _viewSnapshot = value; } }
            
            private readonly DataNode _selectedNode;
            
            /// <summary>
            /// Gets the selected node.
            /// </summary>
            /// <value>
            /// The selected node.
            /// </value>
            public DataNode SelectedNode { get { return _selectedNode; } }
            
            /// <summary>
            /// Initializes a new instance of the <see cref="ViewSnapshotEventArgs"/> class.
            /// </summary>
            /// <param name="selectedNode">The selected node.</param>
            public ViewSnapshotEventArgs(DataNode selectedNode)
            {
                // selectedNode must not be null, as its ActualData is read here.
                _selectedNode = selectedNode;
                _viewSnapshot = selectedNode.ActualData as ViewSnapshot;
            }

        }

        /// <summary>
        /// Supplies the edit-group items (cut, copy, paste, delete, rename) for menus and toolbars,
        /// building fresh items on every call and leaving enabled or disabled state to the owner's
        /// AppendNodeMenuItems.
        /// </summary>
        private class DataExplorerClipboard : IClipboardMenuProvider, IViewMenuProvider
        {
            private readonly DataExplorer _parent;

            private List<NodeMenuItem> GetMenuItems()
            {
                List<NodeMenuItem> nodeMenuItems = new List<NodeMenuItem>() 
                   {
                       new NodeCutMenuItem(_parent),
                       new NodeCopyMenuItem(_parent),
                       new NodePasteMenuItem(_parent),
                       new NodeDeleteMenuItem(_parent),
                       new NodeRenameMenuItem(_parent)
                   };
                return nodeMenuItems;
            }


            public DataExplorerClipboard(DataExplorer parent)
            {
                _parent = parent;
            }
            #region IClipboardMenuProvider Members

            public bool SupportsClipboardMenu
            {
                // Always reports clipboard menu support.
                get { return true; }
            }

            public void AppendMenuItems(ToolStripItemCollection menu)
            {
                // Menu only: the toolbar argument is null, so only the menu gets items and
                // separator cleanup.
                _parent.AppendNodeMenuItems(GetMenuItems(), MenuGroupType.Edit, menu, null);
            }

            #endregion

            public void AppendToolbarItems(ToolStripItemCollection toolbar)
            {
                // Toolbar only: the menu argument is null, so no separator cleanup runs.
                _parent.AppendNodeMenuItems(GetMenuItems(), MenuGroupType.Edit, null, toolbar);
            }
        }

    }
}
