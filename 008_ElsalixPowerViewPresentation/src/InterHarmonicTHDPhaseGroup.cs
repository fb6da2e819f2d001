/*
 * Phase-level group that holds voltage and current THD nodes as leaves and sends other nodes to
 * sub-groups for voltage and current interharmonics. Its icon comes from the first listed type,
 * VoltageTHD.
 */
using System.Collections.Generic;
using Elsalix.PowerView.PQ;

namespace Elsalix.PowerView.Presentation
{
    public class InterHarmonicTHDPhaseGroup:MultipleGroupOrQuantityLeafGroup 
    {
        public InterHarmonicTHDPhaseGroup() :
            base(GetGroups(),
            Localization.GetGroupName("InterHarmTHD"),
            QuantityType.VoltageTHD, QuantityType.CurrentTHD)
        {

        }

        private static List<DataNode> GetGroups()
        {
            return new List<DataNode>() { new QuantityLeafGroupNode(QuantityType.VoltageInterHarmonic), new QuantityLeafGroupNode(QuantityType.CurrentInterHarmonic), };
        }
    }
}
