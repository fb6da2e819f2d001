/*
 * Gives tree nodes that act as containers: each group reports the Group node type, takes its title
 * from GroupName and ignores text assignments, and decides through CanAcceptNode which data nodes
 * it holds. NodeTypeGroupNode accepts nodes of exactly one type, while MultipleGroupNodeGroup
 * holds child groups and routes each node to the first child group that accepts it.
 * HasDataChildren and RemoveEmptyGroupNodes walk nested groups to prune groups that end up without
 * real data below them.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Elsalix.PowerView.Presentation
{
    public abstract class GroupNode : DataNode
    {
        public abstract bool CanAcceptNode(DataNode dataNode);
        public GroupNode()
            : base(DataNodeType.Group, null)
        {

        }
        public virtual void AddToGroup(DataNode dataNode)
        {
            AddNode(dataNode);
        }
        /// <summary>
        /// Assignments are discarded, so a group's displayed title always comes from GroupName.
        /// </summary>
        public override string Text
        {
            get
            {
                return GroupName;
            }
            set
            {
            }
        }
        public abstract string GroupName { get; }
        public override bool ShowIcon
        {
            get
            {
                return true;
            }
        }
        public override Bitmap IconSmall
        {
            get
            {
                Bitmap result = GroupIcon;
                if (result != null)
                    return result;
                // Falls back to the generic unknown icon when a subclass supplies none.
                return Localization.IconUnknown;
            }
        }
        public abstract Bitmap GroupIcon { get; }
        public virtual bool HasDataChildren
        {
            get
            {
                if (this.DataNodes.Count == 0)
                    return false;
                foreach (DataNode node in this.DataNodes)
                {
                    // A group-typed child counts only if it has data somewhere below it, and such
                    // a child is expected to be a GroupNode; any non-group child makes the answer
                    // true immediately.
                    if (NodeType.IsNodeTypeGroup(node.DataNodeType))
                    {
                        GroupNode groupNode = node as GroupNode;
                        if (groupNode.HasDataChildren)
                            return true;
                    }
                    else
                        return true;
                }
                return false;
            }
        }
        public virtual void RemoveEmptyGroupNodes()
        {
            try
            {
                // Works on a copy of the children so that removing from DataNodes inside the loop
                // is allowed.
                List<DataNode> nodesToRemove = this.GetDataNodes();
                        
                foreach (DataNode node in nodesToRemove)
                {
                    if (node is GroupNode)
                    {
                        GroupNode groupNode = (GroupNode)node;
                        // Empty child groups are removed; non-empty ones are pruned recursively;
                        // non-group children are left alone.
                        if (!groupNode.HasDataChildren)
                        {
                            this.DataNodes.Remove(node);
                        }
                        else
                            groupNode.RemoveEmptyGroupNodes();
                    }
                }
            }
            catch (Exception e)
            {
                // Any exception is logged and swallowed, which can leave the tree only partly
                // pruned.
                Elsalix.PowerView.Common.Log.WriteException(this, e);
            }
        }
    }
    public abstract class NodeTypeGroupNode : GroupNode
    {
        private readonly DataNodeType _nodeType;
        public NodeTypeGroupNode(DataNodeType nodeType)
        {
            _nodeType = nodeType;
        }

        public override bool CanAcceptNode(DataNode dataNode)
        {
            // Accepts only nodes whose type equals the configured type exactly, not nodes that
            // merely share flag bits.
            return dataNode.DataNodeType == _nodeType;
        }
    }
    public abstract class MultipleGroupNodeGroup : GroupNode
    {
        /// <summary>
        /// Set by CanAcceptNode to the child group that accepted the last tested node and reused by
        /// AddToGroup.
        /// </summary>
        protected GroupNode destinationNode;

        public MultipleGroupNodeGroup()
        {
        }

        public MultipleGroupNodeGroup(List<DataNode> dataNodes)
        {
            foreach (DataNode node in dataNodes)
                AddNode(node);
        }
        public override bool CanAcceptNode(DataNode dataNode)
        {

            // Child groups are asked in order and the first one that accepts wins; children that
            // are not groups are skipped.
            foreach (DataNode node in this.DataNodes)
            {
                GroupNode childNode = node as GroupNode;
                if (childNode != null)
                {
                    if (childNode.CanAcceptNode(dataNode))
                    {
                        destinationNode = childNode;
                        return true;
                    }
                }
            }
            return false;
        }
        public override void AddToGroup(DataNode dataNode)
        {
            // A destination left from an earlier CanAcceptNode call is used as is without testing
            // the new node; the check runs only when no destination has been chosen yet.
            if (destinationNode == null && !CanAcceptNode(dataNode))
                throw new ArgumentException("Group can not accept this node");
            destinationNode.AddToGroup(dataNode);
        }
    }
}
