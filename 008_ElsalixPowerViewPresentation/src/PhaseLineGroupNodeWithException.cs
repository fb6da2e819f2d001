/*
 * Phase line group that also takes any node matching a supplied predicate. For such a node it
 * returns true at once, skipping the totals and phase checks and the base group's acceptance. A
 * null predicate makes every call throw.
 */
using System;
using System.Collections.Generic;

namespace Elsalix.PowerView.Presentation
{
    public class PhaseLineGroupNodeWithException :  PhaseLineGroupNode
    {
        private readonly Predicate<DataNode> _exceptionMatch;

        public PhaseLineGroupNodeWithException(int phaseNumber, List<DataNode> dataNodes, Predicate<DataNode> exceptionMatch)
            : base(phaseNumber, dataNodes)
        {
            _exceptionMatch = exceptionMatch;
        }

        public override bool CanAcceptNode(DataNode dataNode)
        {
            if(_exceptionMatch(dataNode))
            {
                return true;
            }

            return base.CanAcceptNode(dataNode);
        }
    }
}
