/*
 * Empty subclass; PQ120 uses the PQ110_690 structures unchanged.
 */
using Elsalix.PowerView.Connections;
using Elsalix.PowerView.PQ;


namespace Elsalix.PowerView.Instrument
{
    internal class PQ120Structs : PQ110_690Structs
    {

    }
}
