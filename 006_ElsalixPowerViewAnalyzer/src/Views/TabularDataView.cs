/*
 * Shows continuous measurement data from one or more data nodes as a virtual-mode grid.
 * UpdateMultiple builds a channel-groups data manager from the nodes. It then creates one
 * read-only column per measurement, lays out spanned multi-row column headers and sets the row
 * count to the number of samples. Cell values, row-header times and header text and icons are
 * supplied on demand by grid events that read that manager. Selection changes feed status-bar
 * statistics and a list of selected row ranges; these ranges and the annotations are projected to
 * time values and raised as chart highlight requests. A nested clipboard provider and two report
 * components export the same manager's data as tab-delimited text, printed tables or RTF.
 * SetSupportedGuiControl (or GetDefaultGuiControl) must run before InitInternal, which configures
 * _dataGridView and attaches the handlers.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using Elsalix.PowerView.Analyzer.Properties;
using Elsalix.PowerView.Analyzer.Reports;
using Elsalix.PowerView.Analyzer.ViewSnapshots;
using Elsalix.PowerView.Common;
using Elsalix.PowerView.Controls;
using Elsalix.PowerView.Presentation;
using System.Collections.Generic;
using Elsalix.PowerView.PQ;
using System.Drawing;
using System.Linq;
using DW.RtfWriter;

namespace Elsalix.PowerView.Analyzer.Views
{
    /// <summary>
    /// Multi-node view whose state (data manager, header lookup arrays, selection ranges) is
    /// rebuilt by UpdateMultiple and read back lazily by the grid, header renderer and report event
    /// handlers.
    /// </summary>
    internal class TabularDataView : MultipleView, ICanRequestChartZoom
    {
        #region ClipboardMenu
        /// <summary>
        /// Supplies copy commands that serialize either the current selection or the whole table as
        /// tab-delimited text, both built from the parent's current channel-groups data manager.
        /// </summary>
        class TabularDataClipboardMenuProvider : IClipboardMenuProvider
        {
            private readonly TabularDataView _parent;

            public TabularDataClipboardMenuProvider(TabularDataView parent)
            {
                _parent = parent;
            }

            public bool SupportsClipboardMenu
            {
                get { return true; }
            }

            public void AppendMenuItems(ToolStripItemCollection menu)
            {
                // The menu items carry Ctrl+C for the selection and Ctrl+Shift+C for the entire
                // table; the toolbar buttons below reuse the same handlers without shortcuts.
                menu.Add(new ToolStripMenuItem(Localization.GetString("TableCopyCellMenu"), Resources.TableRowSelectedHS, TableCopyCellMenu_Click, Keys.Control | Keys.C));
                menu.Add(new ToolStripMenuItem(Localization.GetString("TableCopyEntireTableMenu"), Resources.TableAllSelectedHS, TableCopyEntireTableMenu_Click, Keys.Control | Keys.Shift | Keys.C));
            }

            public void AppendToolbarItems(ToolStripItemCollection toolbar)
            {
                toolbar.Add(new ToolStripButton(Localization.GetString("TableCopyCellMenu"), Resources.TableRowSelectedHS, TableCopyCellMenu_Click));
                toolbar.Add(new ToolStripButton(Localization.GetString("TableCopyEntireTableMenu"), Resources.TableAllSelectedHS, TableCopyEntireTableMenu_Click));
            }

            private void TableCopyCellMenu_Click(object sender, EventArgs e)
            {
                // The range is built from the filtered selection, so a cumulative-energy last row
                // is never copied; the row-header visibility flag is handed to the range along
                // with the cells.
                IPartialTableRange range = new DataGridViewSelectionRange(_parent.GetSelectedCells(), _parent._dataGridView.RowHeadersVisible);

                // GetSelectedCells is a lazy iterator, so this re-walks the selection; nothing is
                // copied when the selection is empty or consists only of the skipped
                // cumulative-energy row.
                if (_parent.GetSelectedCells().Any())
                {
                    TabDelimitedExport exporter = new TabDelimitedExport();

                    // The full export table is constructed first and PartialExportTable then
                    // restricts it to the range, so a partial copy uses the same table and title
                    // as the whole-table copy.
                    IExportTable table =
                        new HierarchicalTableExportTable(new ChannelDataSimpleHierarchicalTable(_parent.channelGroupsDataManager), Localization.ExportTableMeasurements);

                    PartialExportTable partialTable = new PartialExportTable(table, range);

                    using(System.IO.StringWriter sw = new System.IO.StringWriter())
                    {
                        exporter.TransformSingleTable(partialTable, sw);
                        Clipboard.SetText(sw.ToString());
                    }
                }
            }

            private void TableCopyEntireTableMenu_Click(object sender, EventArgs e)
            {
                // The manager stays null until the first UpdateMultiple, so the whole-table copy
                // does nothing before data has been loaded.
                if(_parent.channelGroupsDataManager != null)
                {
                    using(System.IO.StringWriter sw = new System.IO.StringWriter())
                    {
                        TabDelimitedExport exporter = new TabDelimitedExport();
                        IExportTable table =
                            new HierarchicalTableExportTable(new ChannelDataSimpleHierarchicalTable(_parent.channelGroupsDataManager), Localization.ExportTableMeasurements);
                        exporter.TransformSingleTable(table, sw);
                        Clipboard.SetText(sw.ToString());
                    }
                }
            }
        }
        #endregion

        #region Snapshots support

        /// <summary>
        /// Shared entry point for the selection as seen by copying, context menus, chart
        /// highlighting and status-bar statistics; all of them therefore ignore the
        /// cumulative-energy row.
        /// </summary>
        public IEnumerable<DataGridViewCell> GetSelectedCells()
        {
            return GetSelectedCellsInternal();
        }

        /// <summary>
        /// Iterator block: nothing runs until enumeration, and each enumeration re-reads
        /// SelectedCells. When the manager is an EnergyCumulativeDataManager the grid's last row is
        /// skipped; with 10 rows, a selection covering rows 8 and 9 yields only the row 8 cells.
        /// </summary>
        private IEnumerable<DataGridViewCell> GetSelectedCellsInternal()
        {
            bool lastRowIsCumulativeEnergy = channelGroupsDataManager is EnergyCumulativeDataManager;
            // With no rows this is -1, which no cell index matches, so nothing is skipped.
            int lastRowIdx = _dataGridView.Rows.Count - 1;

            foreach(DataGridViewCell cell in _dataGridView.SelectedCells)
            {
                if(lastRowIsCumulativeEnergy && cell.RowIndex == lastRowIdx)
                {
                    continue;
                }

                yield return cell;
            }
        }
        #endregion

        private Table _table;
        private CustomGridView _dataGridView;
        private IChannelGroupsDataManager channelGroupsDataManager;
        /// <summary>
        /// Indexed by column; only the first column of each channel span gets an entry. It stays
        /// null in the two-row header layout, and the header text handler uses that null to choose
        /// the per-measurement text.
        /// </summary>
        private QuantityInfo[] channelHeaderIndexes;
        /// <summary>
        /// Indexed by column; only the first column of each group span gets an entry, read by the
        /// row-0 header text and icon handlers.
        /// </summary>
        private QuantityInfo[] groupHeaderIndexes;
        private Timer timer;
        private HeaderTextIconRenderer headerRenderer;
        /// <summary>
        /// Re-read from the display settings on every UpdateMultiple; header texts, icons and
        /// report formatters all use this copy.
        /// </summary>
        private GroupCriteria groupBy;
        /// <summary>
        /// Holds the first node of the most recent update; it decides the header layout, the time
        /// projection for highlights and which context menu entries appear.
        /// </summary>
        private IDataNodeView lastDataNode;
        private TabularDataClipboardMenuProvider _clipboard;
        private NotifyViewInfo _infoProvider;
        private TabularAnnotationMenuProvider _annotationManager;

        ToolTip _tooltip;

        /// <summary>
        /// Raised while the grid is rebuilt or rows are selected in code, so SelectionChanged
        /// neither recomputes the status bar nor overwrites _selectedDateRanges with intermediate
        /// selections.
        /// </summary>
        private bool _suspendHighlightUpdate;

        public override System.Windows.Forms.Control Control
        {
            get 
            {
                return _table;
            }
        }

        /// <summary>
        /// The first test checks the ContinuousData flag, while the second is an exact equality, so
        /// only a node typed exactly RecordWaveform is excluded.
        /// </summary>
        public override bool IsRecordSupported(IDataNodeView recordDataNode)
        {
            return ((recordDataNode.DataNodeType & DataNodeType.ContinuousData) > 0) && (recordDataNode.DataNodeType != DataNodeType.RecordWaveform);
        }

        /// <summary>
        /// Steps: remember the scroll position, clear the grid unless UpdateDataOnly, build a new
        /// data manager, create columns and header spans, set the row count, show or hide the
        /// hidden-node panel, then restore scrolling and row selection and re-raise the chart
        /// highlight.
        /// </summary>
        public override void UpdateMultiple(System.Collections.Generic.IEnumerable<IDataNodeView> dataNodes)
        {
            Log.DebugWriteLine(this, "UpdateSingleData started");

            groupBy = SettingsHelper<ViewOptions>.Current.Display.GroupBy;

            _dataGridView.SuspendLayout();
            _suspendHighlightUpdate = true;

            // The first displayed cell and the row count are saved so that scrolling is restored
            // only when the new data has the same number of rows; -1 in all three fields means
            // there is nothing to restore.
            if (_dataGridView.RowCount > 0 && _dataGridView.ColumnCount > 0)
            {
                if(_dataGridView.FirstDisplayedCell != null)
                {
                    _previousRow = _dataGridView.FirstDisplayedCell.RowIndex;
                    _previousCol = _dataGridView.FirstDisplayedCell.ColumnIndex;
                }
                else
                {
                    _previousRow = 0;
                    _previousCol = 0;
                }

                _previousCount = _dataGridView.RowCount;
            }
            else
            {
                _previousCol = -1;
                _previousRow = -1;
                _previousCount = -1;
            }

            // With UpdateDataOnly the columns, renderers, header arrays and row count are left as
            // they are; only the data manager is replaced below, and virtual-mode events then read
            // the new values.
            if (!UpdateDataOnly)
            {
                _dataGridView.ClearCustomRenderers();
                _dataGridView.Columns.Clear();
 
                _dataGridView.Rows.Clear();
                channelGroupsDataManager = null;
                channelHeaderIndexes = null;
            }

            // Since this is a multi node view type we can assume that First Node's
            // TimeIntervalValue corresponds to all shown nodes.
            foreach (IDataNodeView item in dataNodes)
            {
                // Only the first node is kept; with an empty sequence lastDataNode retains its
                // value from the previous update.
                lastDataNode = item;
                break;
            }

            string timeFormat = null;
            // With no nodes the time format stays null and is passed on as such to the manager.
            IDataNodeView firstNode = dataNodes.FirstOrDefault();
            if(firstNode != null)
            {
                timeFormat = firstNode.GetTimeFormat();
            }

            // Goes through the virtual GetChannelGroups; the result is dereferenced
            // unconditionally in the following lines.
            channelGroupsDataManager = GetChannelGroups(dataNodes, timeFormat);

            int channelCount = channelGroupsDataManager.NumberOfChannels;
            int measurementCount = channelGroupsDataManager.NumberOfMeasurements;

            // Columns and headers are built only on a full rebuild with at least one channel and
            // one measurement; otherwise the cleared grid has no rows and is hidden further down.
            if (channelCount > 0 && measurementCount > 0 && !UpdateDataOnly)
            {
                // Both arrays are sized by column count but filled sparsely at span start columns.
                channelHeaderIndexes = new QuantityInfo[measurementCount];
                groupHeaderIndexes = new QuantityInfo[measurementCount];

                DataGridViewColumn[] columns = new DataGridViewColumn[measurementCount];

                for (int i = 0; i < measurementCount; i++)
                {
                    DataGridViewTextBoxColumn column = new DataGridViewTextBoxColumn();

                    // A minimal FillWeight keeps the sum of weights under the 65535 total that
                    // DataGridView allows, even when there are many measurement columns.
                    column.FillWeight = 1f;
                    column.SortMode = DataGridViewColumnSortMode.NotSortable;
                    column.ReadOnly = true;
                    column.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;

                    columns[i] = column;
                }

                _dataGridView.RowHeadersDefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
                _dataGridView.Columns.AddRange(columns);

                Log.DebugWriteLine(this, "Creating custom renderers");

                int groupsCount = channelGroupsDataManager.NumberOfGroups;

                // Ordinary continuous data gets three header rows: group, channel and interval
                // type. Energy summary, record-control and waveform snapshot nodes get two: group,
                // then symbol with unit.
                if(!lastDataNode.IsRecordWaveformSnapshot && (lastDataNode.DataNodeType & (DataNodeType.EnergyData | DataNodeType.RecordControl)) == DataNodeType.None)
                {
                    // groupIdx, channelIdx and intervalIdx advance independently, so they stay
                    // aligned only while each group's measurement count equals the sum of its
                    // channels' counts. Example: a group whose channels have 2 and 3 intervals
                    // gets a group span of 5 at column 0, channel spans at columns 0 (width 2) and
                    // 2 (width 3), and interval cells at columns 0 through 4.
                    _dataGridView.ColumnHeadersRowSpan = 3;

                    // Column -1 addresses the row-header area; its top-left cell spans all three
                    // header rows.
                    SetColumnHeaderCellRenderer(0, -1, 3, 1, headerRenderer);

                    int channelIdx = 0;
                    int intervalIdx = 0;
                    int groupIdx = 0;

                    for (int g = 0; g < groupsCount; g++)
                    {
                        int channelsPerGroup = channelGroupsDataManager.GetNumberOfMeasurementsPerGroup(g);
                        groupHeaderIndexes[groupIdx] = channelGroupsDataManager.GetGroupData(g);
                        SetColumnHeaderCellRenderer(0, groupIdx, 1, channelsPerGroup, headerRenderer);

                        for (int c = 0; c < channelGroupsDataManager.GetNumberOfChannelsPerGroup(g); c++)
                        {
                            int intervals = channelGroupsDataManager.GetNumberOfMeasurementsPerChannel(g, c);

                            // The channel's info is stored at the index of its first column, and
                            // the other columns of the span keep null entries.
                            channelHeaderIndexes[channelIdx] = channelGroupsDataManager.GetChannelYData(g, c);
                            SetColumnHeaderCellRenderer(1, channelIdx, 1, intervals, headerRenderer);

                            for (int i = 0; i < intervals; i++)
                            {
                                SetColumnHeaderCellRenderer(2, intervalIdx++, 1, 1, headerRenderer);
                            }

                            channelIdx += intervals;
                        }

                        groupIdx += channelsPerGroup;
                    }
                }
                else
                {
                    // Two-row layout: row 0 holds group spans and row 1 one cell per column.
                    // Setting channelHeaderIndexes to null makes the header text handler show
                    // symbol, phase and unit per measurement.
                    _dataGridView.ColumnHeadersRowSpan = 2;

                    SetColumnHeaderCellRenderer(0, -1, 2, 1, headerRenderer);
                    channelHeaderIndexes = null;

                    int groupIdx = 0;

                    for (int g = 0; g < groupsCount; g++)
                    {
                        int channelsPerGroup = channelGroupsDataManager.GetNumberOfMeasurementsPerGroup(g);
                        groupHeaderIndexes[groupIdx] = channelGroupsDataManager.GetGroupData(g);
                        SetColumnHeaderCellRenderer(0, groupIdx, 1, channelsPerGroup, headerRenderer);
                        groupIdx += channelsPerGroup;
                    }

                    // setting the painting for every column individually causes the header text to be 'cleared',
                    // this apparently happens because of how the DataGridView tries to optimize a single header
                    // cell repaint. Therefore as a workaround we set the header renderer row by row
                    for (int i = 0; i <= measurementCount; i++)
                    {
                        _dataGridView.SetColumnHeaderCellRenderer(1, i, 1, 1, headerRenderer);
                    }
                }

                _dataGridView.RowsDefaultCellStyle.Format = "0.00";
                _dataGridView.TopLeftHeaderCell.Value = Localization.GetUtcTimeAxisName();
                _dataGridView.TopLeftHeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;

                Log.DebugWriteLine(this, "Setting row count");
                // In virtual mode this creates the rows without data; contents arrive through
                // CellValueNeeded and RowHeaderTextNeeded as rows are painted.
                _dataGridView.RowCount = channelGroupsDataManager.NumberOfSamples;
            }

            // Nodes hidden by the interval-type filter are reported in the info panel even when no
            // columns remain; ContainsData also counts them as data.
            if(channelGroupsDataManager.HiddenNodes.Count > 0)
            {
                _table.ShowInfoPanel(Localization.GetHiddenNodesWarning(channelGroupsDataManager.HiddenNodes,
                    SettingsHelper<ViewOptions>.Current.Display.IntervalTypesToFilter), 
                    Localization.GetString("HiddenNodesHint"));
            }
            else
            {
                _table.HideInfoPanel();
            }

            _dataGridView.ResumeLayout();

            // The grid is made visible only when it has both rows and columns; an empty grid is
            // hidden rather than shown blank.
            if (_dataGridView.RowCount > 0 && _dataGridView.ColumnCount > 0)
            {
                Log.DebugWriteLine(this, "Invalidating and resizing");
                _dataGridView.Visible = true;

                _dataGridView.AutoResizeCustomHeaders();
                _dataGridView.AutoResizeRowHeadersWidth(DataGridViewRowHeadersWidthSizeMode.AutoSizeToDisplayedHeaders);

                // this needs to be done twice due to bugs that wont cause resize normal
                _dataGridView.AutoResizeRowHeadersWidth(DataGridViewRowHeadersWidthSizeMode.AutoSizeToDisplayedHeaders);

                // Scrolling is restored only when the row count is unchanged, which keeps the
                // saved row index valid. The column is clamped instead: a saved column 12 with
                // only 8 columns now becomes column 7.
                if(_dataGridView.FirstDisplayedCell != null)
                {
                    if(_previousCount == _dataGridView.RowCount)
                    {
                        if(_previousRow >= 0 && _previousCol >= 0)
                        {
                            if(_previousCol >= _dataGridView.ColumnCount)
                            {
                                _previousCol = _dataGridView.ColumnCount - 1;
                            }

                            _dataGridView.FirstDisplayedCell = _dataGridView.Rows[_previousRow].Cells[_previousCol];
                        }
                    }
                }

                // Previously highlighted row ranges are reselected as whole rows, which requires
                // RowHeaderSelect. Rows past the new row count are cut off, so a range of 95 to
                // 120 over 100 rows selects rows 95 to 99.
                if (_selectedDateRanges != null)
                {
                    _dataGridView.SelectionMode = DataGridViewSelectionMode.RowHeaderSelect;
                    // The loop iterates a copy, so the field can be replaced during selection
                    // without affecting it.
                    var ranges = new List<Range<int>>(_selectedDateRanges);
                    _suspendHighlightUpdate = true;
                    // Row 0 is explicitly deselected before the saved ranges are reapplied.
                    _dataGridView.Rows[0].Selected = false;

                    foreach(var range in ranges)
                    {
                        for (int r = range.From; r <= range.To && r < _dataGridView.RowCount; r++)
                        {
                            _dataGridView.Rows[r].Selected = true;
                        }
                    }

                    _suspendHighlightUpdate = false;
                }

                // The flag must be cleared before UpdateChartHighlight, which returns early while
                // it is set; the call then rebuilds the ranges from the restored selection and
                // raises the highlight.
                _suspendHighlightUpdate = false;

                UpdateChartHighlight();

                _dataGridView.Invalidate();
                // Only displayed cells are measured, so in virtual mode values are requested just
                // for the visible rows.
                _dataGridView.AutoResizeColumns(DataGridViewAutoSizeColumnsMode.DisplayedCells);
            }
            else
            {
                _dataGridView.Visible = false;
            }

            // Also reached on the empty-grid path, so the flag never stays raised after an update.
            _suspendHighlightUpdate = false;
            Log.DebugWriteLine(this, "UpdateSingleData end");
        }

        /// <summary>
        /// Builds the manager with the current grouping, the extended interval-type filter,
        /// RecordFilter and the node time format. When any measurement is in the Energy category
        /// the manager is wrapped once in an EnergyCumulativeDataManager; GetSelectedCells tests
        /// for that type to skip the last row.
        /// </summary>
        protected virtual IChannelGroupsDataManager GetChannelGroups(IEnumerable<IDataNodeView> dataNodes, string format)
        {
            IChannelGroupsDataManager groups = new ChannelGroupsDataManager(dataNodes, groupBy, SettingsHelper<ViewOptions>.Current.Display.IntervalTypesToFilterExtended, 
                DataNodeType.RecordFilter, format);

            foreach (IPQMeasurementInfo measurement in groups.GetAllMeasurements())
            {
                if (measurement.QuantityInfo.QuantityCategory == QuantityCategory.Energy)
                {
                    groups = new EnergyCumulativeDataManager(groups, SettingsHelper<ViewOptions>.Current.Display.ShowEnergyAsCumulativeValues);
                    break;
                }
            }

            return groups;
        }
        public override IClipboardMenuProvider ClipboardMenuProvider
        {
            get { return _clipboard; }
        }

        public override IViewInfo ViewInfo
        {
            get { return _infoProvider; }
        }

        private void SetColumnHeaderCellRenderer(int rowIdx, int columnIdx, int rowSpan, int columnSpan, HeaderRenderer headerRenderer)
        {
            _dataGridView.SetColumnHeaderCellRenderer(rowIdx, columnIdx, rowSpan, columnSpan, headerRenderer);
        }

        /// <summary>
        /// The control must be a Table: with another type, the as cast yields null and the next
        /// line throws a NullReferenceException.
        /// </summary>
        public override void SetSupportedGuiControl(System.Windows.Forms.Control control)
        {
            _table = control as Table;
            _dataGridView = _table.DataGridView;
        }

        public override bool IsDataSupported(DataNodeType dataNodeType)
        {
            // Flag test: any data node type that includes a DataFilter bit is accepted.
            return (dataNodeType & DataNodeType.DataFilter) > 0;
        }

        /// <summary>
        /// One menu instance is reused; its items are cleared and rebuilt on every right-click.
        /// </summary>
        protected ContextMenuStrip contextMenu = new ContextMenuStrip();

        /// <summary>
        /// Only the providers are created here; the grid handlers are attached in InitInternal,
        /// once the grid control is known.
        /// </summary>
        public TabularDataView()
        {
            _clipboard = new TabularDataClipboardMenuProvider(this);
            _infoProvider = new NotifyViewInfo();
            _annotationManager = new TabularAnnotationMenuProvider(this);
        }
        
        /// <summary>
        /// -1 in these three fields means no saved scroll position.
        /// </summary>
        private int _previousRow = -1;
        private int _previousCol = -1;
        private int _previousCount = -1;

        /// <summary>
        /// Row-index ranges of the current multi-row selection. UpdateChartHighlight fills it,
        /// OnChartHighlightRequested projects it to time values, and UpdateMultiple reselects it
        /// after a rebuild.
        /// </summary>
        private List<Range<int>> _selectedDateRanges = new List<Range<int>>();

        /// <summary>
        /// Configures the grid for read-only virtual mode with row headers supplied through events,
        /// and defaults to column-header selection; the mouse handler switches between the
        /// selection modes later.
        /// </summary>
        protected override void InitInternal()
        {
            timer = new Timer();
            timer.Interval = 1;
            _dataGridView.ColumnHeadersVisible = true;
            _dataGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.EnableResizing;
            _dataGridView.AllowUserToResizeRows = false;
            _dataGridView.RowHeadersVisible = true;
            _dataGridView.AllowUserToAddRows = false;
            _dataGridView.AllowUserToDeleteRows = false;
            _dataGridView.ShowCellToolTips = false;
            _dataGridView.ScrollBars = ScrollBars.Both;

            // A single renderer serves every header cell and obtains text and icons through the
            // events wired in AttachHandlers.
            headerRenderer = new HeaderTextIconRenderer(System.Drawing.SystemFonts.MessageBoxFont, System.Drawing.SystemColors.ControlText, 2);

            //DataGridView initialization must be done for every new update otherwise strange stuff starts to
            //happen with the visible parts of the datagrid as index based stuff becomes invalid
            _dataGridView.DataSource = null;
            _dataGridView.VirtualMode = true;
            _dataGridView.VirtualModeRowHeaders = true;
            _dataGridView.ReadOnly = true;
            _dataGridView.SelectionMode = DataGridViewSelectionMode.ColumnHeaderSelect;
            _dataGridView.RowsDefaultCellStyle.BackColor = Color.White;

            if (Utility.IsVistaGui)
            {
                _dataGridView.AlternatingRowsDefaultCellStyle.BackColor = Color.FromArgb(224, 245, 254);
            }
            else
            {
                _dataGridView.AlternatingRowsDefaultCellStyle.BackColor = Color.WhiteSmoke;
                _dataGridView.AlternatingRowsDefaultCellStyle.ForeColor = Color.Black;  
            }


            AttachHandlers();
        }

        /// <summary>
        /// Each subscription is guarded by a null check, so the method tolerates a missing
        /// renderer, annotation manager or grid; DetachHandlers mirrors it.
        /// </summary>
        private void AttachHandlers()
        {
            if (headerRenderer != null)
            {
                headerRenderer.ColumnHeaderTextNeeded += new EventHandler<CellTextNeededEventArgs>(headerRenderer_ColumnHeaderTextNeeded);
                headerRenderer.ColumnHeaderIconNeeded += new EventHandler<CellIconNeededEventArgs>(headerRenderer_ColumnHeaderIconNeeded);
            }

            if (_annotationManager != null)
            {
                _annotationManager.SnapshotDataChanged += _annotationManager_SnapshotDataChanged;
            }

            if(_dataGridView != null)
            {
                _dataGridView.CellValueNeeded += new DataGridViewCellValueEventHandler(dataGridView_CellValueNeeded);
                _dataGridView.CellFormatting += new DataGridViewCellFormattingEventHandler(dataGridView_CellFormatting);
                _dataGridView.RowHeaderTextNeeded += new EventHandler<CellTextNeededEventArgs>(dataGridView_RowHeaderTextNeeded);
                _dataGridView.Hover += new EventHandler<DataGridViewCellEventArgs>(dataGridView_RowMouseHover);
                _dataGridView.MouseDown += dataGridView_MouseDown;
                _dataGridView.SelectionChanged += new EventHandler(dataGridView_SelectionChanged);
            }
        }

        /// <summary>
        /// Removing a freshly constructed delegate works because delegate equality compares target
        /// and method, so these lines undo the subscriptions made in AttachHandlers.
        /// </summary>
        private void DetachHandlers()
        {
            if (headerRenderer != null)
            {
                headerRenderer.ColumnHeaderTextNeeded -= new EventHandler<CellTextNeededEventArgs>(headerRenderer_ColumnHeaderTextNeeded);
                headerRenderer.ColumnHeaderIconNeeded -= new EventHandler<CellIconNeededEventArgs>(headerRenderer_ColumnHeaderIconNeeded);
            }

            if (_annotationManager != null)
            {
                _annotationManager.SnapshotDataChanged -= _annotationManager_SnapshotDataChanged;
            }

            if (_dataGridView != null)
            {
                _dataGridView.CellValueNeeded -= new DataGridViewCellValueEventHandler(dataGridView_CellValueNeeded);
                _dataGridView.CellFormatting -= new DataGridViewCellFormattingEventHandler(dataGridView_CellFormatting);
                _dataGridView.RowHeaderTextNeeded -= new EventHandler<CellTextNeededEventArgs>(dataGridView_RowHeaderTextNeeded);
                _dataGridView.Hover -= new EventHandler<DataGridViewCellEventArgs>(dataGridView_RowMouseHover);
                _dataGridView.MouseDown -= dataGridView_MouseDown;
                _dataGridView.SelectionChanged -= new EventHandler(dataGridView_SelectionChanged);
            }
        }

        /// <summary>
        /// Only changes to the TabularAnnotation property are handled: annotations feed the chart
        /// highlight ranges, so these are recomputed before the change is forwarded.
        /// </summary>
        void _annotationManager_SnapshotDataChanged(object sender, SnapshotPropertyEventArgs e)
        {
            if (e.Property.Name != "TabularAnnotation")
            {
                return;
            }

            UpdateChartHighlight();
            OnSnapshotDataChanged(e);
        }

        /// <summary>
        /// Shows the description of the annotation covering the hovered row. Hovering outside the
        /// data cells, or over a row with no annotation, clears the tooltip; when there are no
        /// annotations at all, the method returns without touching the tooltip.
        /// </summary>
        void dataGridView_RowMouseHover(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0 || e.ColumnIndex < 0)
            {
                if (_tooltip != null)
                {
                    _tooltip.SetToolTip(_dataGridView, null);
                }

                return;
            }

            var annotations = _annotationManager.GetAnnotations();

            if (annotations.Count == 0)
            {
                return;
            }

            var annotationUnderCursor = FindAnnotationAt(annotations, e.RowIndex);

            if (annotationUnderCursor == null)
            {
                if (_tooltip != null)
                {
                    _tooltip.SetToolTip(_dataGridView, null);
                }

                return;
            }

            // The tooltip is created lazily with no delays; its Disposed handler resets the field
            // so the next hover creates a fresh one.
            if (_tooltip == null)
            {
                _tooltip = new ToolTip();
                _tooltip.InitialDelay = 0;
                _tooltip.ReshowDelay = 0;
                _tooltip.Disposed += _tooltip_Disposed;
            }

            _tooltip.SetToolTip(_dataGridView, annotationUnderCursor.Description);
        }

        void _tooltip_Disposed(object sender, EventArgs e)
        {
            _tooltip = null;
        }

        private TabularAnnotation FindAnnotationAt(List<TabularAnnotation> annotations, int row)
        {
          // List.Find returns the first match or null, so among overlapping annotations the
          // earliest one in the list wins.
          return annotations.Find(t => TabularAnnotation.ContainsRow(t, row));
        }

        /// <summary>
        /// A click on a row header switches to row selection and a click on a column header to
        /// column selection; clicks on data cells keep the current mode.
        /// </summary>
        void dataGridView_MouseDown(object sender, MouseEventArgs e)
        {
            DataGridView.HitTestInfo info = _dataGridView.HitTest(e.X, e.Y);

            // Manage selection modes!
            if (info.ColumnIndex == -1 && info.RowIndex >= 0)
            {
                if (_dataGridView.SelectionMode != DataGridViewSelectionMode.RowHeaderSelect)
                {
                    _dataGridView.SelectionMode = DataGridViewSelectionMode.RowHeaderSelect;
                }
            }
            else if (info.RowIndex == -1 && info.ColumnIndex >= 0)
            {
                if (_dataGridView.SelectionMode != DataGridViewSelectionMode.ColumnHeaderSelect)
                {
                    _dataGridView.SelectionMode = DataGridViewSelectionMode.ColumnHeaderSelect;
                }
            }

            if (e.Button == MouseButtons.Right)
            {
                // A right-click on an unselected cell replaces the selection with that cell, while
                // a right-click inside the existing selection keeps it for the menu commands.
                if (info.RowIndex >= 0 && info.ColumnIndex >= 0 && !_dataGridView.Rows[info.RowIndex].Cells[info.ColumnIndex].Selected)
                {
                    _dataGridView.ClearSelection();
                    _dataGridView.Rows[info.RowIndex].Cells[info.ColumnIndex].Selected = true;
                }

                // No menu is shown when the filtered selection is empty, for example when only the
                // cumulative-energy row is selected.
                if (!GetSelectedCells().Any())
                {
                    return;
                }


                IPartialTableRange table = new DataGridViewSelectionRange(GetSelectedCells(), _dataGridView.RowHeadersVisible);
                // The start and end rows of the selection, together with the current node, are
                // handed to both the partial-delete and chart-link commands.
                TableRangeEventArgs tableRange = new TableRangeEventArgs(lastDataNode, table.StartRow, table.EndRow);
                contextMenu.Items.Clear();
                _clipboard.AppendMenuItems(contextMenu.Items);

                // Partial delete is offered only for nodes that are not waveform snapshots, and
                // the chart link only for records that are neither WaveformDip nor WaveformRms.
                if (!lastDataNode.IsRecordWaveformSnapshot)
                {
                    PartialRecordDelete deleteMenu = new PartialRecordDelete(OnPartialDeleteRequested, tableRange);
                    deleteMenu.AppendMenuItems(contextMenu.Items);
                }

                contextMenu.Items.Add(new ToolStripSeparator());
                _annotationManager.AppendMenuItems(contextMenu.Items);
                
                if (lastDataNode != null && lastDataNode.RecordProperties.SubType != RecordSubType.WaveformDip && lastDataNode.RecordProperties.SubType != RecordSubType.WaveformRms)
                {
                    contextMenu.Items.Add(new ToolStripSeparator());
                    TableToChartLink chartLink = new TableToChartLink(OnChartLinkRequested, tableRange);
                    chartLink.AppendMenuItems(contextMenu.Items);
                }

                contextMenu.Show(_dataGridView, e.X, e.Y);
            }
        }

        /// <summary>
        /// Exceptions from the statistics or highlight code are logged and swallowed, so a failure
        /// does not escape the SelectionChanged event.
        /// </summary>
        void dataGridView_SelectionChanged(object sender, EventArgs e)
        {
            if (_suspendHighlightUpdate)
            {
                return;
            }

            try
            {
                CalculateStatusBarValues();
                UpdateChartHighlight();
            }
            catch (Exception ex)
            {
                Log.WriteException(this, ex);
            }
        }

        /// <summary>
        /// Collects one row index per selected cell, sorts them, and groups neighbours that differ
        /// by at most 1, so several cells in one row do not split a range. Example: rows 3, 3, 4,
        /// 7, 8 give the ranges 3–4 and 7–8.
        /// </summary>
        private void UpdateChartHighlight()
        {
            if (_suspendHighlightUpdate)
            {
                return;
            }

            // The ranges are reset before the early returns, so a previous selection highlight is
            // dropped even when nothing new is stored.
            _selectedDateRanges = new List<Range<int>>();

            var selectedRows = new List<int>();
            foreach (DataGridViewCell cell in GetSelectedCells())
            {
                selectedRows.Add(cell.RowIndex);
            }

            var groupedValues = EnumerableHelper.GroupAdjacentValues(selectedRows.OrderBy(i => i), (a, b) => b - a <= 1);

            // The highlight is still raised with no selection, so annotation highlights stay drawn
            // and the old selection highlight disappears.
            if (groupedValues.Count == 0)
            {
                OnChartHighlightRequested();

                return;
            }

            // if it is a range of a single value we dont want to highlight at all
            if (groupedValues.Count == 1 && groupedValues[0].From == groupedValues[0].To)
            {
                OnChartHighlightRequested();

                return;
            }

            _selectedDateRanges = new List<Range<int>>(groupedValues);
            OnChartHighlightRequested();
        }

        /// <summary>
        /// Statistics are shown only when every selected cell lies in one column. Reading Value in
        /// virtual mode raises CellValueNeeded, which yields formatted strings; these are parsed
        /// with the current culture and non-numeric ones are skipped. Example: "1.5", "2.5" and "-"
        /// give Count 2, Sum 4.0 and Avg 2.0.
        /// </summary>
        private void CalculateStatusBarValues()
        {
            // If there is no selection return
            DataGridViewCell first = GetSelectedCells().FirstOrDefault();
            
            if (first == null)
            {
                _infoProvider.Text = "";
                return;
            }

            int column = first.ColumnIndex;

            // If selections not in single column return;
            ArrayList list = new ArrayList();

            foreach (DataGridViewCell cell in GetSelectedCells())
            {
                if (cell.ColumnIndex != column)
                {
                    _infoProvider.Text = "";
                    return;
                }

                list.Add(cell.Value);
            }
            
            int count = 0;
            double sum = 0, value = 0;

            foreach (object o in list)
            {
                value = 0;

                if (double.TryParse(o as string, out value))
                {
                    sum += value;
                    count++;
                }
            }

            // Double division by a zero count gives NaN rather than an exception, and that result
            // is displayed only when count is positive.
            double average = sum / count;

            if(count > 0)
            {
                _infoProvider.Text = string.Format("{0}: {1}    {2}: {3:#,##0.0}    {4}: {5:#,##0.0}", Localization.GetString("Count"), count, Localization.GetString("Sum"), sum, Localization.GetString("Avg"), average);
            }
            else
            {
                _infoProvider.Text = "";
            }
        }

        /// <summary>
        /// Handlers are detached first so that no grid or renderer event reaches this view during
        /// teardown; disposing the tooltip also triggers its Disposed handler, which nulls the
        /// field.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            DetachHandlers();

            if (timer != null)
            {
                timer.Dispose();
                timer = null;
            }

            if (_tooltip != null)
            {
                _tooltip.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// The row-header text is the manager's time string for that sample index.
        /// </summary>
        void dataGridView_RowHeaderTextNeeded(object sender, CellTextNeededEventArgs e)
        {
            e.Text = channelGroupsDataManager.GetTime(e.RowIndex);
        }

        /// <summary>
        /// Row 0 shows a group icon, row 1 none, and any deeper row an interval-type icon. Only the
        /// three-row layout has a row 2, so interval icons appear only there; Cycle0_2 and unlisted
        /// types leave the image unset.
        /// </summary>
        void headerRenderer_ColumnHeaderIconNeeded(object sender, CellIconNeededEventArgs e)
        {
            if (e.ColumnIndex < 0)
                return;

            switch (e.RowIndex)
            {
                case 0:
                    {
                        e.Image = Localization.GetGroupIcon(groupBy,
                                                            lastDataNode.ParentRecordDataNodeType, // parent record exists only for dummy/virtual node
                                                            groupHeaderIndexes[e.ColumnIndex].QuantityType,
                                                            groupHeaderIndexes[e.ColumnIndex].PhaseType,
                                                            groupHeaderIndexes[e.ColumnIndex].PhaseNumber);

                        break;
                    }
                case 1:
                    {
                        break;
                    }
                default:
                    {
                        switch (IntervalTypeFilters.GetBasicType(channelGroupsDataManager.GetMeasurementInfo(e.ColumnIndex).IntervalType))
                        {
                            case BasicIntervalType.Avg:
                                {
                                    e.Image = Resources.IpAvg;
                                    break;
                                }
                            case BasicIntervalType.Min:
                                {
                                    e.Image = Resources.IpMin;
                                    break;
                                }
                            case BasicIntervalType.Max:
                                {
                                    e.Image = Resources.IpMax;
                                    break;
                                }
                            case BasicIntervalType.AvgOn:
                                {
                                    e.Image = Resources.IpAvgOn;
                                    break;
                                }
                            case BasicIntervalType.Cycle0_2:
                                {
                                    break;
                                }
                        }

                        break;
                    }
            }
        }

        /// <summary>
        /// Column -1 is the top-left header cell. Row 1 shows channel text in the three-row layout
        /// and symbol with unit in the two-row layout, depending on whether channelHeaderIndexes is
        /// null.
        /// </summary>
        void headerRenderer_ColumnHeaderTextNeeded(object sender, CellTextNeededEventArgs e)
        {
            if (e.ColumnIndex == -1)
            {
                e.Text = Localization.GetUtcTimeAxisName();
                return;
            }

            switch (e.RowIndex)
            {
                case 0:
                    {
                        QuantityInfo quantityInfo = groupHeaderIndexes[e.ColumnIndex];
                        e.Text = Localization.GetGroupName(groupBy, lastDataNode.DataNodeType, quantityInfo.QuantityType, quantityInfo.PhaseType, quantityInfo.PhaseNumber);
                        break;
                    }
                case 1:
                    {
                        if (channelHeaderIndexes != null)
                        {
                            e.Text = Localization.GetSymbolPhase(channelHeaderIndexes[e.ColumnIndex]);
                        }
                        else
                        {
                            e.Text = Localization.GetSymbolPhaseUnit(channelGroupsDataManager.GetMeasurementInfo(e.ColumnIndex));
                        }

                        break;
                    }
                default:
                    {
                        e.Text = Localization.GetIntervalTypeUnit(channelGroupsDataManager.GetMeasurementInfo(e.ColumnIndex));
                        break;
                    }
            }
        }

        /// <summary>
        /// The value is converted to text by the column's formatter, so every cell holds a string;
        /// this is why the status bar parses strings.
        /// </summary>
        void dataGridView_CellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
        {
            double val = channelGroupsDataManager.GetMeasurementData(e.ColumnIndex, e.RowIndex);
            e.Value = channelGroupsDataManager.GetFloatingPointFormatter(e.ColumnIndex).GetTableFormattedString(val);
        }

        /// <summary>
        /// Annotation coordinates count the row-header column, so the grid column index is shifted
        /// by one when row headers are visible. With no format found, the default and alternating
        /// row styles stay in effect.
        /// </summary>
        void dataGridView_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            int colIdx = e.ColumnIndex;

            if(_dataGridView.RowHeadersVisible)
            {
                colIdx++;
            }

            var format = _annotationManager.GetFormat(e.RowIndex, colIdx);

            if(CellFormat.IsNullOrEmpty(format))
            {
                return;
            }

            e.CellStyle.BackColor = format.CellColor;
            e.CellStyle.ForeColor = format.FontColor;
        }

        /// <summary>
        /// True once data has loaded with at least one measurement, or when all nodes were hidden
        /// by the filter, so the hidden-node information still counts as content.
        /// </summary>
        public override bool ContainsData
        {
            get
            {
                return channelGroupsDataManager != null &&
                    (channelGroupsDataManager.NumberOfMeasurements > 0 || channelGroupsDataManager.HiddenNodes.Count > 0);
            }
        }

        /// <summary>
        /// Creates the default Table, attaches a ResizeHandler to it and binds it through
        /// SetSupportedGuiControl so that _table and _dataGridView are set.
        /// </summary>
        public override System.Windows.Forms.Control GetDefaultGuiControl()
        {
            Table table = new Table();
            new ResizeHandler(table);
            SetSupportedGuiControl(table);
            return table;
        }

        public override void Clear()
        {
           
        }

        public override string Text
        {
            get { return Localization.GetString("ViewNameTabularData"); }
        }

        public override string Name
        {
           get { return Localization.GetInvariantString("ViewNameTabularData"); }
        }

        public override int SortOrder
        {
            get { return 400; }
        }

        public override int FocusPriority
        {
            get { return 800; }
        }

        public override IEnumerable<ISimpleReportComponent> SimpleReportComponents
        {
            get { return EnumerableHelper.FromSingleItem<ISimpleReportComponent>(new TabularReport(this)); }
        }

        public override IRichReportComponent RichReportComponent
        {
            get { return new TabularRichReport(this); }
        }

        /// <summary>
        /// Returns null when there is no data; callers then receive no table.
        /// </summary>
        internal IHierarchicalTable GetHierarchicalTable(IHierarchicalColumnTableFormatter formatter)
        {
            if (ContainsData)
            {
                return new ChannelDataHierarchicalTable(channelGroupsDataManager, formatter);
            }

            return null;
        }

        /// <summary>
        /// Print component that adds the whole grid as a hierarchical table section, using the
        /// view's current node and grouping for the formatter, and allowing short tables to wrap.
        /// </summary>
        private class TabularReport : ISimpleReportComponent
        {
            private TabularDataView _parentView;

            public TabularReport(TabularDataView parentView)
            {
                _parentView = parentView;
            }

            public string Name
            {
                get { return _parentView.Text; }
            }

            public bool IsRecordSupported(IDataNodeView recordNode)
            {
                return true;
            }

            public bool ShouldIncludeByDefault
            {
                get { return true; }
            }

            public void AppendComponent(ReportPrinting.PrintReportBuilder reportBuilder)
            {
                if (_parentView.channelGroupsDataManager == null)
                    return;

                IHierarchicalColumnTableFormatter formatter = new ChannelDataHierarchicalTableFormatter(_parentView.lastDataNode, _parentView.groupBy);
                IHierarchicalTable table = _parentView.GetHierarchicalTable(formatter);
                
                IHierarchicalTableRenderer renderer = new SimpleHierarchicalTableRenderer();
                IHierarchicalTableCalculator calculator = new HierarchicalTableCalculator(table, renderer);

                ReportPrinting.SectionHierachicalTable section = new ReportPrinting.SectionHierachicalTable(table, renderer, calculator);
                section.WrapShortTables = true;
                reportBuilder.AddSection(section);
            }

            public int ComponentPrintOrder
            {
                get { return 200; }
            }
        }

        /// <summary>
        /// RTF component that outputs nothing unless data and at least one annotation exist. Each
        /// annotation becomes its own table, limited to the annotation's rows and titled with its
        /// description; annotations on rows 10–20 and 50–60 produce two tables.
        /// </summary>
        private class TabularRichReport : IRichReportComponent
        {
            private TabularDataView _parentView;

            public TabularRichReport(TabularDataView parentView)
            {
                _parentView = parentView;
            }

            public string Name
            {
                get { return _parentView.Text; }
            }

            public int ComponentPrintOrder
            {
                get { return 200; }
            }

            public void Render(RtfDocument rtb)
            {
                if (_parentView.channelGroupsDataManager == null || _parentView._annotationManager.AnnotationsCount == 0)
                    return;

                List<NamedHierarchicalTable> tables = new List<NamedHierarchicalTable>();
                IHierarchicalColumnTableFormatter formatter = new ChannelDataHierarchicalTableFormatter(_parentView.lastDataNode, _parentView.groupBy);
                IHierarchicalTable fullTable = _parentView.GetHierarchicalTable(formatter);
                NamedHierarchicalTable whole = new NamedHierarchicalTable(fullTable, Localization.GetString("RichReportTable"));

                if (_parentView._annotationManager.AnnotationsCount > 0)
                {
                    List<TabularAnnotation> annotations = _parentView._annotationManager.GetAnnotations();

                    foreach (var annotation in annotations)
                    {
                        var rowSplit = new NamedHierarchicalTable(new PartialRowsHierarchicalTable(whole, annotation.Range), annotation.Description);
                        tables.Add(rowSplit);
                    }
                }
                else
                {
                    tables.Add(whole);
                }

                foreach (NamedHierarchicalTable table in tables)
                {
                    Presentation.RtfReport.RtfHierarchicalTableRenderer renderer = new Presentation.RtfReport.RtfHierarchicalTableRenderer(table);
                    renderer.AppendToDocument(rtb);
                }
            }
        }

        [System.ComponentModel.Description("Raised when PartialDeleteRequested.")]
        public event EventHandler<TableRangeEventArgs> ChartLinkRequested;
        /// <summary>
        /// Passed as a callback to TableToChartLink from the context menu, carrying the selected
        /// row range.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough]
        protected virtual void OnChartLinkRequested(TableRangeEventArgs e)
        {
            if (ChartLinkRequested != null)
            {
                ChartLinkRequested(this, e);
            }
        }

        [System.ComponentModel.Description("Raised when PartialDeleteRequested.")]
        public event EventHandler<TableRangeEventArgs> PartialDeleteRequested;
        /// <summary>
        /// Passed as a callback to PartialRecordDelete from the context menu, carrying the selected
        /// row range.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough]
        protected virtual void OnPartialDeleteRequested(TableRangeEventArgs e)
        {
            if (PartialDeleteRequested != null)
            {
                PartialDeleteRequested(this, e);
            }
        }

        /// <summary>
        /// Re-raises the highlight from the stored ranges and annotations without recomputing them
        /// from the grid selection.
        /// </summary>
        public void RequestHightlightNow()
        {
            OnChartHighlightRequested();
        }

        /// <summary>
        /// Converts row indices to chart x values: OLE Automation dates from ActualDateTime, or
        /// milliseconds from AsIntervalsInMilliseconds when fractions are displayed. Annotation
        /// ranges are added first, then each selected range; the selection rows 5–9 become the
        /// projected times of samples 5 and 9.
        /// </summary>
        protected virtual void OnChartHighlightRequested()
        {
            if (lastDataNode == null)
                return;

            TimeMeasurement timeData = lastDataNode.TimeData;

            Func<int, double> projection = i => timeData.ActualDateTime[i].ToOADate();

            if (timeData.ShouldDisplayFractions)
            {
                projection = i => timeData.AsIntervalsInMilliseconds[i];
            }

            var highlights = new List<HighlightRange>();

            var annotations = AnnotationManager.GetAnnotations();

            foreach(var annotation in annotations)
            {
                highlights.Add(new HighlightRange(annotation.Range.GetRowRange(projection), annotation.CellFormat, annotation.Description));
            }

            // Selection highlights always use this fixed color pair, while annotation highlights
            // use each annotation's own cell format.
            var selectionFormat = new CellFormat(Color.SlateBlue, Color.Black);

            foreach (var item in _selectedDateRanges)
            {
                var element = item.Project(projection);
                highlights.Add(new HighlightRange(element, selectionFormat, Localization.GetString("ChartTableHighlight")));
            }

            OnChartHighlightRequested(new TableSelectionEventArgs(highlights));
        }

        [System.ComponentModel.Description("Raised when ChartHighlightRequested.")]
        public event EventHandler<TableSelectionEventArgs> ChartHighlightRequested;
        [System.Diagnostics.DebuggerStepThrough]
        protected virtual void OnChartHighlightRequested(TableSelectionEventArgs e)
        {
            if (ChartHighlightRequested != null)
            {
                ChartHighlightRequested(this, e);
            }
        }

        /// <summary>
        /// Exposes the annotation provider that OnChartHighlightRequested reads to build annotation
        /// highlights.
        /// </summary>
        public TabularAnnotationMenuProvider AnnotationManager
        {
            get { return _annotationManager; }
        }
    }
}
