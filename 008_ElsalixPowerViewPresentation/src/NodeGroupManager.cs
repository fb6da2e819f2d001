/*
 * Sorts a flat list of data nodes and distributes them into groups chosen by the grouping
 * criteria. The constructor picks a provider and asks it for the empty groups. CreateGroups then
 * sorts the nodes and gives each one to the first group that accepts it, keeping the rest aside.
 * GetGroupNodes returns the groups that have data, after pruning them, plus an "other" group for
 * the leftover nodes.
 */
using System.Collections.Generic;
using Elsalix.PowerView.PQ;

namespace Elsalix.PowerView.Presentation
{
    public class NodeGroupManager
    {
        private readonly INodeGroupProvider _nodeGroupsProvider;

        private readonly List<GroupNode> _nodeGroups; 
        private readonly List<DataNode> _otherNodes = new List<DataNode>();

        protected virtual void SortDataNodes(List<DataNode> dataNodesList)
        {

            dataNodesList.Sort(new CompareByQuantityGroupingOrder());

        }

        /// <summary>
        /// The first match wins, so the provider's group order decides where a node goes when
        /// several groups would accept it.
        /// </summary>
        private void AppendToAppropriateGroup(DataNode dataNode)
        {
        
            foreach (GroupNode group in _nodeGroups)
            {
                if (group.CanAcceptNode(dataNode))
                {
                    group.AddToGroup(dataNode);
                    return;
                }
            }
            _otherNodes.Add(dataNode);
        }



        public NodeGroupManager(GroupCriteria groupCriteria, DataNode recordNode)
        {
            _nodeGroupsProvider = CreateGroupProvider(groupCriteria, recordNode); 
            _nodeGroups = _nodeGroupsProvider.CreateEmptyNodeGroups();
            _otherNodes = new List<DataNode>();

        }

        /// <summary>
        /// Waveform records under quantity grouping get a dedicated provider, while phase grouping
        /// ignores the record node. Any other criteria value falls through the switch to the
        /// exception.
        /// </summary>
        private static INodeGroupProvider CreateGroupProvider(GroupCriteria groupCriteria, DataNode recordNode)
        {
            switch (groupCriteria)
            {
                case GroupCriteria.Quantity:
                    if (NodeType.IsNodeTypeRecordWf(recordNode.DataNodeType))
                    {
                        return new WaveformGroupByQuantityManager();
                    }
                    return new GroupByQuantityManager();
                case GroupCriteria.Phase:
                    return new GroupByPhaseManager();

            }
            throw new System.ArgumentOutOfRangeException("groupCriteria");
        }

        public List<DataNode> GetGroupNodes()
        {
            var result = new List<DataNode>();
            
            foreach (GroupNode groupNode in _nodeGroups)
            {
                // Groups without data children are left out, and empty sub-groups are pruned only
                // inside the groups that are kept.
                if (groupNode.HasDataChildren)
                {
                    groupNode.RemoveEmptyGroupNodes();
                    result.Add(groupNode);
                }
            }

            

            if (_otherNodes.Count > 0)
            {
                var otherGroup = new OtherNodesGroupNode();
                otherGroup.AddNodes(_otherNodes);
                result.Add(otherGroup);
            }

            return result;
        }

        public void CreateGroups(List<DataNode> dataNodesList)
        {
            // Sorting first means each group receives its nodes in comparator order, for example
            // phase 1 before phase 0. That order also decides the order of sub-groups that groups
            // create on demand.
            dataNodesList.Sort(new CompareByQuantityGroupingOrder());
            foreach (DataNode node in dataNodesList)
            {
                AppendToAppropriateGroup(node);
            }
        }
    }
    
}
