using System;

namespace Elsalix.PowerView.Common.Fourier
{
    /// <summary>
    /// Single precision complex number, as the FFT works on it.
    /// </summary>
    public struct ComplexF
    {
        public float Re;
        public float Im;

        public ComplexF(float re, float im)
        {
            Re = re;
            Im = im;
        }

        /// <summary>
        /// A real sample becomes a complex number with no imaginary part.
        /// </summary>
        public static explicit operator ComplexF(float value)
        {
            return new ComplexF(value, 0f);
        }

        public float GetModulus()
        {
            return (float)Math.Sqrt(Re * Re + Im * Im);
        }

        public float GetModulusSquared()
        {
            return Re * Re + Im * Im;
        }
    }
}
