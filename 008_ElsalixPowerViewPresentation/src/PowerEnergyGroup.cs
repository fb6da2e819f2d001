/*
 * Top-level power and energy group, split into a motor direction group and a generator direction
 * group. Each direction gets its own fresh set of five leaf groups: active, reactive and apparent
 * power, credited active energy, and power factor. The direction groups filter on energy
 * direction, so the same leaf layout fills separately for each direction.
 */
using System.Collections.Generic;
using System.Drawing;
using Elsalix.PowerView.PQ;

namespace Elsalix.PowerView.Presentation
{
    public class PowerEnergyGroup : MultipleGroupNodeGroup
    {
        public PowerEnergyGroup()
        {
            AddNode(new EnergyDirectionGroup(EnergyDirection.Motor,GetPowerNodes()));
            AddNode(new EnergyDirectionGroup(EnergyDirection.Generator, GetPowerNodes()));
        }

        private List<DataNode> GetPowerNodes()
        {
            // The first three leaves each combine two quantity types under a localized name; the
            // last two are named after their single type.
            return new List<DataNode>
                       {
                           new QuantityLeafGroupNode(Localization.GetGroupName("ActivePE"),
                                                     QuantityType.ActivePowerIface, QuantityType.ActivePowerSync),
                           new QuantityLeafGroupNode(Localization.GetGroupName("ReactivePE"),
                                                     QuantityType.ReactiveP_I_tg, QuantityType.ReactiveP_E_sin),
                           new QuantityLeafGroupNode(Localization.GetGroupName("ApparentPE"),
                                                     QuantityType.ApparentPower_S_Iface, QuantityType.ApparentPwr_Pyth),
                           new QuantityLeafGroupNode(QuantityType.ActiveEnergy_Credit),
                           new QuantityLeafGroupNode(QuantityType.PowerFactor)
                       };
        }

        /// <summary>
        /// This group's name is a literal string rather than a localization lookup.
        /// </summary>
        public override string GroupName
        {
            get { return "Power & Energy"; }
        }

        public override Bitmap GroupIcon
        {
            get
            {
                return Localization.GetSmallIconIpPowerEnergy();
            }
        }
    }
}
