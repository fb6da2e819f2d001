namespace Elsalix.PowerView.Instrument
{
    /// <summary>
    /// The PQ100 chain: the PQ110 steps without those for circular records and trigger positions.
    /// </summary>
    internal class PQ100PostProcessing : PostProcessActions
    {
        public PQ100PostProcessing(BaseScaling scaling)
        {
            Add(new BasePreCleanup());
            Add(new PQ100HarmonicTrendChannels());
            Add(new PQ100FixTimeIntervals());
            Add(new PQ100LineValues());
            Add(new PQ100Harmonics());
            Add(new PQ100Symmetry());
            Add(new PQ100RmsValues(scaling));
            Add(new PQ100Events());
            Add(new PQ100Energy());
            Add(new PQ100Temperature());
            Add(new BasePostCleanup());
        }
    }
}
