/*
 * Hosts a palette control in a tool strip drop-down and turns a left click on one of its colour
 * cells into ColorSelected. The nested palette lays its 40 colours out in rows of eight and
 * highlights the cell under the mouse. It also frames the cell whose ARGB value equals the colour
 * given to the constructor. The host subscribes to the palette's ColorClicked when built and
 * unsubscribes in Dispose, so the palette keeps no reference back to a disposed item.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Elsalix.PowerView.Controls.ColorPicker
{
    /// <summary>
    /// Drop-down item holding a palette of colours, with the current colour framed. Clicking a
    /// colour raises ColorSelected and closes the menu.
    /// </summary>
    public class ColorPickerMenuItem : ToolStripControlHost
    {
        public event EventHandler<ColorEventArgs> ColorSelected;

        public ColorPickerMenuItem(Color color)
            : base(new ColorPalette(color))
        {
            Palette.ColorClicked += Palette_ColorClicked;
        }

        private ColorPalette Palette
        {
            // Control is the ColorPalette handed to the base constructor, so this cast holds for
            // the item's lifetime.
            get { return (ColorPalette)Control; }
        }

        private void Palette_ColorClicked(object sender, ColorEventArgs e)
        {
            // The menu is closed first, so a handler that opens a window is not covered by it.
            ToolStripDropDown dropDown = Owner as ToolStripDropDown;
            // When the item is not inside a drop-down, Owner is null or of another type; then
            // nothing is closed and only the event is raised.
            if (dropDown != null)
                dropDown.Close(ToolStripDropDownCloseReason.ItemClicked);
            OnColorSelected(e);
        }

        protected virtual void OnColorSelected(ColorEventArgs e)
        {
            // Reading the delegate into a local first means a handler removed after the null check
            // cannot make the call hit a null delegate.
            EventHandler<ColorEventArgs> handler = ColorSelected;
            if (handler != null)
                handler(this, e);
        }

        protected override void Dispose(bool disposing)
        {
            // Only on an explicit dispose; the finaliser path does not reach into the managed
            // palette.
            if (disposing)
                Palette.ColorClicked -= Palette_ColorClicked;
            base.Dispose(disposing);
        }

        /// <summary>
        /// Grid of colour cells: eight columns of hues over five rows of shades.
        /// </summary>
        private class ColorPalette : Control
        {
            /// <summary>
            /// Each cell is 18 pixels square, so eight columns take 144 pixels of content width.
            /// </summary>
            private const int CellSize = 18;
            private const int Columns = 8;

            private static readonly Color[] Colors = new Color[]
            {
                Color.Black, Color.FromArgb(153, 51, 0), Color.FromArgb(51, 51, 0), Color.FromArgb(0, 51, 0),
                Color.FromArgb(0, 51, 102), Color.FromArgb(0, 0, 128), Color.FromArgb(51, 51, 153), Color.FromArgb(51, 51, 51),
                Color.FromArgb(128, 0, 0), Color.FromArgb(255, 102, 0), Color.FromArgb(128, 128, 0), Color.Green,
                Color.Teal, Color.Blue, Color.FromArgb(102, 102, 153), Color.Gray,
                Color.Red, Color.FromArgb(255, 153, 0), Color.FromArgb(153, 204, 0), Color.FromArgb(51, 153, 102),
                Color.FromArgb(51, 204, 204), Color.FromArgb(51, 102, 255), Color.Purple, Color.FromArgb(153, 153, 153),
                Color.Magenta, Color.Gold, Color.Yellow, Color.Lime,
                Color.Cyan, Color.FromArgb(0, 204, 255), Color.FromArgb(153, 51, 102), Color.Silver,
                Color.FromArgb(255, 153, 204), Color.FromArgb(255, 204, 153), Color.FromArgb(255, 255, 153), Color.FromArgb(204, 255, 204),
                Color.FromArgb(204, 255, 255), Color.FromArgb(153, 204, 255), Color.FromArgb(204, 153, 255), Color.White
            };

            private readonly Color _current;
            /// <summary>
            /// -1 means no cell is under the mouse; it is also what GetIndexAt returns for the
            /// margin.
            /// </summary>
            private int _hotIndex = -1;

            public event EventHandler<ColorEventArgs> ColorClicked;

            public ColorPalette(Color current)
            {
                _current = current;
                SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
                // Rounds up so a partial last row still gets space: (40 + 7) / 8 = 5 rows, giving
                // a size of 146 by 92 including the one-pixel margin on each side.
                int rows = (Colors.Length + Columns - 1) / Columns;
                Size = new Size(Columns * CellSize + 2, rows * CellSize + 2);
                BackColor = SystemColors.Menu;
            }

            private Rectangle GetCellBounds(int index)
            {
                // Column is index % 8 and row is index / 8, shifted by the one-pixel margin: index
                // 10 gives column 2, row 1, so the cell starts at (37, 19).
                return new Rectangle(1 + index % Columns * CellSize, 1 + index / Columns * CellSize, CellSize, CellSize);
            }

            private int GetIndexAt(Point point)
            {
                for (int i = 0; i < Colors.Length; i++)
                    if (GetCellBounds(i).Contains(point))
                        return i;
                return -1;
            }

            protected override void OnPaint(PaintEventArgs e)
            {
                e.Graphics.Clear(BackColor);
                for (int i = 0; i < Colors.Length; i++)
                {
                    Rectangle cell = GetCellBounds(i);
                    if (i == _hotIndex)
                        e.Graphics.FillRectangle(SystemBrushes.Highlight, cell);
                    // ToArgb is compared because Color equality also compares names, so
                    // Color.Black would not match an unnamed colour with the same ARGB value.
                    if (Colors[i].ToArgb() == _current.ToArgb())
                        e.Graphics.DrawRectangle(SystemPens.ControlText, cell.X, cell.Y, cell.Width - 1, cell.Height - 1);
                    // Shrinking by 3 on each side leaves a 12-pixel swatch, with a ring around it
                    // where the highlight and the frame show.
                    cell.Inflate(-3, -3);
                    using (Brush brush = new SolidBrush(Colors[i]))
                        e.Graphics.FillRectangle(brush, cell);
                    e.Graphics.DrawRectangle(SystemPens.ControlDark, cell.X, cell.Y, cell.Width - 1, cell.Height - 1);
                }
            }

            protected override void OnMouseMove(MouseEventArgs e)
            {
                int index = GetIndexAt(e.Location);
                // The control repaints only when the hot cell changes, not on every mouse move.
                if (index != _hotIndex)
                {
                    _hotIndex = index;
                    Invalidate();
                }
                base.OnMouseMove(e);
            }

            protected override void OnMouseLeave(EventArgs e)
            {
                _hotIndex = -1;
                Invalidate();
                base.OnMouseLeave(e);
            }

            protected override void OnMouseUp(MouseEventArgs e)
            {
                int index = GetIndexAt(e.Location);
                // A release over the margin or with another button raises nothing.
                if (index >= 0 && e.Button == MouseButtons.Left)
                {
                    EventHandler<ColorEventArgs> handler = ColorClicked;
                    if (handler != null)
                        handler(this, new ColorEventArgs(Colors[index]));
                }
                base.OnMouseUp(e);
            }
        }
    }
}
