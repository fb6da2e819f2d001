/*
 * Plain text tooltip for a chart: for the hovered series and point, it sets the event's text to
 * the localized description of that channel at that X position.
 */
using ChartFX.WinForms;
using Elsalix.PowerView.Presentation;

namespace Elsalix.PowerView.Analyzer
{
    class SimpleChartTextTipProvider : TextTipProvider
    {
        public SimpleChartTextTipProvider(ChartData chartData) : base(chartData) {
        }

        protected override void ProvideTooltipText(ChartData chartData, ChartTipEventArgs e) {
            var channel = chartData.GetChannelBySeriesNo(e.Series);
            var timeAxis = chartData.GetXAxisData();
            e.Text = Localization.GetChartTooltip((MultipleIntervals) channel.Intervals, timeAxis, e.Point);
        }
    }
}
