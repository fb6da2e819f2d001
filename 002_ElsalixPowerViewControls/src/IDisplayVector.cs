using System.Drawing;

namespace Elsalix.PowerView.Controls
{
    /// <summary>
    /// A vector as the vector diagram draws it: its value, the label beside the arrow and the
    /// attributes of the arrow and label.
    /// </summary>
    public interface IDisplayVector
    {
        Color Color { get; }
        FontFamily FontFamily { get; }
        FontStyle FontStyle { get; }
        float FontEmSize { get; }
        float LineWidth { get; }

        string Text { get; }

        double Real { get; }
        double Imag { get; }
        double Abs { get; }
        double Angle { get; }
    }
}
