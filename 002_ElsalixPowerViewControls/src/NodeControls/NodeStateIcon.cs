using System.Drawing;

namespace Elsalix.PowerView.Controls.NodeControls
{
    /// <summary>
    /// Shows whether a node is a leaf, a collapsed or an expanded node: a file, a closed or an
    /// open folder. Nodes whose data node hides its icon get an empty space.
    /// </summary>
    public class NodeStateIcon : NodeControl
    {
        private const int IconSize = 16;

        public override Size MeasureSize(TreeNodeAdv node, Graphics g)
        {
            return new Size(IconSize, IconSize);
        }

        public override void Draw(TreeNodeAdv node, Graphics g, Rectangle bounds, bool selected)
        {
            Image icon = GetIcon(node);
            if (icon != null)
                g.DrawImage(icon, bounds.X, bounds.Y + (bounds.Height - IconSize) / 2, IconSize, IconSize);
        }

        protected virtual Image GetIcon(TreeNodeAdv node)
        {
            if (node.DataNode != null && !node.DataNode.ShowIcon)
                return null;
            if (!node.HasChildren)
                return Resources.nodeFile;
            return node.IsExpanded ? Resources.nodeFolder : Resources.nodeFolderClosed;
        }
    }
}
