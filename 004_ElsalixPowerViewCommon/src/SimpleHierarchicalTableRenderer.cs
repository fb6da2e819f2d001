using System.Drawing;

namespace Elsalix.PowerView.Common
{
    /// <summary>
    /// Simple <see cref="IHierarchicalTableRenderer"/> implementation, with all text centered in the cell.
    /// </summary>
    public class SimpleHierarchicalTableRenderer : BaseHierarchicalTableRenderer
    {
        /// <summary>
        /// Every cell is centered regardless of row or column.
        /// </summary>
        protected override StringAlignment GetHorizontalAlignment(int row, int col)
        {
            return StringAlignment.Center;
        }
    }
}
