/*
 * A group node that gathers data nodes whose quantity type has the given sign according to
 * PQConversion.GetQuantitySign. Its name is the localized sign text, and it uses the generic
 * unknown icon.
 */
using System.Collections.Generic;
using System.Drawing;
using Elsalix.PowerView.PQ;


namespace Elsalix.PowerView.Presentation
{
    public class SignGroup : MultipleGroupNodeGroup
    {
        private readonly QuantitySign _quantitySign;

        public SignGroup(QuantitySign quantitySign)
        {
            _quantitySign = quantitySign;
        }

        public SignGroup(QuantitySign quantitySign, List<DataNode> dataNodes)
        {
            _quantitySign = quantitySign;
            // Nodes are passed one at a time through AddNode rather than to a base constructor.
            foreach (DataNode dataNode in dataNodes)
                AddNode(dataNode);
        }

        public override bool CanAcceptNode(DataNode dataNode)
        {
            if (PQConversion.GetQuantitySign(dataNode.QuantityType) != _quantitySign) return false;

            return base.CanAcceptNode(dataNode); //throws an exception if already in the list, otherwise returns true
        }

        public override string GroupName
        {
            // The name is computed through Localization on every read and is not cached.
            get { return Localization.GetQuantitySign(_quantitySign); }
        }

        public override Bitmap GroupIcon
        {
            get { return Localization.IconUnknown; }
        }
    }
}
