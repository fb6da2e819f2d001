/*
 * Fetches voltage-quality criteria results for one record node on a background thread, groups them
 * by quantity, event, phase and harmonic in a fixed priority order, and shows them as a two-series
 * bar chart (95% and 100% of intervals) above a hierarchical table. Update stores the node and
 * starts UpdateAsync. GetVoltageQuality polls until results exist, builds a new ChartBarsManager
 * through CreateChartBars, and queues UpdateGui, which fills the chart axes, the table and the
 * pass/fail status. That one manager object is then shared by the tooltip and click handlers, the
 * table, the cell formatter and the chart-to-table mapping. SetSupportedGuiControl (directly or
 * through GetDefaultGuiControl) has to run before InitInternal, because InitInternal uses the
 * chartData and _dataGridView it sets.
 */
namespace Elsalix.PowerView.Analyzer.Views
{
    using Elsalix.PowerView.Analyzer.Reports;
    using Elsalix.PowerView.Analyzer.ViewSnapshots;
    using Elsalix.PowerView.Common;
    using Elsalix.PowerView.Controls;
    using Elsalix.PowerView.Presentation;
    using Elsalix.PowerView.PQ;
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;
    using ChartFX.WinForms;

    /// <summary>
    /// Chart view for voltage-quality records. Each bar stands for one
    /// quantity/event/phase/harmonic combination, and each bar has two series values: the relative
    /// error at 95% and at 100% of intervals. The table below the chart shows the same results, one
    /// table column per bar.
    /// </summary>
    internal class ChartVoltageQualityView : ChartSingleView
    {
        /// <summary>
        /// The gui control for this view,
        /// with access to the chart and the data grid view
        /// </summary>
        VoltageQualityChartWithDataGrid _voltageQualityChart;

        /// <summary>
        /// Separate variable exposing the data grid view
        /// that is inside the above referenced gui control.
        /// </summary>
        CustomGridView _dataGridView;

        /// <summary>
        /// Built in InitInternal around _dataGridView. UpdateGui hands it each new table and cell
        /// formatter to display.
        /// </summary>
        DataGridViewHierarchicalTableManager _dataGridViewHierarchicalTable;

        /// <summary>
        /// This object is what matches each chart bar with table column
        /// </summary>
        protected IChartBarsManager chartBarsManager;

        /// <summary>
        /// Set by Dispose. The polling loop, CreateChartBars and UpdateGui check it so that work
        /// still running after disposal stops early.
        /// </summary>
        protected bool disposed;
        /// <summary>
        /// A single menu instance, reused. Its items are cleared and rebuilt on every right-click.
        /// </summary>
        ContextMenuStrip _contextMenu = new ContextMenuStrip();

        /// <summary>
        /// True from construction and again after every Update, until UpdateGui runs. While it is
        /// true, ContainsData reports data, so the view is not treated as empty before its results
        /// arrive.
        /// </summary>
        bool _waitingForResults = true;

        public ChartVoltageQualityView()
        {
        }

        public override Control Control
        {
            // Returns null before SetSupportedGuiControl has run.
            get { return _voltageQualityChart; }
        }

        /// <returns>true if this view supports the record</returns>
        public override bool IsRecordSupported(IDataNodeView recordDataNode)
        {
            // Only voltage-quality record nodes are accepted; IsDataSupported applies the same
            // test to a bare node type.
            return recordDataNode.DataNodeType == DataNodeType.RecordVoltageQuality;
        }

        /// <summary>Get the number of tests that failed</summary>
        public int NumberOfEn50160Fails
        {
            // Counts failed results, not bars. A quantity that fails at both 95% and 100% adds 2.
            // FlickerPST results are filtered out before counting. The report and the status
            // banner both read this value.
            get
            {
                return _numberOfEn50160Fails;
            }
            protected set
            {
                _numberOfEn50160Fails = value;
            }
        }

        #region Event handling

        /// <summary>
        /// Handlers are detached first, so chart and grid events stop reaching this view. The flag
        /// then lets any running fetch loop leave at its next check.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            DetachHandlers();
            disposed = true;
            base.Dispose(disposing);
        }

        /// <summary>
        /// Called from InitInternal. Each source is null-guarded, so a missing chart event source
        /// or grid simply gets no handlers.
        /// </summary>
        private void AttachHandlers()
        {
            if (chartData != null && chartData.Events != null)
            {
                chartData.Events.TipPoint += new EventHandler<ChartTipEventArgs>(ChartEvents_TipPoint);
                chartData.Events.Click += new EventHandler<ChartTipEventArgs>(ChartEvents_Click);
            }

            if (_dataGridView != null)
            {
                _dataGridView.MouseDown += new MouseEventHandler(dataGridView_MouseDown);
            }
        }

        /// <summary>
        /// Removing a newly created delegate works here because delegates with the same target and
        /// method compare equal. Calling this when nothing is attached does nothing.
        /// </summary>
        private void DetachHandlers()
        {
            if (chartData != null && chartData.Events != null)
            {
                chartData.Events.TipPoint -= new EventHandler<ChartTipEventArgs>(ChartEvents_TipPoint);
                chartData.Events.Click -= new EventHandler<ChartTipEventArgs>(ChartEvents_Click);
            }

            if (_dataGridView != null)
            {
                _dataGridView.MouseDown -= new MouseEventHandler(dataGridView_MouseDown);
            }
        }

        /// <summary>
        /// Needs chartData and _dataGridView from SetSupportedGuiControl. The view options are
        /// cloned, so the overrides below apply to this chart only and leave the shared settings
        /// unchanged.
        /// </summary>
        protected override void InitInternal()
        {
            chartData.XAxisTitle = Localization.XAxisEN50160;
            AttachHandlers();

            // setup custom view options
            ViewOptions viewOptionsForThisView = SettingsHelper<ViewOptions>.Current.Clone();
            viewOptionsForThisView.Display.ChartAutoPalette = false;
            viewOptionsForThisView.Display.ChartAutoAxis = false;
            viewOptionsForThisView.Display.ChartShowDataInMultiplePanes = false;
            viewOptionsForThisView.Display.ChartShowTabularData = false;
            viewOptionsForThisView.Display.UseZoomManager = false; // getting confusing

            chartData.Init(viewOptionsForThisView);
            chartData.Properties.IgnoreUpdating = true;

            // The table manager is created only after the grid is known. UpdateGui depends on it
            // being non-null.
            _dataGridViewHierarchicalTable = new DataGridViewHierarchicalTableManager(_dataGridView);
        }

        /// <summary>
        /// Before any results exist chartBarsManager is null. The resulting exception is caught and
        /// logged, and the chart keeps its default tip text. A null tooltip also leaves e.Text
        /// unchanged.
        /// </summary>
        private void ChartEvents_TipPoint(object sender, ChartTipEventArgs e)
        {
            try
            {
                string tooltip = chartBarsManager.GetTooltip(e.Point, e.Series);
                if (tooltip != null)
                    e.Text = tooltip;
            }
            catch (Exception ex)
            {
                Log.WriteException(this, ex);
            }
        }

        /// <summary>
        /// Negative indices come from clicks that miss a bar. The series index picks the
        /// percentage: clicking series 1 on point 3 gives the 100% result of the fourth bar. Only
        /// multiple-harmonics-analysis results raise HarmonicsClicked.
        /// </summary>
        void ChartEvents_Click(object sender, ChartTipEventArgs e)
        {
            if (chartBarsManager == null)
                return;
            if (e.Point < 0 || e.Series < 0)
                return;
            PQCriteriaResult en50160Result = chartBarsManager.GetEn50160Result(e.Point, e.Series);
            if (en50160Result == null)
                return;
            if (en50160Result.QuantityInfo.QuantityType == QuantityType.MultipleHarmonicsAnalysis)
            {
                OnHarmonicsClicked(en50160Result);
            }
        }

        /// <summary>
        /// Raised on the GUI thread from chart clicks, with this view and the clicked 100%/95%
        /// criteria result.
        /// </summary>
        public event Action<ChartVoltageQualityView, PQCriteriaResult> HarmonicsClicked;

        private void OnHarmonicsClicked(PQCriteriaResult result)
        {
            // The delegate is copied to a local first, so an unsubscribe between the null test and
            // the call cannot leave a null to invoke.
            var ev = HarmonicsClicked;
            if (ev != null)
                ev(this, result);
        }

        #endregion Event handling

        #region Chart Management

        /// <summary>
        /// Reset and recounted on every CreateChartBars run.
        /// </summary>
        private int _numberOfEn50160Fails;

        /// <summary>
        /// Written by the worker thread in GetVoltageQuality and read by UpdateGui on the GUI
        /// thread after it has been queued.
        /// </summary>
        private IPQAnalysisResults _en50160Results;

        /// <summary>
        /// True while a fetch is running. It is volatile because UpdateAsync reads it on the
        /// calling thread and the worker clears it.
        /// </summary>
        private volatile bool _working;
        /// <summary>
        /// Set by every UpdateAsync call and cleared at the start of each fetch. If it is still set
        /// when a fetch ends, another fetch is started.
        /// </summary>
        private volatile bool _updatePending;

        public override bool IsDataSupported(DataNodeType dataNodeType)
        {
            return dataNodeType == DataNodeType.RecordVoltageQuality;
        }

        /// <summary>
        /// This method is called if anything happened to the records.
        /// </summary>
        public override void Update(IDataNodeView dataNode)
        {
            // Clearing the status with null removes the previous pass/fail banner while the new
            // results are being computed.
            _waitingForResults = true;
            _dataNode = dataNode;
            _voltageQualityChart.SetResultInfoStatus(null);
            Log.WriteLine(this, "Update calling async");
            UpdateAsync();
            Log.WriteLine(this, "Update calling async after");
        }

        /// <summary>
        /// Example: Update A starts a fetch. Update B arrives while it runs, so it only sets
        /// _updatePending and returns. If B arrives before the fetch clears the flag, the fetch
        /// already reads B's node. If B arrives after, the finally block sees the flag and fetches
        /// again.
        /// </summary>
        private void UpdateAsync()
        {
            // An update that comes while a fetch runs is fetched again once that fetch ends.
            _updatePending = true;
            if (_working)
                return;
            _working = true;
            // Async.Do is given GetVoltageQuality; _working stays true until that method's finally
            // block runs.
            Async.Do(GetVoltageQuality);
        }

        /// <summary>
        /// Gets the results that should be displayed in the view.
        /// </summary>
        protected virtual void GetVoltageQuality()
        {
            try
            {
                Log.WriteLine(this, "GetVoltageQuality");
                // Cleared before _dataNode is read, so any Update that stores a newer node after
                // this point is seen as pending when the fetch ends.
                _updatePending = false;
                // A local copy keeps this fetch on one node even if Update replaces _dataNode
                // meanwhile.
                var node = _dataNode;
                if (node == null)
                    return;

                IVoltageQualityCalculator en50160Calculator = CreateEn50160Calculator(node);
                _en50160Results = node.GetVoltageQualityResults(en50160Calculator);
                // A null result means the node has not produced results yet. The loop retries
                // every 100 ms and stops only when results appear or the view is disposed. Because
                // disposed is tested after the sleep and fetch, at least one retry happens even
                // after disposal.
                while (_en50160Results == null)
                {
                    System.Threading.Thread.Sleep(100);
                    _en50160Results = node.GetVoltageQualityResults(en50160Calculator);
                    if (disposed)
                        return;
                }
                // The new chartBarsManager must exist before UpdateGui is queued, because
                // UpdateGui reads it immediately.
                CreateChartBars(_en50160Results);
                Log.WriteLine(this, "GetVoltageQuality done");

                // Results go to the GUI thread through the queue, because chart and grid controls
                // are updated there.
                GuiThreadQueue.Add(UpdateGui);
            }
            finally
            {
                // Runs on every exit path, including the early return for a null node, disposal
                // and exceptions. After disposal no further fetch is started.
                _working = false;
                if (_updatePending && !disposed)
                    UpdateAsync();
            }
        }

        /// <summary>
        /// Builds a calculator from the node's criteria provider and an intervals provider over the
        /// node's parent record.
        /// </summary>
        private IVoltageQualityCalculator CreateEn50160Calculator(IDataNodeView dataNode)
        {
            IPQCriteriaProvider pqCriteriaProvider = dataNode.PQCriteriaProvider;
            IIntervalsProvider intervalsProvider = GetIntervalsProvider(dataNode.ParentRecord, pqCriteriaProvider);
            return new VoltageQualityCalculator(intervalsProvider, pqCriteriaProvider);
        }

        /// <summary>
        /// Always returns a FullIntervalsProvider, built from the record and the criteria provider.
        /// </summary>
        private IIntervalsProvider GetIntervalsProvider(PQDataSingleRecord pqRec, IPQCriteriaProvider criteriaProvider)
        {
            return new FullIntervalsProvider(pqRec, criteriaProvider);
        }

        /// <summary>
        /// Derived classes can override this method if they wish
        /// to create chart and table data in a namespecific way.
        /// </summary>
        protected virtual void CreateChartBars(IPQAnalysisResults en50160Results)
        {
            // Results go through two passes. The first groups results by UniqueAnalysisInfo and
            // counts failures. The second makes sure every group holds both percentages, orders
            // each group, and hands the bars to a new ChartBarsManager.
            _numberOfEn50160Fails = 0;

            // first order the object in the desired ordering
            // specified in the UniqueAnalysisInfo class
            SortedDictionary<UniqueAnalysisInfo, SmartQUList<PQCriteriaResult>> qualityDataDictionary
                = new SortedDictionary<UniqueAnalysisInfo, SmartQUList<PQCriteriaResult>>();

            // Results are read in the order the analysis returns them; the ordering of bars comes
            // only from the sorted dictionary.
            foreach (PQCriteriaResult result in en50160Results.Results)
            {
                if (disposed)
                    return;

                // quantity specific filtering
                if (result.QuantityInfo.QuantityTypeWithoutQualifierAndSign == QuantityType.FlickerPST)
                    continue;

                // SortedDictionary uses UniqueAnalysisInfo.CompareTo to find keys, not Equals or
                // GetHashCode. So results with the same quantity type, event type, phase and
                // harmonic number fall into one group.
                UniqueAnalysisInfo analysisInfo = new UniqueAnalysisInfo(result);
                SmartQUList<PQCriteriaResult> quantityDataList = null;
                if (!qualityDataDictionary.TryGetValue(analysisInfo, out quantityDataList))
                {
                    quantityDataList = new SmartQUList<PQCriteriaResult>();
                    qualityDataDictionary.Add(analysisInfo, quantityDataList);
                }
                quantityDataList.Add(result);
                // Each failing result counts once. A group with both 95% and 100% results failing
                // adds 2.
                if (!result.Passed)
                    _numberOfEn50160Fails++;
            }

            // then fill the structures to use for chart and table
            if (disposed)
                return;
            // Filled in ascending key order, so bar order follows the priority in
            // UniqueAnalysisInfo.CompareTo.
            SortedListOfBars sortedListOfBars = new SortedListOfBars();
            foreach (KeyValuePair<UniqueAnalysisInfo, SmartQUList<PQCriteriaResult>> pair in qualityDataDictionary)
            {
                // merge two percentages (always generated as 95% and 100%)
                // into one object and add a new percentage to it
                // with that new percentage error rate being the one
                // that specified in the first en50160 criteria result
                // for displaying a second bar (bars of different percenatage)
                // in the same chart
                if (pair.Value.Count == 1)
                {
                    // Example: a group with only a 100% result gets a deep copy marked 95%. The
                    // copy's relative error is NaN, so that bar's 95% value carries no number. The
                    // flip below sends 100 to 95 and every other percentage to 100.
                    PQCriteriaResult mergableCriteria = pair.Value[0].GetUniqueDeepCopy();
                    mergableCriteria.MaxRelativeError = double.NaN; // not a valid value to merge in rel. error
                    if (mergableCriteria.PQCriteria.PercentOfIntervalsToConsider == 100)
                        mergableCriteria.PQCriteria.PercentOfIntervalsToConsider = 95;
                    else
                        mergableCriteria.PQCriteria.PercentOfIntervalsToConsider = 100;
                    pair.Value.Add(mergableCriteria);
                }

                // sort criterias by their percentages
                // so that they are always in the 95% 100% order
                pair.Value.Sort(ExtendedComparer<PQCriteriaResult>.CompareBy(x => (int)(x.PQCriteria.PercentOfIntervalsToConsider * 10)));

                // The sort keys on the percentage times ten, cast to int (95 gives 950, 100 gives
                // 1000). So index 0 holds the 95% result and index 1 the 100% result.
                // GenerateChartBars, GetTooltip and GetEn50160Result all rely on this order.
                sortedListOfBars.Add(pair.Value);
            }

            // save the result of en50160 merges
            if (disposed)
                return;
            // The manager is swapped in only after the whole list is built. A disposal part-way
            // through leaves the previous manager in place.
            chartBarsManager = ChartBarsManager.CreateFrom(sortedListOfBars);
        }

        /// <summary>
        /// Always executed in the GUI thread.
        /// </summary>
        protected virtual void UpdateGui()
        {
            // Reads the results and the manager published by the worker. If the view was disposed
            // meanwhile, it does nothing.
            if (disposed)
                return;

            try
            {
                // Cleared before any early return, so ContainsData now depends only on whether
                // bars exist.
                _waitingForResults = false;
                IPQAnalysisResults results = _en50160Results;
                if (results == null)
                    return;
                ProcessingOptions options = new ChartFxProcessingOptions(1e108);
                // With no bars the chart is left as it is, and the views are told to hide empty
                // ones. ContainsData returns false from here on, so this view can be hidden.
                if (chartBarsManager.CategoryAxis.Count == 0)
                {
                    NotifyViewsRefresh();
                    return;
                }
                chartData.PrepareForNewData();
                // The category labels form the X axis, one label per bar.
                chartData.AddToXAxis(new GenericAxis<string>(chartBarsManager.CategoryAxis));
                // ValueAxis holds exactly two series, 95% first and 100% second. These become the
                // chart series indices seen by the tip and click handlers.
                foreach (List<float> valueAxisSeries in chartBarsManager.ValueAxis)
                {
                    chartData.AddToYAxis(new FloatAxis(valueAxisSeries, options));
                }

                // Bar values are relative errors on a scale where 100 is the normalized threshold.
                // The red line marks that limit.
                chartData.AddHorizontalLine(100, Color.Red, Localization.GetString("NormalizedThreshold"), 1, System.Drawing.Drawing2D.DashStyle.Solid);
                chartData.DisplayGatheredData();

                // set chart properties for better visualization of this data
                chartData.Properties.XAxisStep = 1;
                // The Y range is fixed at 0 to 120, so the threshold line always sits at the same
                // height, with some room above it.
                chartData.Properties.YAxisMax = 120;
                chartData.Properties.YAxisMin = 0;

                // The manager's Table getter builds a new table on every call, so the result is
                // stored once. CopyTable and the print report reuse it.
                _table = chartBarsManager.Table;
                _cellFormatter = chartBarsManager.CellFormatter;
                _dataGridViewHierarchicalTable.DisplayData(_table, _cellFormatter);
                // The splitter fraction gives the grid its preferred height. Example: a client
                // height of 600 and a preferred grid height of 150 give (600 - 150) / 600 = 0.75
                // for the chart.
                _voltageQualityChart.SetSplitterPosition(((double)_voltageQualityChart.ClientRectangle.Height - (double)_dataGridView.PreferredSize.Height) / _voltageQualityChart.ClientRectangle.Height);
                _voltageQualityChart.SetChartToTableRelation(chartBarsManager);
                // The banner takes the overall pass flag from the analysis results and the failure
                // count from CreateChartBars. GetDetailsTextMessage is passed as a callback to
                // word the details line.
                _voltageQualityChart.SetResultInfoStatus(new VoltageQualityResultInfo.ResultInfo(results.Passed, _numberOfEn50160Fails), GetDetailsTextMessage);
            }
            catch (Exception e)
            {
                Log.WriteException(this, e);
            }
        }

        private void NotifyViewsRefresh()
        {
            // Sends the MustHideEmptyViews notice through the shared view options, so that views
            // reporting no data can be hidden.
            SettingsHelper<ViewOptions>.Current.Display.NotifyViews(ChangedDataImpact.MustHideEmptyViews);
        }

        /// <summary>
        /// Virtual, so a derived view can word the details text for the given count in another way.
        /// </summary>
        protected virtual string GetDetailsTextMessage(int numberOfQuantitiesOutsideLimits)
        {
            return Localization.GetTextNumberOfQuantitiesOutsideLimits(numberOfQuantitiesOutsideLimits);
        }

        /// <summary>
        /// Used for format manipulation such as phase coloring on columns
        /// </summary>
        private DataGridViewHierarchicalTableManager.ICellFormatter _cellFormatter;

        /// <summary>
        /// The path to the en50160 source that was previously updated (passed in Update() function)
        /// </summary>
        IDataNodeView _dataNode;

        /// <summary>
        /// The full table that is displayed in this view
        /// Can be transposed, etc.
        /// </summary>
        IHierarchicalTable _table;

        #endregion Chart Management

        #region Data Grid Context Menu

        /// <summary>
        /// mouse down event for the associated data grid view.
        /// This code is necessary to display the context menu at the click.
        /// </summary>
        void dataGridView_MouseDown(object sender, MouseEventArgs e)
        {
            // The hit test runs before the button check. Row and column are -1 when the point is
            // not on a cell.
            DataGridView.HitTestInfo hitTestInfo = _dataGridView.HitTest(e.X, e.Y);
            if (e.Button == MouseButtons.Right)
            {
                // Right-clicking an unselected cell makes it the only selection, so "copy cell"
                // acts on what was clicked. Right-clicking an already selected cell keeps a
                // multi-cell selection as it is.
                if (hitTestInfo.RowIndex >= 0 && hitTestInfo.ColumnIndex >= 0 && !_dataGridView.Rows[hitTestInfo.RowIndex].Cells[hitTestInfo.ColumnIndex].Selected)
                {
                    _dataGridView.ClearSelection();
                    _dataGridView.Rows[hitTestInfo.RowIndex].Cells[hitTestInfo.ColumnIndex].Selected = true;
                }

                // The items are rebuilt on every click, so the menu always matches
                // AppendMenuItems.
                _contextMenu.Items.Clear();
                AppendMenuItems(_contextMenu.Items);
                _contextMenu.Show(_dataGridView, e.X, e.Y);
            }
        }

        private void AppendMenuItems(ToolStripItemCollection menu)
        {
            // Both items call CopyTable: the first with the selection only, the second with the
            // whole table. The shortcut keys are shown on the items.
            menu.Add(new ToolStripMenuItem(Localization.GetString("TableCopyCellMenu"), Analyzer.Properties.Resources.TableRowSelectedHS, TableCopyCellMenu_Click, Keys.Control | Keys.C));
            menu.Add(new ToolStripMenuItem(Localization.GetString("TableCopyEntireTableMenu"), Analyzer.Properties.Resources.TableAllSelectedHS, TableCopyEntireTableMenu_Click, Keys.Shift | Keys.Control | Keys.C));
        }

        // copy entire cell (not only displayed portion)
        private void TableCopyCellMenu_Click(object sender, EventArgs e)
        {
            // Copies the full text of the table cells, not just the visible part of the grid.
            CopyTable(true);
        }

        private void TableCopyEntireTableMenu_Click(object sender, EventArgs e)
        {
            CopyTable(false);
        }

        /// <summary>
        /// Wraps _table as an export table titled with the view's Text. When only selected cells
        /// are wanted, it narrows that table to the grid's current selection range. The result is
        /// written as tab-delimited text to the clipboard.
        /// </summary>
        private void CopyTable(bool selectedCellsOnly)
        {
            TabDelimitedExport export = new TabDelimitedExport();
            IExportTable fullTable = new HierarchicalTableExportTable(_table, Text);
            IExportTable data = fullTable;
            if (selectedCellsOnly)
                data = new PartialExportTable(fullTable, new DataGridViewSelectionRange(_dataGridView));
            using (System.IO.StringWriter writer = new System.IO.StringWriter())
            {
                export.TransformSingleTable(data, writer);
                Clipboard.SetText(writer.ToString());
            }
        }

        #endregion Data Grid Context Menu

        #region Gui Control Accessors

        /// <summary>
        /// Creates the composite chart-and-grid control and wires it in, so this path and
        /// SetSupportedGuiControl leave the view in the same state.
        /// </summary>
        public override Control GetDefaultGuiControl()
        {
            VoltageQualityChartWithDataGrid x = new VoltageQualityChartWithDataGrid();
            SetSupportedGuiControl(x);
            return x;
        }

        /// <summary>
        /// Expects a VoltageQualityChartWithDataGrid, because the following lines use its chart and
        /// grid directly.
        /// </summary>
        public override void SetSupportedGuiControl(Control control)
        {
            _voltageQualityChart = control as VoltageQualityChartWithDataGrid;
            chartData = new En50160ChartData(this, _voltageQualityChart.AxChart);
            // Snapshot property changes from the chart data are passed on through
            // OnSnapshotDataChanged.
            chartData.SnapshotDataChanged += chartData_SnapshotDataChanged;
            _dataGridView = _voltageQualityChart.DataGridView;
            // Alternating rows get the default style, so rows do not alternate in color and only
            // the cell formatter shades them.
            _dataGridView.AlternatingRowsDefaultCellStyle = _dataGridView.DefaultCellStyle;
        }

        void chartData_SnapshotDataChanged(object sender, SnapshotPropertyEventArgs e)
        {
            OnSnapshotDataChanged(e);
        }

        #endregion Gui Control Accessors

        #region Info

        /// <summary>
        /// Content changes come through Update when records change, not through polling by the
        /// host.
        /// </summary>
        public override bool IsStatic
        {
            get
            {
                // data will be updated through notification
                // from the records (such as when records are added and removed).
                return true;
            }
        }

        public override string Text
        {
            get
            {
                return Localization.GetString("ViewNameChartVoltageQuality");
            }
        }

        /// <summary>
        /// Uses the invariant form of the same resource key as Text, so the name does not depend on
        /// the UI language.
        /// </summary>
        public override string Name
        {
            get
            {
                return Localization.GetInvariantString("ViewNameChartVoltageQuality");
            }
        }

        public override bool ContainsData
        {
            get
            {
                // True while a fetch is pending, or when the last fetch produced at least one bar.
                return _waitingForResults || (chartBarsManager != null && chartBarsManager.CategoryAxis.Count > 0);
            }
        }

        public override IEnumerable<ISimpleReportComponent> SimpleReportComponents
        {
            get
            {
                // The simple report has one component: the pass/fail text, the chart image and the
                // table.
                return EnumerableHelper.FromSingleItem<ISimpleReportComponent>(new VoltageQualityReport(this));
            }
        }

        public override IRichReportComponent RichReportComponent
        {
            get
            {
                // The rich report exports the current chart under the view's title.
                return new ChartRtfReport(chartData.Chart, this, Text);
            }
        }

        public override int SortOrder
        {
            get
            {
                // SortOrder and FocusPriority are both fixed at 200.
                return 200;
            }
        }

        public override int FocusPriority
        {
            get
            {
                return 200;
            }
        }

        #endregion Info

        /// <summary>
        /// Grouping key and sort order for criteria results. Ordering goes by the priority of the
        /// quantity type, then event type, then phase number, then harmonic number. Phases and
        /// harmonics of one quantity therefore end up next to each other.
        /// </summary>
        protected class UniqueAnalysisInfo : IComparable<UniqueAnalysisInfo>
        {
            private readonly QuantityInfo _quantityInfo;
            private readonly EventType _eventType;
            public QuantityInfo QuantityInfo { get { return _quantityInfo; } }
            public EventType EventType { get { return _eventType; } }
            /// <summary>
            /// Events are labeled by event type and phase; all other quantities by their symbol and
            /// phase.
            /// </summary>
            public string Description { get { return GetDescription(_quantityInfo, _eventType); } }

            public static string GetDescription(QuantityInfo quantityInfo, EventType eventType)
            {
                if (quantityInfo.QuantityType == QuantityType.Events)
                    return Localization.GetEventPhaseShort(eventType, quantityInfo.PhaseNumber);
                return Localization.GetSymbolPhase(quantityInfo);
            }

            /// <summary>
            /// Equal when both are the same concrete type and have the same QuantityInfo and
            /// EventType. QuantityInfo is compared with its own != operator.
            /// </summary>
            public override bool Equals(object obj)
            {
                if (ReferenceEquals(this, obj))
                    return true;
                if (obj != null && obj.GetType().Equals(this.GetType()))
                {
                    UniqueAnalysisInfo o = obj as UniqueAnalysisInfo;
                    if (o != null)
                    {
                        if (QuantityInfo != o.QuantityInfo)
                            return false;
                        if (EventType != o.EventType)
                            return false;
                        return true;
                    }
                }
                return base.Equals(obj);
            }

            /// <summary>
            /// Both operators call Equals on the left operand.
            /// </summary>
            public static bool operator ==(UniqueAnalysisInfo a, UniqueAnalysisInfo b)
            {
                return a.Equals(b);
            }

            public static bool operator !=(UniqueAnalysisInfo a, UniqueAnalysisInfo b)
            {
                return !a.Equals(b);
            }

            public override int GetHashCode()
            {
                // Packs the key into one int: harmonic shifted by 24, phase by 18, event type by
                // 10, and the quantity type value in the low bits. Example: harmonic 5 and phase 2
                // add 83886080 + 524288 to the event and type bits. In the code shown, this hash
                // appears only in ToString.
                return _quantityInfo.HarmonicNumber << 24 | _quantityInfo.PhaseNumber << 18 | (int)_eventType << 10 | (int)_quantityInfo.QuantityType;
            }

            public UniqueAnalysisInfo(PQCriteriaResult analysis)
            {
                // Only the quantity info and the event type are kept. Percentage, thresholds and
                // errors do not take part in grouping.
                _quantityInfo = analysis.QuantityInfo;
                _eventType = analysis.EventType;
            }

            /// <summary>
            /// A lower number sorts first. Example: VoltageTHD (10) against Voltage (120) gives
            /// -110, so THD comes first. Any type not listed gets int.MaxValue.
            /// </summary>
            private int GetPriorityForEn50160(QuantityType qType)
            {
                switch (qType)
                {
                    case QuantityType.VoltageTHD: return 10;
                    case QuantityType.VoltageHarmonic: return 20;
                    case QuantityType.VoltageInterHarmonic: return 30;
                    case QuantityType.TotharmU: return 40;
                    case QuantityType.MultipleHarmonicsAnalysis: return 50;
                    case QuantityType.KFactor: return 60;
                    case QuantityType.FlickerPST: return 80;
                    case QuantityType.FlickerPLT: return 90;
                    case QuantityType.FluctuationsOvladnost: return 100;
                    case QuantityType.FluctuationsRapidVoltageChanges: return 110;
                    case QuantityType.Voltage: return 120;
                    case QuantityType.Frequency: return 130;
                    case QuantityType.VoltageUnsymmetryNegative: return 140;
                    case QuantityType.ApparentPowerVI: return 150;
                    case QuantityType.Events: return 160;
                    case QuantityType.RestVoltage: return 170;
                    default: return int.MaxValue;
                }
            }

            /// <summary>
            /// Event types sort by their enum value.
            /// </summary>
            private int GetPriorityForEn50160(EventType eType)
            {
                return (int)eType;
            }

            /// <summary>
            /// determines which analysis should be displayed first in the table
            /// </summary>
            public int CompareTo(UniqueAnalysisInfo other)
            {
                // if quantitities do not match in quantity type
                if (QuantityInfo.QuantityType != other.QuantityInfo.QuantityType)
                {
                    // The listed priorities are all distinct, so a zero difference between two
                    // different types can occur only when neither type is listed. That case throws
                    // here.
                    int result = GetPriorityForEn50160(QuantityInfo.QuantityType) - GetPriorityForEn50160(other.QuantityInfo.QuantityType);
                    if (result == 0)
                        throw new NotImplementedException("Priority not defined when comparing " + QuantityInfo.QuantityType + " and " + other.QuantityInfo.QuantityType);
                    return result;
                }
                else if (EventType != other.EventType)
                {
                    return GetPriorityForEn50160(EventType) - GetPriorityForEn50160(other.EventType);
                }
                else if (QuantityInfo.PhaseNumber != other.QuantityInfo.PhaseNumber)
                {
                    // Lower phase numbers first. For the same phase, lower harmonic numbers come
                    // first.
                    return QuantityInfo.PhaseNumber - other.QuantityInfo.PhaseNumber;
                }
                else return QuantityInfo.HarmonicNumber - other.QuantityInfo.HarmonicNumber;
            }

            public override string ToString()
            {
                // Text for debugging only; the hash is shown as eight hex digits.
                return "Quantity: " + EnumHelper<QuantityType>.ToString(_quantityInfo.QuantityType) +
                    ", Event: " + EnumHelper<EventType>.ToString(_eventType) +
                    ", Hash: " + String.Format("{0:x8}", GetHashCode());
            }
        }

        /// <summary>
        /// Table built from the manager's bars. Column 0 holds the row labels and each further
        /// column one bar. The two rows are the 95% and 100% results. The three header levels are
        /// the quantity type with its reference value, the threshold range, and the symbol/phase of
        /// each bar.
        /// </summary>
        private class VoltageQualityTable : IHierarchicalTable
        {
            /// <summary>
            /// One entry per bar. It holds the bar's column index, how many columns remain from
            /// that bar to the end of its group, and the bar's first criteria. Example: a group of
            /// bars 0 to 2 gives (0,3), (1,2) and (2,1).
            /// </summary>
            private class SameQuantityColumnSpan
            {
                readonly int _column;
                readonly int _columnSpan;
                readonly PQCriteria _en50160Criteria;

                public int Column
                {
                    get
                    {
                        return _column;
                    }
                }

                public int ColumnSpan
                {
                    get
                    {
                        return _columnSpan;
                    }
                }

                public PQCriteria PQCriteria
                {
                    get
                    {
                        return _en50160Criteria;
                    }
                }

                public SameQuantityColumnSpan(int column, int columnSpan, PQCriteria PQCriteria)
                {
                    _column = column;
                    _columnSpan = columnSpan;
                    _en50160Criteria = PQCriteria;
                }

                public override string ToString()
                {
                    return "Col:" + _column + ", Span:" + _columnSpan + ", QType:" + _en50160Criteria.QuantityInfo.QuantityType;
                }
            }

            /// <summary>
            /// Indexed by bar number, which is data column number minus 1.
            /// </summary>
            private List<SameQuantityColumnSpan> _sameQuantityColumnSpan;
            private SortedListOfBars _sortedQualityData;

            public VoltageQualityTable(ChartBarsManager chartBarsManager)
            {
                _sortedQualityData = chartBarsManager.SortedListOfBars;
                _sameQuantityColumnSpan = new List<SameQuantityColumnSpan>();
                // startIdx is the first bar of the open group. endIdx counts bars seen so far and
                // equals i after its increment.
                int startIdx = 0;
                int endIdx = 0;
                // This walks the bars one past the start and closes a group when the next bar's
                // quantity type (without qualifier and sign) changes. A group also closes when its
                // thresholds change, unless the next bar is a marked event. Because && binds
                // tighter than ||, the test reads "type differs OR (thresholds differ AND next is
                // not Events)".
                for (int i = 1; i < _sortedQualityData.Count + 1; i++)
                {
                    endIdx++;
                    PQCriteriaResult analyzedClass = _sortedQualityData[i - 1][0];
                    // If the first entry of a bar has quantity type None, the second entry's
                    // information is used for the comparison.
                    if (analyzedClass.QuantityInfo.QuantityType == QuantityType.None)
                        analyzedClass = _sortedQualityData[i - 1][1];
                    // The last bar has nothing to compare with, so the open group is flushed here.
                    if (i == _sortedQualityData.Count)
                    {
                        for (int j = startIdx; j < endIdx; j++)
                        {
                            _sameQuantityColumnSpan.Add(new SameQuantityColumnSpan(j, endIdx - j, _sortedQualityData[j][0].PQCriteria));
                        }
                        continue;
                    }

                    PQCriteriaResult analysisToCompare = _sortedQualityData[i][0];
                    if (analysisToCompare.QuantityInfo.QuantityType == QuantityType.None)
                        analysisToCompare = _sortedQualityData[i][1];
                    if (analyzedClass.QuantityInfo.QuantityTypeWithoutQualifierAndSign != analysisToCompare.QuantityInfo.QuantityTypeWithoutQualifierAndSign
                        || (analyzedClass.PQCriteria.MaxThreshold != analysisToCompare.PQCriteria.MaxThreshold
                        || analyzedClass.PQCriteria.MinThreshold != analysisToCompare.PQCriteria.MinThreshold)
                        && analysisToCompare.QuantityInfo.QuantityType != QuantityType.Events)
                    {
                        // Writes one span entry per bar of the closing group, each counting down
                        // to the group end.
                        for (int j = startIdx; j < endIdx; j++)
                        {
                            _sameQuantityColumnSpan.Add(new SameQuantityColumnSpan(j, endIdx - j, _sortedQualityData[j][0].PQCriteria));
                        }
                        // The next group starts at bar i.
                        startIdx = i;
                        endIdx = i;
                    }
                }
            }

            public int NumberOfDataColumns
            {
                get
                {
                    // One more than the bar count, because column 0 is the label column.
                    return _sortedQualityData.Count + 1;
                }
            }

            public int NumberOfRows
            {
                get
                {
                    // Row 0 is the 95% result and row 1 the 100% result, matching the sort in
                    // CreateChartBars.
                    return 2;
                }
            }

            public int NumberOfColumnHeaderLevels
            {
                get
                {
                    return 3;
                }
            }

            public int NumberOfLeftmostColumnsToUseAsRowHeaders
            {
                get
                {
                    // row header is just the
                    // percentage at the leftmost column.
                    return 1;
                }
            }

            /// <summary>
            /// Level 2 (symbol/phase) gives each bar its own cell. Levels 0 and 1 span to the end
            /// of the group, except that event thresholds at level 1 get one cell each. Example: a
            /// group of three bars starting at data column 1 spans 3 at level 0.
            /// </summary>
            public int GetColumnHeaderColumnSpan(int level, int dataColumnNumber)
            {
                if (level == 2)
                {
                    return 1;
                }

                if (dataColumnNumber == 0)
                {
                    // EN50160 First row
                    return 1;
                }

                if (level == 1)
                {
                    if (_sameQuantityColumnSpan[dataColumnNumber - 1].PQCriteria.QuantityInfo.QuantityType == QuantityType.Events)
                        return 1;
                }

                return _sameQuantityColumnSpan[dataColumnNumber - 1].ColumnSpan;
            }

            public int GetColumnHeaderRowSpan(int level, int dataColumnNumber)
            {
                if (level == 0 && dataColumnNumber == 0)
                {
                    // The label column's header covers all three header levels; every other header
                    // cell spans one row.
                    return 3;
                }
                return 1;
            }

            /// <summary>
            /// Header texts come from each bar's first criteria. Column 0 shows only the "percent
            /// considered" label.
            /// </summary>
            public string GetColumnHeaderText(int level, int dataColumnNumber)
            {
                if (dataColumnNumber == 0)
                {
                    //EN50160 First row
                    return Localization.GetString("PercentConsidered");
                }

                PQCriteria PQCriteria = _sameQuantityColumnSpan[dataColumnNumber - 1].PQCriteria;
                switch (level)
                {
                    case 0:
                        {
                            string qType = Localization.GetQuantityType(PQCriteria.QuantityInfo.QuantityTypeWithoutQualifierAndSign);
                            string value;
                            // Events show only the quantity type name; other quantities add their
                            // reference value with its unit.
                            if (PQCriteria.QuantityInfo.QuantityType != QuantityType.Events)
                                value = Localization.GetValueWithUnit(PQCriteria.ReferenceValue, PQCriteria.UnitInfo);
                            else
                                return qType;
                            return qType + " (" + value + ")";
                        }
                    case 1:
                        {
                            string minErr, maxErr;
                            // Non-event thresholds are shown as absolute values with units. Event
                            // thresholds are shown as plain numbers rounded to whole numbers, for
                            // example "0 ... 5".
                            if (PQCriteria.QuantityInfo.QuantityType != QuantityType.Events)
                            {
                                minErr = Localization.GetValueWithUnit(PQCriteria.GetAbsoluteMinThreshold(), PQCriteria.UnitInfo);
                                maxErr = Localization.GetValueWithUnit(PQCriteria.GetAbsoluteMaxThreshold(), PQCriteria.UnitInfo);
                            }
                            else
                            {
                                double value = PQCriteria.GetAbsoluteMinThreshold();
                                minErr = value.ToString("0");
                                maxErr = PQCriteria.GetAbsoluteMaxThreshold().ToString("0");
                            }
                            return minErr + " ... " + maxErr;
                        }
                    case 2:
                        {
                            // nonnull is asured because table is gereated after chart bars
                            PQCriteriaResult analyzedClass = _sortedQualityData[dataColumnNumber - 1][0];
                            // Uses the second entry when the first has quantity type None, as the
                            // constructor does.
                            if (analyzedClass.QuantityInfo.QuantityType == QuantityType.None)
                                analyzedClass = _sortedQualityData[dataColumnNumber - 1][1];
                            if (analyzedClass.QuantityInfo.QuantityType != QuantityType.Events)
                                return Localization.GetSymbolPhaseUnit(analyzedClass);
                            return Localization.GetEventPhaseShort(analyzedClass.EventType);
                        }
                }
                return String.Empty;
            }

            /// <summary>
            /// Column 0 holds the row labels. The other columns show the 95% or 100% result of the
            /// matching bar.
            /// </summary>
            public string GetTableValue(int dataColumnNumber, int row)
            {
                if (dataColumnNumber == 0)
                {
                    //EN50160 First row
                    if (row == 0)
                    {
                        return Localization.GetString("EN50160Limit");
                    }
                    else
                    {
                        return Localization.GetString("EN50160AllIntervals");
                    }
                }

                if (row < 0)
                    return String.Empty;

                // Shifts past the label column, so data column 1 reads bar 0.
                dataColumnNumber--;

                if (dataColumnNumber < 0 || dataColumnNumber >= _sortedQualityData.Count)
                    return "";
                SmartQUList<PQCriteriaResult> dataValues = _sortedQualityData[dataColumnNumber];
                if (row >= dataValues.Count)
                    return "";

                // criterias are sorted with 95% first 100% second.
                PQCriteriaResult value = dataValues[row];
                // The display setting is read on every call, so changing it affects the next
                // redraw without rebuilding the table.
                if (!SettingsHelper<ViewOptions>.Current.Display.ShowEN50160ResultsAsRange)
                    return Localization.GetMaximumErrorOnly(value);
                return Localization.GetRangeError(value);
            }

            public bool ShouldRenderCellAsHeader(int dataColumnNumber, int row)
            {
                return false;
            }

            /// <summary>
            /// This table is not applicable because it is not a measurement result.
            /// </summary>
            public List<TitleRow> GetTitleRows()
            {
                // No title rows; the same holds for GetHeaderTitleRows.
                return null;
            }

            public List<TitleRow> GetHeaderTitleRows()
            {
                return null;
            }
        }

        /// <summary>
        /// Right-aligns all cells and tints rows by phase: row index plus one is the phase. Rows 0
        /// to 2 get a lighter phase color, the lightening amount being 32.
        /// </summary>
        protected class VoltageQualityCellFormatter : DataGridViewHierarchicalTableManager.ICellFormatter
        {
            private readonly IChartBarsManager _chartBarsManager;
            public VoltageQualityCellFormatter(IChartBarsManager chartBarsManager)
            {
                _chartBarsManager = chartBarsManager;
            }

            public void ApplyCellStyle(DataGridViewCellFormattingEventArgs e)
            {
                e.CellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
                ColorScheme colorScheme = SettingsHelper<ViewOptions>.Current.Display.TextColorScheme;
                // Example: row 0 becomes phase 1 and row 1 phase 2. This table has two rows, so
                // only those two are tinted.
                int phase = e.RowIndex + 1;
                if (phase >= 1 && phase <= 3)
                {
                    e.CellStyle.BackColor = ColorScheme.GetLighterColor(colorScheme.GetPhaseColor(phase), 32);
                }
            }
        }

        /// <summary>
        /// Reuse print mechanism where possible. The chart is used from the print implementation of it's corresponding view.
        /// Hierarchical table is used to get the table with selected rows and columns.
        /// </summary>
        private class VoltageQualityReport : ISimpleReportComponent, IViewComponent
        {
            /// <summary>
            /// The report reads the parent's fail count, chart control and last built table when it
            /// is printed, not when it is created.
            /// </summary>
            ChartVoltageQualityView _parent;
            public VoltageQualityReport(ChartVoltageQualityView parent)
            {
                _parent = parent;
            }

            public string Name
            {
                get { return _parent.Text; }
            }

            public bool IsRecordSupported(IDataNodeView recordNode)
            {
                return _parent.IsRecordSupported(recordNode);
            }

            public bool ShouldIncludeByDefault
            {
                get { return true; }
            }

            /// <summary>
            /// First appends the chart image, then the hierarchical table of the en50160 tab.
            /// </summary>
            public void AppendComponent(ReportPrinting.PrintReportBuilder reportBuilder)
            {
                // The heading shows "passed" when no result failed. The count comes from the
                // parent's last CreateChartBars run.
                reportBuilder.AddText(Localization.GetEn50160PassedOrFailed(_parent.NumberOfEn50160Fails == 0), ReportPrinting.TextStyle.Heading1);
                reportBuilder.AddText(Localization.GetTextNumberOfQuantitiesOutsideLimits(_parent.NumberOfEn50160Fails));

                reportBuilder.AddText(" ");
                ChartPrintReport chartReport = new ChartPrintReport(_parent._voltageQualityChart.AxChart, _parent);
                // The chart image is printed at a width-to-height ratio of 1.75.
                chartReport.ForceAspectRatio(1.75);
                chartReport.AppendComponent(reportBuilder);
                reportBuilder.AddText(" ");
                // Prints the table stored by the last UpdateGui. The section does not show arrows
                // when it spans several pages and wraps short tables.
                ReportPrinting.SectionHierachicalTable hTableSection = new ReportPrinting.SectionHierachicalTable(_parent._table);
                hTableSection.ShowArrowsWhenTableSpansOverMultiplePages = false;
                hTableSection.WrapShortTables = true;

                reportBuilder.AddSection(hTableSection);
            }

            public int ComponentPrintOrder
            {
                // Places this component at print order 10 relative to other report components.
                get { return 10; }
            }
        }

        /// <summary>
        /// Turns the sorted bars into chart axes: one category label and one 95% and one 100% value
        /// per bar. It also maps each chart bar to its table column. Tooltip, click lookup, table
        /// and cell formatter all read from the same bar list.
        /// </summary>
        private class ChartBarsManager : IChartBarsManager
        {
            SortedListOfBars _sortedListOfBars;

            public SortedListOfBars SortedListOfBars
            {
                get
                {
                    return _sortedListOfBars;
                }
            }

            /// <summary>
            /// Axix on which category names are displayed (chart axis)
            /// </summary>
            List<string> _categoryAxis = new List<string>();

            /// <summary>
            /// remembers the relative error of en50160 test for 95 percentage
            /// </summary>
            List<float> _relativeErrors95 = new List<float>();

            /// <summary>
            /// remembers the relative error of en50160 test for 100 percentage
            /// </summary>
            List<float> _relativeErrors100 = new List<float>();

            /// <summary>
            /// Axix on which values are displayed (chart axis)
            /// these are relative errors in percentages calculated
            /// as difference between maximum volatility and error
            /// with the middle being 100%
            /// </summary>
            List<List<float>> _valueAxis = new List<List<float>>();

            /// <summary>
            /// For fast, one-by-one access of analysis results
            /// </summary>
            List<List<PQCriteriaResult>> eventResultsList = new List<List<PQCriteriaResult>>();

            /// <summary>
            /// For fast, one-by-one access of analysis results
            /// </summary>
            List<List<PQCriteriaResult>> otherResultsList = new List<List<PQCriteriaResult>>();

            /// <summary>
            /// Used to aligne chart column to table column indices for events and context menus
            /// </summary>
            Dictionary<int, VoltageQualityChartWithDataGrid.ColumnRange> _chartToTableRangeDict = new Dictionary<int, VoltageQualityChartWithDataGrid.ColumnRange>();

            /// <summary>
            /// Instances come only from CreateFrom; the axes are built right away, so they are
            /// complete once construction ends.
            /// </summary>
            private ChartBarsManager(SortedListOfBars sortedListOfBars)
            {
                _sortedListOfBars = sortedListOfBars;
                GenerateChartBars();
            }

            public static ChartVoltageQualityView.ChartBarsManager CreateFrom(SortedListOfBars sortedListOfBars)
            {
                return new ChartBarsManager(sortedListOfBars);
            }

            /// <summary>
            /// With an empty destination, it deep-copies every source entry. Otherwise it adds the
            /// source errors to the destination entries at the same index and marks an entry failed
            /// when its summed positive error is above the max threshold. Example: 2 + 3 against a
            /// threshold of 4 gives 5, which fails. The destination must be at least as long as the
            /// source.
            /// </summary>
            private void MergeCriteriaToList(List<PQCriteriaResult> sourceList, List<PQCriteriaResult> destinationList)
            {
                if (destinationList.Count == 0)
                {
                    foreach (PQCriteriaResult result in sourceList)
                    {
                        destinationList.Add(result.GetUniqueDeepCopy());
                    }
                    return;
                }

                for (int i = 0; i < sourceList.Count; i++)
                {
                    destinationList[i].MaxPositiveError += sourceList[i].MaxPositiveError;
                    destinationList[i].MaxRelativeError += sourceList[i].MaxRelativeError;

                    if (destinationList[i].MaxPositiveError > destinationList[i].PQCriteria.MaxThreshold)
                    {
                        destinationList[i].Passed = false;
                    }
                }
            }

            private void GenerateChartBars()
            {
                for (int i = 0, chartBarCounter = 0; i < _sortedListOfBars.Count; i++, chartBarCounter++)
                {
                    // Every chart bar maps to exactly one table column, because merged entries
                    // already form a single bar. Table column 0 holds the labels, hence the +1.
                    _chartToTableRangeDict.Add(chartBarCounter, (VoltageQualityChartWithDataGrid.ColumnRange)(i + 1));
                    // Every bar must hold at least two entries. CreateChartBars guarantees this by
                    // adding the other percentage to single-entry groups.
                    PQCriteriaResult analysis = _sortedListOfBars[i][0];
                    if (analysis.QuantityInfo.QuantityType != QuantityType.Events)
                    {
                        // Non-event bars are labeled with the same description as
                        // UniqueAnalysisInfo; event bars use the short event type name. The values
                        // are taken the same way in both branches.
                        _categoryAxis.Add(UniqueAnalysisInfo.GetDescription(analysis.QuantityInfo, analysis.EventType));
                        _relativeErrors95.Add((float)_sortedListOfBars[i][0].MaxRelativeError);
                        _relativeErrors100.Add((float)_sortedListOfBars[i][1].MaxRelativeError);
                    }
                    else
                    {
                        _categoryAxis.Add(Localization.GetEventTypeShort(analysis.EventType));
                        _relativeErrors95.Add((float)_sortedListOfBars[i][0].MaxRelativeError);
                        _relativeErrors100.Add((float)_sortedListOfBars[i][1].MaxRelativeError);
                    }
                }

                // Series 0 is 95% and series 1 is 100%, which lines up with entry index 0 and 1
                // inside each bar.
                _valueAxis.Add(_relativeErrors95);
                _valueAxis.Add(_relativeErrors100);
            }

            public List<string> CategoryAxis
            {
                get
                {
                    return _categoryAxis;
                }
            }

            public List<List<float>> ValueAxis
            {
                get
                {
                    return _valueAxis;
                }
            }

            public VoltageQualityChartWithDataGrid.ColumnRange GetTableIndex(int chartIndex)
            {
                // A chart index that was never added throws, as the dictionary indexer does.
                return _chartToTableRangeDict[chartIndex];
            }

            /// <summary>
            /// The point is the bar index and the series is the entry index, 0 for 95% and 1 for
            /// 100%.
            /// </summary>
            public string GetTooltip(int point, int series)
            {
                if (_sortedListOfBars == null)
                    return null;
                // The point index is the bar index. Out-of-range bars or series give no tooltip
                // instead of throwing.
                if (_sortedListOfBars.Count > point && _sortedListOfBars[point].Count > series)
                {
                    PQCriteriaResult result = _sortedListOfBars[point][series];
                    if (result != null)
                    {
                        return Localization.GetEn50160Tooltip(result);
                    }
                }
                return null;
            }

            public IHierarchicalTable Table
            {
                get
                {
                    // A new table object is built on every access, from the current bar list.
                    return new VoltageQualityTable(this);
                }
            }

            public DataGridViewHierarchicalTableManager.ICellFormatter CellFormatter
            {
                get
                {
                    // A new formatter is returned on every access; it only reads the display
                    // settings when it styles cells.
                    return new VoltageQualityCellFormatter(this);
                }
            }

            public PQCriteriaResult GetEn50160Result(int bar, int row)
            {
                // Bar is a bar index and row is 0 for 95% or 1 for 100%. Neither is
                // range-checked here.
                return SortedListOfBars[bar][row];
            }
        }

        /// <summary>
        /// One inner list per bar, holding the criteria results for one grouping key, sorted with
        /// 95% first and 100% second.
        /// </summary>
        protected class SortedListOfBars : List<SmartQUList<PQCriteriaResult>>
        {
        }

        /// <summary>
        /// What the view needs from a bar manager: chart axes, tooltips, the table, the cell
        /// formatter, the result for a clicked bar, and the chart-to-table mapping inherited from
        /// the base interface.
        /// </summary>
        protected interface IChartBarsManager : VoltageQualityChartWithDataGrid.IChartToTableRelation
        {
            List<string> CategoryAxis { get; }

            List<List<float>> ValueAxis { get; }

            string GetTooltip(int point, int series);

            IHierarchicalTable Table { get; }

            DataGridViewHierarchicalTableManager.ICellFormatter CellFormatter { get; }

            PQCriteriaResult GetEn50160Result(int bar, int row);
        }
    }
}
