/*
 * Container group for one phase type and phase number, with its name and icon computed once at
 * construction. A node must match both the phase type and the phase number before the base group's
 * own acceptance check runs. The icon depends on the phase number only.
 */
using System.Collections.Generic;
using Elsalix.PowerView.PQ;
using System.Drawing;

namespace Elsalix.PowerView.Presentation
{
    public class PhaseGroupNode : MultipleGroupNodeGroup
    {
        private readonly int _phaseNumber;
        private readonly PhaseType _phaseType;
        private readonly string _name;
        private readonly Bitmap _icon;

        public PhaseGroupNode(PhaseType phaseType, int phaseNumber, List<DataNode> dataNodes)
            : base(dataNodes)
        {
            _phaseNumber = phaseNumber;
            _phaseType = phaseType;
            _name = Localization.GetPhaseTreeName(phaseType, phaseNumber);
            _icon = Localization.GetSmallIconIpByPhase(phaseNumber);
        }

        public override bool CanAcceptNode(DataNode dataNode)
        {
            if (dataNode.PhaseType != _phaseType || dataNode.PhaseNo != _phaseNumber)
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
