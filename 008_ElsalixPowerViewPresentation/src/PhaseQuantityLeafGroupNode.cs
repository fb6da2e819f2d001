/*
 * Single-quantity leaf restricted to one phase number that excludes totals nodes. The phase checks
 * run first, and the quantity match, which ignores qualifier and sign, decides the rest.
 */
using Elsalix.PowerView.PQ;

namespace Elsalix.PowerView.Presentation
{
    public class PhaseQuantityLeafGroupNode : QuantityLeafGroupNode
    {
        private readonly int _phaseNo;


        public PhaseQuantityLeafGroupNode(QuantityType quantityType, int phaseNo)
            : base(quantityType)
        {
            _phaseNo = phaseNo;
        }

        public override bool CanAcceptNode(DataNode dataNode)
        {
            if (dataNode.PhaseNo != _phaseNo || dataNode.PhaseType == PhaseType.Totals)
            {
                return false;
            }

            return base.CanAcceptNode(dataNode);
        }
    }
}
