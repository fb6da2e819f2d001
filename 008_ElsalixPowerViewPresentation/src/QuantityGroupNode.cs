/*
 * A tree group node for data nodes of one quantity type, named and iconed from the localized text
 * and small icon for that type. A node is accepted when its quantity type, after PQConversion
 * strips qualifier and sign, equals the stored type. Signed or qualified variants of that base
 * type therefore land here, before the base check runs.
 */
using System.Collections.Generic;
using Elsalix.PowerView.PQ;
using System.Drawing;


namespace Elsalix.PowerView.Presentation
{
    public class QuantityGroupNode : MultipleGroupNodeGroup
    {
        private readonly string _name;
        private readonly Bitmap _icon;
        /// <summary>
        /// Holds only the constructor's type. The list form lets CanAcceptNode use Contains.
        /// </summary>
        private readonly List<QuantityType> _quantityTypes = new List<QuantityType>();

        public QuantityGroupNode(QuantityType quantityType, List<DataNode> dataNodes) : base(dataNodes)
        {
            _quantityTypes.Add(quantityType); //used by CanAccept
            _name = Localization.GetQuantityType(quantityType); //GroupNodeName 
            _icon = Localization.GetSmallIconIpByQuantity(quantityType); //GroupNodeIcon
        }

        public override bool CanAcceptNode(DataNode dataNode)
        {
            if (_quantityTypes.Contains(PQConversion.GetQuantityTypeWithoutQualifierAndSign(dataNode.QuantityType)) == false) return false;

            return base.CanAcceptNode(dataNode); //throws an exception if already in the list, otherwise returns true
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
