/*
 * Read-only bundle for one hover: the record node whose child views are searched, the chart data
 * under the mouse, and the tip event carrying series and point.
 */
using Elsalix.PowerView.Presentation;

namespace Elsalix.PowerView.Analyzer
{
    class TooltipContext : ITooltipContext
    {
        private readonly IDataNodeView _recNode;
        private readonly ChartData _hoveredChartData;
        private readonly ChartTipEventArgs _tipInfo;

        /// <summary>
        /// Any of the three may be null, as in the context behind TooltipContextArgs.Empty.
        /// </summary>
        public TooltipContext(IDataNodeView recNode, ChartData hoveredChartData, ChartTipEventArgs args) {
            _recNode = recNode;
            _hoveredChartData = hoveredChartData;
            _tipInfo = args;
        }

        public IDataNodeView RecordNode {
            get { return _recNode; }
        }

        public ChartData HoveredChartData {
            get { return _hoveredChartData; }
        }

        public ChartTipEventArgs ChartTipInfo {
            get { return _tipInfo; }
        }
    }
}
