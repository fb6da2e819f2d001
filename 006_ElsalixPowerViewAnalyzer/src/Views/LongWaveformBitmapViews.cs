/*
 * Combines a master chart of a long-waveform record with tabbed detail views that show one
 * selected window of it. GetDefaultGuiControl creates the MasterDetailChart, and
 * SetSupportedGuiControl creates the master view and binds it to the master half. InitInternal
 * must run after that, because it uses both fields to hook events and build the detail views. The
 * selected window number lives in the active view snapshot. Clicks on the master chart and
 * snapshot switches both end in RefreshCharts, which pushes that number to the master view and to
 * the shared detail data node.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Elsalix.PowerView.Analyzer.Properties;
using Elsalix.PowerView.Controls;
using Elsalix.PowerView.PQ;
using Elsalix.PowerView.Presentation;
using Elsalix.PowerView.Common;
using Elsalix.PowerView.Connections;
using log = Elsalix.PowerView.Common.Log;
using ChartFX.WinForms;
using Elsalix.PowerView.Analyzer.ViewControls;
using Elsalix.PowerView.Analyzer.Reports;
using ChartFX.WinForms.Annotation;
using Elsalix.PowerView.Analyzer.ViewSnapshots;

namespace Elsalix.PowerView.Analyzer.Views
{
    class MasterDetailView : DelayedUpdateView, ICanZoom, ISupportChartData
    {
        /// <summary>
        /// Chart of the whole record. A click on it picks the window that the detail views show.
        /// </summary>
        private LongWaveformChartMasterView _masterView;
        private TabbedViewComposite _detailView;
        /// <summary>
        /// Data node shared by all detail views. Its SelectedWindow decides which window they
        /// display.
        /// </summary>
        private LongWaveformDataNodeView _waveformWindowView;
        private IDataNodeView _recordNode;

        private MasterDetailChart _masterDetailChart;
        
        #region Refresh logic

        public IDataNodeView RecordNodeView { get { return _recordNode; } }

        /// <summary>
        /// Nodes from the last UpdateNow, kept so RefreshCharts can update the master again after a
        /// snapshot change without a new selection.
        /// </summary>
        private List<IDataNodeView> _lastSelectedNodes = new List<IDataNodeView>();

        public MasterDetailView(IDataNodeView recordNode)
        {
            _recordNode = recordNode;
        }

        public override bool IsRecordSupported(IDataNodeView recordDataNode)
        {
            return recordDataNode.DataNodeType == DataNodeType.RecordLongWaveform;
        }

        public override bool IsDataSupported(DataNodeType dataNodeType)
        {
            return dataNodeType == DataNodeType.LongWaveformData;
        }

        /// <summary>
        /// The detail view that SetZoom and highlight regions are forwarded to. The loop in
        /// InitInternal overwrites it for each ICanZoom view, so the last one in GetDetailViews
        /// order wins.
        /// </summary>
        private ICanZoom _detailChartView;
        public override Control GetDefaultGuiControl()
        {
            var chart = new MasterDetailChart();
            new ResizeHandler(chart);
            // Calling this here means the master view already exists when InitInternal runs.
            SetSupportedGuiControl(chart);
            return chart;
        }

        public override string Text
        {
            get { return Localization.GetString("ViewNameLongWaveform"); }
        }

        public override string Name
        {
            get { return Localization.GetInvariantString("ViewNameChartLogging"); }
        }

        public override int SortOrder
        {
            get { return 300; }
        }

        public override int FocusPriority
        {
            get { return 100; }
        }

        public override void Update(IDataNodeView dataNode)
        {
            _recordNode = dataNode;
            
            base.Update(dataNode);
        }

        protected override void UpdateNow(IEnumerable<IDataNodeView> dataNodes)
        {
            // Copied into a list so the same nodes can be replayed on later refreshes.
            _lastSelectedNodes = new List<IDataNodeView>(dataNodes);
            RefreshCharts();
        }

        private void RefreshCharts()
        {
            int windowNo = WindowNo;
            // A negative number means no window has been chosen yet, which is the default -1 of
            // SelectedWindowSnapshot. In that case the window is 0, or the index
            // FindFirstLowerIndex returns for the inrush trigger time. The result is written back
            // so later refreshes reuse it.
            if (windowNo < 0)
            {
                windowNo = 0;
                if (_recordNode.RecordProperties.InrushTriggerTimeSpecified)
                {
                    windowNo = _recordNode.LongWaveformRmsTimeMeasurement.FindFirstLowerIndex(_recordNode.RecordProperties.InrushTriggerTime);
                }
                WindowNo = windowNo;
            }

            // The master view is updated before the detail views, and both get the same window
            // number.
            _masterView.SelectedWindow = windowNo;
            _masterView.UpdateImmediately(_lastSelectedNodes);
            _masterView.Chart.HideInfoPanel();
            _waveformWindowView.SelectedWindow = windowNo;
            _detailView.UpdateViews(_waveformWindowView);
        }
        #endregion

        public override Control Control
        {
            get { return _masterDetailChart; }
        }

        public override void SetSupportedGuiControl(Control control)
        {
            // The control must be a MasterDetailChart. Otherwise the cast yields null and the
            // MasterChart access two lines down throws.
            _masterDetailChart = control as MasterDetailChart;
            // Virtual, so a subclass can supply a different master view.
            _masterView = GetMasterView();
            _masterView.SetSupportedGuiControl(_masterDetailChart.MasterChart);
        }

        protected override void InitInternal()
        {
            SnapshotManager.ActiveSnapshotChanged += SnapshotManager_ActiveSnapshotChanged;

            _masterView.Init(ParentContainer);
            _masterView.SnapshotDataChanged += views_SnapshotDataChanged;
            // Attached after _masterView.Init. The null checks in AttachHandlers skip the hookup
            // if the chart data or its events are missing.
            AttachHandlers();

            // initialize the detail chart

            _waveformWindowView = new LongWaveformDataNodeView(_recordNode);
            // Materialized because the list is scanned here and then handed to the composite.
            var detailViews = new List<View>(GetDetailViews());
            foreach (var viewInfo in detailViews)
            {
                if (viewInfo is ICanZoom)
                {
                    _detailChartView = viewInfo as ICanZoom;
                }
            }

            // Detail views keep their snapshot properties in the group "LongWfDetailsView" under
            // this view's active snapshot, not at the top level.
            _detailView = new TabbedViewComposite(_masterDetailChart.DetailView, detailViews, _waveformWindowView, CommandManager, new NestedSnapshotManager(this, "LongWfDetailsView"));
            // Snapshot changes from the master view and from the detail views are both re-raised
            // as this view's own.
            _detailView.SnapshotPropertyChanged += views_SnapshotDataChanged;

            base.InitInternal();
        }

        /// <summary>
        /// Another snapshot may carry another selected window, so both charts are rebuilt from it.
        /// </summary>
        private void SnapshotManager_ActiveSnapshotChanged(object sender, EventArgs e)
        {
            RefreshCharts();
        }

        private void views_SnapshotDataChanged(object sender, SnapshotPropertyEventArgs e)
        {
            OnSnapshotDataChanged(e);
        }

        private void AttachHandlers()
        {
            if (_masterView != null && _masterView.ChartData != null && _masterView.ChartData.Events != null)
            {
                _masterView.ChartData.Events.Click += Events_Click;
            }
        }

        private void DetachHandlers()
        {
            if (_masterView != null && _masterView.ChartData != null && _masterView.ChartData.Events != null)
            {
                _masterView.ChartData.Events.Click -= Events_Click;
            }
        }

        protected virtual LongWaveformChartMasterView GetMasterView()
        {
            return new LongWaveformChartMasterView();
        }

        protected virtual IEnumerable<View> GetDetailViews()
        {
            return new View[]
                {
                    new LongWaveformRmsValuesView(),
                    new LongWaveformChartDetailView(),
                    new TabularDataView(),
                    new LongWaveformVectorDiagramView()
                };
        }

        /// <summary>
        /// Gives detail views a snapshot manager whose ActiveSnapshot is the parent's. Their
        /// properties are looked up under the group name and then under a per-view ViewInfo.
        /// </summary>
        class NestedSnapshotManager : IViewSnapshotManager
        {
            private readonly IViewSnapshotSource _parent;
            private readonly string _groupName;

            public NestedSnapshotManager(IViewSnapshotSource parent, string groupName)
            {
                _parent = parent;
                _groupName = groupName;
            }

            public ViewSnapshot ActiveSnapshot
            {
                get { return _parent.SnapshotManager.ActiveSnapshot; }
            }

            public T GetViewProperty<T>(string viewName, string propertyName)
                where T : ViewProperty, new()
            {
                // A new provider is built on every call. Entries are found or created inside the
                // parent's snapshot.
                return new NestedPropertyProvider<T>(_parent.SnapshotManager, viewName, _groupName, propertyName).Property;
            }

            public event EventHandler ActiveSnapshotChanged;

            private class NestedPropertyProvider<T> : ViewPropertyProvider<T> where T : ViewProperty, new()
            {
                private readonly string _viewName;

                public NestedPropertyProvider(IViewSnapshotManager manager, string viewName, string groupName, string propName) 
                    : base(manager, groupName, propName)
                {
                    _viewName = viewName;
                }
                /// <summary>
                /// Returns the child ViewInfo named _viewName inside the group entry, taking the
                /// first match. If none exists, one is created and added, so later calls find it.
                /// </summary>
                protected override ViewInfo GetActiveView()
                {
                    var vv = base.GetActiveView();
                    foreach (var viewProperty in vv.Properties)
                    {
                        if (viewProperty is ViewInfo && viewProperty.Name == _viewName)
                            return (ViewInfo) viewProperty;
                    }
                    var viewInfo = new ViewInfo {Name = _viewName};
                    vv.Properties.Add(viewInfo);
                    return viewInfo;
                }
            }
        }

        /// <summary>
        /// Only hits of type Between are handled. The cursor's X pixel is turned into an axis
        /// value, and that value into a window index.
        /// </summary>
        private void Events_Click(object sender, ChartTipEventArgs e)
        {
            log.WriteLine(this, "\n\n\n");
            log.WriteLine(this, " -------------------- * CLICK * ----------------- ");
            log.WriteLine(this, "\n\n\n");

            if (e.HitType != HitType.Between)
                return;

            Axis xAxis = _masterView.ChartData.Chart.AxisX;
            // The cursor position is converted to the master chart's client coordinates before
            // PixelToValue is applied.
            double xValue = xAxis.PixelToValue(_masterView.ChartData.Chart.PointToClient(Cursor.Position).X);

            TimeMeasurement timeData = this.ChartData.GetXAxisData();
            if (timeData == null)
                return;

            int curWindow = timeData.FindFirstLowerIndex(xValue);

            // A negative index, or the index of the last time sample, leaves the selection as it
            // is. For example, with 10 samples a click that maps to index 9 is ignored.
            if (curWindow < 0 || curWindow == timeData.NumberOfSamples - 1)
                return;

            // Only a real change updates the snapshot, redraws and notifies listeners, so clicking
            // the current window again does nothing.
            if (WindowNo != curWindow)
            {
                WindowNo = curWindow;
                _masterView.SelectedWindow = curWindow;
                RefreshCharts();
                OnSnapshotDataChanged(new SnapshotPropertyEventArgs(Snapshot));
            }
        }

        /// <summary>
        /// Looked up on each access, keyed by the master view's name and "Selected Window".
        /// WindowNo therefore always reads and writes the active snapshot.
        /// </summary>
        private SelectedWindowSnapshot Snapshot
        {
            get { return SnapshotManager.GetViewProperty<SelectedWindowSnapshot>(_masterView.Name, "Selected Window"); }
        }

        private int WindowNo
        {
            get { return Snapshot.SelectedWindow; }
            set { Snapshot.SelectedWindow = value; }
        }

        /// <summary>
        /// The detail views are disposed first. Errors while detaching the click handler are
        /// swallowed, so the master view is still disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            _detailView.Dispose();
            try
            {
                DetachHandlers();
            }
            catch { }

            _masterView.Dispose();

            base.Dispose(disposing);
        }

        public override void Clear()
        {
            _masterView.Clear();
        }

        public override IClipboardMenuProvider ClipboardMenuProvider
        {
            get { return _masterView.ClipboardMenuProvider; }
        }

        public override IEnumerable<ISimpleReportComponent> SimpleReportComponents
        {
            get
            {
                // The master chart report comes first. Each detail component gets "Detailed " in
                // front of its name unless the name already starts with "Detailed", and 20000 is
                // added to its print order. For example, "RMS values" with order 5 becomes
                // "Detailed RMS values" with order 20005.
                return EnumerableHelper.Chain<ISimpleReportComponent>(
                    EnumerableHelper.Yield(new ChartPrintReport(ChartData.Chart, this)),
                    from c in _detailView.GetSimpleReportComponents()
                    let name = c.Name.StartsWith("Detailed") ? c.Name : "Detailed " + c.Name
                    select new SimpleReportComponentWrapper(c, name, c.ComponentPrintOrder + 20000)
                    );
            }
        }

        public override IRichReportComponent RichReportComponent
        {
            get
            {
                // The master's rich component is renamed and made the first child of a composite
                // that also holds the detail components.
                IRichReportComponent masterComponent = RichReportHelper.Rename(_masterView.RichReportComponent, "Long waveform RMS values");
                return new CompositeRichReportComponent("Long waveform RMS values", 
                    EnumerableHelper.Chain(
                        EnumerableHelper.FromSingleItem(masterComponent), 
                        _detailView.GetRichReportComponents()));
            }
        }

        public ChartData ChartData
        {
            get { return _masterView.ChartData; }
        }


        public IChartState ChartState
        {
            get
            {
                IChartState chartState = _detailView.GetChartState();
				// The detail views' chart state wins. The master's is used only when the detail
				// views return null.
				return chartState ?? _masterView.ChartState;
            }
        }

        public override void DoneUpdating()
        {
            _masterView.Chart.HideInfoPanel();
        }

        /// <summary>
        /// Устанављава зум на прослеѓени сегмент.
        /// </summary>
        public void SetZoom(Range<double> zoom)
        {
            _detailChartView.SetZoom(zoom);
        }


        public void SetTableHighlightRegions(List<ChartData.AxisHighlightDefinition> regions)
        {
            // Highlights go to the master chart data, and to the zoomable detail view when there
            // is one.
            ChartData.SetTableHighlightRegions(regions);
            if (_detailChartView != null)
                _detailChartView.SetTableHighlightRegions(regions);
        }
    }

    /// <summary>
    /// Snapshot property that stores the selected long-waveform window. The value -1 means none is
    /// chosen yet.
    /// </summary>
    public class SelectedWindowSnapshot : ViewProperty
    {
        private int _selectedWindow = -1;

        public int SelectedWindow
        {
            get { return _selectedWindow; }
            set { _selectedWindow = value; }
        }

        protected override ViewProperty GetCopyAndRewireInternal(PQDataSingleRecord oldRec, PQDataSingleRecord newRec)
        {
            // The copy keeps only the name and the window number. Neither record is read.
            return new SelectedWindowSnapshot { Name = Name, SelectedWindow = SelectedWindow };
        }

        public override IPropertyDescriptionNode GetPropertyDescriptionNode()
        {
            return new PropertyDescriptionNode("Selected window = " + SelectedWindow);
        }
    }
}
