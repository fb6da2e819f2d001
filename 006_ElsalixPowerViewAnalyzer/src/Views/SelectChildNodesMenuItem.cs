/*
 * Offers a "Select" entry for nodes that have children; it checks the checkbox of every descendant
 * that shows one, below each selected node. While checking, tree redraw and the model's checkbox
 * events are suspended. Afterwards, the model is told once about each affected record node, with
 * each record listed only once.
 */
using System.Collections.Generic;
using System.Drawing;
using Elsalix.PowerView.Presentation;

namespace Elsalix.PowerView.Analyzer.Views
{
    internal class SelectChildNodesMenuItem : NodeMenuItem
    {
        public override bool SupportsNode(DataNode dataNode)
        {
            return dataNode.HasChildren;
        }
        public override bool SupportsNullNode()
        {
            return false;
        }
        public override MenuGroupType MenuGroupType { get { return MenuGroupType.None; } }
        public override string MenuItemText { get { return Localization.GetString("ContextMenuSelect"); } }
        public override Image MenuItemImage { get { return Properties.Resources.SelectAllNodesHS; } }
        /// <summary>
        /// Records are gathered without duplicates: the selected node itself when it is a record,
        /// each checked child that is a record, and the parent record of each checked child that is
        /// not.
        /// </summary>
        protected override void MenuItemClickedEventHandler(object sender, System.EventArgs e)
        {
            var recordsFromSelectedChildren = new List<DataNode>();
            try
            {
                // Suspending checkbox events keeps per-node notifications from firing while nodes
                // are checked; the finally block resumes them and then announces the collected
                // records, even if the loop throws.
                treeView.BeginUpdate();
                pqModel.SuspendNodeCheckboxEvents();

                // call the checking of nodes below...
                foreach (DataNode dataNode in treeView.SelectedDataNodes)
                {
                    if (NodeType.IsNodeTypeRecord(dataNode.DataNodeType) && !recordsFromSelectedChildren.Contains(dataNode))
                        recordsFromSelectedChildren.Add(dataNode);

                    foreach (DataNode childDataNode in dataNode.GetAllChildren())
                    {
                        // Children without a checkbox are skipped entirely, so their parent
                        // records are not collected through them.
                        if (childDataNode.ShowCheckbox)
                        {
                            childDataNode.IsChecked = true;
                            if (NodeType.IsNodeTypeRecord(childDataNode.DataNodeType))
                            {
                                if (!recordsFromSelectedChildren.Contains(childDataNode))
                                    recordsFromSelectedChildren.Add(childDataNode);
                            }
                            else
                            {
                                // A child with no parent record returns null and adds nothing.
                                var dn = childDataNode.GetParentRecordNode();

                                if (dn != null && !recordsFromSelectedChildren.Contains(dn))
                                    recordsFromSelectedChildren.Add(dn);
                            }
                        }
                    }
                }
            }
            finally
            {
                treeView.EndUpdate();
                pqModel.ResumeNodeCheckboxEvents();
                foreach (DataNode node in recordsFromSelectedChildren)
                {
                    pqModel.OnNodeAddedToCheckedList(new DataNodeEventArgs(node));
                }
            }
        }
        public SelectChildNodesMenuItem(ISupportTreeViewModel dataExplorer)
            : base(dataExplorer)
        { }
    }
}
