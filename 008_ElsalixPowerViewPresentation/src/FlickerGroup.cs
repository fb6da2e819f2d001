/*
 * Leaf group for the three flicker quantity types, named after the flicker category; its icon is
 * resolved from the first listed type.
 */
using Elsalix.PowerView.PQ;

namespace Elsalix.PowerView.Presentation
{
    public class FlickerGroup : QuantityLeafGroupNode 
    {
        public FlickerGroup() : base(Localization.GetQuantityCategory(QuantityCategory.Flicker),
           
            QuantityType.FlickerPST1min, QuantityType.FlickerPST, QuantityType.FlickerPLT)
        {
          
        }
    }
}
