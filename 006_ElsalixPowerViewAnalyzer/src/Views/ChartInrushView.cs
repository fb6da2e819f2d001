using Elsalix.PowerView.Presentation;

namespace Elsalix.PowerView.Analyzer.Views
{
    /// <summary>
    /// Trend chart of the RMS intervals of an inrush record, which the trend view leaves out.
    /// </summary>
    class ChartInrushView : ChartTrendView
    {
        public override bool IsRecordSupported(IDataNodeView recordDataNode)
        {
            return NodeType.IsNodeTypeRecordIpInrush(recordDataNode.DataNodeType);
        }

        public override bool IsDataSupported(DataNodeType dataNodeType)
        {
            return dataNodeType == DataNodeType.InrushData;
        }

        public override string Text
        {
            get { return Localization.GetString("ViewNameChartInrush"); }
        }

        public override string Name
        {
            get { return Localization.GetInvariantString("ViewNameChartInrush"); }
        }
    }
}
