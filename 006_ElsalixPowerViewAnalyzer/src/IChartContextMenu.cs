using System;

namespace Elsalix.PowerView.Analyzer
{
    /// <summary>
    /// The context menu of a chart; disposing it detaches it from the chart.
    /// </summary>
    interface IChartContextMenu : IDisposable
    {
    }
}
