using System.Windows.Forms;

namespace Elsalix.PowerView.Controls
{
    /// <summary>
    /// A mouse click on a node of a <see cref="TreeViewAdv"/>. X and Y are in the tree's client
    /// coordinates. A handler that sets Handled stops the tree's own handling (selecting,
    /// checking, expanding).
    /// </summary>
    public class TreeNodeAdvMouseEventArgs : MouseEventArgs
    {
        private readonly TreeNodeAdv _node;
        private bool _handled;

        public TreeNodeAdvMouseEventArgs(TreeNodeAdv node, MouseEventArgs args)
            : base(args.Button, args.Clicks, args.X, args.Y, args.Delta)
        {
            _node = node;
        }

        public TreeNodeAdv Node
        {
            get { return _node; }
        }

        public bool Handled
        {
            get { return _handled; }
            set { _handled = value; }
        }
    }
}
