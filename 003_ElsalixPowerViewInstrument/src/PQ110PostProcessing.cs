/*
 * Builds the ordered list of post-processing steps for PQ110 records, mixing PQ100 steps with
 * PQ110 replacements for time-interval fixing, circular record cleanup and trigger position
 * correction.
 */
using Elsalix.PowerView.PQ;

namespace Elsalix.PowerView.Instrument
{
    /// <summary>
    /// Class contains post-parsing methods.
    /// </summary>
    internal class PQ110PostProcessing : PostProcessActions
    {
        public PQ110PostProcessing(BaseScaling scaling)
        {
            Add(new BasePreCleanup());
            Add(new PQ100HarmonicTrendChannels());
            // Registered before PQ110CircularRecordCleanup, which reorders circular data further
            // down the list.
            Add(new PQ110FixTimeIntervals());
            Add(new PQ100LineValues());
            Add(new PQ100Harmonics());
            Add(new PQ100Symmetry());
            Add(new PQ100RmsValues(scaling));
            Add(new PQ100Events());
            Add(new PQ100Energy());
            Add(new PQ110CircularRecordCleanup());
            Add(new PQ100Temperature());
            Add(new PQ110TriggerPositionFix());
            Add(new BasePostCleanup());
        }
    }
}
