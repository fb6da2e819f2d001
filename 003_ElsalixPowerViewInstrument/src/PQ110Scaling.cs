/*
 * Empty subclass; PQ110 scaling is identical to PQ100 scaling.
 */
using Elsalix.PowerView.PQ;

namespace Elsalix.PowerView.Instrument
{
    internal class PQ110Scaling : PQ100Scaling
    {
    }
}
