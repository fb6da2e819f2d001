using System.Drawing;

namespace Elsalix.PowerView.Controls
{
    /// <summary>
    /// Draws a cell block as a header cell: header background, which follows the mouse state, and
    /// a border at the right and bottom. What stands inside the header is drawn by the derived
    /// renderer in RenderContent.
    /// </summary>
    public abstract class HeaderRenderer : ICustomRenderer
    {
        /// <summary>
        /// Draws the content of the block inside its bounds; the clip is already set.
        /// </summary>
        protected abstract void RenderContent(Graphics g, CellInfo cellInfo, Rectangle bounds);

        #region ICustomRenderer Members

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

                RenderContent(g, cellInfo, bounds);
            }
            finally
            {
                g.Clip = oldClip;
            }
        }

        public abstract int GetMinCellWidth(int rowIndex, int colIndex);

        #endregion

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
