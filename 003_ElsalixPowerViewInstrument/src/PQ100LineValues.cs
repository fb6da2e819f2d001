/*
 * Adds nothing to BaseLineValues; every member is inherited unchanged.
 */
namespace Elsalix.PowerView.Instrument
{
    internal class PQ100LineValues:BaseLineValues
    {
    }
}
