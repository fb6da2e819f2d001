/*
 * Reuses BaseScaling unchanged, adding and overriding nothing.
 */
namespace Elsalix.PowerView.Instrument
{
    internal class PQ92Scaling : BaseScaling
    {
    }
}
