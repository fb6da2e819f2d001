/*
 * Extends the full intervals provider so that measurements drop flagged intervals. The constructor
 * takes the first IpFlags measurement of the record as a per-interval flag array. GetMeasurement
 * keeps only values whose flag shares no bit with IpFlags.All and that are not NaN. Frequency10s
 * data is filtered against the record's own Frequency10s event flags instead, keeping values
 * flagged exactly None. Without flags the base behaviour applies.
 */
namespace Elsalix.PowerView.PQ
{
    using System.Collections.Generic;
    using System.Linq;

    public class FlagFilteredIntervalsProvider : FullIntervalsProvider
    {
        /// <summary>
        /// One flag value per interval index; null when the record has no IpFlags measurement,
        /// which sends GetMeasurement back to the base class.
        /// </summary>
        private readonly float[] _flags;

        public FlagFilteredIntervalsProvider(PQDataSingleRecord singleRec, IPQCriteriaProvider criteriaProvider) : base(singleRec, criteriaProvider)
        {
            _flags = SingleRec.PQRecord.GetMeasurements(QuantityType.IpFlags)
                                       .Select(m => m.AsArray)
                                       .FirstOrDefault();
        }

        protected override List<float> GetFrequency10sValidValues(float[] meas)
        {
            // With no Frequency10s event flags, the base NaN-only filtering is used.
            if (SingleRec.PQRecord.PQVoltageQualityData.Frequency10sEventFlags == null ||
                SingleRec.PQRecord.PQVoltageQualityData.Frequency10sEventFlags.PQMeasurements.Count == 0)
            {
                return base.GetFrequency10sValidValues(meas);
            }
            else
            {
                PQMeasurement flagMeasurement = EnumerableHelper.FirstOrDefault<PQMeasurement>(SingleRec.PQRecord.PQVoltageQualityData.Frequency10sEventFlags.GetAllMeasurements());
                float[] flags = flagMeasurement.AsArray;
                return RemoveByIndex(meas, flags);
            }
        }

        /// <summary>
        /// Keeps values whose flag is exactly None.
        /// </summary>
        private static List<float> RemoveByIndex(IList<float> meas, float[] flags)
        {
            return RemoveByIndex(meas, flags, f => (IpFlags) f == IpFlags.None);
        }

        /// <summary>
        /// Walks the flag array, so value i is paired with flag i, and values past the last flag
        /// are dropped. A value is kept when its flag passes the predicate and the value is not
        /// NaN.
        /// </summary>
        private static List<float> RemoveByIndex(IList<float> meas, float[] flags, System.Func<float, bool> predicate)
        {
            List<float> r = new List<float>();
            for (int i = 0; i < flags.Length; i++)
            {
                if (predicate(flags[i]) && !float.IsNaN(meas[i]))
                {
                    r.Add(meas[i]);
                }
            }
            return r;
        }

        protected override IMeasurementInfo GetMeasurement(PQMeasurement pqRecSngMeasData)
        {
            if (_flags == null)
                return base.GetMeasurement(pqRecSngMeasData);

            var meas = new PQMeasurementInfo(pqRecSngMeasData);
            var flagRule = FlaggingRule.CreateForQuantity(meas.QuantityInfo);
            // Wraps the reduced list with the original quantity, interval and unit metadata.
            return new MeasurementInfo(RemoveByIndex(meas.Data, _flags, flagRule.ShouldInclude), meas);
        }

        public double PercentOfIntervalsNotFlagged
        {
            get
            {
                if(_flags == null)
                    return 100.0;

                // Share of intervals whose flag is exactly zero, e.g. 90 zero flags out of 100
                // gives 90.0.
                return ((double) _flags.Count(f => f == 0.0f) / _flags.Length) * 100.0;
            }
        }
    }

    /// <summary>
    /// Instances come only from CreateForQuantity, because the constructor is private.
    /// </summary>
    internal class FlaggingRule : IFlaggingRule
    {
        private static readonly List<QuantityType> _quantitiesToFlag = new List<QuantityType>
        {
            QuantityType.Voltage,
            QuantityType.Frequency,
            QuantityType.Frequency10s
        };

        /// <summary>
        /// Mask of the flag bits that exclude an interval; with All, any set bit excludes it.
        /// </summary>
        private static IpFlags _flagsToDismiss = IpFlags.All;

        private class IncludeAllFlaggingRule : IFlaggingRule
        {
            public bool ShouldInclude(float flags)
            {
                return true;
            }
        }

        private FlaggingRule()
        {
        }

        public static IFlaggingRule CreateForQuantity(QuantityInfo qInfo)
        {
            if (ShouldFlagQuantity(qInfo))
            {
                return new FlaggingRule();
            }

            return new IncludeAllFlaggingRule();
        }

        private static bool ShouldFlagQuantity(QuantityInfo qInfo)
        {
            return true;
        }

        public bool ShouldInclude(float flags)
        {
            // The float flag is cast to IpFlags, e.g. a flag of 0 passes and any flag sharing a
            // bit with the mask fails.
            return ((IpFlags)flags & _flagsToDismiss) == IpFlags.None;
        }
    }
}
