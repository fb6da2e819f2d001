/*
 * Shows logging data as a line trend chart over a time axis, with one Y axis for each group of
 * intervals that share an axis. The base multiple view drives each update. PrepareForMultipleData
 * resets state and adds the time axis. AppendMultipleData runs once per node to add axes, EN 50160
 * regions and threshold lines. FinishUpdating then shows or hides the chart and an info panel
 * based on the node lists it gathered.
 */
using System.Collections.Generic;
using System.ComponentModel;
using ChartFX.WinForms;
using Elsalix.PowerView.Presentation;
using Elsalix.PowerView.Common;
using Elsalix.PowerView.PQ;
using System;

namespace Elsalix.PowerView.Analyzer.Views
{
	class ChartTrendView : ChartMultipleView, ICanRequestExternalTooltip 
	{
        /// <summary>
        /// Set in each update from the parent record type; when true, the last axis of each
        /// appended node gets EN 50160 regions.
        /// </summary>
        private bool addEn50160Region = false;

        #region Overrides

        /// <summary>
        /// Holds the nodes whose filtered intervals came out empty; displayedNodes holds the nodes
        /// with at least one interval. Both lists are rebuilt in PrepareForMultipleData and read in
        /// FinishUpdating.
        /// </summary>
        private List<IDataNodeView> hiddenNodes = new List<IDataNodeView>();
        private List<IDataNodeView> displayedNodes = new List<IDataNodeView>();
       
        public override bool IsRecordSupported(IDataNodeView recordDataNode)
		{
            // Accepts IP records except inrush ones. As a side effect, an accepted node becomes
            // the record node passed into tooltip contexts, so the last successful check wins.
            bool supported = NodeType.IsNodeTypeRecordIp(recordDataNode.DataNodeType) && !NodeType.IsNodeTypeRecordIpInrush(recordDataNode.DataNodeType);
            if (supported)
            {
                _recNode = recordDataNode;
            }
            return supported;
		}
        #endregion

        #region Event handling

        /// <summary>
        /// On a chart tip request, passes the stored record node, the chart data and the chart
        /// event args to GetTip subscribers.
        /// </summary>
        void ChartEvents_TipPoint(object sender, ChartTipEventArgs e)
        {
            EventHelper.Invoke(this, GetTip, new TooltipContextArgs(new TooltipContext(_recNode, chartData, e)));
        }

        /// <summary>
        /// When the chart loses focus, GetTip is raised with empty context args instead of a built
        /// context.
        /// </summary>
        void ChartEvents_LostFocus(object sender, EventArgs e)
        {
            EventHelper.Invoke(this, GetTip, TooltipContextArgs.Empty);
        }

        #endregion

        #region View members

        /// <summary>
        /// Handlers are attached and the text tooltip provider is built over chartData before the
        /// base initialization runs.
        /// </summary>
        protected override void InitInternal()
        {
            AttachHandlers();
            _textTooltipProvider = new SimpleChartTextTipProvider(chartData);
            chartData.XAxisTitle = Localization.XAxisTrend;
            base.InitInternal();
        }

        void AttachHandlers()
        {
            if (chartData != null && chartData.Events != null)
            {
                chartData.Events.TipPoint += new EventHandler<ChartTipEventArgs>(ChartEvents_TipPoint);
                chartData.Events.LostFocus += new EventHandler(ChartEvents_LostFocus);
            }
        }

        void DetachHandlers()
        {
            if (chartData != null && chartData.Events != null)
            {
                chartData.Events.TipPoint -= new EventHandler<ChartTipEventArgs>(ChartEvents_TipPoint);
                chartData.Events.LostFocus -= new EventHandler(ChartEvents_LostFocus);
            }
        }

        protected override void Dispose(bool disposing)
        {
            DetachHandlers();
            if (_textTooltipProvider != null)
            {
                _textTooltipProvider.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Data manipulation

        protected override void PrepareForMultipleData(IDataNodeView dataNode)
        {
            // New lists are created on each update so that nodes from an earlier update do not
            // count toward the hidden or displayed totals.
            hiddenNodes = new List<IDataNodeView>();
            displayedNodes = new List<IDataNodeView>();

            TimeMeasurement timeData = dataNode.TimeData;
            if (timeData != null)
            {
                chartData.AddToXAxis(new TimeAxis(timeData));
                addEn50160Region = (dataNode.ParentRecordDataNodeType == DataNodeType.RecordVoltageQuality);
            }
        }

        
        protected override void AppendMultipleData(IDataNodeView dataNode)
        {
            MultipleIntervals intervals = null;

            // A node with a single interval is shown unfiltered. With several intervals, only
            // those that match the user's extended interval-type filter remain; for example, three
            // intervals of which one has an allowed type leave one.
            if (dataNode.MultipleIntervalsCache.GetAllIntervals().Count == 1)
            {
                intervals = dataNode.MultipleIntervalsCache;
            }
            else
            {
                intervals =
                    dataNode.MultipleIntervalsCache
                    .FilterByIntervalType(SettingsHelper<ViewOptions>.Current.Display.IntervalTypesToFilterExtended);
            }
            // An empty result marks the node as hidden; it then produces no axes, and axis stays
            // null.
            if (intervals.GetAllIntervals().Count == 0)
            {
                hiddenNodes.Add(dataNode);
            }
            else
            {
                displayedNodes.Add(dataNode);
            }
            List<SameAxisMultipleIntervals> axesIntervals = SameAxisMultipleIntervals.GetListOfSameAxisMultipleIntervals(intervals);

            ChannelAxis axis = null;
            // Each group of intervals that share an axis gets its own ChannelAxis in the node's
            // color, and axis ends up as the last one created.
            foreach (SameAxisMultipleIntervals axisIntervals in axesIntervals)
            {
                axis = new ChannelAxis(axisIntervals, dataNode.DisplayColor);
                chartData.AddToYAxis(axis);
            }


            if (axis != null && addEn50160Region)
            {
                AddHorizontalEn50160Regions(axis, chartData, dataNode.PQCriteriaProvider);
            }
            AddHorizontalThresholds(axis, chartData, dataNode.ValueThresholds);
        }

        /// <summary>
        /// The chart is hidden when no node has intervals to display, and an info panel lists any
        /// hidden nodes with a hint; both are decided before the base finishing step.
        /// </summary>
        protected override void FinishUpdating()
        {
            if (displayedNodes.Count == 0)
            {
                chart.AxChart.Visible = false;
            }
            else
            {
                chart.AxChart.Visible = true;
            }

            if (hiddenNodes.Count > 0)
            {
                chart.ShowInfoPanel(Localization.GetHiddenNodesWarning(hiddenNodes, viewOptions.Display.IntervalTypesToFilter), Localization.GetString("HiddenNodesHint"));
            }
            else
            {
                chart.HideInfoPanel();
            }

            base.FinishUpdating();
        }

        /// <summary>
        /// Draws each value threshold as a dotted dark red horizontal line, labelled with its
        /// description.
        /// </summary>
        void AddHorizontalThresholds(ChannelAxis channelAxis, ChartData chartData, IList<IEventThreshold> valueThresholds)
        {
            if (valueThresholds.Count > 0)
            {
                foreach (IEventThreshold threshold in valueThresholds)
                {
                    chartData.AddHorizontalLine(threshold.Threshold, System.Drawing.Color.DarkRed, threshold.Description, 1, System.Drawing.Drawing2D.DashStyle.Dot);
                }
            }
        }

        /// <summary>
        /// Adds one horizontal region per PQ criterion, for the first interval of the axis that has
        /// any criteria. With a nonzero reference value, the thresholds are percentages: a
        /// reference of 230 with -10 and 10 gives 207 to 253. With a reference of 0, the thresholds
        /// are used as absolute bounds.
        /// </summary>
        void AddHorizontalEn50160Regions(ChannelAxis channelAxis, ChartData chartData, IPQCriteriaProvider criteriaProvider)
        {
            bool addedRegions = false;
            double min;
            double max;
            double ratio;
            double myUnitRatio;

            foreach (ValueMeasurement intervalInfo in channelAxis.Intervals.GetAllIntervals())
            {
                addedRegions = false;
                foreach (PQCriteria criteria in criteriaProvider.GetCriteriaFor(intervalInfo))
                {
                    if (criteria.ReferenceValue != 0)
                    {
                        min = criteria.ReferenceValue * (1 + criteria.MinThreshold / 100);
                        max = criteria.ReferenceValue * (1 + criteria.MaxThreshold / 100);
                    }
                    else
                    {
                        min = criteria.MinThreshold;
                        max = criteria.MaxThreshold;
                    }

                    // convert criteria values to base unit values because graph always scales to base unit so
                    // number of digits after the decimal point will always be the same
                    if (criteria.UnitInfo.UnitPrefix != UnitPrefix.None)
                    {
                        ratio = (1 / PQConversion.GetRatioFromUnitPrefix(criteria.UnitInfo.UnitPrefix));
                        min *= ratio;
                        max *= ratio;
                    }

                    // The bounds are then divided by the ratio for the axis unit's prefix. A
                    // criteria value v with prefix ratio r, drawn on an axis with prefix ratio a,
                    // therefore ends up as v / r / a.
                    myUnitRatio = PQConversion.GetRatioFromUnitPrefix(channelAxis.Intervals.UnitInfo.UnitPrefix);

                    min = min / myUnitRatio;
                    max = max / myUnitRatio;

                    chartData.AddHorizontalRegion(new ChartData.AxisRegionDefinition(channelAxis.Properties, min, max));
                    addedRegions = true;
                }
                // Stops after the first interval that produced regions, so the regions are not
                // repeated for later intervals.
                if (addedRegions)
                {
                    break;
                }
            }

        }

        #endregion
		#endregion
		
		#region Properties

		public override bool IsDataSupported(DataNodeType dataNodeType)
		{
            return dataNodeType == DataNodeType.LoggingData;
		}

        /// <summary>
        /// Creates a chart panel that uses the lines gallery and registers it as this view's
        /// control before returning it.
        /// </summary>
        public override System.Windows.Forms.Control GetDefaultGuiControl()
        {
            ChartPanel cp = new ChartPanel("Trend view");
            cp.AxChart.Gallery = Gallery.Lines;
            SetSupportedGuiControl(cp);
            return cp;
        }

        #region Text properties

	    public override string Text
	    {
            get { return Localization.GetString("ViewNameChartLogging"); }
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
            get
            {
                return 100;
            }
        }

        #endregion

	    #endregion

        #region ICanRequestExternalTooltip Members

        private IDataNodeView _recNode;

        public event EventHandler<TooltipContextArgs> GetTip;
        public event EventHandler LostFocus;

        private TextTipProvider _textTooltipProvider;
        #endregion
    }
}
