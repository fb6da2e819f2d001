using System.Collections.Generic;
using System.Collections.ObjectModel;
using Elsalix.PowerView.Presentation;

namespace Elsalix.PowerView.Controls
{
    /// <summary>
    /// One row of a <see cref="TreeViewAdv"/>, standing for one <see cref="DataNode"/> of the
    /// tree's model. Children are read from the model the first time they are needed, and kept
    /// in step with it by the tree.
    /// </summary>
    public class TreeNodeAdv
    {
        private readonly TreeViewAdv _tree;
        private readonly DataNode _dataNode;
        private readonly TreeNodeAdv _parent;
        private List<TreeNodeAdv> _children;
        private bool _isExpanded;

        internal TreeNodeAdv(TreeViewAdv tree, TreeNodeAdv parent, DataNode dataNode)
        {
            _tree = tree;
            _parent = parent;
            _dataNode = dataNode;
        }

        public DataNode DataNode
        {
            get { return _dataNode; }
        }

        public TreeNodeAdv Parent
        {
            get { return _parent; }
        }

        public TreeViewAdv Tree
        {
            get { return _tree; }
        }

        /// <summary>
        /// The child nodes, whether the node is expanded or not.
        /// </summary>
        public ReadOnlyCollection<TreeNodeAdv> Children
        {
            get
            {
                LoadChildren();
                return _children.AsReadOnly();
            }
        }

        public bool HasChildren
        {
            get { return Children.Count > 0; }
        }

        public bool IsExpanded
        {
            get { return _isExpanded; }
        }

        /// <summary>
        /// Depth below the root: the top-level nodes have level 0, the hidden root -1.
        /// </summary>
        public int Level
        {
            get { return _parent == null ? -1 : _parent.Level + 1; }
        }

        public void Expand()
        {
            SetExpanded(true);
        }

        public void Collapse()
        {
            SetExpanded(false);
        }

        private void SetExpanded(bool value)
        {
            if (_isExpanded == value)
                return;
            _isExpanded = value;
            _tree.OnNodeExpandedChanged(this);
        }

        /// <summary>
        /// Reads the children from the model when they have not been read yet.
        /// </summary>
        private void LoadChildren()
        {
            if (_children == null)
            {
                _children = new List<TreeNodeAdv>();
                SyncChildren();
            }
        }

        /// <summary>
        /// Brings the children in line with the model, keeping the rows (and so their expanded
        /// state) of data nodes that are still there. Does nothing while the children have not
        /// been read, since they are read fresh then.
        /// </summary>
        internal void SyncChildren()
        {
            if (_children == null)
                return;

            Dictionary<DataNode, TreeNodeAdv> old = new Dictionary<DataNode, TreeNodeAdv>();
            foreach (TreeNodeAdv child in _children)
                old[child._dataNode] = child;

            _children.Clear();
            if (_tree.Model != null)
            {
                foreach (object item in _tree.Model.GetChildren(GetPath()))
                {
                    DataNode dataNode = item as DataNode;
                    if (dataNode == null)
                        continue;
                    TreeNodeAdv child;
                    if (!old.TryGetValue(dataNode, out child))
                        child = new TreeNodeAdv(_tree, this, dataNode);
                    else
                        child.SyncChildren();
                    _children.Add(child);
                }
            }
        }

        /// <summary>
        /// The model path of this node: its data nodes from the top level down, without the root.
        /// </summary>
        internal TreePath GetPath()
        {
            if (_parent == null)
                return TreePath.Empty;
            Stack<DataNode> stack = new Stack<DataNode>();
            for (TreeNodeAdv node = this; node._parent != null; node = node._parent)
                stack.Push(node._dataNode);
            return new TreePath(stack.ToArray());
        }

        /// <summary>
        /// The child that stands for the given data node, or null.
        /// </summary>
        internal TreeNodeAdv FindChild(DataNode dataNode)
        {
            foreach (TreeNodeAdv child in Children)
                if (child._dataNode == dataNode)
                    return child;
            return null;
        }

        public override string ToString()
        {
            return _dataNode == null ? "Root" : _dataNode.ToString();
        }
    }
}
