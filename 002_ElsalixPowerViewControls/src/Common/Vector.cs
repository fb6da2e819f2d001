using System;

namespace Elsalix.PowerView.Common
{
    /// <summary>
    /// A labelled complex value (phasor): real and imaginary part, with length and angle
    /// derived from them. The angle is in radians.
    /// </summary>
    public class Vector
    {
        private readonly double _real;
        private readonly double _imag;
        private readonly string _text;

        public Vector(double real, double imag, string text)
        {
            _real = real;
            _imag = imag;
            _text = text;
        }

        /// <summary>
        /// Copies value and label of the given vector.
        /// </summary>
        public Vector(Vector vector)
            : this(vector._real, vector._imag, vector._text)
        {
        }

        public double Real
        {
            get { return _real; }
        }

        public double Imag
        {
            get { return _imag; }
        }

        /// <summary>
        /// Length of the vector. Example: 3 + 4j gives 5.
        /// </summary>
        public double Abs
        {
            get { return Math.Sqrt(_real * _real + _imag * _imag); }
        }

        /// <summary>
        /// Angle in radians, in (-π, π]. Example: 0 + 1j gives π/2.
        /// </summary>
        public double Angle
        {
            get { return Math.Atan2(_imag, _real); }
        }

        public virtual string Text
        {
            get { return _text; }
        }

        /// <summary>
        /// Length and angle in degrees, e.g. "5.0 ∠53.1°".
        /// </summary>
        public override string ToString()
        {
            return String.Format("{0:0.0} \u2220{1:0.0}\u00b0", Abs, Angle * 180 / Math.PI);
        }
    }
}
