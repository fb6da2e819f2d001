/*
 * Rebuilds the group nodes under each record node of the tree according to a grouping criterion
 * and options. GroupModel walks the sites under the root and calls GroupSingleRecordNode for each
 * record found directly under a site or under its subsites. For one record, the old groups are
 * dropped and the nodes to regroup are handed to NodeGroupManager. The unsaved view snapshot goes
 * back into the snapshot group, and unknown channels may be hidden. Nodes marked to be placed last
 * are re-parented after the new groups.
 */
using System.Collections.Generic;

namespace Elsalix.PowerView.Presentation
{
    class NodeGrouping
    {
        private PQ.GroupCriteria groupBy;
        private readonly PQ.GroupOptions groupOptions;
        public PQ.GroupCriteria GroupCriteria { get { return groupBy; } }
        public PQ.GroupOptions GroupOptions { get { return groupOptions; } }

        public NodeGrouping(PQ.GroupCriteria groupBy, PQ.GroupOptions groupOptions)
        {
            this.groupBy = groupBy;
            this.groupOptions = groupOptions;
        }

        /// <summary>
        /// Applies the current setting for grouping to the model
        /// </summary>
        /// <param name="model"></param>
        public void GroupModel(TreeModel model)
        {
            // Walks the root's first child and its NextNode siblings. Records deeper than site,
            // subsite and record are not reached.
            DataNode firstChild = model.Root;
            if (!firstChild.HasChildren)
                return;
            firstChild = firstChild.DataNodes[0];
            for (; firstChild != null; firstChild = firstChild.NextNode)
            {
                // A site with subsites is searched two levels down; otherwise one level.
                if (firstChild.HasSubSiteChildren)
                {
                    foreach (DataNode subSite in firstChild.DataNodes)
                    {
                        foreach (DataNode recordNode in subSite.DataNodes)
                        {
                            GroupSingleRecordNode(recordNode);
                        }
                    }
                }
                else if(firstChild.HasRecordChildren)
                {
                    foreach (DataNode recordNode in firstChild.DataNodes)
                    {
                        GroupSingleRecordNode(recordNode);
                    }
                }
            }
        }

        public void GroupSingleRecordNode(DataNode singleRecordNode)
        {
            List<DataNode> thisGroups = new List<DataNode>();
            List<DataNode> ungroupedChildren = new List<DataNode>();
            List<DataNode> orphans = new List<DataNode>();
            List<DataNode> children = new List<DataNode>();
            // Children of hidden nodes are gathered as well, so nodes inside hidden nodes are
            // regrouped too.
            children.AddRange(singleRecordNode.GetAllChildren());
            foreach (DataNode hidden in singleRecordNode.HiddenNodes)
            {
                children.AddRange(hidden.GetAllChildren());
            }
            DataNode snapshotNode = null;
            foreach (DataNode child in children)
            {
                // Nodes flagged MustGroupSeparately never go to NodeGroupManager. Of these, only
                // ShouldBePlacedLast nodes are moved; the rest are left where they are.
                if (!child.MustGroupSeparately)
                {
                    // Existing group nodes are set aside and given a null parent below; the new
                    // groups take their place.
                    if (NodeType.IsNodeTypeGroup(child.DataNodeType))
                    {
                        thisGroups.Add(child);
                    }
                    else if (child.DataNodeType == DataNodeType.ViewSnapshotUnsaved)
                    {
                        snapshotNode = child; // vracamo ga na pocetak
                    }
                    else
                    {
                        ungroupedChildren.Add(child);
                    }
                }
                else if (child.ShouldBePlacedLast)
                {
                    orphans.Add(child);
                }
            }
            // Old groups and orphans get a null Parent before the new groups are attached. The old
            // groups are never given a parent again.
            foreach (DataNode child in thisGroups)
            {
                child.Parent = null;
            }
            foreach (DataNode child in orphans)
            {
                child.Parent = null;
            }
            // The hidden list is emptied here. Hiding is reapplied below only to the
            // unknown-channels group, and only when that option is set.
            singleRecordNode.HiddenNodes.Clear();
            {
                NodeGroupManager groupManager = new NodeGroupManager(groupBy, singleRecordNode);
                groupManager.CreateGroups(ungroupedChildren);
                // stvori grupe temeljem kriterija
                List<DataNode> groupNodes = groupManager.GetGroupNodes();
                // The unsaved snapshot goes to index 0 of the first ViewSnapshotsGroup only.
                if (snapshotNode != null)
                {
                    foreach (DataNode child in groupNodes)
                    {
                        if (child is ViewSnapshotsGroup)
                        {
                            child.DataNodes.Insert(0, snapshotNode); 
                            break;
                        }
                    }
                }
                foreach (DataNode child in groupNodes)
                {
                    child.Parent = singleRecordNode;
                }
                // Bit test on the GroupOptions flags.
                if ((groupOptions & PQ.GroupOptions.HideUnknownChannels) > 0)
                {
                    // hide ungrouped channels
                    foreach (DataNode child in groupNodes)
                    {
                        if (child is OtherNodesGroupNode)
                        {
                            // Checked nodes are unchecked before the group is hidden, so no hidden
                            // node stays checked.
                            foreach (DataNode item in child.GetCheckedNodes())
                            {
                                item.CheckState = ChkState.Unchecked;
                            }
                            singleRecordNode.HideChildNode(child);
                        }
                    }
                }
                // Orphans get the record as parent only after all group nodes have been attached.
                foreach (DataNode child in orphans)
                {
                    child.Parent = singleRecordNode;
                }
            }
        }
    }
}
