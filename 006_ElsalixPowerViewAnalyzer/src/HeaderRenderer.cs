using System.Drawing;
using Elsalix.PowerView.Controls;

namespace Elsalix.PowerView.Analyzer
{
    /// <summary>
    /// Draws a block of column header cells: the header background, which follows the mouse
    /// state, and a border at the right and bottom; subclasses draw the content over it.
    /// </summary>
    public abstract class HeaderRenderer : ICustomRenderer
    {
        public void Render(Graphics g, CellInfo cellInfo)
        {
            Rectangle bounds = cellInfo.CellBounds;
            Region oldClip = g.Clip;
            try
            {
                g.SetClip(cellInfo.ClipRectangle, System.Drawing.Drawing2D.CombineMode.Intersect);
                g.FillRectangle(GetBackgroundBrush(cellInfo.State), bounds);
                g.DrawLine(SystemPens.ControlDark, bounds.Right - 1, bounds.Top, bounds.Right - 1, bounds.Bottom - 1);
                g.DrawLine(SystemPens.ControlDark, bounds.Left, bounds.Bottom - 1, bounds.Right - 1, bounds.Bottom - 1);
                RenderContent(g, cellInfo.RowIndex, cellInfo.ColumnIndex, bounds);
            }
            finally
            {
                g.Clip = oldClip;
            }
        }

        public abstract int GetMinCellWidth(int rowIndex, int colIndex);

        protected abstract void RenderContent(Graphics g, int rowIndex, int columnIndex, Rectangle bounds);

        private static Brush GetBackgroundBrush(CellState state)
        {
            switch (state)
            {
                case CellState.MouseHover:
                    return SystemBrushes.ControlLight;
                case CellState.MouseDown:
                    return SystemBrushes.ControlDark;
                default:
                    return SystemBrushes.Control;
            }
        }
    }
}
