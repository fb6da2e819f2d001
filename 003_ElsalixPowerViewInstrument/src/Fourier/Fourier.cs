/*
 * Transforms a complex array in place and writes the result back into the caller's array. The
 * direction's numeric value, +1 or -1, becomes the sign of every angle. FFT uses the radix-2 path
 * only when the length is a power of two; any other length goes to DirectTransform.
 */
using System;

namespace Elsalix.PowerView.Common.Fourier
{
    /// <summary>
    /// In-place discrete Fourier transform without normalisation: a forward transform of N samples
    /// of a sine with amplitude A gives N * A / 2 on the sine's line.
    /// </summary>
    public static class Fourier
    {
        /// <summary>
        /// Transforms data in place. Power-of-two lengths use a radix-2 FFT, any other length a
        /// direct transform.
        /// </summary>
        public static void FFT(ComplexF[] data, FourierDirection direction)
        {
            if (data == null)
                throw new ArgumentNullException("data");
            int length = data.Length;
            // A transform of zero or one sample equals its input, so the array is left as it is.
            if (length < 2)
                return;
            double sign = (int)direction;
            // length & (length - 1) clears the lowest set bit, so it is zero only for powers of
            // two: 8 & 7 = 0, but 12 & 11 = 8.
            if ((length & (length - 1)) != 0)
            {
                DirectTransform(data, sign);
                return;
            }

            // Bit-reversal permutation, so the butterflies can work in place.
            for (int i = 1, j = 0; i < length; i++)
            {
                // j holds i's bit-reversed index and steps like a counter counting from the top
                // bit down: clear the leading set bits, then set the first clear one. For length
                // 8, i = 1 gives j = 4, and i = 3 gives j = 6.
                int bit = length >> 1;
                for (; (j & bit) != 0; bit >>= 1)
                    j ^= bit;
                j ^= bit;
                // Swapping only when i < j swaps each pair once; a second swap would undo the
                // first.
                if (i < j)
                {
                    ComplexF tmp = data[i];
                    data[i] = data[j];
                    data[j] = tmp;
                }
            }

            // Stages merge blocks of size 2, 4, up to length, each from two halves transformed in
            // the stage before.
            for (int size = 2; size <= length; size <<= 1)
            {
                double angle = sign * 2.0 * Math.PI / size;
                int half = size / 2;
                for (int start = 0; start < length; start += size)
                {
                    for (int k = 0; k < half; k++)
                    {
                        double wRe = Math.Cos(angle * k);
                        double wIm = Math.Sin(angle * k);
                        ComplexF odd = data[start + k + half];
                        double tRe = wRe * odd.Re - wIm * odd.Im;
                        double tIm = wRe * odd.Im + wIm * odd.Re;
                        ComplexF even = data[start + k];
                        // The butterfly gives even + w·odd and even - w·odd, computed in double
                        // and rounded to float.
                        data[start + k] = new ComplexF((float)(even.Re + tRe), (float)(even.Im + tIm));
                        data[start + k + half] = new ComplexF((float)(even.Re - tRe), (float)(even.Im - tIm));
                    }
                }
            }
        }

        /// <summary>
        /// Computes the O(N²) sum into a separate buffer, because every output needs all of the
        /// unchanged inputs.
        /// </summary>
        private static void DirectTransform(ComplexF[] data, double sign)
        {
            int length = data.Length;
            ComplexF[] result = new ComplexF[length];
            for (int k = 0; k < length; k++)
            {
                double re = 0, im = 0;
                for (int n = 0; n < length; n++)
                {
                    // The product k·n is taken in long and reduced modulo length, which keeps the
                    // angle small. For example, length 6, k = 5, n = 5 gives 25 % 6 = 1.
                    double angle = sign * 2.0 * Math.PI * ((long)k * n % length) / length;
                    double c = Math.Cos(angle), s = Math.Sin(angle);
                    re += data[n].Re * c - data[n].Im * s;
                    im += data[n].Re * s + data[n].Im * c;
                }
                result[k] = new ComplexF((float)re, (float)im);
            }
            // Copying back gives the same in-place contract as the radix-2 path.
            Array.Copy(result, data, length);
        }
    }
}
