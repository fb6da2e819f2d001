using System;

namespace Elsalix.PowerView.Controls
{
    /// <summary>A class representing TreeViewAdv events.</summary>
    public class TreeViewAdvEventArgs : EventArgs
    {
        /// <summary>Initialize a new instance of TreeViewAdvEventArgs class with specified node.</summary>
        /// <param name="node">Instance of tree node being processed.</param>
        public TreeViewAdvEventArgs(TreeNodeAdv node)
        {
            // The node is stored as given, with no null check.
            _node = node;
        }

        /// <summary>Property containing instance of tree node being processed.</summary>
        public TreeNodeAdv Node
        {
            get { return _node; }
        }
        /// <summary>Instance of tree node being processed.</summary>
        private TreeNodeAdv _node;
    }
    /// <summary>A class representing TreeViewAdvCancel events.</summary>
    public class TreeViewAdvCancelEventArgs : TreeViewAdvEventArgs
    {
        /// <summary>Initialize a new instance of TreeViewAdvCancelEventArgs class with specified node.</summary>
        /// <param name="node">Instance of tree node being processed.</param>
        public TreeViewAdvCancelEventArgs(TreeNodeAdv node)
            : base(node)
        {
        }
        /// <summary>Cancel flag.</summary>
        public bool Cancel
        {
            get { return _cancel; }
            // It starts as false. All handlers of one event share this instance, so each handler
            // sees the value left by the handlers before it.
            set { _cancel = value; }
        }
        /// <summary>Cancel flag.</summary>
        private bool _cancel;
    }
}
