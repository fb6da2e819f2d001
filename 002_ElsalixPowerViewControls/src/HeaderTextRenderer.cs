using System;
using System.Drawing;
using System.Windows.Forms;

namespace Elsalix.PowerView.Controls
{
    /// <summary>
    /// Draws a cell block as a header cell (see <see cref="HeaderRenderer"/>) with centred text
    /// that is asked for through ColumnHeaderTextNeeded.
    /// </summary>
    public class HeaderTextRenderer : HeaderRenderer, IDisposable
    {
        /// <summary>
        /// Pixels added to the measured text width so the text does not touch the borders.
        /// </summary>
        protected const int TextPadding = 8;

        protected const TextFormatFlags TextFlags = TextFormatFlags.VerticalCenter | TextFormatFlags.WordBreak
            | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix;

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

        protected Font Font
        {
            get { return _font; }
        }

        protected Color TextColor
        {
            get { return _textColor; }
        }

        protected virtual string OnColumnHeaderTextNeeded(int rowIndex, int columnIndex)
        {
            CellTextNeededEventArgs e = new CellTextNeededEventArgs(rowIndex, columnIndex);
            EventHandler<CellTextNeededEventArgs> handler = ColumnHeaderTextNeeded;
            if (handler != null)
                handler(this, e);
            return e.Text ?? String.Empty;
        }

        protected override void RenderContent(Graphics g, CellInfo cellInfo, Rectangle bounds)
        {
            string text = OnColumnHeaderTextNeeded(cellInfo.RowIndex, cellInfo.ColumnIndex);
            TextRenderer.DrawText(g, text, _font, bounds, _textColor, TextFormatFlags.HorizontalCenter | TextFlags);
        }

        public override int GetMinCellWidth(int rowIndex, int colIndex)
        {
            string text = OnColumnHeaderTextNeeded(rowIndex, colIndex);
            return TextRenderer.MeasureText(text, _font).Width + TextPadding;
        }

        #region IDisposable Members

        /// <summary>
        /// Drops all handlers, so listeners are no longer held by this renderer.
        /// </summary>
        public virtual void Dispose()
        {
            ColumnHeaderTextNeeded = null;
        }

        #endregion
    }
}
