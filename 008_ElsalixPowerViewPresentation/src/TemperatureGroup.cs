/*
 * Single-quantity leaf group for temperature, named after that type and given the icon resolved
 * from it.
 */
using Elsalix.PowerView.PQ;

namespace Elsalix.PowerView.Presentation
{
    public class TemperatureGroup : QuantityLeafGroupNode
    {
        public TemperatureGroup() :
            base(QuantityType.Temperature)
        {

        }
    }
}
