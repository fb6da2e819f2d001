using System;
using System.Collections.Generic;
using System.Linq;
using Elsalix.PowerView.Common;
using Elsalix.PowerView.PQ;

namespace Elsalix.PowerView.PQ
{
    /// <summary>
    /// Counts the number of events, multi-phase events or single events in a two-dimensional table, where the classes of different residual voltage appear
    /// in rows, and the duration-classes appear in columns.
    /// </summary>
    public class VoltageQualityEventCounter
    {
        private readonly double _nominalVoltage;
        /// <summary>
        /// Both class arrays are sorted by lower bound and are searched with the overlap comparer,
        /// so the ranges must not overlap.
        /// </summary>
        private readonly Range<double>[] _durationClasses;
        private readonly Range<double>[] _residualVoltageClasses;

        private static readonly IComparer<Range<double>> _rangesComparer =
            new RangesOverlapComparer();

        /// <summary>
        /// Create a new counter.
        /// </summary>
        /// <param name="nominalVoltage">nominal voltage value in absolute terms (volts)</param>
        /// <param name="durationClasses">ranges of durations (milliseconds) to count separately, in increasing order</param>
        /// <param name="residualVoltageClasses">ranges of residual voltage in percents</param>
        public VoltageQualityEventCounter(double nominalVoltage, IEnumerable<Range<int>> durationClasses,
            IEnumerable<Range<int>> residualVoltageClasses)
        {
            var rangesComparer = ProjectionComparer<Range<double>>.Create(r => r.From);

            _nominalVoltage = nominalVoltage;
            _durationClasses =
                durationClasses.Select(i => i.Project(k => (double)k)).ToArray();
            Introsort.Sort(_durationClasses, rangesComparer);
            _residualVoltageClasses =
                residualVoltageClasses.Select(i => i.Project(k => k / 100d * nominalVoltage)).ToArray();
            Introsort.Sort(_residualVoltageClasses, rangesComparer);
        }

        private int GetDurationClass(PQEvent e)
        {
            // An event is searched as a zero-width range at its duration. A negative result means
            // no class contains it.
            return Array.BinarySearch(_durationClasses, new Range<double>(e.DurationMs, e.DurationMs), _rangesComparer);
        }

        private int GetVoltageClass(PQEvent e)
        {
            // Converts the recorded value to base volts so it can be compared with the class
            // limits computed above.
            double val = e.RecordedValue * PQConversion.GetRatioFromUnitPrefix(e.UnitPrefix);
            return Array.BinarySearch(_residualVoltageClasses, new Range<double>(val, val), _rangesComparer);
        }

        /// <summary>
        /// Counts the number of events per residual voltage and duration classes.
        /// </summary>
        /// <param name="events"></param>
        /// <returns>The number of events in each combination of residual voltage and duration class </returns>
        public int[,] GetEventCounts(IEnumerable<PQEvent> events)
        {
            var result = new int[_residualVoltageClasses.Length, _durationClasses.Length];

            foreach (var e in events)
            {
                int duration = GetDurationClass(e);
                // Events outside every class are dropped rather than counted anywhere.
                if (duration < 0 || duration >= _durationClasses.Length)
                {
                    continue;
                }

                int voltage = GetVoltageClass(e);
                if (voltage < 0 || voltage >= _residualVoltageClasses.Length)
                {
                    continue;
                }

                ++result[voltage, duration];
            }

            return result;
        }

        /// <summary>
        /// Count the number of events of a specified type per residual voltage and duration classes.
        /// </summary>
        /// <param name="type">The <see cref="EventType"/> to count.</param>
        public int[,] GetEventCountsForType(IEnumerable<PQEvent> multiphaseEvents, EventType type)
        {
            // Counts events whose Type includes every flag in type. When type is None, every event
            // matches.
            return GetEventCounts(multiphaseEvents.Where(e => (e.Type & type) == type));
        }

        private int OrderByVoltageThenByDuration(PQEvent x, PQEvent y)
        {
            double xOrder = x.RecordedValue;
            double yOrder = y.RecordedValue;

            if (xOrder == yOrder)
            {
                xOrder = (x.EndTime - x.EndTime).TotalMilliseconds;
                yOrder = (y.EndTime - y.EndTime).TotalMilliseconds;
            }

            return Math.Sign(x.RecordedValue - y.RecordedValue);
        }

        private class RangesOverlapComparer : IComparer<Range<double>>
        {
            /// <summary>
            /// Returns 0 when y lies inside x, with x's lower bound inclusive and its upper bound
            /// exclusive. A value equal to x.To sorts above x.
            /// </summary>
            public int Compare(Range<double> x, Range<double> y)
            {
                // Arrays are sorted so that
                // ranges[i].From <= ranges[i+1].From
                // and ranges do not overlap each other
                //
                // Binary search is documented to return a negative integer
                // if item not found
                // Thus the comparer should return
                // 1 if the range to search is lower than array range
                // -1 if it's higher
                // and 0 if it's inside array range
                if (x.To <= y.From)
                {
                    return -1;
                }

                if (x.From > y.To)
                {
                    return 1;
                }

                return 0;
            }
        }
    }
}
