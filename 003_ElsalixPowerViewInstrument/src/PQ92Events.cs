/*
 * Neither class adds members: PQ100Events inherits PQ92Events, which inherits BaseEvents
 * unchanged.
 */
namespace Elsalix.PowerView.Instrument
{
    internal class PQ92Events:BaseEvents
    {
    }

    internal class PQ100Events : PQ92Events
    {
    }
}
