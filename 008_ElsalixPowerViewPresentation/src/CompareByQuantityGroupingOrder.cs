/*
 * Orders data nodes for grouping. It compares quantity-type priority first, then phase-type
 * priority, then phase number, then harmonic number, and each step subtracts integer keys so that
 * a negative result puts x first. NodeGroupManager sorts with this comparer before handing out
 * nodes, so groups are filled in this order.
 */
using System.Collections.Generic;
using Elsalix.PowerView.PQ;

namespace Elsalix.PowerView.Presentation
{
    public class CompareByQuantityGroupingOrder : IComparer<DataNode>
    {
        public int Compare(DataNode x, DataNode y)
        {
            int xPriority = PQConversion.GetPriority(x.QuantityType);
            int yPriority = PQConversion.GetPriority(y.QuantityType);
            if (xPriority != yPriority)
            {
                return xPriority - yPriority;
            }
            
            if(x.PhaseType!=y.PhaseType)
            {
                return PQConversion.GetPriorityFromPhaseType(x.PhaseType) - PQConversion.GetPriorityFromPhaseType(y.PhaseType);
            }

            if (x.PhaseNo != y.PhaseNo)
            {
                // Phase numbers of zero or below count as 4, so they sort after phases 1, 2 and 3.
                // For example, PhaseNo 0 against 2 gives 4 - 2 = 2, which places the phase 0 node
                // second.
                int xPhaseNo = x.PhaseNo > 0 ? x.PhaseNo : 4;
                int yPhaseNo = y.PhaseNo > 0 ? y.PhaseNo : 4;
                return xPhaseNo - yPhaseNo;
            }

            if (x.HarmonicNumber != y.HarmonicNumber)
            {
                return x.HarmonicNumber - y.HarmonicNumber;
            }
            return 0;
        }
    }
}
