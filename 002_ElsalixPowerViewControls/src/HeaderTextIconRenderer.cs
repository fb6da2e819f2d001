using System;
using System.Drawing;
using System.Windows.Forms;

namespace Elsalix.PowerView.Controls
{
    /// <summary>
    /// A <see cref="HeaderTextRenderer"/> that puts an icon, asked for through
    /// ColumnHeaderIconNeeded, in front of the text; icon and text are centred together. A block
    /// without an icon is drawn as by the text renderer.
    /// </summary>
    public class HeaderTextIconRenderer : HeaderTextRenderer
    {
        private readonly int _iconSpacing;

        /// <summary>
        /// Raised for each block drawn or measured, with the first row and column of the block.
        /// </summary>
        public event EventHandler<CellIconNeededEventArgs> ColumnHeaderIconNeeded;

        /// <param name="iconSpacing">Pixels between the icon and the text.</param>
        public HeaderTextIconRenderer(Font font, Color textColor, int iconSpacing)
            : base(font, textColor)
        {
            _iconSpacing = iconSpacing;
        }

        protected virtual Image OnColumnHeaderIconNeeded(int rowIndex, int columnIndex)
        {
            CellIconNeededEventArgs e = new CellIconNeededEventArgs(rowIndex, columnIndex);
            EventHandler<CellIconNeededEventArgs> handler = ColumnHeaderIconNeeded;
            if (handler != null)
                handler(this, e);
            return e.Image;
        }

        protected override void RenderContent(Graphics g, CellInfo cellInfo, Rectangle bounds)
        {
            Image icon = OnColumnHeaderIconNeeded(cellInfo.RowIndex, cellInfo.ColumnIndex);
            if (icon == null)
            {
                base.RenderContent(g, cellInfo, bounds);
                return;
            }

            string text = OnColumnHeaderTextNeeded(cellInfo.RowIndex, cellInfo.ColumnIndex);
            int iconWidth = icon.Width + _iconSpacing;
            Size textSize = TextRenderer.MeasureText(text, Font);
            // Icon and text are centred as one; the text takes what is left when the block is narrow.
            int width = Math.Min(iconWidth + textSize.Width, bounds.Width);
            int left = bounds.Left + (bounds.Width - width) / 2;

            g.DrawImage(icon, left, bounds.Top + (bounds.Height - icon.Height) / 2, icon.Width, icon.Height);

            Rectangle textBounds = new Rectangle(left + iconWidth, bounds.Top, Math.Max(0, bounds.Right - left - iconWidth), bounds.Height);
            TextRenderer.DrawText(g, text, Font, textBounds, TextColor, TextFormatFlags.Left | TextFlags);
        }

        public override int GetMinCellWidth(int rowIndex, int colIndex)
        {
            int width = base.GetMinCellWidth(rowIndex, colIndex);
            Image icon = OnColumnHeaderIconNeeded(rowIndex, colIndex);
            if (icon != null)
                width += icon.Width + _iconSpacing;
            return width;
        }

        public override void Dispose()
        {
            ColumnHeaderIconNeeded = null;
            base.Dispose();
        }
    }
}
