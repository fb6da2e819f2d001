/*
 * Bundles presentation processing choices: whether time axes get markers in gaps, a fixed 0.5
 * second interval tolerance, and a per-value display mapping; Default enables gap markers and
 * returns values unchanged.
 */
using Elsalix.PowerView.Common;
using Elsalix.PowerView.PQ;

namespace Elsalix.PowerView.Presentation
{
    public abstract class ProcessingOptions
    {
        /// <summary>
        /// When true, TimeMeasurement.RebuildCache adds a timestamp one interval after the earlier
        /// point of every gap longer than the estimated interval duration.
        /// </summary>
        public abstract bool InsertDummyValueIfIntervalTimeSpanTooLong { get; }
        public double IntervalDurationToleranceInSeconds { get { return 0.5; } }

        public class DefaultProcessingOptions : ProcessingOptions
        { 
            public override bool InsertDummyValueIfIntervalTimeSpanTooLong
            {
                get { return true; }
            }

            public override double GetSafeDisplayValue(double originalValue)
            {
                return originalValue;
            }
        }

        public static ProcessingOptions Default = new DefaultProcessingOptions();

        public abstract double GetSafeDisplayValue(double originalValue);
    }
}
