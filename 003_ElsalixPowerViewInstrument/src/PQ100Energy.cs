/*
 * Adds nothing to BaseEnergy; every member is inherited unchanged.
 */
namespace Elsalix.PowerView.Instrument
{
    internal class PQ100Energy : BaseEnergy
    {
    }
}
