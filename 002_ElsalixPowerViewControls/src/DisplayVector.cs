using System.Drawing;

namespace Elsalix.PowerView.Controls
{
    /// <summary>
    /// Display vector class
    /// </summary>
    public class DisplayVector : Common.Vector, IDisplayVector
    {
        /// <summary>
        /// Blue is the default. The colour can also be changed later through the setter.
        /// </summary>
        private Color _color = Color.Blue;

        /// <summary>
        /// Display vector for a given passed vector.
        /// Colors in Blue, uses the message box font and LineWidth = 1
        /// </summary>
        /// <param name="vector">Vector to display</param>
        public DisplayVector(Common.Vector vector) : base(vector)
        {
        }

        /// <summary>
        /// Display vector.
        /// Uses the message box font and LineWidth = 1
        /// </summary>
        /// <param name="vector"></param>
        /// <param name="color"></param>
        public DisplayVector(Common.Vector vector, Color color)
            : this(vector)
        {
            _color = color;
        }

        #region IDisplayVector Members

        public Color Color
        {
            get
            {
                return _color;
            }
            set
            {
                _color = value;
            }
        }

        /// <summary>
        /// The font is read from the system message-box font on every access, so it follows the
        /// current system setting.
        /// </summary>
        public FontFamily FontFamily { get { return SystemFonts.MessageBoxFont.FontFamily; } }

        public FontStyle FontStyle { get { return SystemFonts.MessageBoxFont.Style; } }

        public float FontEmSize { get { return SystemFonts.MessageBoxFont.Size; } }

        /// <summary>
        /// DrawVectors multiplies this by onePixel, which gives an arrow one pixel wide.
        /// </summary>
        public float LineWidth { get { return 1; } }

        // Redirect Text
        public override string Text
        {
            get
            {
                // The diagram measures and draws this text beside the arrow: the base text, a
                // space, then the base ToString output.
                return base.Text + " " + (base.ToString());
            }
        }

        // Explicit interface implementations
        double IDisplayVector.Real
        {
            // The explicit members forward to Common.Vector, so they match the base values
            // exactly.
            get { return base.Real; }
        }

        double IDisplayVector.Imag
        {
            get { return base.Imag; }
        }

        double IDisplayVector.Abs
        {
            get { return base.Abs; }
        }

        double IDisplayVector.Angle
        {
            get { return base.Angle; }
        }

        #endregion
    }
}
