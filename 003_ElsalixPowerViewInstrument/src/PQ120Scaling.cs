/*
 * Gives the PQ120 its own current and voltage range tables and scales voltage THD differently on
 * the smallest voltage range of each table.
 */
using System;
using Elsalix.PowerView.PQ;

namespace Elsalix.PowerView.Instrument
{
    internal class PQ120Scaling : PQ110Scaling
    {
        private readonly double[] rangeI = new double[] { 10, 100 };
        private readonly double[] rangeU = new double[] { 600, 300, 130, 70 };
        private readonly double[] rangeU3W = new double[] { 1000, 520, 220, 120 };

        internal override double[] RangeI
        {
            get { return rangeI; }
        }
        internal override double[] RangeU
        {
            get { return rangeU; }
        }
        internal override double[] RangeU3W
        {
            get { return rangeU3W; }
        }

        internal override double GetRatio(IScalingData scalingData)
        {
            if (GetScalingBaseQuantityType(scalingData.QuantityInfo) == QuantityType.VoltageTHD)
            {
                // On the 70 or 120 range entries, the voltage ratio is divided by 10 before the
                // base calculation, so a ratio of 1 becomes 0.1. Matching uses exact equality with
                // the table values.
                if(scalingData.VoltageRatio.Range == RangeU[3] || scalingData.VoltageRatio.Range == RangeU3W[3])
                {
                    scalingData = ScalingDataWrapper.SetVoltageRatio(scalingData, scalingData.VoltageRatio.Ratio / 10);
                }
            }
            return base.GetRatio(scalingData);
        }
    }
}
