/*
 * Container group for one phase number. It rejects totals nodes and nodes of any other phase
 * before deferring to the base group's check. The name and icon are computed once from the phase
 * number; GroupByPhaseManager creates one per phase 1, 2, 3 and 0 through a subclass.
 */
using System.Collections.Generic;
using System.Drawing;
using Elsalix.PowerView.PQ;

namespace Elsalix.PowerView.Presentation
{
    public class PhaseLineGroupNode:MultipleGroupNodeGroup 
    {
        private readonly int _phaseNumber;
        private readonly string _name;
        private readonly Bitmap _icon;

        public PhaseLineGroupNode(int phaseNumber, List<DataNode> dataNodes):base(dataNodes)
        {            
            _phaseNumber = phaseNumber;
            _name = Localization.GetPhaseTreeName(phaseNumber);
            _icon = Localization.GetSmallIconIpByPhase(phaseNumber);
        }

        public override bool CanAcceptNode(DataNode dataNode)
        {
            if (dataNode.PhaseType == PhaseType.Totals || (dataNode.PhaseNo!=_phaseNumber))
            {
                return false;
            }
           
            return base.CanAcceptNode(dataNode);
        }

        public override string GroupName
        {
            get { return _name; }
        }

        public override Bitmap GroupIcon
        {
            get { return _icon; }
        }
    }
}
