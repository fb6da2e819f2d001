/*
 * Adds an Action-group "Time shift" entry, offered only for a record-IP node while exactly one
 * tree node is selected, with a separator after it. Clicking it opens the TimeShift dialog modally
 * for the record properties of the selected single record and disposes the dialog once it closes.
 */
using System.Drawing;
using Elsalix.PowerView.Presentation;
using Elsalix.PowerView.PQ;

namespace Elsalix.PowerView.Analyzer.Views
{
    internal class TimeShiftMenuItem : NodeMenuItem
    {
        public override bool SupportsNode(DataNode dataNode)
        {
            return NodeType.IsNodeTypeRecordIp(dataNode.DataNodeType) && (treeView.SelectedNodes.Count == 1);
        }
        public override bool SupportsNullNode()
        {
            return false;
        }
        public override MenuGroupType MenuGroupType { get { return MenuGroupType.Action; } }
        public override string MenuItemText { get { return Localization.GetString("ContextMenuTimeShift"); } }
        public override Image MenuItemImage { get { return null; } }
        protected override void MenuItemClickedEventHandler(object sender, System.EventArgs e)
        {
            // The single-selection rule is checked again at click time, and the selected tree node
            // is used rather than the node checked by SupportsNode.
            if (treeView.SelectedNodes.Count == 1)
            {
                var dataNode = treeView.SelectedNode.DataNode;
                // When the node's data is not a single record, the click does nothing.
                if (dataNode.ActualData is PQDataSingleRecord)
                {
                    var pqRecordProperties = ((PQDataSingleRecord)(dataNode.ActualData)).PQRecordProperties;
                    // The using block disposes the dialog after ShowDialog returns, whatever
                    // result it closes with.
                    using (var timeShift = new TimeShift(pqRecordProperties))
                    {
                        timeShift.ShowDialog();
                    }
                }
            }
        }
        public TimeShiftMenuItem(ISupportTreeViewModel dataExplorer)
            : base(dataExplorer)
        {
            placeSeparatorAfterItem = true;
        }
    }
}
