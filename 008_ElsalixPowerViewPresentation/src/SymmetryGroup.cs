/*
 * A leaf group labelled with the localized Unsymmetry category name, covering the
 * VoltageUnsymmetry and CurrentUnsymmetry quantity types.
 */
using Elsalix.PowerView.PQ;

namespace Elsalix.PowerView.Presentation
{
    public class SymmetryGroup : QuantityLeafGroupNode
    {
        public SymmetryGroup() : base(Localization.GetQuantityCategory(QuantityCategory.Unsymmetry),
            QuantityType.VoltageUnsymmetry, QuantityType.CurrentUnsymmetry)
        {
        }
    }
}
