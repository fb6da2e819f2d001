/*
 * Phase-level leaf for voltage, current and frequency quantities. A non-frequency node passes on
 * the quantity match alone. A frequency node is accepted only when the parent record's settings
 * synchronize frequency on this group's phase number, or when the parent record's data is not a
 * PQDataSingleRecord.
 */
using Elsalix.PowerView.PQ;

namespace Elsalix.PowerView.Presentation
{
    public class UIFPhaseGroup:QuantityLeafGroupNode 
    {
        private int _phaseNumber;
        public UIFPhaseGroup(int phaseNumber):base(Localization.GetGroupName("UIf"),  QuantityType.Frequency,
         QuantityType.Voltage, QuantityType.Voltage_PE, QuantityType.Current, QuantityType.Current_PE,  QuantityType.FrequencyAmplitude )
        {
            _phaseNumber = phaseNumber;
        }

        public override bool CanAcceptNode(DataNode dataNode)
        {
            if(!base.CanAcceptNode(dataNode))
            {
                return false;
            }

            if (dataNode.QuantityType != QuantityType.Frequency)
            {
                return true;
            }

            // For example, with settings that synchronize on phase 2, only the phase 2 instance
            // accepts a frequency node, and the phase 1 and phase 3 instances refuse it.
            var actualDataNode = dataNode.GetParentRecordNode().ActualData as PQDataSingleRecord;
            if (actualDataNode == null)
            {
                return true;
            }


            return actualDataNode.PQRecordProperties.ActualSettingsUsed.FrequencySyncQuantity.PhaseNumber == _phaseNumber;
        }

        public override System.Drawing.Bitmap GroupIcon
        {
            get
            {
                return Localization.GetSmallIconIpByQuantity(QuantityType.Voltage);
            }
        }
    }
}
