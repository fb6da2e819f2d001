/*
 * Phase leaf whose name is built from its quantity type plus the phase type and number of the node
 * most recently added. The harmonic variant below changes only the small icon. Until a node is
 * added, GroupName returns null because its name field starts unset.
 */
using System.Drawing;
using Elsalix.PowerView.PQ;

namespace Elsalix.PowerView.Presentation
{
    public class PhaseLeafNamedByContentsGroupNode:PhaseLeafGroupNode 
    {
        private QuantityType _quantityType;
        private string _name;

        public PhaseLeafNamedByContentsGroupNode(QuantityType quantityType, int phaseNumber) : base(phaseNumber)
        {
            _quantityType = quantityType;
        }

        public override void AddToGroup(DataNode dataNode)
        {
            base.AddToGroup(dataNode);
            // The name is recomputed after every add, so it follows the last node added. All nodes
            // in one leaf share a phase number, but their phase types can differ.
            _name = Localization.GetSymbolPhaseNonHarmonic(_quantityType, dataNode.PhaseType, dataNode.PhaseNo);
        }

        public override string GroupName
        {
            get { return _name; }
        }
    
        public override Bitmap IconSmall
        {
          get { return Localization.GetSmallIconIpByPhase(PhaseNo); }
        }
    }

    public class HarmPhaseLeafGroupNode : PhaseLeafNamedByContentsGroupNode
    {
        public HarmPhaseLeafGroupNode(QuantityType qType, int phaseNo) : base(qType, phaseNo)
        {
        }

        public override Bitmap IconSmall
        {

          get { return Localization.GetSmallIconHarmByPhase(GroupPhaseNo); }

        }
    }
 

}
