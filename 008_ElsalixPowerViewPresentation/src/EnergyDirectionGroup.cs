/*
 * Groups nodes whose quantity type maps to one energy direction, and takes its name and icon from
 * that direction. The acceptance check filters on direction first and only then defers to the base
 * group's own check.
 */
using System.Collections.Generic;
using System.Drawing;
using Elsalix.PowerView.PQ;
using System.Windows.Forms;

namespace Elsalix.PowerView.Presentation
{
    public class EnergyDirectionGroup:MultipleGroupNodeGroup 
    {
        private readonly EnergyDirection _energyDirection;

        public EnergyDirectionGroup(EnergyDirection energyDirection)
        {
            _energyDirection = energyDirection;
        }

        public EnergyDirectionGroup(EnergyDirection quantitySign, List<DataNode> dataNodes) : base(dataNodes)
        {
            _energyDirection = quantitySign;
        }

        public override bool CanAcceptNode(DataNode dataNode)
        {
            // A direction mismatch rejects the node before the base check runs. PowerEnergyGroup
            // builds one instance per direction with identical sub-nodes, so this test is what
            // separates the two instances.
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
