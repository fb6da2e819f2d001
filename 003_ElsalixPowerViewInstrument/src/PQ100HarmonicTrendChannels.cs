/*
 * Adds nothing to BaseHarmonicTrendChannels; every member is inherited unchanged.
 */
namespace Elsalix.PowerView.Instrument
{
    internal class PQ100HarmonicTrendChannels:BaseHarmonicTrendChannels
    {
    }
}
