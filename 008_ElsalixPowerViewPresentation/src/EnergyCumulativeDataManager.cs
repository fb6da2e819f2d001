/*
 * Wraps a channel data manager and adds one extra sample that holds a total for each measurement.
 * The constructor computes every total once from the parent. For energy measurements the total is
 * the last sample when showCumulative is set, or otherwise the sum of all finite samples.
 * Non-energy measurements get NaN. The extra index returns the total, and its time text is the
 * localized "TotalEnergy" label.
 */
namespace Elsalix.PowerView.Presentation
{
    using PQ;
    using System;
    using System.Collections.Generic;

    public class EnergyCumulativeDataManager : ChannelDataManagerWrapper
    {
        private readonly IChannelGroupsDataManager _parent;
        /// <summary>
        /// Holds one entry per parent measurement, indexed by measurement number, in the same order
        /// as the parent.
        /// </summary>
        private readonly List<double> _energyTotals;

        protected override IChannelGroupsDataManager Parent
        {
            get
            {
                return _parent;
            }
        }

        public EnergyCumulativeDataManager(IChannelGroupsDataManager parent, Boolean showCumulative)
        {
            _parent = parent;

            _energyTotals = new List<double>();

            for(Int32 i = 0; i < parent.NumberOfMeasurements; i++)
            {
                IPQMeasurementInfo info = parent.GetMeasurementInfo(i);

                Double sum = Double.NaN;

                if (info.QuantityInfo.QuantityCategory == QuantityCategory.Energy)
                {
                    if (showCumulative)
                    {
                        // In cumulative mode the last sample already holds the running total, so
                        // it is used as the total directly.
                        sum = parent.GetMeasurementData(i, parent.NumberOfSamples - 1);
                    }
                    else
                    {
                        sum = 0;

                        for (int j = 0; j < parent.NumberOfSamples; j++)
                        {
                            Double d = parent.GetMeasurementData(i, j);

                            // NaN and infinite samples are skipped so one gap does not make the
                            // whole total NaN. Example: 1.5, NaN, 2.0 gives 3.5.
                            if (!Double.IsNaN(d) && !Double.IsInfinity(d))
                            {
                                sum += parent.GetMeasurementData(i, j);
                            }
                        }
                    }
                }

                _energyTotals.Add(sum);
            }
        }

        public override double GetMeasurementData(int measNo, int pointNo)
        {
            // Indexes below the parent's sample count pass through to the base. Any index at or
            // beyond that count returns the precomputed total.
            if (pointNo < _parent.NumberOfSamples)
            {
                return base.GetMeasurementData(measNo, pointNo);
            }
            else
            {
                return _energyTotals[measNo];
            }
        }

        public override int NumberOfSamples
        {
            get
            {
                // One more than the base count, so the last index is the totals row served by
                // GetMeasurementData and GetTime.
                return base.NumberOfSamples + 1;
            }
        }

        public override String GetTime(int index)
        {
            if (index < _parent.NumberOfSamples)
            {
                return base.GetTime(index);
            }
            else
            {
                return Localization.GetString("TotalEnergy") + ":";
            }
        }
    }
}
