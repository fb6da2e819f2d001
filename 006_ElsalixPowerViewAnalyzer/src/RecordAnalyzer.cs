/*
 * Hosts the analysis tabs for one record node as a document window. The constructor builds an
 * empty tab composite, and the form's Load handler then creates the real views. Load also wires
 * table-to-chart zoom, highlight and tooltip forwarding, runs an optional one-time post-load
 * action and then syncs highlights. A view snapshot holds per-record view state: assigning one
 * pushes its selected channels onto the tree checkboxes, and each view refresh pulls the checked
 * channels back into it before the views redraw. Snapshot property edits other than zoom and
 * selected window mark annotations unsaved. Most other members forward to the tab composite.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ChartFX.WinForms;
using ChartFX.WinForms.Adornments;
using ChartFX.WinForms.Annotation;
using ChartFX.WinForms.Data;
using Elsalix.PowerView.Analyzer.Reports;
using Elsalix.PowerView.Analyzer.ViewControls;
using Elsalix.PowerView.Analyzer.ViewSnapshots;
using Elsalix.PowerView.Analyzer.Views;
using Elsalix.PowerView.Common;
using Elsalix.PowerView.PQ;
using Elsalix.PowerView.Presentation;
using Elsalix.PowerView.Presentation.ModelCommands;
using System.ComponentModel;
using System.Diagnostics;
using View = Elsalix.PowerView.Analyzer.Views.View;

namespace Elsalix.PowerView.Analyzer
{
    public class RecordAnalyzer : BaseDocument, IViewSnapshotManager
    {
        /// <summary>
        /// Starts as a composite with no views, built in the constructor, and is replaced in
        /// LoadDelayed by one holding the real views. The forwarding members below therefore always
        /// have a composite to call once construction finishes.
        /// </summary>
        private TabbedViewComposite _views;
        private readonly ICommandManager _commandManager;
        /// <summary>
        /// Run at the end of the first load and then cleared, so a later reload does not run it
        /// again.
        /// </summary>
        private Action<RecordAnalyzer> _postLoadAction;

        /// <summary>
        /// Null until the form's Load runs, so ReportManager also returns null before then.
        /// </summary>
        private ReportManager _reportManager;
        public IReportManager ReportManager
        {
            get { return _reportManager; }
        }

        public event EventHandler ActiveViewChanged;
        protected void OnActiveViewChanged()
        {
            // Copying the delegate to a local means a handler removed after the null check cannot
            // cause a null reference on invoke. The other event raisers in this class follow the
            // same pattern.
            var ev = ActiveViewChanged;
            if (ev == null) return;
            ev(this, EventArgs.Empty);
        }

        [Description("Raised when TooltipRequested.")]
        internal event EventHandler<TooltipContextArgs> TooltipRequested;

        [DebuggerStepThrough]
        private void OnTooltipRequested(TooltipContextArgs e)
        {
            var ev = TooltipRequested;
            if (ev != null) ev(this, e);
        }

        private readonly DataNode _recordDataNode;
        /// <summary>
        /// Gets the record node (used to setup the <see cref="RecordAnalyzer"/> instance).
        /// </summary>
        public DataNode RecordDataNode
        {
            get { return _recordDataNode; }
        }

        /// <summary>
        /// Subscribes to this form's events in its own constructor, so it is created here, before
        /// any snapshot can be assigned or views updated.
        /// </summary>
        private SelectedChannelsSnapshotManager _selectedChannelsSnapshot;

        public RecordAnalyzer(DataNode recordNode)
            : this(recordNode, new DummyCommandManager())
        {
        }

        public RecordAnalyzer(DataNode recordNode, ICommandManager commandManager)
            : this(recordNode, commandManager, null)
        {
        }

        public RecordAnalyzer(DataNode recordNode, ICommandManager commandManager, Action<RecordAnalyzer> postLoadAction)
        {
            Font = SystemFonts.MessageBoxFont;
            this.DoubleBuffered = true;

            InitializeComponent();

            _recordDataNode = recordNode;
            _postLoadAction = postLoadAction;
            _commandManager = commandManager;
            _selectedChannelsSnapshot = new SelectedChannelsSnapshotManager(this);
            TabText = recordNode.Text;
            Utility.SetFormIconFromBitmap(this, recordNode.IconSmall);

            // Placeholder with no views, so that ActiveView, PreventsFromClosing and the other
            // forwarding members have something to ask before Load. No handlers are attached to
            // it.
            _views = new TabbedViewComposite(tabsContainer, new View[0], _recordDataNode.DataNodeView, _commandManager, this);
            Log.InitSuccess(this);
        }

        /// <summary>
        /// Keeps the tree's checkboxes and the "SelectedChannels" property of the "DataExplorer"
        /// view in step, in both directions.
        /// </summary>
        private class SelectedChannelsSnapshotManager
        {
            private readonly RecordAnalyzer _parent;
            public SelectedChannelsSnapshotManager(RecordAnalyzer parent)
            {
                _parent = parent;
                _parent.ActiveSnapshotChanged += _parent_ActiveSnapshotChanged;
                _parent.UpdatingViews += _parent_UpdatingViews;
            }

            private SerializableSelectedChannelsSnapshot Snapshot
            {
                // Looked up again on each access, so it follows whichever snapshot is currently
                // active.
                get { return _parent.GetViewProperty<SerializableSelectedChannelsSnapshot>( "DataExplorer", "SelectedChannels"); }
            }

            /// <summary>
            /// Snapshot to tree: runs when a new active snapshot is assigned.
            /// </summary>
            private void _parent_ActiveSnapshotChanged(object sender, EventArgs e)
            {
                var rec = _parent._recordDataNode;
                var selectedChannels = Snapshot;
                // Checkbox events are suspended across the loop so that each node change does not
                // raise its own notification. They are resumed once at the end.
                rec.Model.SuspendNodeCheckboxEvents();
                foreach (var node in rec.GetAllChildren())
                {
                    // A node whose ID is listed is checked whatever its data. An unlisted node is
                    // unchecked only if it holds a channel or a single record, so all other nodes
                    // keep their state.
                    if (selectedChannels.SelectedChannels.Contains(node.ID))
                        node.CheckState = ChkState.Checked;
                    else if (IsNodeCheckable(node))
                        node.CheckState = ChkState.Unchecked;
                }

                rec.Model.ResumeNodeCheckboxEvents();
            }

            /// <summary>
            /// Tree to snapshot: runs on UpdatingViews, before the composite redraws, so the views
            /// read the current checked set.
            /// </summary>
            private void _parent_UpdatingViews(object sender, EventArgs e)
            {
                var rec = _parent._recordDataNode;
                var selectedChannels = Snapshot;
                // Clearing first replaces the list instead of appending to it, so unchecked
                // channels drop out.
                selectedChannels.SelectedChannels.Clear();
                selectedChannels.AddRange(
                        rec.GetCheckedNodes(IsNodeCheckable)
                            .Select(n => n.ActualData as IPQSimpleProperties)
                 );
            }

            /// <summary>
            /// Only nodes whose data is a channel or a single record take part in both directions
            /// of the sync.
            /// </summary>
            private bool IsNodeCheckable(DataNode node)
            {
                return (node.ActualData is PQChannel || node.ActualData is PQDataSingleRecord);
            }
        }

        private ViewSnapshot _activeSnapshot;
        private ChartTipRequest _chartHarmonicTooltip;
        private TableToChartZoomHighlight _tableToChartZoom;

        /// <summary>
        /// Forwards tooltip requests from chart views as this analyzer's TooltipRequested event.
        /// </summary>
        private class ChartTipRequest : IDisposable
        {
            private readonly RecordAnalyzer _parent;
            private IEnumerable<ICanRequestExternalTooltip> _tooltipRequests;

            public ChartTipRequest(RecordAnalyzer parent, IEnumerable<ICanRequestExternalTooltip> tooltipRequests)
            {
                _parent = parent;
                _tooltipRequests = tooltipRequests;
                AttachHandlers();
            }

            private void AttachHandlers()
            {
                foreach (var chartView in _tooltipRequests)
                {
                    chartView.GetTip += _tooltipRequest_GetTip;
                    chartView.LostFocus += _tooltipRequest_LostFocus;
                }
            }

            private void DetachHandlers()
            {
                foreach (var chartView in _tooltipRequests)
                {
                    chartView.GetTip -= _tooltipRequest_GetTip;
                    chartView.LostFocus -= _tooltipRequest_LostFocus;
                }
            }

            private void _tooltipRequest_LostFocus(object sender, EventArgs e)
            {
                // Losing focus sends the empty args, which lets listeners clear the tooltip.
                _parent.OnTooltipRequested(TooltipContextArgs.Empty);
            }

            private void _tooltipRequest_GetTip(object sender, TooltipContextArgs e)
            {
                _parent.OnTooltipRequested(e);
            }
            #region dispose

            /// <summary> 
            /// Clean up any resources being used.
            /// </summary>
            ~ChartTipRequest()
            {
                // The finalizer takes the non-disposing path, which detaches nothing.
                Dispose(false);
            }

            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }

            /// <summary>
            /// Handlers are only detached when disposing, because during finalization the other
            /// managed objects holding them may already be finalized.
            /// </summary>
            private void Dispose(bool disposing)
            {
                if (disposing)
                {
                    DetachHandlers();
                }
            }
            #endregion
        }

        /// <summary>
        /// Links table views to chart views: table selections become chart highlights or zooms, and
        /// partial-delete requests are passed up to the analyzer.
        /// </summary>
        private class TableToChartZoomHighlight : IDisposable
        {
            private readonly RecordAnalyzer _parent;
            private IEnumerable<ICanRequestChartZoom> _tableViews;
            private IEnumerable<ICanZoom> _chartViews;

            public TableToChartZoomHighlight(RecordAnalyzer parent, IEnumerable<ICanRequestChartZoom> tableViews, IEnumerable<ICanZoom> chartViews)
            {
                _parent = parent;
                _tableViews = tableViews;
                _chartViews = chartViews;
                AttachHandlers();
            }

            private void AttachHandlers()
            {
                foreach (var tableView in _tableViews)
                {
                    tableView.ChartLinkRequested += _tableView_ChartLinkRequested;
                    tableView.ChartHighlightRequested += tableView_ChartHighlightRequested;
                    tableView.PartialDeleteRequested += tableView_PartialDeleteRequested;
                }
            }

            private void DetachHandlers()
            {
                foreach (var tableView in _tableViews)
                {
                    tableView.ChartLinkRequested -= _tableView_ChartLinkRequested;
                    tableView.ChartHighlightRequested -= tableView_ChartHighlightRequested;
                    tableView.PartialDeleteRequested -= tableView_PartialDeleteRequested;
                }
            }

            /// <summary>
            /// Only the first chart view that reports data receives the highlight; the loop stops
            /// there.
            /// </summary>
            private void tableView_ChartHighlightRequested(object sender, TableSelectionEventArgs e)
            {
                foreach (var chartView in _chartViews)
                {
                    if (chartView.ContainsData)
                    {
                        Highlight(chartView, e);
                        break;
                    }
                }
            }

            /// <summary>
            /// Uses the same first-chart-with-data choice. The tab is switched to that chart before
            /// zooming, so the user sees the result.
            /// </summary>
            private void _tableView_ChartLinkRequested(object sender, TableRangeEventArgs e)
            {
                foreach (var chartView in _chartViews)
                {
                    if (chartView.ContainsData)
                    {
                        _parent._views.SetActiveTab(chartView as View);
                        ExecuteZoom(chartView, e);
                        break;
                    }
                }

            }

            private void tableView_PartialDeleteRequested(object sender, TableRangeEventArgs e)
            {
                // Re-raised as the analyzer's own PartialDeleteRequested event with the same args.
                _parent.OnPartialDeleteRequested(e);
            }

            private void Highlight(ICanZoom iCanZoom, TableSelectionEventArgs e)
            {
                // Each table range becomes one axis highlight built from new default axis
                // properties, the range bounds, its cell format and its description. The whole
                // list is then handed to the chart in one call.
                List<ChartData.AxisHighlightDefinition> list = new List<ChartData.AxisHighlightDefinition>();

                foreach (HighlightRange highlightRange in e.Ranges)
                {
                    list.Add(new ChartData.AxisHighlightDefinition(new AxisProperties(), highlightRange.Range.From, highlightRange.Range.To, highlightRange.CellFormat, highlightRange.Description));
                }

                iCanZoom.SetTableHighlightRegions(list);
            }

            private void ExecuteZoom(ICanZoom iCanZoom, TableRangeEventArgs tableRange)
            {
                // The chart zooms to the table range after Inflate(1), not to the raw selection.
                iCanZoom.SetZoom(tableRange.Inflate(1).Range);
            }

            /// <summary>
            /// Asks each table view to raise its highlight request right away, so charts show
            /// highlights for selections that existed before any user action.
            /// </summary>
            public void Synchronize()
            {
                foreach (var tableView in _tableViews)
                {
                    tableView.RequestHightlightNow();
                }
            }

            #region Dispose
            /// <summary> 
            /// Clean up any resources being used.
            /// </summary>
            ~TableToChartZoomHighlight()
            {
                Dispose(false);
            }

            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }

            private void Dispose(bool disposing)
            {
                if (disposing)
                {
                    DetachHandlers();
                }
            }
            #endregion

        }

        /// <summary>
        /// The real views are built here, at Load, rather than in the constructor.
        /// </summary>
        private void RecordAnalyzer_Load(object sender, EventArgs e)
        {
            Log.WriteLine(this, "Load done");
            LoadDelayed();
        }

        private void LoadDelayed()
        {
            Log.WriteLine(this, "Load Delayed");
            // Disposes the placeholder from the constructor, or a previous set of views, before
            // replacing it.
            if (_views != null)
                _views.Dispose();
            // CreateViews also assigns _tableToChartZoom and _chartHarmonicTooltip as a side
            // effect. The Synchronize call below depends on that.
            _views = new TabbedViewComposite(tabsContainer, CreateViews(), _recordDataNode.DataNodeView, _commandManager, this);
            _reportManager = new ReportManager();
            // Attaches to the new composite and report manager. The placeholder from the
            // constructor never had these handlers.
            AttachHandlers();
            if (_postLoadAction != null)
            {
                _postLoadAction(this);
                _postLoadAction = null;
            }


            // Runs after the post-load action, so the highlights reflect any snapshot that action
            // applied.
            _tableToChartZoom.Synchronize();
        }

        IEnumerable<View> CreateViews()
        {
            // These views create the selections that drive chart zoom and highlight. The table
            // here serves interval records; triggered records show theirs in their own views.
            var chartZootables = EnumerableHelper.From<ICanRequestChartZoom>(
                new HarmonicsTabDataView(),
                new EventsView(),
                new AlarmsView());

            // Kept in its own variable because it is both a zoom target and the only tooltip
            // source.
            var chartTrend = new ChartTrendView();
            var chartZoomables = EnumerableHelper.From<ICanZoom>(
                chartTrend,
                new ChartInrushView(),
                new ChartWaveformView(),
                new MasterDetailView(_recordDataNode.DataNodeView),
                new TransientView(_recordDataNode.DataNodeView)
                );

            // The helpers are wired to the same instances that become tabs below, so they act on
            // the views the user sees.
            _tableToChartZoom = new TableToChartZoomHighlight(this, chartZootables, chartZoomables);
            _chartHarmonicTooltip = new ChartTipRequest(this,
                EnumerableHelper.FromSingleItem((ICanRequestExternalTooltip)chartTrend));

            // Tab order is the twelve fixed views first, then the table views, then the chart
            // views.
            return EnumerableHelper.Chain(
                    EnumerableHelper.From<View>(
                        new RecordInfoView(),
                        new RmsValuesView(),
                        new ChartVoltageQualityView(),
                        new ChartVoltageQualityHarmonicsView(95),
                        new ChartVoltageQualityHarmonicsView(100),
                        new ChartHarmonicsView(),
                        new ChartIHarmonicsView(),
                        new VectorDiagramView(),
                        new CurveCBEMAView(_recordDataNode.DataNodeView),
                        new CurveITICView(_recordDataNode.DataNodeView),
                        new CurveIEC61000Class2View(_recordDataNode.DataNodeView),
                        new CurveIEC61000Class3View(_recordDataNode.DataNodeView)
                    ),
                    chartZootables.Cast<View>(),
                    chartZoomables.Cast<View>());
        }

        public List<ISimpleReportComponent> GetReportComponents()
        {
            return _views.GetSimpleReportComponents();
        }

        private void AttachHandlers()
        {
            if (_views != null)
            {
                _views.ActiveViewChanged += _views_ActiveViewChanged;
                _views.SnapshotPropertyChanged += _views_SnapshotPropertyChanged;
            }
            if (_reportManager != null)
            {
                _reportManager.ReportAdded += _reportManager_ReportAdded;
                _reportManager.ReportChanged += _reportManager_ReportChanged;
            }
        }
        
        private void DetachHandlers()
        {
            if (_views != null)
            {
                _views.ActiveViewChanged -= _views_ActiveViewChanged;
                _views.SnapshotPropertyChanged -= _views_SnapshotPropertyChanged;
            }
            if (_reportManager != null)
            {
                _reportManager.ReportAdded -= _reportManager_ReportAdded;
                _reportManager.ReportChanged -= _reportManager_ReportChanged;
            }
        }

        /// <summary>
        /// Zoom and selected-window changes raise ViewSnapshotDataChanged without marking
        /// annotations unsaved. Any other property sets the unsaved flag, whose setter raises the
        /// same event.
        /// </summary>
        private void _views_SnapshotPropertyChanged(object sender, SnapshotPropertyEventArgs e)
        {
            if (e.Property.Name != "ZoomInfo"
                && e.Property.Name != "Selected Window")
            {
                HasUnsavedAnnotations = true;
                return;
            }

            OnViewSnapshotDataChanged();
        }

        private void _reportManager_ReportChanged(object sender, ReportViewEventArgs e)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        private void _reportManager_ReportAdded(object sender, ReportViewEventArgs e)
        {
            // The report view is added as a new tab and made active at once.
            _views.AddView(e.ReportView);
            _views.ActiveView = e.ReportView;
        }

        private void GlobalViewOptions_DataChanged(object sender, DataChangedEventArgs e)
        {
        }

        /// <summary>
        /// UpdatingViews goes first so the selected-channels helper can copy the checked tree nodes
        /// into the snapshot before the composite redraws. UpdatedViews follows the redraw.
        /// UpdateViewsImmediately below differs only in the composite call it makes.
        /// </summary>
        internal void UpdateViews()
        {
            OnUpdatingViews(EventArgs.Empty);
            _views.UpdateViews();
            OnUpdatedViews(EventArgs.Empty);
        }

        internal void UpdateViewsImmediately()
        {
            OnUpdatingViews(EventArgs.Empty);
            _views.UpdateViewsImmediately();
            OnUpdatedViews(EventArgs.Empty);
        }

        [Description("Raised when UpdatingViews.")]
        public event EventHandler UpdatingViews;

        [DebuggerStepThrough]
        protected virtual void OnUpdatingViews(EventArgs e)
        {
            EventHandler ev = UpdatingViews;
            if (ev != null) ev(this, e);
        }

        [Description("Raised when UpdatedViews.")]
        public event EventHandler UpdatedViews;

        [DebuggerStepThrough]
        protected virtual void OnUpdatedViews(EventArgs e)
        {
            EventHandler ev = UpdatedViews;
            if (ev != null) ev(this, e);
        }

        internal void UpdateDataOnly()
        {
            // Also refreshes the tab caption, since the record node's text may have changed.
            TabText = _recordDataNode.Text;
            _views.UpdateDataOnly();
        }

        internal void UpdateSingleViews(IDataNodeView dataNode)
        {
            _views.UpdateSingleViews(dataNode);
        }

        internal void UpdateStaticViews()
        {
            _views.UpdateStaticViews();
        }

        private bool _forceClosing = false;

        /// <summary>
        /// Setting the flag makes the FormClosing handler let this close through even when the
        /// views would block it.
        /// </summary>
        public void ForceClose()
        {
            _forceClosing = true;
            Close();
        }

        private void RecordAnalyzer_FormClosing(object sender, FormClosingEventArgs e)
        {
            // An ordinary close is cancelled while the composite reports PreventsFromClosing.
            if (!_forceClosing && PreventsFromClosing)
                e.Cancel = true;
        }

        public Boolean PreventsFromClosing
        {
            get { return _views.PreventsFromClosing; }
        }

        /// <summary>
        /// The finalizer logs, then runs the non-disposing path, which leaves handlers and views
        /// untouched.
        /// </summary>
        ~RecordAnalyzer()
        {
            Log.DestructorStarted(this);
            Dispose(false);
        }

        void _views_ActiveViewChanged(object sender, EventArgs e)
        {
            OnActiveViewChanged();
        }

        /// <summary>
        /// Gets currently active view.
        /// </summary>
        public View ActiveView
        {
            get { return _views.ActiveView; }
        }

        public IClipboardMenuProvider CurrentViewClipboard
        {
            get
            {
                return _views.CurrentViewClipboard;
            }
        }

        /// <summary>
        /// Gets the currently active view.
        /// </summary>
        public IViewInfo CurrentViewInfo
        {
            get { return _views.CurrentViewInfo; }
        }

        public void SetActiveTab(string tabName)
        {
            _views.SetActiveTab(tabName);
        }

        public void SetActiveTab(Predicate<string> matchByName)
        {
            _views.SetActiveTab(matchByName);
        }

        #region IViewSnapshotManager Members

        /// <summary>
        /// Created lazily on first read and stamped with the record's ID. Creating it clears the
        /// unsaved flag, whose setter raises ViewSnapshotDataChanged.
        /// </summary>
        public ViewSnapshot ActiveSnapshot
        {
            get
            {
                if (_activeSnapshot == null)
                {
                    _activeSnapshot = new ViewSnapshot();
                    _activeSnapshot.RecordId = (RecordDataNode.ActualData as IPQSimpleProperties).ID;
                    HasUnsavedAnnotations = false;
                }
                return _activeSnapshot;
            }
            set
            {
                // set initial values for snapshot
                var pqDataSingleRecord = (RecordDataNode.ActualData as PQDataSingleRecord);
                // Stores what GetCopyAndRewire returns for this record, not the passed instance.
                // ApplySnapshot therefore looks up tree nodes by the instance it was given.
                _activeSnapshot = value.GetCopyAndRewire(pqDataSingleRecord, pqDataSingleRecord);
                // Raising this event makes the selected-channels helper re-check the tree nodes.
                // The unsaved flag is cleared only afterwards.
                OnActiveSnapshotChanged();
                HasUnsavedAnnotations = false;
            }
        }

        #region GetViewProperty
        public T GetViewProperty<T>(string viewName, string propertyName)
            where T : ViewProperty, new()
        {
            // Reads a typed property of the named view from this manager through a provider object
            // and returns that provider's Property.
            ViewPropertyProvider<T> visitor = new ViewPropertyProvider<T>(this, viewName, propertyName);
            return visitor.Property;
        }
        #endregion

        bool _dirty = false;
        public bool HasUnsavedAnnotations
        {
            get { return _dirty; }
            // Started/Finished events fire only when the value actually flips.
            // ViewSnapshotDataChanged fires on every set, even one that keeps the same value.
            private set
            {
                if (_dirty != value)
                {
                    _dirty = value;
                    if (_dirty)
                        OnStartedEditingAnnotations();
                    else
                        OnFinishedEditingAnnotations();
                }
                OnViewSnapshotDataChanged();
            }
        }

        public event EventHandler FinishedEditingAnnotations;
        protected virtual void OnFinishedEditingAnnotations()
        {
            var ev = FinishedEditingAnnotations;
            if (ev == null) return;
            ev(this, EventArgs.Empty);
        }
        public event EventHandler StartedEditingAnnotations;
        protected virtual void OnStartedEditingAnnotations()
        {
            var ev = StartedEditingAnnotations;
            if (ev == null) return;
            ev(this, EventArgs.Empty);
        }

        public event EventHandler ViewSnapshotDataChanged;
        protected virtual void OnViewSnapshotDataChanged() 
        {
            var ev = ViewSnapshotDataChanged;
            if (ev == null) return;
            ev(this, EventArgs.Empty);
        }


        [Description("Raised when ActiveSnapshotChanged.")]
        public event EventHandler ActiveSnapshotChanged;

        [DebuggerStepThrough]
        protected virtual void OnActiveSnapshotChanged()
        {
            var ev = ActiveSnapshotChanged;
            if (ev == null) return;
            ev(this, EventArgs.Empty);
        }

        /// <summary>
        /// The record must hold measurements of the requested type and of its complement. For
        /// CycleByCycle10 | Interval150, both among the four kinds, the complement is
        /// CycleByCycle12 | Interval180.
        /// </summary>
        public bool ShouldEnableIntervalFilter(IntervalType intervalType)
        {
            var pqDataSingleRecord = (RecordDataNode.ActualData as PQDataSingleRecord);

            // Keeps only the other flags among the four listed interval types. For CycleByCycle10
            // this gives CycleByCycle12 | Interval150 | Interval180. The filter is offered only
            // when the record holds the requested type and also at least one of the others, so
            // there is something to filter between. The main window's min, average and maximum
            // groups are weighed against the other groups in the same way.
            IntervalType kinds = IntervalType.CycleByCycle10 | IntervalType.CycleByCycle12 | IntervalType.Interval150 | IntervalType.Interval180;
            // The mask is chosen by overlap. If the requested type shares any flag with the four
            // kinds, the complement stays within those four. Otherwise it is every other flag in
            // IntervalTypeFilters.AllIntervals.
            IntervalType inverseType = ~(intervalType) & ((intervalType & kinds) != 0 ? kinds : IntervalTypeFilters.AllIntervals);
            return pqDataSingleRecord.PQRecord.ContainsMeasurements(intervalType)
                && pqDataSingleRecord.PQRecord.ContainsMeasurements(inverseType);
        }

        #endregion


        internal IChartState GetChartState()
        {
            return _views.GetChartState();
        }
        internal void InvalidateActiveView()
        {
            _views.InvalidateActiveView();
        }

        /// <summary>
        /// Uses ActiveSnapshot, so a snapshot is created first if none exists, and returns the
        /// rewired result rather than the stored snapshot.
        /// </summary>
        internal ViewSnapshot GetViewSnapshot()
        {
            var pqDataSingleRecord = (RecordDataNode.ActualData as PQDataSingleRecord);
            return ActiveSnapshot.GetCopyAndRewire(pqDataSingleRecord, pqDataSingleRecord);
        }

        internal void SetViewSnapshot(ViewSnapshot snapshot)
        {
            ApplySnapshot(snapshot);
        }

        /// <summary>
        /// The order is: assign the snapshot, which pushes its channels to the tree; update
        /// immediately, which pulls the tree back into the snapshot and redraws; then check the
        /// matching snapshot node in the tree.
        /// </summary>
        private void ApplySnapshot(ViewSnapshot snapshot)
        {
            ActiveSnapshot = snapshot;

            UpdateViewsImmediately();

            var snapshotsNode = _recordDataNode.FindChildNode(dn => dn is ViewSnapshotsGroup);
            if (snapshotsNode != null)
            {
                // Matches on the instance passed in, since ActiveSnapshot now holds what
                // GetCopyAndRewire returned. If the group or the node is missing, nothing is
                // checked.
                var snapshotNode = snapshotsNode.FindChildNode(dn => dn.ActualData == snapshot);
                if (snapshotNode != null)
                    snapshotNode.CheckState = ChkState.Checked;
            }
        }

        internal void CreateReport()
        {
            // Builds the report from the composite's rich report components. The resulting report
            // view comes back through ReportAdded and opens as a tab.
            _reportManager.CreateNewReport(_views.GetRichReportComponents());
        }

        internal ICommandManager GetActiveCommandManager()
        {
            var activeView = _views.ActiveView;
            // Returns null when no view is active.
            if (activeView == null) return null;
            return activeView.CommandManager;
        }

        internal void ToggleViewVisibility()
        {
            _views.ToggleViewVisibility();
        }

        internal IViewMenuProvider CurrentViewMenuProvider(MenuGroupType menuGroupType)
        {
            return _views.CurrentViewMenuProvider(menuGroupType);
        }

        internal void AddActiveSnapshotToRecord()
        {
            var snapshot = GetViewSnapshot();
            // The name uses local clock time in DateTime's default string format.
            snapshot.Name = "Snapshot (auto saved at " + DateTime.Now + ")";
            // The snapshot is added through the command manager as a command, not written into the
            // model directly.
            this._commandManager.Execute(new ViewSnapshotAddCommand(_recordDataNode.Model as PresentationModel, snapshot));
        }

        [Description("Raised when PartialDeleteRequested.")]
        public event EventHandler<TableRangeEventArgs> PartialDeleteRequested;

        [DebuggerStepThrough]
        protected virtual void OnPartialDeleteRequested(TableRangeEventArgs e)
        {
            var ev = PartialDeleteRequested;
            if (ev != null) ev(this, e);
        }

        /// <summary>
        /// Becomes true only after disposal with disposing set to true; the finalizer path leaves
        /// it false.
        /// </summary>
        public Boolean FormDisposed
        {
            get { return _disposed; }
        }

        private bool _disposed;
        private IContainer components;
        private TabControl tabsContainer;

        /// <summary>
        /// The flag is set before the views are disposed. Logging and base disposal run on both
        /// paths.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                DetachHandlers();
                _disposed = true;
                _views.Dispose();
                if (components != null)
                {
                    components.Dispose();
                }
            }

            Log.ObjectDisposed(this);
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(RecordAnalyzer));
            this.tabsContainer = new System.Windows.Forms.TabControl();
            this.SuspendLayout();
            // 
            // tabsContainer
            // 
            resources.ApplyResources(this.tabsContainer, "tabsContainer");
            this.tabsContainer.Name = "tabsContainer";
            this.tabsContainer.SelectedIndex = 0;
            // 
            // RecordAnalyzer
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tabsContainer);
            this.Name = "RecordAnalyzer";
            this.Load += new System.EventHandler(this.RecordAnalyzer_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.RecordAnalyzer_FormClosing);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
