/*
 * Group that acts as a leaf for a list of quantity types and as a container of sub-groups for
 * everything else. Both acceptance and adding test the leaf list first, comparing the node's
 * quantity type stripped of qualifier and sign. A matching node is therefore stored directly in
 * this group and is never offered to the sub-groups. Other nodes go through the base group's
 * logic.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Elsalix.PowerView.PQ;

namespace Elsalix.PowerView.Presentation
{
    public abstract class  MultipleGroupOrQuantityLeafGroup : MultipleGroupNodeGroup 
    {
        private readonly string _name;
        private readonly Bitmap _icon;
        private readonly List<QuantityType> _quantityTypes=new List<QuantityType>();

        public MultipleGroupOrQuantityLeafGroup(List<DataNode> groupSubNodes,string name, Bitmap icon,   params QuantityType[] quantityTypes):base(groupSubNodes)
        {
            _quantityTypes.AddRange(quantityTypes);
            _name = name;
            _icon = icon;
        }
        public MultipleGroupOrQuantityLeafGroup(List<DataNode> groupSubNodes,string name, params QuantityType[] quantityTypes) : base(groupSubNodes)
        {
            _quantityTypes.AddRange(quantityTypes);
            _name = name;
            // The icon is taken from the first listed type, so at least one quantity type must be
            // passed or the list indexer throws.
            _icon = Localization.GetSmallIconByQuantity(this, _quantityTypes[0]);
        }

        public override bool CanAcceptNode(DataNode dataNode)
        {

            if (CanAcceptAsLeaf(dataNode))
            {
                return true;
            }
            return base.CanAcceptNode(dataNode);
        }

        private bool CanAcceptAsLeaf(DataNode dataNode)
        {
            return _quantityTypes.Contains(PQConversion.GetQuantityTypeWithoutQualifierAndSign(dataNode.QuantityType));
        }

        public override void AddToGroup(DataNode dataNode)
        {
            if (CanAcceptAsLeaf(dataNode))
            {
                AddNode(dataNode);
                return;
            }
            base.AddToGroup(dataNode);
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
