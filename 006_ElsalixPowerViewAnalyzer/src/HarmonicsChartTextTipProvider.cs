/*
 * Fills in tooltip text for harmonics charts. For each tip request, it looks up the channel of the
 * hovered series and the raw x-axis data, then passes them and the point to a localized formatter.
 */
using Elsalix.PowerView.Presentation;

namespace Elsalix.PowerView.Analyzer
{
    class HarmonicsChartTextTipProvider : TextTipProvider
    {
        public HarmonicsChartTextTipProvider(ChartData chartData)
            : base(chartData)
        {
        }

        protected override void ProvideTooltipText(ChartData chartData, ChartTipEventArgs e)
        {
            ChannelAxis channelAxis = chartData.GetChannelBySeriesNo(e.Series);
            var xAxisLabels = chartData.GetXAxisRawData();
            // The cast requires the channel's Intervals to be MultipleIntervals; any other type
            // throws InvalidCastException.
            e.Text = Localization.GetHarmonicChartTooltip((MultipleIntervals)channelAxis.Intervals, xAxisLabels, e.Point);
        }
    }
}
