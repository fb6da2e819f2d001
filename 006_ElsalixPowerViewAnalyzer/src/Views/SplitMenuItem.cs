/*
 * Adds an Action-group "Split" entry with no image, offered only for a record-IP node while
 * exactly one tree node is selected; clicking it shows a message box.
 */
using System.Drawing;
using System.Windows.Forms;
using Elsalix.PowerView.Presentation;

namespace Elsalix.PowerView.Analyzer.Views
{
    internal class SplitMenuItem : NodeMenuItem
    {
        public override bool SupportsNode(DataNode dataNode)
        {
            // The result also depends on the tree's current selection count, not only on the node
            // passed in.
            return NodeType.IsNodeTypeRecordIp(dataNode.DataNodeType) && (treeView.SelectedNodes.Count == 1);
        }
        public override bool SupportsNullNode()
        {
            return false;
        }
        public override MenuGroupType MenuGroupType { get { return MenuGroupType.Action; } }
        public override string MenuItemText { get { return Localization.GetString("ContextMenuSplit"); } }
        public override Image MenuItemImage { get { return null; } }
        protected override void MenuItemClickedEventHandler(object sender, System.EventArgs e)
        {
            MessageBox.Show(Localization.NotImplemented);
        }
        public SplitMenuItem(ISupportTreeViewModel dataExplorer)
            : base(dataExplorer)
        { }
    }
}
