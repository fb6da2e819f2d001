/*
 * For transient records, finds the first time-axis entry at or after the inrush trigger time and
 * checks the trigger quantity's samples 2048 and 1024 points before it. When those two samples
 * differ by more than the trigger value, it moves the trigger time 1024 samples earlier and notes
 * the move in the advanced properties.
 */
using Elsalix.PowerView.PQ;
using System;
using System.Linq;

namespace Elsalix.PowerView.Instrument
{
    internal class PQ110TriggerPositionFix : IPostProcessing
    {
        public void Process(PQDataSingleRecord pqSRec)
        {
            if (!pqSRec.PQRecordProperties.IsRecordTransient)
            {
                return;
            }

            DateTime inrushTriggerTime = pqSRec.PQRecordProperties.InrushTriggerTime;
            int index = GetIndexOfTriggerPos(inrushTriggerTime, pqSRec.PQTimeAxis.ActualDateTime);

            // Needs at least 2048 earlier samples so index - 2048 stays inside the array; any
            // negative index also stops here.
            if (index < 2048)
            {
                return;
            }

            QuantityInfo quantityInfo = pqSRec.PQRecordProperties.AdvancedProperties.TriggerQuantity;
            if (quantityInfo == null || quantityInfo.QuantityType == QuantityType.None)
            {
                return;
            }

            float value = pqSRec.PQRecordProperties.AdvancedProperties.TriggerValue;
            PQMeasurement meas = pqSRec.PQRecord.GetMeasurements(quantityInfo).FirstOrDefault();
            if (meas == null)
            {
                return;
            }

            float valuePont0 = meas.AsArray[index - 2048];
            float valuePont1 = meas.AsArray[index - 1024];
            float valuePont2 = meas.AsArray[index];

            // Samples of 10 and 0 give 11 after the 10 % margin, which exceeds a trigger value of
            // 5 and moves the trigger.
            float diff = Math.Abs(valuePont0 - valuePont1) * 1.1f;

            if (diff > value)
            {
                pqSRec.PQRecordProperties.AdvancedProperties.Add("PQ110TriggerPositionFix", string.Format("Transient trigger position was moved (values:{0:0.00}/{1:0.00}/{2:0.00})", valuePont0, valuePont1, valuePont2));

                pqSRec.PQRecordProperties.InrushTriggerTime = pqSRec.PQTimeAxis.ActualDateTime[index - 1024];
            }                       
        }

        private int GetIndexOfTriggerPos(DateTime triggerPos, DateTime[] dateTime)
        {
            return EnumerableHelper.IndexOfFirst((EnumerableHelper.From(dateTime)), dt => dt >= triggerPos);       
        }                
    }
}
