/*
 * Top-level interharmonics group. It holds leaf groups for voltage and current THD, followed by
 * voltage and current interharmonic groups, each split into phase leaves 1, 2, 3 and 0.
 * Construction goes through two virtual methods, so a subclass can change either part.
 */
using System.Collections.Generic;
using System.Drawing;
using Elsalix.PowerView.PQ;

namespace Elsalix.PowerView.Presentation
{
    public class InterHarmonicsTHDGroup : MultipleGroupNodeGroup
    {
        public InterHarmonicsTHDGroup()
        {
            AddTHDNodes();
            AddHarmonicNodes();
            
        }


        protected virtual void AddTHDNodes()
        {
            AddNode(new QuantityLeafGroupNode(QuantityType.VoltageTHD));
            AddNode(new QuantityLeafGroupNode(QuantityType.CurrentTHD));
           
        }

        protected virtual void AddHarmonicNodes()
        {
            // The phase leaves receive the base quantity, Voltage or Current, rather than the
            // interharmonic type. The leaves use that value only to build their names, since their
            // acceptance tests phase number alone.
            AddNode(new QuantityGroupNode(QuantityType.VoltageInterHarmonic, GetPhases(QuantityType.Voltage)));
            AddNode(new QuantityGroupNode(QuantityType.CurrentInterHarmonic, GetPhases(QuantityType.Current)));
        }

        private List<DataNode> GetPhases(QuantityType quantityType)
        {
            return new List<DataNode>() { new PhaseLeafNamedByContentsGroupNode(quantityType, 1), new PhaseLeafNamedByContentsGroupNode(quantityType, 2), new PhaseLeafNamedByContentsGroupNode(quantityType, 3), new PhaseLeafNamedByContentsGroupNode(quantityType, 0), };
        }

        public override string GroupName
        {
            get { return Localization.GetGroupName("InterHarmTHD"); }
        }

        public override Bitmap GroupIcon
        {
            get
            {
                return Localization.GetSmallIconByQuantity(this, QuantityType.VoltageHarmonic);
            }
        }
    }
}
