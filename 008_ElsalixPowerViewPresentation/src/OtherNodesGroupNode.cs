/*
 * Group node for the data nodes that no group accepted, named from the "Other" localization key
 * and shown with the unknown icon.
 */
using System.Drawing;

namespace Elsalix.PowerView.Presentation
{
    public class OtherNodesGroupNode : DataNode
    {
        public OtherNodesGroupNode()
            : base(DataNodeType.Group, Localization.GetGroupName("Other"), null)
        {
        }


        public override Bitmap IconSmall
        {
            get { return Localization.IconUnknown; }
        }
    }
}
