using Elsalix.PowerView.PQ;

namespace Elsalix.PowerView.Presentation
{
    /// <summary>
    /// Names the header rows of a channel table as the table view names its column headers: the
    /// group by the group criteria and the node's type, the channel by symbol and phase, the
    /// measurement by interval type and unit.
    /// </summary>
    public class ChannelDataHierarchicalTableFormatter : IHierarchicalColumnTableFormatter
    {
        private readonly IDataNodeView _dataNode;
        private readonly GroupCriteria _groupBy;

        public ChannelDataHierarchicalTableFormatter(IDataNodeView dataNode, GroupCriteria groupBy)
        {
            _dataNode = dataNode;
            _groupBy = groupBy;
        }

        public string GetGroupName(QuantityInfo quantityInfo)
        {
            return Localization.GetGroupName(_groupBy, _dataNode.DataNodeType, quantityInfo.QuantityType, quantityInfo.PhaseType, quantityInfo.PhaseNumber);
        }

        public string GetChannelName(QuantityInfo quantityInfo)
        {
            return Localization.GetSymbolPhase(quantityInfo);
        }

        public string GetMeasurementName(IPQMeasurementInfo valueMeasurement)
        {
            return Localization.GetIntervalTypeUnit(valueMeasurement);
        }
    }
}
