/*
 * Leaf group that holds nodes of the listed quantity types only when their quantity type maps to
 * the configured energy direction. The name and icon passed to the base are not used, because the
 * overrides derive both from the direction. The direction is checked before the quantity-type
 * list.
 */
using System.Drawing;
using Elsalix.PowerView.PQ;

namespace Elsalix.PowerView.Presentation
{
  public class EnergyDirectionLeafGroup:QuantityLeafGroupNode 
    {
        private readonly EnergyDirection _energyDirection;

        public EnergyDirectionLeafGroup(EnergyDirection energyDirection, params QuantityType[] quantityTypes)
            : base("(l) Energy direction", Localization.IconUnknown, quantityTypes)
        {
            _energyDirection = energyDirection;
        }

        public override bool CanAcceptNode(DataNode dataNode)
        {
            if (PQConversion.GetEnergyDirection(dataNode.QuantityType) != _energyDirection)
            {
                return false;
            }
           
            return base.CanAcceptNode(dataNode);
        }


        public override string GroupName
        {
            get { return Localization.GetEnergyDirection(_energyDirection); }
        }

        public override Bitmap GroupIcon
        {
            get
            {
                return Localization.GetSmallIconIpByDirection(_energyDirection);
            }
        }
    }
}
