/*
 * Leaf group that accepts nodes whose quantity type, stripped of qualifier and sign by
 * PQConversion, is in its list. The name comes from the caller or from the single type's localized
 * name. The icon is either supplied or resolved on first access from the first listed type, and
 * then cached.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Elsalix.PowerView.PQ;

namespace Elsalix.PowerView.Presentation
{
    public class QuantityLeafGroupNode:GroupNode 
    {
        private readonly string _name;
        private Bitmap _icon;
        private readonly List<QuantityType> _quantityTypes=new List<QuantityType>();


        public QuantityLeafGroupNode(QuantityType quantityType)
        {
            _quantityTypes.Add(quantityType);
            _name = Localization.GetQuantityType(quantityType);
        }

        public QuantityLeafGroupNode(string name, Bitmap icon,   params QuantityType[] quantityTypes)
        {
            _quantityTypes.AddRange(quantityTypes);
            _name = name;
            _icon = icon;
        }
        public QuantityLeafGroupNode(string name,  params QuantityType[] quantityTypes)
        {
            _quantityTypes.AddRange(quantityTypes);
            _name = name;
        }
        public override bool CanAcceptNode(DataNode dataNode)
        {
            return _quantityTypes.Contains(PQConversion.GetQuantityTypeWithoutQualifierAndSign(dataNode.QuantityType));
        }

        public override string GroupName
        {
            get { return _name; }
        }

        public override Bitmap GroupIcon
        {
            // A null icon, whether passed explicitly or left unset, triggers the lookup; with an
            // empty type list the indexer throws here.
            get { if (_icon == null)
            {
                _icon = Localization.GetSmallIconByQuantity(this, _quantityTypes[0]);
            }
                return _icon; }
        }
    }
}
