/*
 * Supplies the tree-view model: TreePath is an ordered chain of DataNode objects, the
 * event-argument classes carry a path plus changed children and optional indices, and ITreeModel
 * lets a view ask for the children of a path, whether it is a leaf and which nodes are checked,
 * while raising events for changed, inserted and removed nodes, structure changes, check-list
 * changes and expand requests.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Elsalix.PowerView.Presentation
{
    public enum ChkState
    {
        Unchecked,
        Checked,
        Indeterminate
    }

    public enum NodeIconType
    {
        Site,
        Record,
        Waveform
    }

    public class TreePath
    {
        /// <summary>
        /// Shared empty path; FullPath hands out its zero-length array, so every caller of Empty
        /// sees the same instance.
        /// </summary>
        public static readonly TreePath Empty = new TreePath();

        /// <summary>
        /// Never null when built by the first two constructors; the array constructor stores its
        /// argument as given, without a copy, so a null array makes LastNode, FirstNode and IsEmpty
        /// throw, and later changes to the caller's array show in the path.
        /// </summary>
        private DataNode[] _path;

        public DataNode[] FullPath
        {
            get { return _path; }
        }

        /// <summary>
        /// The last array element, or null for an empty path.
        /// </summary>
        public DataNode LastNode
        {
            get
            {
                if (_path.Length > 0)
                {
                    return _path[_path.Length - 1];
                }
                return null;
            }
        }

        public object FirstNode
        {
            get
            {
                if (_path.Length > 0)
                {
                    return _path[0];
                }
                return null;
            }
        }

        public TreePath()
        {
            _path = new DataNode[0];
        }

        public TreePath(DataNode node)
        {
            _path = new[] { node };
        }

        public TreePath(DataNode[] path)
        {
            _path = path;
        }

        public bool IsEmpty()
        {
            return _path.Length == 0;
        }
    }

    public class TreePathEventArgs : EventArgs
    {
        private TreePath _path;

        public TreePath Path
        {
            get { return _path; }
        }

        public TreePathEventArgs()
        {
            _path = new TreePath();
        }

        /// <summary>
        /// A null path throws ArgumentNullException; the parameterless constructor builds a new
        /// empty TreePath rather than reusing TreePath.Empty.
        /// </summary>
        public TreePathEventArgs(TreePath path)
        {
            if (path == null)
            {
                throw new ArgumentNullException();
            }
            _path = path;
        }
    }

    public class TreeModelEventArgs : TreePathEventArgs
    {
        private DataNode[] _children;
        private int[] _indices;

        public DataNode[] Children
        {
            get { return _children; }
        }

        public int[] Indices
        {
            get { return _indices; }
        }

        public TreeModelEventArgs(TreePath parent, DataNode[] children)
            : this(parent, null, children)
        {
        }

        /// <summary>
        /// Children is required; indices may be null, but when given must pair one-to-one with
        /// children, e.g. two children need exactly two indices, otherwise ArgumentException is
        /// thrown.
        /// </summary>
        public TreeModelEventArgs(TreePath parent, int[] indices, DataNode[] children)
            : base(parent)
        {
            if (children == null)
            {
                throw new ArgumentNullException();
            }
            if (indices != null && indices.Length != children.Length)
            {
                throw new ArgumentException("indices and children arrays must have the same length");
            }
            _indices = indices;
            _children = children;
        }
    }

    public class DataNodeEventArgs : EventArgs
    {
        private DataNode dataNode;

        public DataNode DataNode
        {
            get { return dataNode; }
            set { dataNode = value; }
        }

        public DataNodeEventArgs(DataNode dataNode)
        {
            this.dataNode = dataNode;
        }
    }

    public interface ITreeModel
    {
        IEnumerable GetChildren(TreePath treePath);

        IEnumerable<DataNode> GetCheckedNodes();

        bool IsLeaf(TreePath treePath);

        event EventHandler<TreeModelEventArgs> NodesChanged;

        event EventHandler<TreeModelEventArgs> NodesInserted;

        event EventHandler<TreeModelEventArgs> NodesRemoved;

        event EventHandler<TreePathEventArgs> StructureChanged;

        event EventHandler<DataNodeEventArgs> NodeAddedToCheckedList;

        event EventHandler<DataNodeEventArgs> NodeRemovedFromCheckedList;

        event EventHandler<DataNodeEventArgs> NodeExpandRequested;
    }
}
