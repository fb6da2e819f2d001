using Elsalix.PowerView.Presentation;

namespace Elsalix.PowerView.Analyzer
{
    /// <summary>
    /// What a tooltip is asked for: the record, the hovered chart and the point under the mouse.
    /// </summary>
    interface ITooltipContext
    {
        IDataNodeView RecordNode { get; }

        ChartData HoveredChartData { get; }

        ChartTipEventArgs ChartTipInfo { get; }
    }
}
