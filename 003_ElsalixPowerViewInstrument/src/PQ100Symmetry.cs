/*
 * Empty subclass; all symmetry post-processing comes unchanged from BaseSymmetry.
 */
using Elsalix.PowerView.PQ;

namespace Elsalix.PowerView.Instrument
{
    internal class PQ100Symmetry : BaseSymmetry
    {
    }
}
