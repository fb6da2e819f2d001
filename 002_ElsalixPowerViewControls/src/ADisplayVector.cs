/*
 * Abstract base that wraps a Common.Vector and leaves the drawing attributes (color, font, line
 * width) to subclasses. Its explicit IDisplayVector members pass the real part, imaginary part,
 * magnitude and angle straight through to the base vector.
 */
using System.Drawing;

namespace Elsalix.PowerView.Controls
{
    /// <summary>
    /// Display vector class
    /// </summary>
    public abstract class ADisplayVector : Common.Vector, IDisplayVector
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="vector"></param>
        public ADisplayVector(Common.Vector vector) : base(vector)
        {
        }

        /// <summary>
        /// Subclasses supply these values; when VectorDiagram draws an IDisplayVector, they set the
        /// pen, the brush and the label font.
        /// </summary>
        public abstract Color Color { get; }
        public abstract FontFamily FontFamily { get; }
        public abstract FontStyle  FontStyle  { get; }
        public abstract float FontEmSize { get; }
        public abstract float LineWidth { get; }

#region IVector Members
        // Explicit interface implementations
        double IDisplayVector.Real
        {
            get { return base.Real; }
        }

        double IDisplayVector.Imag
        {
            get { return base.Imag;  }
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
