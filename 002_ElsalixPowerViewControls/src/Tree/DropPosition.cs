namespace Elsalix.PowerView.Controls
{
    /// <summary>
    /// The node under the mouse while dragging over a <see cref="TreeViewAdv"/>, and where the
    /// dragged nodes would go relative to it. Node is null over the empty area below the nodes.
    /// </summary>
    public struct DropPosition
    {
        private TreeNodeAdv _node;
        private NodePosition _position;

        public DropPosition(TreeNodeAdv node, NodePosition position)
        {
            _node = node;
            _position = position;
        }

        public TreeNodeAdv Node
        {
            get { return _node; }
        }

        public NodePosition Position
        {
            get { return _position; }
        }
    }
}
