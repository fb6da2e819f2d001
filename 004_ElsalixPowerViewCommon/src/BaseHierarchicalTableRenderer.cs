using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Elsalix.PowerView.Common
{
    /// <summary>
    /// This abstract class can be extended to create a IHierarchicalTableRenderer that draws a table to a Graphics object.
    /// </summary>
    public abstract class BaseHierarchicalTableRenderer : IHierarchicalTableRenderer
    {
        /// <summary>
        /// Shared by data and header cells; header cells draw a bold copy built from its family and
        /// size, so a change here affects both.
        /// </summary>
        private Font _font = SystemFonts.MessageBoxFont;
        public Font Font
        {
            get { return _font; }
            set { _font = value; }
        }
        private Pen _thinPen;
        public Pen ThinPen { get { return _thinPen; } set { _thinPen = value; } }
        private Color _rowBackColor = Color.White;
        public Color RowBackColor { get { return _rowBackColor; } set { _rowBackColor = value; } }
        private Color _alternatingRowBackColor = Color.LightGray;
        public Color AlternatingRowBackColor { get { return _alternatingRowBackColor; } set { _alternatingRowBackColor = value; } }
        private Color _rowTextColor = Color.Black;
        public Color RowTextColor { get { return _rowTextColor; } set { _rowTextColor = value; } }
        private Color _alternatingRowTextColor = Color.Black;
        public Color AlternatingRowTextColor { get { return _alternatingRowTextColor; } set { _alternatingRowTextColor = value; } }
        /// <summary>
        /// Gets the alignment of the specified cell within the table.
        /// </summary>
        /// <param name="row">The row number of the cell within the entire table.</param>
        /// <param name="col">The column number of the cell within the entire table.</param>
        /// <returns>The alignment of the specified cell within the table.</returns>
        protected abstract StringAlignment GetHorizontalAlignment(int row, int col);
        /// <summary>
        /// Gets the alignment of the specified cell within the header area; returns StringAlignment.Center.
        /// </summary>
        /// <param name="level">The row number of the cell within the header area.</param>
        /// <param name="col">The column number of the cell within the header area.</param>
        /// <returns>The alignment of the specified cell within the header area; returns StringAlignment.Center.</returns>
        /// <remarks>Override this method if you want to align data header cells to near or far; StringAlignment.Center is the default.</remarks>
        protected virtual StringAlignment GetHeaderHorizontalAlignment(int level, int col)
        {
            return StringAlignment.Center;
        }
        /// <summary>
        /// Draws the border before the text so the text lands on top; the border uses a
        /// one-device-pixel pen so it stays thin whatever the page unit.
        /// </summary>
        public virtual void DrawDataCell(Graphics g, string text, int row, int col, RectangleF cellBounds)
        {
            // Text is centred vertically in every data cell, while the horizontal alignment comes
            // from the subclass per cell.
            StringFormat sf = new StringFormat();
            sf.Alignment = GetHorizontalAlignment(row, col);
            sf.LineAlignment = StringAlignment.Center;
            using (Pen p = new Pen(Color.Black, GetOnePixelWidth(g)))
            {
                g.DrawRectangle(p, cellBounds.X, cellBounds.Y, cellBounds.Width, cellBounds.Height);
            }
            using (Brush b = new SolidBrush(_rowTextColor))
            {
                g.DrawString(text, _font, b, cellBounds, sf);
            }
        }
        /// <summary>
        /// Fill, then border, then text: reversing the order would paint the background over the
        /// border or text.
        /// </summary>
        public virtual void DrawHeaderCell(Graphics g, string text, int level, int col, RectangleF cellBounds)
        {
            StringFormat sf = new StringFormat();
            sf.Alignment = GetHeaderHorizontalAlignment(level, col);
            sf.LineAlignment = StringAlignment.Center;
            using (Brush b = new SolidBrush(SystemColors.ControlLight))
            {
                g.FillRectangle(b, cellBounds);
            }
            using (Pen p = new Pen(Color.Black, GetOnePixelWidth(g)))
            {
                g.DrawRectangle(p, cellBounds.X, cellBounds.Y, cellBounds.Width, cellBounds.Height);
            }
            // The bold font is created per call and disposed right away; MeasureHeaderCell
            // measures with the same bold font so the drawn text matches the measured width.
            using (Font boldFont = new Font(_font.FontFamily, _font.Size, FontStyle.Bold))
            {
                using (Brush b = new SolidBrush(_rowTextColor))
                {
                    g.DrawString(text, boldFont, b, cellBounds, sf);
                }
            }
        }
        /// <summary>
        /// Gets how much width should be allowed for a specified cell; this is called once per cell and its result is cached.
        /// </summary>
        public virtual SizeF MeasureHeaderCell(Graphics g, string text)
        {
            // Save page unit to serve GetOnePixelWidth method later.
            _pageUnit = g.PageUnit;
            SizeF r;
            using (Font boldFont = new Font(_font.FontFamily, _font.Size, FontStyle.Bold))
            {
                r = g.MeasureString(text, boldFont);
            }
            // Adds two device pixels of padding on each side, so header cells come out 4 pixels
            // wider and taller than their text.
            r.Width += 4 * GetOnePixelWidth(g);
            r.Height += 4 * GetOnePixelWidth(g);
            return r;
        }
        /// <summary>
        /// Gets how much width should be allowed for a specified cell; this is called once per cell and its result is cached.
        /// </summary>
        public virtual SizeF MeasureDataCell(Graphics g, string text)
        {
            // Save page unit to serve GetOnePixelWidth method later.
            _pageUnit = g.PageUnit;
            // Returns the raw text size with no padding, unlike MeasureHeaderCell.
            return g.MeasureString(text, _font);
        }
        /// <summary>
        /// Each arrow sits arrowLength outside the bounds on the left or top edge, so the bounds
        /// must be inset by AdjustTableBoundsMarginsToFitContinueArrows or the arrows fall outside
        /// the page area.
        /// </summary>
        public virtual void DrawContinueArrows(Graphics g, RectangleF bounds, IEnumerable<ContinueArrowType> arrows)
        {
            PointF arrowStartingPoint, arrowEndingPoint;   // The point of arrow.
            float onePixel = GetOnePixelWidth(g);
            // In device pixels: the arrows are offset 8 pixels from the table edge and drawn 30
            // pixels long.
            float arrowLength = 8 * onePixel;
            float bigPartAtFrontOfArrow = 30 * onePixel;

            using (var arrowPen = new Pen(SystemColors.ControlDarkDark, GetOnePixelWidth(g)))
            {
                using (AdjustableArrowCap arrowHead = new AdjustableArrowCap(5, 12))
                {
                    arrowPen.StartCap = System.Drawing.Drawing2D.LineCap.Round;
                    arrowPen.CustomEndCap = arrowHead;

                    foreach (var cpi in arrows)
                    {
                        // An unrecognised arrow value stops the loop and leaves any later arrows
                        // in the sequence undrawn.
                        switch (cpi)
                        {
                            case ContinueArrowType.Up:
                                arrowStartingPoint = new PointF(bounds.Left - arrowLength, bounds.Top + bigPartAtFrontOfArrow);
                                arrowEndingPoint = new PointF(bounds.Left - arrowLength, bounds.Top);
                                break;
                            case ContinueArrowType.Down:
                                arrowStartingPoint = new PointF(bounds.Left - arrowLength, bounds.Bottom - bigPartAtFrontOfArrow);
                                arrowEndingPoint = new PointF(bounds.Left - arrowLength, bounds.Bottom);
                                break;
                            case ContinueArrowType.Left:
                                arrowStartingPoint = new PointF(bounds.Left + bigPartAtFrontOfArrow, bounds.Top - arrowLength);
                                arrowEndingPoint = new PointF(bounds.Left, bounds.Top - arrowLength);
                                break;
                            case ContinueArrowType.Right:
                                arrowStartingPoint = new PointF(bounds.Right - bigPartAtFrontOfArrow, bounds.Top - arrowLength);
                                arrowEndingPoint = new PointF(bounds.Right, bounds.Top - arrowLength);
                                break;
                            default:
                                return;
                        }
                        g.DrawLine(arrowPen, arrowStartingPoint, arrowEndingPoint);
                    }
                }
            }
        }
        /// <summary>
        /// Uses the page unit saved by the last measure or draw call, so it must run after the
        /// calculator has measured cells with the target Graphics.
        /// </summary>
        public RectangleF AdjustTableBoundsMarginsToFitContinueArrows(RectangleF pageBounds)
        {
            float onePixel = GetOnePixelWidth();
            float arrowLength = 8 * onePixel;

            // Only the left and top margins move; width and height shrink by the same amount so
            // the right and bottom edges stay where they were.
            return new RectangleF(pageBounds.Left + arrowLength,
                                    pageBounds.Top + arrowLength,
                                    pageBounds.Width - arrowLength,
                                    pageBounds.Height - arrowLength);
        }
        #region Private methods
        /// <summary>
        /// Starts as the default enum value until a Graphics call stores the real unit, so pixel
        /// widths computed before any measuring use that default.
        /// </summary>
        GraphicsUnit _pageUnit;
        private float GetOnePixelWidth(Graphics g)
        {
            // Save page unit to serve the next overload method later.
            _pageUnit = g.PageUnit;
            return GetOnePixelWidth();
        }
        /// <summary>
        /// Gets the width of 1 pixel in the page unit.
        /// </summary>
        private float GetOnePixelWidth()
        {
            // A pixel is taken as 0.01 of the unit scale; for example, if the scale for the
            // current unit is 100, one pixel is 1 unit and the arrow offset is 8 units.
            return 0.01f * Utility.GetGraphicsUnitScale(_pageUnit);
        }
        #endregion Private methods
    }
}
