using System.Drawing;

namespace Elsalix.PowerView.Controls.NodeControls
{
    /// <summary>
    /// One part of a tree row, such as an icon, a check box or a text. A <see cref="TreeViewAdv"/>
    /// lays its node controls out left to right in the order of its NodeControls list, each
    /// after its LeftMargin.
    /// </summary>
    public abstract class NodeControl
    {
        private TreeViewAdv _parent;
        private int _leftMargin;
        private object _parentColumn;

        /// <summary>
        /// The tree the control was added to; set by the tree's NodeControls list.
        /// </summary>
        public TreeViewAdv Parent
        {
            get { return _parent; }
            internal set { _parent = value; }
        }

        /// <summary>
        /// Space in pixels before the control.
        /// </summary>
        public int LeftMargin
        {
            get { return _leftMargin; }
            set
            {
                _leftMargin = value;
                if (_parent != null)
                    _parent.Invalidate();
            }
        }

        /// <summary>
        /// The column the control is drawn in. The tree has one column only, which null stands
        /// for.
        /// </summary>
        public object ParentColumn
        {
            get { return _parentColumn; }
            set { _parentColumn = value; }
        }

        public abstract Size MeasureSize(TreeNodeAdv node, Graphics g);

        public abstract void Draw(TreeNodeAdv node, Graphics g, Rectangle bounds, bool selected);

        /// <summary>
        /// A left click on the control within a row; returns whether the control took the click,
        /// so the tree does not also select the row.
        /// </summary>
        internal virtual bool Click(TreeNodeAdv node)
        {
            return false;
        }
    }
}
