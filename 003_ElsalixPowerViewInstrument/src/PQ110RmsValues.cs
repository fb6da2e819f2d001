/*
 * Passes scaling to PQ100RmsValues and adds no behaviour of its own.
 */
using Elsalix.PowerView.PQ;

namespace Elsalix.PowerView.Instrument
{
    internal class PQ110RmsValues : PQ100RmsValues
    {
        public PQ110RmsValues(BaseScaling scaling)
            : base(scaling)
        { 
        }
    }
}
