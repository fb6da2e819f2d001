using System.Collections.Generic;
using System.Windows.Forms;
using ChartFX.WinForms;
using Elsalix.PowerView.Analyzer.Reports;
using Elsalix.PowerView.Analyzer.ViewSnapshots;
using Elsalix.PowerView.Common;
using Elsalix.PowerView.Presentation;

namespace Elsalix.PowerView.Analyzer.Views
{
    /// <summary>
    /// Base for chart views that draw several data nodes in one chart. For each drawing the first
    /// node prepares the chart (PrepareForMultipleData), every node adds its series
    /// (AppendMultipleData), and FinishUpdating draws what was gathered.
    /// </summary>
    abstract class ChartMultipleView : DelayedUpdateView, ICanZoom, ISupportChartData
    {
        protected ChartData chartData;

        protected ChartPanel chart;

        public ChartData ChartData
        {
            get { return chartData; }
        }

        public ChartPanel Chart
        {
            get { return chart; }
        }

        public IChartState ChartState
        {
            get { return chartData.CurrentState; }
        }

        public override Control Control
        {
            get { return chart; }
        }

        /// <summary>
        /// Expects a ChartPanel; the chart data is made for its chart here, so this must run before
        /// Init.
        /// </summary>
        public override void SetSupportedGuiControl(Control control)
        {
            chart = control as ChartPanel;
            chartData = CreateChartData(chart);
            chartData.SnapshotDataChanged += chartData_SnapshotDataChanged;
        }

        protected virtual ChartData CreateChartData(ChartPanel chart)
        {
            return new ChartData(this, chart.AxChart);
        }

        /// <summary>
        /// The gallery that the chart gets when the view is initialised.
        /// </summary>
        protected virtual Gallery DefaultChartGallery
        {
            get { return Gallery.Lines; }
        }

        protected override void InitInternal()
        {
            chartData.Init(SettingsHelper<ViewOptions>.Current);
            chart.AxChart.Gallery = DefaultChartGallery;
            base.InitInternal();
        }

        private void chartData_SnapshotDataChanged(object sender, SnapshotPropertyEventArgs e)
        {
            OnSnapshotDataChanged(e);
        }

        #region Multiple data

        protected abstract void PrepareForMultipleData(IDataNodeView dataNode);

        protected abstract void AppendMultipleData(IDataNodeView dataNode);

        /// <summary>
        /// Draws the gathered data; overrides add their lines and regions before calling it.
        /// </summary>
        protected virtual void FinishUpdating()
        {
            chartData.DisplayGatheredData();
        }

        /// <summary>
        /// An online update only refreshes the series data, keeping the chart's styles.
        /// </summary>
        public override void UpdateMultiple(IEnumerable<IDataNodeView> dataNodes)
        {
            if (UpdateDataOnly)
            {
                chartData.PrepareForDataRefreshOnly();
            }
            base.UpdateMultiple(dataNodes);
        }

        protected override void UpdateNow(IEnumerable<IDataNodeView> dataNodes)
        {
            chartData.PrepareForNewData();
            bool first = true;
            foreach (IDataNodeView dataNode in dataNodes)
            {
                if (first)
                {
                    PrepareForMultipleData(dataNode);
                    first = false;
                }
                AppendMultipleData(dataNode);
            }
            FinishUpdating();
        }

        #endregion

        public override void Clear()
        {
            chartData.PrepareForNewData();
            chartData.DisplayGatheredData();
        }

        protected override void Dispose(bool disposing)
        {
            // Nulled after disposal so a second Dispose call does not dispose it again.
            if (chartData != null)
            {
                chartData.SnapshotDataChanged -= chartData_SnapshotDataChanged;
                chartData.Dispose();
                chartData = null;
            }
            base.Dispose(disposing);
        }

        public override IClipboardMenuProvider ClipboardMenuProvider
        {
            get { return new ChartClipboardMenuProvider(chartData); }
        }

        public override IEnumerable<ISimpleReportComponent> SimpleReportComponents
        {
            get { return EnumerableHelper.Yield<ISimpleReportComponent>(new ChartPrintReport(chartData.Chart, this)); }
        }

        public override IRichReportComponent RichReportComponent
        {
            get { return new ChartRtfReport(chartData.Chart, this, Text); }
        }

        #region ICanZoom

        public void SetZoom(Range<double> zoom)
        {
            chartData.AxisZoomTracker.SetXAxisZoom(zoom);
        }

        public void SetTableHighlightRegions(List<ChartData.AxisHighlightDefinition> regions)
        {
            chartData.SetTableHighlightRegions(regions);
        }

        #endregion
    }
}
