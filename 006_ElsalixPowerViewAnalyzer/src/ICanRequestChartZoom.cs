using System;
using Elsalix.PowerView.Analyzer.Views;

namespace Elsalix.PowerView.Analyzer
{
    /// <summary>
    /// A table view whose selected rows can be shown, highlighted or deleted in the chart views.
    /// </summary>
    public interface ICanRequestChartZoom
    {
        event EventHandler<TableRangeEventArgs> ChartLinkRequested;

        event EventHandler<TableSelectionEventArgs> ChartHighlightRequested;

        event EventHandler<TableRangeEventArgs> PartialDeleteRequested;

        /// <summary>
        /// Raises ChartHighlightRequested for the current selection at once.
        /// </summary>
        void RequestHightlightNow();
    }
}
