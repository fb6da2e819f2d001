/*
 * Empty subclass reusing the PQ100 native structure definitions unchanged.
 */
namespace Elsalix.PowerView.Instrument
{
    internal class PQ110Native : PQ100Native
    {
    }
}
