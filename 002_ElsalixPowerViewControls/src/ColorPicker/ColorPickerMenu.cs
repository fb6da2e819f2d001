using System.Drawing;
using System.Windows.Forms;

namespace Elsalix.PowerView.Controls.ColorPicker
{
    /// <summary>
    /// Menu item that shows a colour swatch as its image; a <see cref="ColorPickerMenuItem"/> is
    /// put in its drop-down to pick a new colour.
    /// </summary>
    public class ColorPickerMenu : ToolStripMenuItem
    {
        public ColorPickerMenu(string text, Color color)
            : base(text, CreateSwatch(color))
        {
        }

        private static Image CreateSwatch(Color color)
        {
            Bitmap swatch = new Bitmap(16, 16);
            using (Graphics g = Graphics.FromImage(swatch))
            using (Brush brush = new SolidBrush(color))
            {
                g.Clear(Color.Transparent);
                g.FillRectangle(brush, 1, 1, 14, 14);
                g.DrawRectangle(SystemPens.ControlDark, 1, 1, 13, 13);
            }
            return swatch;
        }
    }
}
