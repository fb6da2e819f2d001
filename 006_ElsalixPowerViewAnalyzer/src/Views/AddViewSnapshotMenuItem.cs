/*
 * Captures the current view as a snapshot and adds it through the command manager. The item is
 * offered when the node's record, or the active data node for a null target, has checked children.
 * After adding, the new snapshot node is selected and put into rename mode.
 */
using System;
using Elsalix.PowerView.Presentation;
using Elsalix.PowerView.PQ;
using Elsalix.PowerView.Presentation.ModelCommands;

namespace Elsalix.PowerView.Analyzer.Views
{
    class AddViewSnapshotMenuItem : NodeMenuItem
    {
        public override bool SupportsNode(DataNode dataNode)
        {
            // The node can be at any depth below a record. A node with no parent record, or whose
            // record has no checked children, is refused.
            DataNode recordNode = dataNode.GetParentRecordNode();
            return recordNode != null && recordNode.HasCheckedChildren;
        }

        public override bool SupportsNullNode()
        {
            // With no target node, availability depends on the tree's active data node instead.
            return this.treeView.ActiveDataNode != null && this.treeView.ActiveDataNode.HasCheckedChildren;
        }

        public override MenuGroupType MenuGroupType
        {
            get
            {
                return Elsalix.PowerView.Analyzer.MenuGroupType.Action;
            }
        }

        public override string MenuItemText
        {
            get
            {
                return Localization.GetString("ContextMenuAddViewSnapshot");
            }
        }

        public override System.Drawing.Image MenuItemImage
        {
            get
            {
                return Elsalix.PowerView.Analyzer.Properties.Resources.ViewSnapshot;
            }
        }

        protected override void MenuItemClickedEventHandler(object sender, System.EventArgs e)
        {
            // A null result from CreateViewSnapshot ends the action with no command run.
            ViewSnapshot viewSnapshot = this.dataExplorer.CreateViewSnapshot();
            if (viewSnapshot != null)
            {
                this.dataExplorer.CommandManager.Execute(
                    new ViewSnapshotAddCommand(this.pqModel, viewSnapshot));

                // Select added node
                this.treeView.SelectedNode = this.treeView.FindTreeNodeByDataNode(this.pqModel.FindNodeByActualData(viewSnapshot));
                // Renaming starts on the snapshot node selected just above.
                this.treeView.BeginNodeEdit();
            }
        }

        public AddViewSnapshotMenuItem(ISupportTreeViewModel dataExplorer)
            : base(dataExplorer)
        { }
    }
}
