/*
 * A group whose constructor adds six leaf groups, one for each of ThreePhase_Uout, RMS_IDemand,
 * ThreePhase_Uref, ThreePhase_Qin, ThreePhase_OS2PD and ThreePhase_OS2IZ. Its name comes from the
 * UIf group key.
 */
using Elsalix.PowerView.PQ;

namespace Elsalix.PowerView.Presentation
{
    public class UIFGroup : MultipleGroupNodeGroup
    {
        public UIFGroup()
        {
            AddNode(new QuantityLeafGroupNode(QuantityType.ThreePhase_Uout));
            AddNode(new QuantityLeafGroupNode(QuantityType.RMS_IDemand));
            AddNode(new QuantityLeafGroupNode(QuantityType.ThreePhase_Uref));
            AddNode(new QuantityLeafGroupNode(QuantityType.ThreePhase_Qin));
            AddNode(new QuantityLeafGroupNode(QuantityType.ThreePhase_OS2PD));
            AddNode(new QuantityLeafGroupNode(QuantityType.ThreePhase_OS2IZ));
        }

        public override string GroupName
        {
            get { return Localization.GetGroupName("UIf"); }
        }

        public override System.Drawing.Bitmap GroupIcon
        {
            // This icon lookup receives the group itself along with ThreePhase_Uout.
            get { return Localization.GetSmallIconByQuantity(this, QuantityType.ThreePhase_Uout); }
        }
    }
}
