using System;
using System.Drawing;
using System.Windows.Forms;
using Elsalix.PowerView.Controls;

namespace Elsalix.PowerView.Analyzer
{
    /// <summary>
    /// Header renderer that draws an icon, asked for through ColumnHeaderIconNeeded, and beside it
    /// a text, asked for through ColumnHeaderTextNeeded; together they are centred in the block.
    /// </summary>
    public class HeaderTextIconRenderer : HeaderRenderer
    {
        /// <summary>
        /// Pixels added to the measured width so the content does not touch the borders.
        /// </summary>
        private const int BorderPadding = 8;

        private readonly Font _font;
        private readonly Color _textColor;
        private readonly int _iconSpacing;

        public event EventHandler<CellTextNeededEventArgs> ColumnHeaderTextNeeded;

        public event EventHandler<CellIconNeededEventArgs> ColumnHeaderIconNeeded;

        /// <summary>
        /// The font stays owned by the caller. iconSpacing is the gap in pixels between the icon
        /// and the text.
        /// </summary>
        public HeaderTextIconRenderer(Font font, Color textColor, int iconSpacing)
        {
            _font = font;
            _textColor = textColor;
            _iconSpacing = iconSpacing;
        }

        protected virtual string OnColumnHeaderTextNeeded(int rowIndex, int columnIndex)
        {
            CellTextNeededEventArgs e = new CellTextNeededEventArgs(rowIndex, columnIndex);
            EventHandler<CellTextNeededEventArgs> handler = ColumnHeaderTextNeeded;
            if (handler != null)
                handler(this, e);
            return e.Text ?? String.Empty;
        }

        protected virtual Image OnColumnHeaderIconNeeded(int rowIndex, int columnIndex)
        {
            CellIconNeededEventArgs e = new CellIconNeededEventArgs(rowIndex, columnIndex);
            EventHandler<CellIconNeededEventArgs> handler = ColumnHeaderIconNeeded;
            if (handler != null)
                handler(this, e);
            return e.Image;
        }

        protected override void RenderContent(Graphics g, int rowIndex, int columnIndex, Rectangle bounds)
        {
            string text = OnColumnHeaderTextNeeded(rowIndex, columnIndex);
            Image icon = OnColumnHeaderIconNeeded(rowIndex, columnIndex);

            Size textSize = TextRenderer.MeasureText(g, text, _font);
            int contentWidth = textSize.Width + (icon != null ? icon.Width + _iconSpacing : 0);
            int left = bounds.Left + Math.Max(0, (bounds.Width - contentWidth) / 2);

            if (icon != null)
            {
                g.DrawImage(icon, left, bounds.Top + (bounds.Height - icon.Height) / 2, icon.Width, icon.Height);
                left += icon.Width + _iconSpacing;
            }

            Rectangle textBounds = new Rectangle(left, bounds.Top, Math.Max(0, bounds.Right - left), bounds.Height);
            TextRenderer.DrawText(g, text, _font, textBounds, _textColor,
                TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix);
        }

        public override int GetMinCellWidth(int rowIndex, int colIndex)
        {
            string text = OnColumnHeaderTextNeeded(rowIndex, colIndex);
            Image icon = OnColumnHeaderIconNeeded(rowIndex, colIndex);
            int width = TextRenderer.MeasureText(text, _font).Width + BorderPadding;
            if (icon != null)
                width += icon.Width + _iconSpacing;
            return width;
        }
    }
}
