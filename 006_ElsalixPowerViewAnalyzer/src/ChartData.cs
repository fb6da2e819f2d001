/*
 * Wraps a ChartFX chart and turns queued x data, channel axes or free data, constant lines and
 * axis regions into chart fields, series, y axes or panes, axis scales and shaded sections.
 * Callers first reset with Init or PrepareForNewData, queue inputs with the AddTo and Add methods,
 * then call DisplayGatheredData, optionally preceded by PrepareForDataRefreshOnly.
 * DisplayGatheredData fills a ListProvider whose list holds the x data first and then one array
 * per series, in the same order as the numbered fields. After each paint, HandlePostPaint uses two
 * flags to restore or save the zoom through AxisZoomTracker and then shows annotations. Resize,
 * scroll, zoom and settings events only set those flags or trigger a redisplay.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using System.Windows.Forms;

using ChartFX.WinForms;
using System.Drawing;
using Elsalix.PowerView.Presentation;
using ChartFX.WinForms.DataProviders;
using Elsalix.PowerView.Common;
using Elsalix.PowerView.Analyzer.ViewControls;
using System.ComponentModel;
using Elsalix.PowerView.Analyzer.ViewSnapshots;
using Elsalix.PowerView.Analyzer.ChartAnnotations;

namespace Elsalix.PowerView.Analyzer
{
    /// <summary>
    /// Owns the chart passed in and disposes it in Dispose; the IPanesManager members are answered
    /// by the axis grouping manager that DisplayGatheredData fills.
    /// </summary>
    class ChartData : IPanesManager, IDisposable
    {
        /// <summary>
        /// Reports neither zoom nor pan, and its setters discard the value.
        /// </summary>
        protected class DummyChartState : IChartState
        {
            #region IChartState Members

            public bool Zoom
            {
                get { return false; }
                set { }
            }

            public bool Pan
            {
                get { return false; }
                set { }
            }

            #endregion
        }

        /// <summary>
        /// Forwards Zoom to a ChartZoomManager; Pan always reads false and ignores writes.
        /// </summary>
        protected class SimpleChartState : IChartState
        {
            private readonly ChartZoomManager _zoomManager;

            public SimpleChartState(ChartZoomManager zoomManager)
            {
                _zoomManager = zoomManager;
            }

            #region IChartState Members

            public bool Zoom
            {
                get { return _zoomManager.Zoom; }
                set { _zoomManager.Zoom = value; }
            }

            public bool Pan
            {
                get { return false; }
                set { }
            }

            #endregion
        }

        /// <summary>
        /// The state returned by CurrentState in the base class: Zoom is read from and written to
        /// AxisZoomTracker.ZoomActive, and Pan is fixed at false.
        /// </summary>
        protected class ChartState : IChartState
        {
            private readonly AxisZoomTracker _axisZoomManager;

            public ChartState(AxisZoomTracker zoomManager)
            {
                _axisZoomManager = zoomManager;
            }

            #region IChartState Members

            public bool Zoom
            {
                get { return _axisZoomManager.ZoomActive; }
                set { _axisZoomManager.ZoomActive = value; }
            }

            public bool Pan
            {
                get { return false; }
                set { }
            }

            #endregion
        }

        #region IPanesManager Members

        /// <summary>
        /// Counts the axes the grouping manager created in the last display, whether they are drawn
        /// as panes or as y axes of one pane.
        /// </summary>
        public int NumberOfPanes
        {
            get
            {
                return _axisChannelGroupingManager.NumberOfAxes;
            }
        }

        internal ChartFX.WinForms.Axis FindAxisByQuantityUnit(PQ.ISupportQuantityUnit axisInfo)
        {
            int id = _axisChannelGroupingManager.GetAxisIDByQuantity(axisInfo);
            // A negative id means the grouping manager has no axis for this quantity, so the
            // method returns null.
            if (id >= 0)
                return GetYAxisByNumber(id);
            return null;
        }

        public PQ.ISupportQuantityUnit GetQuantityInfoByAxisID(int axisID)
        {
            return _axisChannelGroupingManager.GetQuantityInfoForAxisID(axisID);
        }
        #endregion

        /// <summary>
        /// A value band tied to an axis; for y regions, Properties.ActualAxisID picks the chart
        /// axis in PassDataToChart. Min and Max are stored as given, without ordering.
        /// </summary>
        public class AxisRegionDefinition
        {
            private AxisProperties _properties;

            public AxisProperties Properties
            {
                get { return _properties; }
                set { _properties = value; }
            }

            private double _min;

            public double Min
            {
                get { return _min; }
                set { _min = value; }
            }

            private double _max;

            public double Max
            {
                get { return _max; }
                set { _max = value; }
            }

            public AxisRegionDefinition(AxisProperties properties, double min, double max)
            {
                _properties = properties;
                _max = max;
                _min = min;
            }
        }

        /// <summary>
        /// A band drawn on the x axis by RefreshAxisXRegions, filled with Format.CellColor and
        /// labelled with Text.
        /// </summary>
        public class AxisHighlightDefinition : AxisRegionDefinition
        {
            private CellFormat _fmt;

            public CellFormat Format
            {
                get { return _fmt; }
                set { _fmt = value; }
            }

            private string _text;

            public string Text
            {
                get { return _text; }
                set { _text = value; }
            }

            public AxisHighlightDefinition(AxisProperties axisProps, double from, double to, CellFormat fmt, string desc)
                : base(axisProps, from, to)
            {
                _text = desc;
                _fmt = fmt;
            }
        }

        /// <summary>
        /// Set by ApplyTimeAxisFormatting and copied to both the data format and the label format
        /// of the x axis in DisplayGatheredData.
        /// </summary>
        private AxisFormat _xAxisChartFormat;
        private string _xAxisChartCustomFormat;

        /// <summary>
        /// Emptied by AddToXAxis whenever the x input is not a TimeAxis with data.
        /// </summary>
        private string _xAxisTitle = "";
        public string XAxisTitle
        {
            get { return _xAxisTitle; }
            set { _xAxisTitle = value; }
        }

        private Chart _chart;
        public Chart Chart
        {
            get { return _chart; }
        }

        /// <summary>
        /// Data source bound in PassDataToChart: entry 0 is the x data, then one entry per series
        /// in the order the series were added. It is rebuilt by every PrepareForChartUpdating.
        /// </summary>
        private ListProvider _dataList;

        /// <summary>
        /// Channels queued by AddToYAxis. They are reset only in PrepareForNewData, so a later
        /// DisplayGatheredData can rebuild the chart from the same input.
        /// </summary>
        private List<ChannelAxis> _channelAxisList;
        /// <summary>
        /// Parallel to _ySeriesActualChannelList and indexed by the currentSeriesNo counter of
        /// DisplayGatheredData; a band max series adds no entry to either list.
        /// </summary>
        private List<Elsalix.PowerView.Presentation.ValueMeasurement> _ySeriesActualDataList;

        private List<ChannelAxis> _ySeriesActualChannelList;
        /// <summary>
        /// Data shown as bar series; when any is queued, DisplayGatheredData draws only these and
        /// skips the queued channels.
        /// </summary>
        private List<IDataToDisplay> _customDataList;

        private ChartAnnotations.AnnotationTracker _annotations;
        public ChartAnnotations.AnnotationTracker Annotations
        {
            get { return _annotations; }
        }

        private AxisChannelGroupingManager _axisChannelGroupingManager;
        public AxisChannelGroupingManager AxisChannelGroupingManager
        {
            get { return _axisChannelGroupingManager; }
        }

        private AxisZoomTracker _axisZoomTracker;
        public AxisZoomTracker AxisZoomTracker
        {
            get { return _axisZoomTracker; }
        }

        /// <summary>
        /// Both flags are read in HandlePostPaint after a paint. Restore starts true, so the first
        /// paint with the zoom manager enabled restores the tracked zoom.
        /// </summary>
        private bool _restoreZoomOnNextRepaint = true;
        private bool _saveZoomOnNextRepaint = true;

        /// <summary>
        /// Kept free of duplicates by AddLine and handed to Properties.AddLines on each display.
        /// </summary>
        private List<SingleLine> _listOfConstantLines;

        /// <summary>
        /// Queued by AddHorizontalRegion and drawn as y-axis sections only when the EN50160 regions
        /// setting is on.
        /// </summary>
        private List<AxisRegionDefinition> _listOfYAxisRegions;
        private List<AxisRegionDefinition> _listOfXAxisRegions;
        /// <summary>
        /// Replaced by SetTableHighlightRegions; its PropertyChanged handler redraws the x sections
        /// while channel data exists.
        /// </summary>
        private NotifyCollection<AxisHighlightDefinition> _listOfTableHighlightRegions;

        /// <summary>
        /// Set only when AddToXAxis receives a TimeAxis with data; it then decides the x formatting
        /// and the raw x list returned by GetXAxisRawData.
        /// </summary>
        private TimeAxis _xAxisSeriesData;

        /// <summary>
        /// Raw x values stored by AddToXAxis; unless the fraction format applies, the type of the
        /// first item chooses date, label or fallback formatting.
        /// </summary>
        private IList _xAxisActualData;

        private ChartStyles _chartStyles;
        private ChartProperties _properties;
        private ChartEvents _events;
        private IChartZoomManager _zoomManager;
        /// <summary>
        /// Replaces the whole highlight set in one call; the x-axis sections are redrawn through
        /// the collection's PropertyChanged handler.
        /// </summary>
        public void SetTableHighlightRegions(IEnumerable<AxisHighlightDefinition> regions)
        {
            _listOfTableHighlightRegions.ClearAndAddRange(regions);
        }

        public ChartProperties Properties
        {
            get { return _properties; }
        }

        public ChartEvents Events
        {
            get { return _events; }
        }

        public IChartZoomManager ChartZoomManager
        {
            get { return _zoomManager; }
        }

        private readonly IViewSnapshotSource _parentView;
        public IViewSnapshotSource ParentView
        {
            get { return _parentView; }
        }

        /// <summary>
        /// Copied from the display options in Init; when false, HandlePostPaint neither saves nor
        /// restores zoom and only shows annotations.
        /// </summary>
        private bool _useZoomManager = true;

        /// <summary>
        /// The chart is stored first because the properties, zoom manager, context menu and styles
        /// take it or this instance. The virtual factories run here, before any derived constructor
        /// body. The zoom tracker must exist before CreateChartState, and AttachHandlers runs last
        /// because it subscribes to every object made above.
        /// </summary>
        public ChartData(IViewSnapshotSource view, ChartFX.WinForms.Chart chart)
        {
            _chart = chart;

            _parentView = view;
            _properties = new ChartProperties(_chart);
            _events = new ChartEvents(this);
            _zoomManager = CreateZoomManager();
            _contextMenu = CreateChartContextMenu();
            _chartStyles = new ChartStyles(chart, this);

            _axisChannelGroupingManager = new AxisChannelGroupingManager();
            _axisZoomTracker = new AxisZoomTracker(this);
            _annotations = new AnnotationTracker(this);

            _listOfTableHighlightRegions = new NotifyCollection<AxisHighlightDefinition>();

            _chartState = CreateChartState(_axisZoomTracker);

            // Sets a shared static option, so each new instance replaces the value for every chart
            // that reads PresentationOptions.
            PresentationOptions.ProcessingOptions = new ChartFxProcessingOptions(1e108);

            AttachHandlers();
        }

        /// <summary>
        /// Returns the concrete ChartState type because _chartState is declared with that type;
        /// overrides must return a ChartState or a subclass.
        /// </summary>
        protected virtual ChartState CreateChartState(AxisZoomTracker tracker)
        {
            return new ChartState(tracker);
        }

        protected virtual IChartContextMenu CreateChartContextMenu()
        {
            return new ChartContextMenu(this);
        }

        protected virtual IChartZoomManager CreateZoomManager()
        {
            return new ChartZoomManager(_chart, this);
        }

        public IChartState CurrentState
        {
            get
            {
                return _chartState;
            }
        }

        /// <summary>
        /// Subscribes to the shared display settings, so this instance stays reachable through that
        /// event until DetachHandlers removes the handler. The null checks guard the objects
        /// created by the overridable factories.
        /// </summary>
        private void AttachHandlers()
        {
            SettingsHelper<ViewOptions>.Current.Display.DataChanged += new EventHandler<DataChangedEventArgs>(ViewOptionsDisplay_DataChanged);
            if (Events != null)
            {
                Events.ChartPainted += new EventHandler(Events_ChartPainted);
            }
            if (_axisZoomTracker != null)
            {
                _axisZoomTracker.SnapshotDataChanged += snapshots_SnapshotDataChanged;
                _axisZoomTracker.ZoomChanged += AxisZoomTracker_ZoomChanged;
            }
            if (_annotations != null)
            {
                _annotations.SnapshotDataChanged += snapshots_SnapshotDataChanged;
            }
            if (_zoomManager != null)
            {
                _zoomManager.ZoomChanged += ZoomManager_ZoomChanged;
            }
            if (_chart != null)
            {
                _chart.Resize += _chart_Resize;
                _chart.UserZoom += _chart_UserZoom;
                _chart.UserScroll += _chart_UserScroll;
                // A change in data grid visibility is handled like a resize: the zoom is saved
                // after the next paint and annotations are rebuilt.
                _chart.DataGrid.VisibleChanged += _chart_Resize;
            }

            _listOfTableHighlightRegions.PropertyChanged += _listOfTableHighlightRegions_PropertyChanged;
        }

        /// <summary>
        /// Reverses AttachHandlers. Removing a new delegate built from the same method works
        /// because delegates compare equal by target and method.
        /// </summary>
        private void DetachHandlers()
        {
            SettingsHelper<ViewOptions>.Current.Display.DataChanged -= new EventHandler<DataChangedEventArgs>(ViewOptionsDisplay_DataChanged);
            if (Events != null)
            {
                Events.ChartPainted -= Events_ChartPainted;
            }

            if (_zoomManager != null)
            {
                _zoomManager.ZoomChanged -= ZoomManager_ZoomChanged;
                _axisZoomTracker.SnapshotDataChanged -= this.snapshots_SnapshotDataChanged;
            }

            if (_axisZoomTracker != null)
            {
                _axisZoomTracker.ZoomChanged -= AxisZoomTracker_ZoomChanged;
            }
            if (_annotations != null)
            {
                _annotations.SnapshotDataChanged -= snapshots_SnapshotDataChanged;
            }

            if (_chart != null)
            {
                _chart.Resize -= _chart_Resize;
                _chart.UserZoom -= _chart_UserZoom;
                _chart.UserScroll -= _chart_UserScroll;
                _chart.DataGrid.VisibleChanged -= _chart_Resize;
            }

            _listOfTableHighlightRegions.PropertyChanged -= _listOfTableHighlightRegions_PropertyChanged;
        }

        private void _listOfTableHighlightRegions_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Highlights are redrawn only while channels are queued; with no channels the x
            // sections are left as they are.
            if (ContainsData)
            {
                RefreshAxisXRegions();
            }
        }

        private void ViewOptionsDisplay_DataChanged(object sender, DataChangedEventArgs e)
        {
            // Tests both impact bits as a mask; a refresh impact rebuilds the series first so the
            // property update then applies to the new series.
            if ((e.Impact & (ChangedDataImpact.MustRefreshChart | ChangedDataImpact.MustUpdateChartProperties)) > 0)
            {
                // While properties are being updated elsewhere, both the redisplay and the
                // property update are skipped.
                if (Properties.IgnoreUpdating)
                    return;
                //if the library has changed, refresh data before updating library
                if ((e.Impact & ChangedDataImpact.MustRefreshChart) > 0)
                {
                    Log.DebugWriteLine(this, "Refresh before updating properties");
                    DisplayGatheredData();
                }
                Log.DebugWriteLine(this, "Updating properties");
                Properties.UpdateProperties(SettingsHelper<ViewOptions>.Current);
            }
        }

        public void Dispose()
        {
            // Runs the full release path, including disposing the chart this instance owns.
            Dispose(true);
        }

        public bool Disposed
        {
            get { return _disposed; }
        }

        /// <summary>
        /// Handlers are detached on both paths, including when called from the finalizer. Each
        /// owned object is disposed once and nulled, so a second call passes over them.
        /// </summary>
        protected void Dispose(bool disposing)
        {
            DetachHandlers();
            if (disposing)
            {
                if (_properties != null)
                {
                    _properties.Dispose();
                    _properties = null;
                }
                if (_events != null)
                {
                    _events.Dispose();
                    _events = null;
                }
                if (_zoomManager != null)
                {
                    _zoomManager.Dispose();
                    _zoomManager = null;
                }
                if (_chart != null)
                {
                    ((System.ComponentModel.IComponent)_chart).Dispose();
                    _chart = null;
                }
                if (_contextMenu != null)
                {
                    _contextMenu.Dispose();
                    _contextMenu = null;
                }
            }
            _disposed = true;
        }

        /// <summary>
        /// Runs the release path with disposing false, so only handlers are detached and the owned
        /// objects are left to their own finalization.
        /// </summary>
        ~ChartData()
        {
            Log.DestructorStarted(this);
            Dispose(false);
        }

        public static bool IsControlSupported(Control control)
        {
            // True only for ChartFX Chart instances and their subclasses.
            return control is Chart;
        }

        /// <summary>
        /// Drops all queued input, applies the given options and the zoom manager switch, then
        /// empties the chart data before anything new is queued.
        /// </summary>
        public void Init(ViewOptions viewOptions)
        {
            Clear();
            Properties.UpdateProperties(viewOptions);
            _useZoomManager = viewOptions.Display.UseZoomManager;
            _chart.Data.Clear();
            _chart.Antialiasing = true;
        }

        private void Clear()
        {
            PrepareForNewData();
        }

        /// <summary>
        /// Resets every queued input (x data, channels, custom data, lines, regions) and then the
        /// state of the last display. Table highlights are kept.
        /// </summary>
        public void PrepareForNewData()
        {
            Log.NewLine();
            Log.NewLine();
            Log.DebugWriteLine(this, "PrepareForNewData()");
            _xAxisSeriesData = null;
            _xAxisActualData = null;
            _customDataList = new List<IDataToDisplay>();
            _channelAxisList = new List<ChannelAxis>();
            _listOfConstantLines = new List<SingleLine>();
            _listOfYAxisRegions = new List<AxisRegionDefinition>();
            _listOfXAxisRegions = new List<AxisRegionDefinition>();
            PrepareForChartUpdating();
        }

        /// <summary>
        /// Resets only what one display produces: the data source, the per-series lookup lists,
        /// axis grouping and annotation objects. DisplayGatheredData calls it too, so queued input
        /// survives a redisplay.
        /// </summary>
        private void PrepareForChartUpdating()
        {
            _dataList = new ListProvider();
            _dataList.List = new ArrayList();
            _ySeriesActualDataList = new List<Elsalix.PowerView.Presentation.ValueMeasurement>();
            _ySeriesActualChannelList = new List<ChannelAxis>();
            _axisChannelGroupingManager.Clear();
            _annotations.ClearChart();
            // The chart's annotation objects are gone; the next paint builds them again.
            _annotations.Invalidate();

        }

        public void AddToXAxis(IDataToDisplay timeAxis)
        {
            Log.WriteLine(this, "Add to x-axis start");
            IList data = timeAxis.DataToDisplay;
            // Only a TimeAxis carrying data becomes the time source; any other input still becomes
            // the raw x list but clears the x title.
            if (data != null && (timeAxis is TimeAxis))
            {
                _xAxisSeriesData = (timeAxis as TimeAxis);
            }
            else
                _xAxisTitle = string.Empty;

            AddToXDataCollection(data);
        }

        public void AddToYAxis(ChannelAxis chartAxis)
        {
            _channelAxisList.Add(chartAxis);
        }

        public void AddToYAxis(IDataToDisplay anyDisplayableData)
        {
            _customDataList.Add(anyDisplayableData);
        }

        internal void AddHorizontalRegion(AxisRegionDefinition regionDefinition)
        {
            _listOfYAxisRegions.Add(regionDefinition);
        }

        internal void AddVerticalRegion(AxisRegionDefinition regionDefinition)
        {
            _listOfXAxisRegions.Add(regionDefinition);
        }

        /// <summary>
        /// Horizontal lines are tagged with axis id 0 and vertical lines with -1; the id is also
        /// part of the duplicate check in AddLine.
        /// </summary>
        public void AddHorizontalLine(double value, Color color, string text, int width, System.Drawing.Drawing2D.DashStyle style)
        {
            AddLine(0, value, color, text, width, style);
        }

        public void AddVerticalLine(double value, Color color, string text, int width, System.Drawing.Drawing2D.DashStyle style)
        {
            AddLine(-1, value, color, text, width, style);
        }

        /// <summary>
        /// A line equal in exact value, text and axis id to a queued one is dropped, even if color,
        /// width or style differ. For example, two AddHorizontalLine(230, ..., "Un", ...) calls
        /// keep one line, while AddVerticalLine(230, ..., "Un", ...) adds a second line because its
        /// id is -1.
        /// </summary>
        private void AddLine(int axisID, double value, Color color, string text, int width, System.Drawing.Drawing2D.DashStyle style)
        {
            foreach (SingleLine existing in _listOfConstantLines)
            {
                if (existing.Value == value && existing.Text == text && existing.AxisID == axisID)
                {
                    return;
                }
            }
            SingleLine singleLine = new SingleLine();
            singleLine.Value = value;
            singleLine.Color = color;
            singleLine.AxisID = axisID;
            singleLine.Text = text;
            singleLine.Alignment = StringAlignment.Far;
            singleLine.LineAlignment = StringAlignment.Far;
            singleLine.Width = width;
            singleLine.Style = style;
            _listOfConstantLines.Add(singleLine);
        }

        //update the collection of data that is displayed on the chart
        public void DisplayGatheredData()
        {
            // Layout stays suspended for the whole rebuild; the finally block resumes it even on
            // early return or exception.
            _chart.SuspendLayout();
            try
            {
                // When only the data is being refreshed, the chart keeps its data settings and the
                // series styles are left untouched. The flag is reset once this display is done,
                // so it applies to this display only.
                if (!updateDataOnly)
                {
                    // A full display empties the chart data; a refresh-only display keeps the
                    // existing chart data settings.
                    _chart.Data.Clear();
                }
                // Each display starts from empty series lists and axis grouping, built again from
                // the queued input below.
                PrepareForChartUpdating();

                // With neither channels nor custom data there is nothing to draw, so zoom tracking
                // is switched off and the method returns; the finally block still clears the
                // refresh-only flag.
                if ((_channelAxisList.Count > 0 || _customDataList.Count > 0) == false)
                {
                    //no unwanted residue
                    _axisZoomTracker.ZoomActive = false;
                    return;
                }

                //put x data first (to axes and data source)
                AddToChartSeries(_xAxisActualData);

                //put y data into data series and set them 

                Log.WriteLine(this, "DISPLAYING DATA ---");
                // Collects the field map and series configurations that
                // UpdateChartDataConfiguration copies onto the chart.
                ChartDataSetup setup = new ChartDataSetup(_chart);
                // The queued channel list is sorted in place, so later displays start from the
                // sorted order.
                SortChannelAxisDisplayOrder();
                // Adds Field1 as the x field, which must come before every y field because the x
                // data sits at list index 0. Unless the fraction path applies, the raw x list must
                // hold at least one item.
                ApplyTimeAxisFormatting(setup);

                // series is the field number of the next y series (Field1 is x), so each field
                // number is its list position plus one. currentSeriesNo indexes the per-series
                // lookup lists.
                int currentSeriesNo = 0;
                int series = 2;

                if (_customDataList.Count > 0)
                {
                    // Phase colors cycle 1, 2, 3; five custom items get phases 1, 2, 3, 1, 2.
                    int phase = 1;
                    foreach (IDataToDisplay data in _customDataList)
                    {
                        setup.Fields.Add(new FieldMap("Field" + series, FieldUsage.Value));
                        setup.Series.Add(new SeriesConfiguration("", Gallery.Bar, SettingsHelper<ViewOptions>.Current.Display.TextColorScheme.GetPhaseColor(phase)));
                        AddToChartSeries(data.DataToDisplay);
                        series++;
                        phase++;
                        if (phase == 4)
                            phase = 1;
                    }
                }
                else
                {
                    Log.DebugWriteLine(this, "now adding all data to collection");
                    foreach (ChannelAxis channelAxis in _channelAxisList)
                    {
                        Log.DebugWriteLine(this, "Processing AxisInfo: ", channelAxis.ToString());
                        // Lets the grouping manager pick or create the axis for this channel; the
                        // axis setup below reads ChannelAxisList and NumberOfAxes from it.
                        _axisChannelGroupingManager.FindBestAxisAndUpdateAxisInfo(channelAxis);
                        Log.DebugWriteLine(this, "AxisInfo range data");
                        Log.DebugWriteLine(this, "-- Range/Other");
                        // Each other interval becomes its own line series and advances both
                        // counters.
                        foreach (Elsalix.PowerView.Presentation.ValueMeasurement interval in channelAxis.Intervals.OtherIntervals)
                        {
                            UpdateAxisDataAndStyle(series++, currentSeriesNo++, channelAxis, interval, setup);
                        }
                        // A min/max range is drawn either as a filled band (min and max series) or
                        // as two plain series, depending on the display setting.
                        if (channelAxis.IsMinMaxRange)
                        {
                            if (SettingsHelper<ViewOptions>.Current.Display.ChartFillMinMaxArea)
                            {
                                Log.DebugWriteLine(this, "-- Range/Area/Min");
                                SetAsBandMin(series++, currentSeriesNo++, channelAxis, channelAxis.Intervals.MinInterval, setup);
                                Log.DebugWriteLine(this, "-- Range/Area/Max");
                                // The band max takes its own field but reuses currentSeriesNo
                                // without advancing it. A channel with one other interval and a
                                // band gets (series, no) pairs (2,0), (3,1), (4,2), and the next
                                // channel starts at (5,2).
                                SetAsBandMax(series++, currentSeriesNo, channelAxis, channelAxis.Intervals.MaxInterval, setup);
                            }
                            else
                            {
                                Log.DebugWriteLine(this, "-- Range/No Area/MinMax");
                                UpdateAxisDataAndStyle(series++, currentSeriesNo++, channelAxis, channelAxis.Intervals.MinInterval, setup);
                                UpdateAxisDataAndStyle(series++, currentSeriesNo++, channelAxis, channelAxis.Intervals.MaxInterval, setup);
                            }
                        }
                    }
                }

                // Must run after the loop above because the number of panes or y axes comes from
                // the grouping just made.
                UpdateChartDataConfiguration(setup);
                Log.DebugWriteLine(this, "yAxisList.Count = ", _axisChannelGroupingManager.NumberOfAxes.ToString());

                //X - axis formatting
                _chart.AxisX.DataFormat.Format = _xAxisChartFormat;
                _chart.AxisX.DataFormat.CustomFormat = _xAxisChartCustomFormat;
                _chart.AxisX.LabelsFormat.Format = _xAxisChartFormat;
                _chart.AxisX.LabelsFormat.CustomFormat = _xAxisChartCustomFormat;

                _chart.AxisX.Grids.Major.Color = Color.FromArgb(230, 230, 230);
                _chart.AxisX.Grids.Minor.Color = Color.FromArgb(245, 245, 245);
                _chart.AxisX.Title.Text = _xAxisTitle;

                //Y - axes formatting
                Log.DebugWriteLine(this, "FORMATTING AXES ---");
                // Each grouped channel makes its axis visible and near-positioned, with number
                // formats derived from the channel's series range.
                foreach (ChannelAxis channelAxis in _axisChannelGroupingManager.ChannelAxisList)
                {
                    Axis axis = GetYAxisByNumber(channelAxis.Properties.ActualAxisID);
                    axis.Visible = true;
                    axis.Position = ChartFX.WinForms.AxisPosition.Near;


                    // The formatter takes the channel's min and max series values; its format and
                    // decimals go to both the data format and the label format so values and
                    // labels agree.
                    RangeBasedFloatingPoint formatter = new RangeBasedFloatingPoint(channelAxis.Properties.MinimumSeriesValue, channelAxis.Properties.MaximumSeriesValue);
                    axis.DataFormat.Format = AxisFormat.Number;
                    axis.DataFormat.CustomFormat = formatter.Format;
                    axis.DataFormat.Decimals = formatter.Decimals;

                    axis.LabelsFormat.Format = AxisFormat.Number;
                    axis.LabelsFormat.CustomFormat = formatter.Format;
                    axis.LabelsFormat.Decimals = formatter.Decimals;

                    axis.Title.Text = _axisChannelGroupingManager.GetLocalizedAxisName(channelAxis);
                    // AutoScale and ForceZero off are only a start; PassDataToChart then sets
                    // explicit Min and Max for axes with finite ranges.
                    axis.AutoScale = true;
                    axis.Grids.Major.Visible = true;
                    axis.Grids.Major.Color = Color.FromArgb(230, 230, 230);
                    axis.ForceZero = false;
                    Log.DebugWriteLine(this, "axis", channelAxis.Properties.ActualAxisID.ToString(), "text", axis.Title.Text);
                }

                //Fill chart with data.
                Log.WriteLine(this, "BINDING ChartFX to Data ---");

                // Binds the data source and adds lines and sections; the current settings are
                // applied afterwards so they take effect on the finished chart.
                PassDataToChart();

                Properties.UpdateProperties(SettingsHelper<ViewOptions>.Current);
            }
            finally
            {
                // The refresh-only flag is cleared here so it covers exactly one display, whatever
                // path the method takes.
                updateDataOnly = false;
                _chart.ResumeLayout();
            }
        }

        /// <summary>
        /// Removes all y axes and panes, then adds panes (multi-pane setting) or y axes until there
        /// are NumberOfAxes. For example, if one pane remains after clearing and three axes are
        /// needed, two panes are added.
        /// </summary>
        private void UpdateChartDataConfiguration(ChartDataSetup setup)
        {
            _chart.AxesY.Clear();
            _chart.Panes.Clear();
            _chart.Panes[0].Axes.Clear();
            if (SettingsHelper<ViewOptions>.Current.Display.ChartShowDataInMultiplePanes)
            {
                if (_axisChannelGroupingManager.NumberOfAxes > _chart.Panes.Count)
                {
                    int start = _chart.Panes.Count;
                    for (int i = 0; i < _axisChannelGroupingManager.NumberOfAxes - start; i++)
                    {

                        Pane newPane = new Pane();
                        newPane.Proportion = 1;
                        newPane.Title.Text = " ";
                        _chart.Panes.Add(newPane);


                    }
                }
            }
            else
            {
                if (_axisChannelGroupingManager.NumberOfAxes > _chart.AxesY.Count)
                {
                    int start = _chart.AxesY.Count;
                    for (int i = 0; i < _axisChannelGroupingManager.NumberOfAxes - start; i++)
                    {
                        _chart.AxesY.Add(new AxisY());
                    }
                }
            }

            // Series count is set before the fields are added; each configured series s is then
            // copied onto chart series s with the current pane mode.
            _chart.AllSeries.FillMode = FillMode.Points;
            _chart.DataSourceSettings.Fields.Clear();
            _chart.Data.Series = setup.Series.Count;
            _chart.DataSourceSettings.Fields.AddRange(setup.GetAllFields());
            for (int s = 0; s < setup.Series.Count; s++)
            {
                setup.Series[s].CopyToChartSeries(_chart, _chart.Series[s], SettingsHelper<ViewOptions>.Current.Display.ChartShowDataInMultiplePanes);
            }
        }

        private void ApplyTimeAxisFormatting(ChartDataSetup setup)
        {
            //x-formatting
            if (_xAxisSeriesData != null && _xAxisSeriesData.Time.ShouldDisplayFractions)
            {
                // Fractional time is shown as plain numbers with two decimals, scaled from the
                // first to the last entry returned by GetTimeRange.
                _xAxisChartFormat = AxisFormat.Number;
                _xAxisChartCustomFormat = "0.00";

                var range = GetTimeRange(_xAxisSeriesData.Time);
                _chart.AxisX.Min = range.From;
                _chart.AxisX.Max = range.To;
                setup.Fields.Add(new FieldMap("Field1", FieldUsage.XValue));
                return;
            }
            //else
            object firstObject = _xAxisActualData[0];
            // Doubles and DateTimes are both treated as dates; the ends come from the TimeAxis
            // when present, otherwise from the first and last raw items.
            if (firstObject is double || firstObject is DateTime)
            {
                _xAxisChartFormat = AxisFormat.DateTime;
                DateTime from = _xAxisSeriesData != null ? _xAxisSeriesData.Time.AsSafeArray[0] : ToDateTime(firstObject);
                DateTime to = _xAxisSeriesData != null ? _xAxisSeriesData.Time.AsSafeArray.LastOrDefault() : ToDateTime(_xAxisActualData[_xAxisActualData.Count - 1]);
                // Samples spanning midnight get a second label line with the date; samples within
                // one day show only the time.
                if (from.Date != to.Date)
                {
                    _xAxisChartCustomFormat = "yyyy-MM-dd\nHH:mm:ss";
                }
                else
                {
                    _xAxisChartCustomFormat = "HH:mm:ss";
                }
                // The axis limits are set as OLE Automation date numbers, the same form
                // DateTime.ToOADate produces.
                _chart.AxisX.Min = from.ToOADate();
                _chart.AxisX.Max = to.ToOADate();
                setup.Fields.Add(new FieldMap("Field1", FieldUsage.XValue));
                return;
            }
            //else
            if (firstObject is string)
            {
                _xAxisChartFormat = AxisFormat.None;
                _xAxisChartCustomFormat = null;
                setup.Fields.Add(new FieldMap("Field1", FieldUsage.Label));
                return;
            }
            //else
            _xAxisChartFormat = AxisFormat.None;
            _xAxisChartCustomFormat = null;
            setup.Fields.Add(new FieldMap("Field1", FieldUsage.Label));
        }

        /// <summary>
        /// Doubles are read as OLE Automation dates; any other boxed type fails the double cast.
        /// </summary>
        private static DateTime ToDateTime(object value)
        {
            if (value is DateTime)
                return (DateTime)value;
            return DateTime.FromOADate((double)value);
        }

        /// <summary>
        /// Uses the first and last entries of the millisecond interval array as the range, so the
        /// array must hold at least one entry; overridable.
        /// </summary>
        protected virtual Range<double> GetTimeRange(TimeMeasurement timeMeasurement)
        {
            return new Range<double>(timeMeasurement.AsIntervalsInMilliseconds[0], timeMeasurement.AsIntervalsInMilliseconds[timeMeasurement.AsIntervalsInMilliseconds.Length - 1]);
        }

        /// <summary>
        /// InsertionSort is used with the display-order comparer to fix which channels get series
        /// and axes first.
        /// </summary>
        private void SortChannelAxisDisplayOrder()
        {
            Log.DebugWriteLine(this, "Sorting axes START");
            Common.Utility.InsertionSort(_channelAxisList, new CompareByAxisDisplayOrder().Compare);
            Log.DebugWriteLine(this, "Sorting axes END");
        }

        /// <summary>
        /// Looks up by currentSeriesNo, not by field number; a number past the end returns null.
        /// </summary>
        public ValueMeasurement GetMeasurementBySeriesNo(int no)
        {
            if (_ySeriesActualDataList.Count > no)
                return _ySeriesActualDataList[no];
            return null;
        }

        public ChannelAxis GetChannelBySeriesNo(int no)
        {
            if (_ySeriesActualChannelList.Count > no)
                return _ySeriesActualChannelList[no];
            return null;
        }

        /// <summary>
        /// Null unless the x input was a TimeAxis with data.
        /// </summary>
        public TimeMeasurement GetXAxisData()
        {
            if (_xAxisSeriesData != null)
                return _xAxisSeriesData.Time;
            return null;
        }

        /// <summary>
        /// Prefers the TimeAxis's own data over the raw list stored by AddToXAxis.
        /// </summary>
        internal IList GetXAxisRawData()
        {
            if(_xAxisSeriesData != null)
                return _xAxisSeriesData.DataToDisplay;
            return _xAxisActualData;
        }
       
        /// <summary>
        /// Counts queued channels only; custom bar data alone leaves this false.
        /// </summary>
        public bool ContainsData
        {
            get
            {
                return _channelAxisList != null && _channelAxisList.Count > 0;
            }
        }

        /// <summary>
        /// The restore happens in HandlePostPaint during the repaint that Refresh triggers.
        /// </summary>
        public void RestoreZoom()
        {
            _restoreZoomOnNextRepaint = true;
            _chart.Refresh();
        }

        /// <summary>
        /// Only stores the list; it is placed into the data source by DisplayGatheredData.
        /// </summary>
        private void AddToXDataCollection(IList actualData)
        {
            _xAxisActualData = actualData;
        }

        /// <summary>
        /// The order of these calls fixes the list positions the numbered fields refer to.
        /// </summary>
        private void AddToChartSeries(object actualData)
        {
            Log.DebugWriteLine(this, "ADDING TO LIST HERE ! (tic)");
            _dataList.List.Add(actualData);
            Log.DebugWriteLine(this, "ADDING TO LIST HERE ! (tac)");
        }

        /// <summary>
        /// Keeps the chart data and the two lookup lists in step for one series.
        /// </summary>
        private void AddToYDataCollectionAndSeriesList(ChannelAxis axis, Elsalix.PowerView.Presentation.ValueMeasurement meas)
        {
            AddToChartSeries(meas.AsSafeArray);
            _ySeriesActualDataList.Add(meas);
            _ySeriesActualChannelList.Add(axis);
        }

        /// <summary>
        /// Set by PrepareForDataRefreshOnly and cleared at the end of the next DisplayGatheredData;
        /// while set, the chart data is not cleared and series styles are not applied.
        /// </summary>
        private bool updateDataOnly = false;
        public void PrepareForDataRefreshOnly()
        {
            updateDataOnly = true;
        }

        /// <summary>
        /// Records the data and lookups, and applies line styling only on a full display.
        /// </summary>
        private void UpdateAxisDataAndStyle(int itemNo, int currentSeriesNo, ChannelAxis channelAxis, Elsalix.PowerView.Presentation.ValueMeasurement chartAxis, ChartDataSetup setup)
        {
            AddToYDataCollectionAndSeriesList(channelAxis, chartAxis);
            if (!updateDataOnly)
                _chartStyles.SetSeriesStyle(itemNo, currentSeriesNo, channelAxis, chartAxis, setup);
        }

        /// <summary>
        /// Records the band min like a normal series, with area styling only on a full display.
        /// </summary>
        private void SetAsBandMin(int itemNo, int currentSeries, ChannelAxis channelAxis, Elsalix.PowerView.Presentation.ValueMeasurement chartAxis, ChartDataSetup setup)
        {
            AddToYDataCollectionAndSeriesList(channelAxis, chartAxis);
            if (!updateDataOnly)
                _chartStyles.SetBandAreaMin(itemNo, currentSeries, channelAxis, chartAxis, setup);
        }

        /// <summary>
        /// Adds only the data array, so the band max has no entry in the per-series lookup lists.
        /// </summary>
        private void SetAsBandMax(int itemNo, int currentSeries, ChannelAxis channelAxis, Elsalix.PowerView.Presentation.ValueMeasurement chartAxis, ChartDataSetup setup)
        {
            AddToChartSeries(chartAxis.AsSafeArray);
            if (!updateDataOnly)
                _chartStyles.SetBandAreaMax(itemNo, currentSeries, channelAxis, chartAxis, setup);
        }

        //finalize the interface and the axes and add the formatting + data
        private void PassDataToChart()
        {
            // Sets each y-axis scale, binds the data source, adds constant lines and y sections,
            // redraws x sections and requests a zoom restore when one is active.
            Log.WriteLine(this, "CHD 1 ");
            Log.DebugWriteLine(this, "Configuring axes scale and panes");
            foreach (ChannelAxis channelAxis in _axisChannelGroupingManager.ChannelAxisList)
            {
                int actualID = channelAxis.Properties.ActualAxisID;
                Axis chartAxis = GetYAxisByNumber(actualID);

                //-------------------------------------------------------------------
                double ax2 = channelAxis.Properties.MaximumSeriesValue, ax1 = channelAxis.Properties.MinimumSeriesValue;
                // Pads only when both bounds are finite, not NaN and not double.MinValue;
                // otherwise the axis keeps its auto scale.
                if (!(double.IsInfinity(ax2) || ax2 == double.MinValue || double.IsNaN(ax2)) && !(double.IsInfinity(ax1) || ax1 == double.MinValue || double.IsNaN(ax1)))
                {
                    // An inverted range is collapsed onto the minimum; the padding on each side is
                    // then one fifth of the span.
                    if (ax2 < ax1) ax2 = ax1;
                    double dif = (ax2 - ax1) / 5.0;

                    // Spans under 0.05 give padding under 0.01, so the padding is picked by the
                    // size of the maximum instead: below 0.5 it is the maximum itself, below 50 it
                    // is 1, below 500 it is 10, otherwise 50, and 1 for zero. For min = max = 230
                    // the axis becomes 220 to 240.
                    if (dif < 0.01)
                    {
                        double ax_max;
                        ax_max = Math.Abs(ax2);
                        if (ax_max > 0)
                        {
                            if (ax_max < 0.5)
                            {
                                dif = ax_max;
                            }
                            else
                            {
                                if (ax_max < 50.0)
                                {
                                    dif = 1.0;
                                }
                                else
                                {
                                    if (ax_max < 500.0)
                                    {
                                        dif = 10.0;
                                    }
                                    else
                                        dif = 50.0;
                                }
                            }
                        }
                        else
                            dif = 1.0;
                    }

                    // A zero bound is moved by a fixed 0.1 instead; min 0 and max 100 give -0.1 to
                    // 120.
                    if (ax2 == 0)
                    {
                        ax2 = 0.1;
                    }
                    else
                    {
                        ax2 += dif;
                    }
                    if (ax1 == 0)
                    {
                        ax1 = -0.1;
                    }
                    else
                    {
                        ax1 -= dif;
                    }
                    // Bar charts always start their value axis at zero.
                    if (_chart.Gallery == Gallery.Bar)
                    {
                        ax1 = 0;
                    }


                    // AdjustScale runs before the explicit limits so the limits set next are the
                    // ones kept.
                    chartAxis.AdjustScale();
                    chartAxis.Min = ax1;
                    chartAxis.Max = ax2;

                }

                //-------------------------------------------------------------------

            }

            Log.WriteLine(this, "Binding....");
            // Binding happens after the axes are scaled; the list order must match the fields
            // configured earlier.
            _chart.DataSource = _dataList;
            Log.WriteLine(this, "Success");

            Log.WriteLine(this, "CHD 2 ");

            Properties.AddLines(_listOfConstantLines);

            // Wider regions come first so narrower ones are drawn over them.
            _listOfYAxisRegions.Sort(WiderRegionsFirst);
            if (SettingsHelper<ViewOptions>.Current.Display.ChartShowEN50160CriteriaRegions)
            {
                // Per-axis count of regions added, indexed by ActualAxisID, so every region's axis
                // id must be below NumberOfAxes.
                int[] countAxisRegions = new int[_axisChannelGroupingManager.NumberOfAxes];

                for (int i = 0; i < _listOfYAxisRegions.Count; i++)
                {
                    AxisRegionDefinition region = _listOfYAxisRegions[i];
                    int idOfChartAxis = region.Properties.ActualAxisID;
                    Axis chartAxis = GetYAxisByNumber(idOfChartAxis);
                    bool skip = false;

                    // The first region on an axis clears its old sections; later ones with the
                    // same From and To are skipped.
                    if (countAxisRegions[idOfChartAxis] == 0)
                        chartAxis.Sections.Clear();

                    if (countAxisRegions[idOfChartAxis] > 0)
                        foreach (AxisSection section in chartAxis.Sections)
                        {
                            if (section.From == region.Min &&
                                section.To == region.Max)
                            {
                                skip = true;
                                break;
                            }
                        }

                    if (!skip)
                    {
                        AxisSection newSection = new AxisSection();
                        newSection.From = region.Min;
                        newSection.To = region.Max;
                        // Each further region on the same axis shifts the base color by another
                        // -15, so stacked regions differ in shade.
                        newSection.BackColor = Utility.GetLighterColor(ColorTranslator.FromHtml("#CFF3BE"), -15 * countAxisRegions[idOfChartAxis], 128);
                        chartAxis.Sections.Add(newSection);

                        // The axis is widened to show 20% of the region width beyond each edge; a
                        // region 207 to 253 (width 46) makes the axis cover at least 197.8 to
                        // 262.2.
                        double margin = region.Max - region.Min;

                        if (chartAxis.Min > region.Min - (margin * 0.2))
                            chartAxis.Min = region.Min - (margin * 0.2);
                        if (chartAxis.Max < region.Max + (margin * 0.2))
                            chartAxis.Max = region.Max + (margin * 0.2);

                        countAxisRegions[idOfChartAxis]++;
                    }
                }
            }
            else
            {
                // With the setting off, sections are removed from all grouped axes.
                for (int i = 0; i < _axisChannelGroupingManager.NumberOfAxes; i++)
                {
                    Axis chartAxis = GetYAxisByNumber(i);
                    chartAxis.Sections.Clear();
                }
            }
            RefreshAxisXRegions();

            Form f = _chart.Parent.FindForm();
            // An active zoom is restored on the next paint so rebinding the data does not leave
            // the full range shown.
            if (_axisZoomTracker.ZoomActive)
            {
                _restoreZoomOnNextRepaint = true;
            }

            Log.WriteLine(this, "CHD 3 ");

        }

        /// <summary>
        /// Rebuilds the x sections from scratch: selected ranges in translucent blue with a
        /// localized tooltip, then table highlights with their own color and text.
        /// </summary>
        private void RefreshAxisXRegions()
        {
            _chart.AxisX.Sections.Clear();

            foreach (AxisRegionDefinition region in _listOfXAxisRegions)
            {
                AxisSection axisSection = new AxisSection(region.Min, region.Max, Color.FromArgb(64, ColorTranslator.FromHtml("#2e6bd9")));
                axisSection.Text = Presentation.Localization.GetAndFormat("MasterChartSelectedRangeTooltip", region.Min, region.Max);
                _chart.AxisX.Sections.Add(axisSection);
            }

            foreach (AxisHighlightDefinition region in this._listOfTableHighlightRegions)
            {
                AxisSection axisSection = new AxisSection(region.Min, region.Max, region.Format.CellColor);
                axisSection.Text = region.Text;
                _chart.AxisX.Sections.Add(axisSection);
            }

        }

        /// <summary>
        /// Sorts by descending width; the difference is cut to int, so widths 10 and 10.6 give 0
        /// and count as equal.
        /// </summary>
        private int WiderRegionsFirst(AxisRegionDefinition a, AxisRegionDefinition b)
        {
            return (int)((b.Max - b.Min) - (a.Max - a.Min)); // a < b ? Wider a first
        }

        /// <summary>
        /// Ids above 2 are shifted down by one: 3 gives 2, while 0, 1 and 2 stay unchanged.
        /// </summary>
        private int GetPaneId(int id)
        {
            if (id > 2)
                return id - 1;
            else
                return id;
        }
        #region zooming + events

        private void Events_ChartPainted(object sender, EventArgs e)
        {
            Log.WriteLine(this, " ---------- ChartPainted started");

            // HandlePostPaint can call Refresh, which paints at once in WinForms, so this handler
            // may run nested; the depth in the log shows that nesting.
            stackDepth++;
            Log.WriteLine(this, " -------------------------------- ChartPainted started --------> STACK DEPTH: " + stackDepth);

            HandlePostPaint();

            stackDepth--;
            Log.WriteLine(this, " -------------------------------- ChartPainted done    --------> STACK DEPTH: " + stackDepth);

            Log.WriteLine(this, " ---------- ChartPainted done");

        }

        private void HandlePostPaint()
        {
            if (_useZoomManager)
            {
                // A pending restore turns off the save for this pass, restores the zoom and
                // repaints; returning early keeps the restored state from being saved back and
                // leaves annotations to the next paint.
                if (_restoreZoomOnNextRepaint)
                {
                    _saveZoomOnNextRepaint = false;
                    _axisZoomTracker.RestoreZoomState();
                    _restoreZoomOnNextRepaint = false;
                    _chart.Refresh(); //Sometimes, the chart doesn't repaint after changing zoom.
                    return;
                    // return means we don't want to track our zoom because it was just restored.
                }
                // A pending save records the zoom after a user zoom, scroll, resize or zoom
                // manager change has been painted.
                if (_saveZoomOnNextRepaint)
                {
                    _saveZoomOnNextRepaint = false;
                    _axisZoomTracker.SaveZoomState();
                }
            }
            // Runs on every paint that does not restore zoom, even with the zoom manager off.
            _annotations.ShowAnnotations();
        }
        private volatile int stackDepth = 0;
        private volatile bool _disposed = false;
        private IChartContextMenu _contextMenu;
        private ChartState _chartState;
        

        /// <summary>
        /// Axis pixel positions change with size, so the zoom is saved again and annotations are
        /// rebuilt.
        /// </summary>
        private void _chart_Resize(object sender, EventArgs e)
        {
            _saveZoomOnNextRepaint = true;
            _annotations.Invalidate();
        }

        private void _chart_UserScroll(object sender, AxisEventArgs e)
        {
            _saveZoomOnNextRepaint = true;
        }

        private void _chart_UserZoom(object sender, EventArgs e)
        {
            _saveZoomOnNextRepaint = true;
        }

        /// <summary>
        /// A new zoom from the zoom manager is saved on the next paint and cancels a pending
        /// restore, which would otherwise overwrite it.
        /// </summary>
        private void ZoomManager_ZoomChanged(object sender, EventArgs e)
        {
            _saveZoomOnNextRepaint = true;
            _restoreZoomOnNextRepaint = false;
            _annotations.Invalidate();
        }

        private void AxisZoomTracker_ZoomChanged(object sender, EventArgs e)
        {
        }
        #endregion

        /// <summary>
        /// With one pane or none the answer is 0; otherwise the first axis whose visible scroll
        /// range contains the pixel's value wins, with 0 as the fallback.
        /// </summary>
        public int GetPaneIdByPixel(int pixel)
        {
            if (NumberOfPanes <= 1)
                return 0;
            for (int i = 0; i < NumberOfPanes; i++)
            {
                Axis axis = GetYAxisByNumber(i);
                double min, max;
                axis.GetScrollView(out min, out max);
                double value = axis.PixelToValue(pixel);
                if ((value >= min) && (value <= max))
                {
                    return i;
                }
            }
            return 0;
        }

        /// <summary>
        /// The pane mode setting is read at call time, so index no refers to a pane when multiple
        /// panes are on and to AxesY otherwise.
        /// </summary>
        public Axis GetYAxisByNumber(int no)
        {
            if (SettingsHelper<ViewOptions>.Current.Display.ChartShowDataInMultiplePanes)
                return _chart.Panes[no].AxisY;
            return _chart.AxesY[no];
        }

        public Axis GetYAxisByPixel(int pixel)
        {
            int paneId = GetPaneIdByPixel(pixel);
            return GetYAxisByNumber(paneId);
        }

        public Axis GetXAxis()
        {
            return _chart.AxisX;
        }

        #region Events
        /// <summary>
        /// Annotation and zoom tracker snapshot changes both pass through here to one public event.
        /// </summary>
        private void snapshots_SnapshotDataChanged(object sender, SnapshotPropertyEventArgs e)
        {
            OnSnapshotDataChanged(sender, e);
        }

        protected virtual void OnSnapshotDataChanged(object sender, SnapshotPropertyEventArgs args)
        {
            // Copies the delegate to a local first so the null check and the call use the same
            // value, and raises the event with this instance as sender.
            var e = SnapshotDataChanged;
            if (e != null)
                e(this, args);
        }

        [Description("Raised when SnapshotDataChanged.")]
        public event EventHandler<SnapshotPropertyEventArgs> SnapshotDataChanged;
        #endregion
    }
}
