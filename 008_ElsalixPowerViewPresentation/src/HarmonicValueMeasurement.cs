/*
 * Wraps a measurement and hands AppendThdAsLastValue to the base projection, so each projected
 * array gains one last element: the square root of the sum of squares of the values from index 2
 * on. Min and Max stay those of the wrapped measurement.
 */
using System;

namespace Elsalix.PowerView.Presentation
{
    public class HarmonicValueMeasurement : ProjectionValueMeasurement
    {
        private readonly ValueMeasurement _original;

        public HarmonicValueMeasurement(ValueMeasurement meas) :
            base(meas, AppendThdAsLastValue)
        {
            _original = meas;
        }

        /// <summary>
        /// Indices 0 and 1 never count, and an array of 2 or fewer elements gives 0. Example: [a,
        /// b, 3, 4] gives sqrt(9 + 16) = 5.
        /// </summary>
        private static double GetThd(double[] harmonics)
        {
            int sampleCount = harmonics.Length;
            double powerSum = 0.0;

            for (int i = 2; i < sampleCount; ++i)
            {
                double power = harmonics[i];
                powerSum += power * power;
            }

            return Math.Sqrt(powerSum);
        }

        public static double[] AppendThdAsLastValue(double[] source)
        {
            double[] newArray = new double[source.Length + 1];
            Array.Copy(source, newArray, source.Length);
            newArray[source.Length] = GetThd(source);
            return newArray;
        }

        /// <summary>
        /// One more than the base count, matching the appended element.
        /// </summary>
        public override int NumberOfSamples
        {
            get { return base.NumberOfSamples + 1; }
        }


        public override double Min
        {
            get { return _original.Min; }
        }

        public override double Max
        {
            get { return _original.Max; }
        }
    }
}
