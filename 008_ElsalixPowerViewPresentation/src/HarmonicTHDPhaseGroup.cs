/*
 * Phase-level group that holds voltage THD, current THD and current TDD nodes directly as leaves,
 * and passes other nodes to two sub-groups for voltage and current harmonics. Its icon is fixed to
 * the voltage-harmonic icon rather than taken from the first leaf type.
 */
using System.Collections.Generic;
using Elsalix.PowerView.PQ;

namespace Elsalix.PowerView.Presentation
{
    public class HarmonicTHDPhaseGroup : MultipleGroupOrQuantityLeafGroup 
    {
        public HarmonicTHDPhaseGroup() :
            base(GetGroups(),
            Localization.GetGroupName("HarmTHD"), QuantityType.VoltageTHD, QuantityType.CurrentTHD, 
            QuantityType.CurrentTDD)
        {

        }

        private static List<DataNode> GetGroups()
        {
            return new List<DataNode>() { new QuantityLeafGroupNode(QuantityType.VoltageHarmonic), new QuantityLeafGroupNode(QuantityType.CurrentHarmonic), };
        }

        public override System.Drawing.Bitmap GroupIcon
        {
            get
            {
                return Localization.GetSmallIconIpByQuantity(QuantityType.VoltageHarmonic);
            }
        }
    }
}
