using System;

namespace Elsalix.PowerView.Analyzer
{
    /// <summary>
    /// A chart view whose tooltips are shown by its container, outside the chart.
    /// </summary>
    interface ICanRequestExternalTooltip
    {
        event EventHandler<TooltipContextArgs> GetTip;

        event EventHandler LostFocus;
    }
}
