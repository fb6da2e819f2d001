/*
 * Builds the default EN 50160 criteria set and serves fixed event classification tables for
 * swells, dips and interruptions. DefaultHarmonicCriteria turns the harmonic table into one
 * voltage-harmonic criterion per harmonic order. Default combines those with fixed voltage,
 * frequency, THD, unsymmetry, flicker and event criteria in a ListCriteriaProvider. Interval types
 * for the quantity criteria come from GetDefaultIntervalType. The event tables are created once as
 * static read-only collections, and every call returns the same shared instances.
 */
using System;
using System.Collections.Generic;
using Elsalix.PowerView.Common;
using System.Collections.ObjectModel;

namespace Elsalix.PowerView.PQ
{
	/// <summary>
	/// Summary description for EN50160DefaultCriteriaProvider.
	/// </summary>
    public static class EN50160DefaultCriteriaProvider
    {

        /// <summary>
        /// Index i holds the value for harmonic order i + 2, so the 24 entries cover orders 2 to
        /// 25. For example, index 0 gives order 2 the value 2, and index 1 gives order 3 the value
        /// 5.
        /// </summary>
        private static double[] en50160harmonicsRange = new double[] {
            2, 5, 1, 6, 0.5, 5, 0.5, 1.5, 0.5, 3.5, 0.5, 3, 0.5, 0.5, 0.5, 2, 0.5, 1.5, 0.5, 0.5, 0.5, 1.5, 0.5, 1.5
        };

        #region EN50160 harmonics
        /// <summary>
        /// Builds a new array and new criteria on every access, so a caller may change the result
        /// without affecting later calls.
        /// </summary>
        public static PQCriteria[] DefaultHarmonicCriteria
        {
            get
            {
                var ret = new List<PQCriteria>();

                for (int i = 0; i < en50160harmonicsRange.Length; ++i)
                {
                    double range = en50160harmonicsRange[i];
                    // The table starts at the second harmonic, so the loop index is offset by 2.
                    int harmonicNumber = i + 2;

                    // Each criterion targets one harmonic order with undefined phase and percent
                    // unit. The table value is passed as the fifth argument, and the other numeric
                    // arguments are fixed at 0, 0 and 95.
                    ret.Add(new PQCriteria(
                        new QuantityInfo(QuantityType.VoltageHarmonic,
                            PhaseType.Undefined, 0,
                            GetDefaultIntervalType(
                                QuantityType.VoltageHarmonic),
                            harmonicNumber, false),
                        new UnitInfo(Unit.Percent),
                        0, 0, range, 95));

                }
                return ret.ToArray();
            }
        }

        /// <summary>
        /// The type is first reduced with GetQuantityTypeWithoutQualifierAndSign, so the case
        /// labels are matched against that reduced type, not the value passed in. Any type not
        /// listed maps to Undefined.
        /// </summary>
        public static IntervalType GetDefaultIntervalType(QuantityType quantity)
        {
            QuantityType aggregatedType = PQConversion.GetQuantityTypeWithoutQualifierAndSign(quantity);
            switch (aggregatedType)
            {
                case QuantityType.VoltageHarmonic:
                case QuantityType.VoltageInterHarmonic:
                    return IntervalType.HarmAvgPerc;
                case QuantityType.Frequency:
                case QuantityType.Voltage:
                case QuantityType.VoltageUnsymmetry:
                case QuantityType.FlickerPLT:
                    return IntervalType.RmsAvg;
                case QuantityType.VoltageTHD:
                    return IntervalType.THDpercAvg;
                default:
                    return IntervalType.Undefined;
            }
        }

        #endregion

        #region Default

        /// <summary>
        /// Creates a fresh list and provider on each access. Voltage and frequency each get two
        /// criteria with the same first number but different argument sets, for example 230, -10,
        /// 10, 95 and 230, -15, 10, 100. Harmonic criteria are placed after flicker and before the
        /// three event criteria, and the list keeps that order.
        /// </summary>
        public static ListCriteriaProvider Default
        {
            get
            {
                List<PQCriteria> list = new List<PQCriteria>();
                list.Add(new PQCriteria(
                        new QuantityInfo(QuantityType.Voltage, PhaseType.Undefined, 0,
                            GetDefaultIntervalType(QuantityType.Voltage)),
                        new UnitInfo(Unit.Volts), 230, -10, 10, 95));
                list.Add(new PQCriteria(
                        new QuantityInfo(QuantityType.Voltage, PhaseType.Undefined, 0,
                            GetDefaultIntervalType(QuantityType.Voltage)),
                        new UnitInfo(Unit.Volts), 230, -15, 10, 100));
                list.Add(new PQCriteria(
                        new QuantityInfo(QuantityType.Frequency, PhaseType.Undefined, 0,
                            GetDefaultIntervalType(QuantityType.Frequency)),
                        new UnitInfo(Unit.Hertz), 50, -1, 1, 99.5));
                list.Add(new PQCriteria(
                       new QuantityInfo(QuantityType.Frequency, PhaseType.Undefined, 0,
                           GetDefaultIntervalType(QuantityType.Frequency)),
                       new UnitInfo(Unit.Hertz), 50, -6, 4, 100));
                list.Add(new PQCriteria(
                        new QuantityInfo(QuantityType.VoltageTHD, PhaseType.Undefined, 0,
                            GetDefaultIntervalType(QuantityType.VoltageTHD)),
                        new UnitInfo(Unit.Percent), 0, 0, 8, 95));
                list.Add(new PQCriteria(
                        new QuantityInfo(QuantityType.VoltageUnsymmetryNegative, PhaseType.Undefined, 0,
                            GetDefaultIntervalType(QuantityType.VoltageUnsymmetryNegative)),
                        new UnitInfo(Unit.Percent), 0, 0, 2, 95));
                list.Add(new PQCriteria(
                        new QuantityInfo(QuantityType.FlickerPLT, PhaseType.Undefined, 0,
                            GetDefaultIntervalType(QuantityType.FlickerPLT)),
                        UnitInfo.Empty, 0, 0, 1, 95));
                list.AddRange(DefaultHarmonicCriteria);
                // Event criteria use the PQCriteria overload that takes an EventType after the
                // unit, one each for dips, short interruptions and long interruptions.
                list.Add(new PQCriteria(
                        new QuantityInfo(QuantityType.Events, PhaseType.Undefined),
                        UnitInfo.Empty, EventType.Dip, 0, 0, 100, 100));
                list.Add(new PQCriteria(
                        new QuantityInfo(QuantityType.Events, PhaseType.Undefined),
                        UnitInfo.Empty, EventType.ShortInterruption, 0, 0, 10, 100));
                list.Add(new PQCriteria(
                        new QuantityInfo(QuantityType.Events, PhaseType.Undefined),
                        UnitInfo.Empty, EventType.LongInterruption, 0, 0, 10, 100));
                return new ListCriteriaProvider(PQStandard.EN_50160, list);
            }
        }
        #endregion

        #region Event static info

        /// <summary>
        /// Duration classes are in milliseconds and residual voltage classes in percent. Each table
        /// lists its ranges in the order callers iterate them.
        /// </summary>
        private static readonly ReadOnlyCollection<Range<int>> _eventSwellDurationClasses
            = new ReadOnlyCollection<Range<int>>(new Range<int>[] {
                new Range<int>(10, 500), new Range<int>(500, 5000),
                new Range<int>(5000, 60000) });
        /// <summary>
        /// The class starting at 120 is capped by int.MaxValue, so it has no practical upper bound.
        /// </summary>
        private static readonly ReadOnlyCollection<Range<int>> _eventSwellResidualVoltageClasses
            = new ReadOnlyCollection<Range<int>>(new Range<int>[] {
                new Range<int>(120, int.MaxValue), new Range<int>(110, 120) });

        /// <summary>
        /// Six consecutive duration ranges from 10 to 60000, where each upper bound is the next
        /// range's lower bound.
        /// </summary>
        private static readonly ReadOnlyCollection<Range<int>> _eventDipDurationClasses
            = new ReadOnlyCollection<Range<int>>(new Range<int>[] {
                new Range<int>(10, 200), new Range<int>(200, 500),
                new Range<int>(500, 1000), new Range<int>(1000, 5000),
                new Range<int>(5000, 20000), new Range<int>(20000, 60000) });
        /// <summary>
        /// Listed from the highest band, 85 to 95, down to the lowest, 0 to 10, so index 0 is the
        /// highest band.
        /// </summary>
        private static readonly ReadOnlyCollection<Range<int>> _eventDipResidualVoltageClasses
            = new ReadOnlyCollection<Range<int>>(new Range<int>[] {
                new Range<int>(85, 95), new Range<int>(70, 85),
                new Range<int>(40, 70), new Range<int>(10, 40),
                new Range<int>(0, 10) });

        /// <summary>
        /// Two classes split at 2000, the second open-ended up to int.MaxValue; interruptions have
        /// a single residual voltage class from 0 to 5.
        /// </summary>
        private static readonly ReadOnlyCollection<Range<int>> _eventInterruptionDurationClasses
            = new ReadOnlyCollection<Range<int>>(new Range<int>[] {
                new Range<int>(0, 2000), new Range<int>(2000, int.MaxValue)
                });
        private static readonly ReadOnlyCollection<Range<int>> _eventInterruptionResidualVoltageClasses
            = new ReadOnlyCollection<Range<int>>(new Range<int>[] {
                new Range<int>(0, 5)
                });

        /// <summary>
        /// Only Swell, Dip and Interruption have tables; any other EventType value throws
        /// NotImplementedException.
        /// </summary>
        public static ReadOnlyCollection<Range<int>> GetEventDurationClassesInMs(EventType type)
        {
            switch (type)
            {
                case EventType.Swell:
                    return _eventSwellDurationClasses;
                case EventType.Dip:
                    return _eventDipDurationClasses;
                case EventType.Interruption:
                    return _eventInterruptionDurationClasses;
                default:
                    throw new NotImplementedException("Event type: " + type);
            }
        }

        /// <summary>
        /// Covers the same three event types as GetEventDurationClassesInMs and throws the same
        /// way, so one type selects matching duration and residual voltage tables.
        /// </summary>
        public static ReadOnlyCollection<Range<int>> GetEventResidualVoltageClassesInPercent(EventType type)
        {
            switch (type)
            {
                case EventType.Swell:
                    return _eventSwellResidualVoltageClasses;
                case EventType.Dip:
                    return _eventDipResidualVoltageClasses;
                case EventType.Interruption:
                    return _eventInterruptionResidualVoltageClasses;
                default:
                    throw new NotImplementedException("Event type: " + type);
            }
        }

        /// <summary>
        /// These per-type accessors return the same shared instances as the switch-based methods,
        /// so both routes see identical tables.
        /// </summary>
        public static ReadOnlyCollection<Range<int>> GetEventSwellDurationClassesInMs()
        {
            return _eventSwellDurationClasses;
        }
        
        public static ReadOnlyCollection<Range<int>> GetEventSwellResidualVoltageClassesInPercent()
        {
            return _eventSwellResidualVoltageClasses;
        }
        
        public static ReadOnlyCollection<Range<int>> GetEventDipDurationClassesInMs()
        {
            return _eventDipDurationClasses;
        }
        
        public static ReadOnlyCollection<Range<int>> GetEventDipResidualVoltageClassesInPercent()
        {
            return _eventDipResidualVoltageClasses;
        }
        
        public static ReadOnlyCollection<Range<int>> GetEventInterruptionDurationClassesInMs()
        {
            return _eventInterruptionDurationClasses;
        }

        public static ReadOnlyCollection<Range<int>> GetEventInterruptionResidualVoltageClassesInPercent()
        {
            return _eventInterruptionResidualVoltageClasses;
        }
       
        #endregion

    }
}
