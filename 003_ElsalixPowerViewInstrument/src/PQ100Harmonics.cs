/*
 * Adds nothing to BaseHarmonics; every member is inherited unchanged.
 */
using Elsalix.PowerView.PQ;

namespace Elsalix.PowerView.Instrument
{
    internal class PQ100Harmonics:BaseHarmonics
    {
    }
}
