/*
 * Uses BaseEnergy unchanged under a PQ92 name, adding no members.
 */
namespace Elsalix.PowerView.Instrument
{
    class PQ92Energy : BaseEnergy
    {
    }
}
