/*
 * Replaces a view snapshot with a fresh capture of the current view, keeping its name and its
 * position in the record's snapshot list. The delete and the re-add run as one composite command,
 * wrapped in a tree-edit command, with tree updates suspended until the new node is selected.
 */
using System;
using Elsalix.PowerView.Presentation;
using Elsalix.PowerView.Presentation.ModelCommands;
using Elsalix.PowerView.Controls;
using Elsalix.PowerView.PQ;

namespace Elsalix.PowerView.Analyzer.Views
{
    class UpdateViewSnapshotMenuItem : NodeMenuItem
    {
        public override bool SupportsNode(DataNode dataNode)
        {
            DataNode recordNode = dataNode.GetParentRecordNode();
            if (recordNode == null || !recordNode.HasCheckedChildren)
            {
                return false;
            }
            // Only snapshot nodes qualify, and only under a record that still has checked children
            // to capture.
            return dataNode.DataNodeType == DataNodeType.ViewSnapshot;
        }

        public override bool SupportsNullNode()
        {
            return false;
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
                return Localization.GetString("ContextMenuUpdateViewSnapshot");
            }
        }

        public override System.Drawing.Image MenuItemImage
        {
            get
            {
                return Elsalix.PowerView.Analyzer.Properties.Resources.ViewSnapshotUpdate;
            }
        }

        protected override void MenuItemClickedEventHandler(object sender, EventArgs e)
        {
            // The first selected data node is treated as the snapshot to replace.
            if (this.treeView.SelectedDataNodes.Count == 0)
            {
                return;
            }

            // Get selected snapshot
            DataNode dataNode = this.treeView.SelectedDataNodes[0];
            // The old node's text becomes the new snapshot's name, so the replacement looks like
            // an overwrite.
            string tag = dataNode.Text;

            // Create new version of the snapshot basis on the current record
            var viewSnapShot = this.dataExplorer.CreateViewSnapshot();

            // A null capture leaves the existing snapshot untouched.
            if (viewSnapShot != null)
            {
                // Show none selection
                treeView.SelectedNode = null;

                // Update windows after this point
                treeView.BeginUpdate();
                viewSnapShot.Name = tag;
                // The index is read before the delete runs, so the new snapshot is inserted where
                // the old one was.
                int snapShotIndex = dataNode.DataNodeView.ParentRecord.ViewSnaphots.IndexOf(dataNode.ActualData as ViewSnapshot);
                // Grouping delete and add in one composite command makes them run as a single
                // command under the menu text.
                dataExplorer.CommandManager.Execute(
                    new TreeViewEditCommand(this.treeView,
                        new CompositeCommand(MenuItemText, // Needed just because OVERWRITE name needs to be shown
                            new NodeDeleteCommand(dataNode),
                            new ViewSnapshotAddCommand(this.pqModel, viewSnapShot, snapShotIndex))));
                treeView.SelectedNode = this.treeView.FindTreeNodeByDataNode(this.pqModel.FindNodeByActualData(viewSnapShot));
                // Ends the update begun before the command, after the replacement node is
                // selected.
                treeView.EndUpdate();
            }
        }

        public UpdateViewSnapshotMenuItem(ISupportTreeViewModel dataExplorer)
            : base(dataExplorer)
        { }
    }
}
