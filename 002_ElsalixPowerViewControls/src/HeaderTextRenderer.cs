using System;
using System.Drawing;
using System.Windows.Forms;

namespace Elsalix.PowerView.Controls
{
    /// <summary>
    /// Draws a cell block as a header cell: header background, which follows the mouse state, a
    /// border at the right and bottom, and centred text that is asked for through
    /// ColumnHeaderTextNeeded.
    /// </summary>
    public class HeaderTextRenderer : ICustomRenderer, IDisposable
    {
        /// <summary>
        /// Pixels added to the measured text width so the text does not touch the borders.
        /// </summary>
        private const int TextPadding = 8;

        private readonly Font _font;
        private readonly Color _textColor;

        /// <summary>
        /// Raised for each block drawn or measured; RowIndex and ColumnIndex are the first row and
        /// column of the block.
        /// </summary>
        public event EventHandler<CellTextNeededEventArgs> ColumnHeaderTextNeeded;

        /// <summary>
        /// The font stays owned by the caller and is not disposed here.
        /// </summary>
        public HeaderTextRenderer(Font font, Color textColor)
        {
            _font = font;
            _textColor = textColor;
        }

        protected virtual string OnColumnHeaderTextNeeded(int rowIndex, int columnIndex)
        {
            CellTextNeededEventArgs e = new CellTextNeededEventArgs(rowIndex, columnIndex);
            EventHandler<CellTextNeededEventArgs> handler = ColumnHeaderTextNeeded;
            if (handler != null)
                handler(this, e);
            return e.Text ?? String.Empty;
        }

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

                string text = OnColumnHeaderTextNeeded(cellInfo.RowIndex, cellInfo.ColumnIndex);
                TextRenderer.DrawText(g, text, _font, bounds, _textColor,
                    TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.WordBreak
                    | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix);
            }
            finally
            {
                g.Clip = oldClip;
            }
        }

        public int GetMinCellWidth(int rowIndex, int colIndex)
        {
            string text = OnColumnHeaderTextNeeded(rowIndex, colIndex);
            return TextRenderer.MeasureText(text, _font).Width + TextPadding;
        }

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

        #region IDisposable Members

        /// <summary>
        /// Drops all handlers, so listeners are no longer held by this renderer.
        /// </summary>
        public void Dispose()
        {
            ColumnHeaderTextNeeded = null;
        }

        #endregion
    }
}
