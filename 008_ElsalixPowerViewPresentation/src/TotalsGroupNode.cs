/*
 * A group node that accepts only data nodes with phase type Totals. Its name and icon come from
 * the localized phase description and small phase icon for Totals with phase number 0.
 */
using System.Collections.Generic;
using System.Drawing;
using Elsalix.PowerView.PQ;

namespace Elsalix.PowerView.Presentation
{
    public class TotalsGroupNode : MultipleGroupNodeGroup
    {
        public TotalsGroupNode(List<DataNode> dataNodes) : base(dataNodes)
        {
        }

        public override bool CanAcceptNode(DataNode dataNode)
        {
            // The phase test runs first, so a node of any other phase is refused without reaching
            // the base duplicate check.
            if (dataNode.PhaseType != PhaseType.Totals) return false;

            return base.CanAcceptNode(dataNode); //throws an exception if already in the list, otherwise returns true
        }

        public override string GroupName
        {
            get { return Localization.GetPhaseDescription(PhaseType.Totals, 0); }
        }

        public override Bitmap GroupIcon
        {
            get { return Localization.GetSmallIconIpByPhase(PhaseType.Totals, 0); }
        }
    }
}
