/*
 * PQ110 processing with PQ120 scaling swapped in; RMS and post-processing are unchanged.
 */
namespace Elsalix.PowerView.Instrument
{
    internal class PQ120DataProcessing :PQ110DataProcessing
    {
        protected override BaseScaling GetScalingInstance()
        {
            return new PQ120Scaling();
        }
    }
}
