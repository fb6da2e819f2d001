// Stands in for ChartFX (commercial chart renderer): the plain border drawn around a chart.
using System.Drawing;

namespace ChartFX.WinForms.Adornments
{
    public enum SimpleBorderType
    {
        /// <summary>A one pixel frame in the border colour.</summary>
        Color
    }

    public class SimpleBorder
    {
        public SimpleBorder()
            : this(SimpleBorderType.Color, SystemColors.ControlDark)
        {
        }

        public SimpleBorder(SimpleBorderType type, Color color)
        {
            Type = type;
            Color = color;
        }

        internal SimpleBorderType Type { get; private set; }
        internal Color Color { get; private set; }

        internal void Draw(Graphics g, Rectangle bounds)
        {
            using (var pen = new Pen(Color))
                g.DrawRectangle(pen, bounds.X, bounds.Y, bounds.Width - 1, bounds.Height - 1);
        }
    }
}
