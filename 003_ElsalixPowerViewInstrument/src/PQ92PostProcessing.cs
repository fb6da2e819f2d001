/*
 * Builds the PQ92 post-processing chain by registering ten steps in a fixed order, from base
 * pre-cleanup to base post-cleanup. The scaling is passed only to the RMS step.
 */
namespace Elsalix.PowerView.Instrument
{
    internal class PQ92PostProcessing : PostProcessActions
    {
        public PQ92PostProcessing(BaseScaling scaling)
        {
            Add(new BasePreCleanup());
            Add(new PQ92HarmonicTrendChannels());
            Add(new PQ92FixTimeIntervals());
            Add(new PQ92LineValues());
            Add(new PQ92Harmonics());
            Add(new PQ92Symmetry());
            Add(new PQ92RmsValues(scaling));
            Add(new PQ92Events());
            Add(new PQ92Energy());
            Add(new BasePostCleanup());
        }

    }
}
