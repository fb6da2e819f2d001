namespace Elsalix.PowerView.Presentation
{
    /// <summary>
    /// Shows energy per interval as the energy summed from the start of the record: each value
    /// becomes the running total up to it. Missing values (NaN) stay missing and add nothing.
    /// </summary>
    public class CumulativeEnergyMultipleIntervals : ProjectionMultipleIntervals
    {
        public CumulativeEnergyMultipleIntervals(MultipleIntervals src) :
            base(src, delegate(ValueMeasurement meas) { return new ProjectionValueMeasurement(meas, GetCumulativeValues); })
        {
        }

        /// <summary>
        /// Example: [1, 2, NaN, 3] gives [1, 3, NaN, 6].
        /// </summary>
        public static double[] GetCumulativeValues(double[] values)
        {
            double[] ret = new double[values.Length];
            double sum = 0.0;

            for (int i = 0; i < values.Length; ++i)
            {
                if (double.IsNaN(values[i]))
                {
                    ret[i] = double.NaN;
                    continue;
                }
                sum += values[i];
                ret[i] = sum;
            }
            return ret;
        }
    }
}
