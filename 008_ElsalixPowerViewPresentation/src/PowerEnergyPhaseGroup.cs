/*
 * Phase-level power and energy group holding two flat leaf groups, one for motor and one for
 * generator. Both accept the same eight power, energy and power-factor quantity types. There is no
 * further split by power kind, so every matching node of one direction lands in a single leaf.
 */
using Elsalix.PowerView.PQ;

namespace Elsalix.PowerView.Presentation
{
    public class PowerEnergyPhaseGroup:MultipleGroupNodeGroup 
    {
    
        public PowerEnergyPhaseGroup()
        {
            // The two type lists must stay identical for both directions to collect the same
            // quantities; only the direction argument differs.
            AddNode(new EnergyDirectionLeafGroup(EnergyDirection.Motor, QuantityType.ActivePowerIface, QuantityType.ActivePowerSync,
             QuantityType.ReactiveP_I_tg, QuantityType.ReactiveP_E_sin, QuantityType.ApparentPower_S_Iface, QuantityType.ApparentPwr_Pyth,
              QuantityType.ActiveEnergy_Credit, QuantityType.PowerFactor));
            AddNode(new EnergyDirectionLeafGroup(EnergyDirection.Generator, QuantityType.ActivePowerIface, QuantityType.ActivePowerSync,
             QuantityType.ReactiveP_I_tg, QuantityType.ReactiveP_E_sin, QuantityType.ApparentPower_S_Iface, QuantityType.ApparentPwr_Pyth,
             QuantityType.ActiveEnergy_Credit, QuantityType.PowerFactor));

            
        }

        public override string GroupName
        {
            get { return Localization.GetGroupName("PowerEnergy"); }
        }

        public override System.Drawing.Bitmap GroupIcon
        {
            get
            {
                return Localization.GetSmallIconIpPowerEnergy();
            }
        }
    }
}
