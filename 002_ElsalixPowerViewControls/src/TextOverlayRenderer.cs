using System;
using System.Drawing;
using System.Windows.Forms;

namespace Elsalix.PowerView.Controls
{
    /// <summary>
    /// Paints a grid cell as the grid would, but without its own content, and writes over it a
    /// text asked for through ColumnHeaderTextNeeded. Used for row headers whose text is not kept
    /// in the grid (virtual mode).
    /// </summary>
    public class TextOverlayRenderer
    {
        /// <summary>
        /// Raised for each cell painted, with the cell's row and column.
        /// </summary>
        public event EventHandler<CellTextNeededEventArgs> ColumnHeaderTextNeeded;

        protected virtual string OnColumnHeaderTextNeeded(int rowIndex, int columnIndex)
        {
            CellTextNeededEventArgs e = new CellTextNeededEventArgs(rowIndex, columnIndex);
            EventHandler<CellTextNeededEventArgs> handler = ColumnHeaderTextNeeded;
            if (handler != null)
                handler(this, e);
            return e.Text;
        }

        public void Render(DataGridViewCellPaintingEventArgs e, Font font)
        {
            e.Paint(e.ClipBounds, DataGridViewPaintParts.All & ~DataGridViewPaintParts.ContentForeground);

            string text = OnColumnHeaderTextNeeded(e.RowIndex, e.ColumnIndex);
            if (String.IsNullOrEmpty(text))
                return;

            // The text starts after the row header's selection glyph, which takes about 20 pixels.
            Rectangle textBounds = e.CellBounds;
            textBounds.X += 20;
            textBounds.Width -= 20;
            bool selected = (e.State & DataGridViewElementStates.Selected) != 0;
            Color color = selected ? e.CellStyle.SelectionForeColor : e.CellStyle.ForeColor;
            TextRenderer.DrawText(e.Graphics, text, font, textBounds, color,
                TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix);
        }
    }
}
