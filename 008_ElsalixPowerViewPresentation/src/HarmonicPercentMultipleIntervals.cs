using System;
using System.Linq;
using Elsalix.PowerView.Common;
using Elsalix.PowerView.PQ;

namespace Elsalix.PowerView.Presentation
{
    /// <summary>
    /// 100% Relative values
    /// </summary>
    public class HarmonicPercentMultipleIntervals : ProjectionMultipleIntervals
    {
        #region [ Constructor ]

        /// <summary>
        /// The name filter uses case-sensitive substring tests.
        /// </summary>
        public HarmonicPercentMultipleIntervals(MultipleIntervals multipleIntervals, double relativeValue)
            : base(multipleIntervals, str => str.Contains("Harmonic") && !str.Contains("Distortion") && !str.Contains("Volt")) // run only for Measured Harmonic Amplitudes [Ih] and not for Harmonic and Inter-harmonic Distortion [THn]
        {
                // Every series in the source list is wrapped in a PercentValueMeasurement built
                // with relativeValue.
                InternalMeasurementSeriesList = multipleIntervals.MeasurementSeriesList.ConvertAll<ValueMeasurement>(meas => new PercentValueMeasurement(meas, relativeValue));
        }
        #endregion 
    }
}
