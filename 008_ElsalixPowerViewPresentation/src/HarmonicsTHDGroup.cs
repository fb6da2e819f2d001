/*
 * Top-level harmonics group. It holds leaf groups for voltage THD, current THD and current TDD,
 * plus voltage and current harmonic groups that are each split into phase leaves 1, 2, 3 and 0.
 * The constructor adds these through three virtual methods in a fixed order, so a subclass can
 * replace any part by overriding it.
 */
using System.Collections.Generic;
using System.Drawing;
using Elsalix.PowerView.PQ;

namespace Elsalix.PowerView.Presentation
{
    public class HarmonicsTHDGroup : MultipleGroupNodeGroup
    {
        public HarmonicsTHDGroup()
        {
            // These are virtual calls from a constructor, so an override runs before the
            // subclass's own constructor body and cannot rely on fields that body sets.
            AddTHDNodes();
            AddTDDNodes();
            AddHarmonicNodes();
            
        }


        protected virtual void AddTHDNodes()
        {
            AddNode(new QuantityLeafGroupNode(QuantityType.VoltageTHD));
            AddNode(new QuantityLeafGroupNode(QuantityType.CurrentTHD));
           
        }  
        
        protected virtual void AddTDDNodes()
        {
            AddNode(new QuantityLeafGroupNode(QuantityType.CurrentTDD));
           
        }

        protected virtual void AddHarmonicNodes()
        {
            AddNode(new QuantityGroupNode(QuantityType.VoltageHarmonic, GetPhases(QuantityType.Voltage)));
            AddNode(new QuantityGroupNode(QuantityType.CurrentHarmonic, GetPhases(QuantityType.Current)));
        }

        private List<DataNode>GetPhases(QuantityType quantityType)
        {

            // Phase 0 is listed last, which matches the comparator placing phase 0 after phases 1
            // to 3.
            return new List<DataNode>() { new HarmPhaseLeafGroupNode(quantityType, 1), new HarmPhaseLeafGroupNode(quantityType, 2), new HarmPhaseLeafGroupNode(quantityType, 3), new HarmPhaseLeafGroupNode(quantityType, 0), };
        }

        public override string GroupName
        {
            get { return Localization.GetGroupName("HarmTHD"); }
        }

        public override Bitmap GroupIcon
        {
            get
            {
              return
                Localization.GetSmallIconByQuantity(this, QuantityType.VoltageHarmonic);             
            }
        }
    }
}
