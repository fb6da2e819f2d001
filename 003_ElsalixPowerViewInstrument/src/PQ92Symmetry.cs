/*
 * Reuses BaseSymmetry unchanged, adding and overriding nothing.
 */
namespace Elsalix.PowerView.Instrument
{
    internal class PQ92Symmetry : BaseSymmetry
    {
    }
}
