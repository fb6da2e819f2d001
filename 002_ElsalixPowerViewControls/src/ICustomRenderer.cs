using System.Drawing;

namespace Elsalix.PowerView.Controls
{
    /// <summary>
    /// Draws a block of cells of the <see cref="CustomGridView"/> as one cell.
    /// </summary>
    public interface ICustomRenderer
    {
        void Render(Graphics g, CellInfo cellInfo);

        /// <summary>
        /// The least width in pixels the block needs; the grid shares it among the spanned
        /// columns.
        /// </summary>
        int GetMinCellWidth(int rowIndex, int colIndex);
    }
}
