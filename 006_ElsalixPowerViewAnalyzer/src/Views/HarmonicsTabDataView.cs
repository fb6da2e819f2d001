/*
 * Tabular data view that accepts only those records for which NodeType.IsNodeTypeRecordIp holds on
 * the data node's type.
 */
using Elsalix.PowerView.Presentation;

namespace Elsalix.PowerView.Analyzer.Views
{
    internal class HarmonicsTabDataView : TabularDataView
    {
        public override bool IsRecordSupported(IDataNodeView recordDataNode)
        {
            return NodeType.IsNodeTypeRecordIp(recordDataNode.DataNodeType);
        }
    }
}
