/*
 * Builds the default GOST P 54149-2010 criteria set and supplies event classification tables.
 * GetDefault assembles PQCriteria in a fixed order: voltage deviation, frequency, THD, negative
 * and zero sequence unsymmetry, flicker, per-harmonic limits and a swell event criterion. It then
 * wraps them in a ListCriteriaProvider that ignores flagged intervals. THD and harmonic limits
 * come from static tables whose column is picked by GetVoltageRangeGroup from the nominal voltage,
 * and each limit is emitted twice, for 95 and for 100 percent of intervals. The event methods hand
 * out shared read-only range tables keyed by event type.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Elsalix.PowerView.Common;
using System.Collections.ObjectModel;

namespace Elsalix.PowerView.PQ
{
    public static class GOSTP54149DefaultCriteriaProvider
    {
        /// <summary>
        /// Each entry is a harmonic order followed by four 95% limits, one per voltage group 0–3
        /// from GetVoltageRangeGroup; the 100% limit is derived as 1.5 times the chosen value.
        /// </summary>
        private static readonly HarmData[] _oddHarmonicsNotMult3 = new[]
        {
            new HarmData(5, 6, 4, 3, 1.5),
            new HarmData(7, 5, 3, 2.5, 1),
            new HarmData(11, 3.5, 2, 2, 1),
            new HarmData(13, 3, 2, 1.5, 0.7),
            new HarmData(17, 2, 1.5, 1, 0.5),
            new HarmData(19, 1.5, 1, 1, 0.4),
            new HarmData(23, 1.5, 1, 1, 0.4),
            new HarmData(25, 1.5, 1, 1, 0.4),
        };
        /// <summary>
        /// Same layout, for the odd orders divisible by 3 that have their own values; 27, 33 and 39
        /// are generated in GetHarmonicLimits.
        /// </summary>
        private static readonly HarmData[] _oddHarmonicsMult3 = new[]
        {
            new HarmData(3, 5, 3, 3, 1.5),
            new HarmData(9, 1.5, 1, 1, 0.4),
            new HarmData(15, 0.3, 0.3, 0.3, 0.2),
            new HarmData(21, 0.2, 0.2, 0.2, 0.2),
        };
        /// <summary>
        /// Even orders up to 12; orders 14 to 40 are generated in GetHarmonicLimits with 0.2 in
        /// every group.
        /// </summary>
        private static readonly HarmData[] _evenHarmonics = new[]
        {
            new HarmData(2, 2, 1.5, 1, 0.5),
            new HarmData(4, 1, 0.7, 0.5, 0.3),
            new HarmData(6, 0.5, 0.3, 0.3, 0.2),
            new HarmData(8, 0.5, 0.3, 0.3, 0.2),
            new HarmData(10, 0.5, 0.3, 0.3, 0.2),
            new HarmData(12, 0.2, 0.2, 0.2, 0.2),
        };
        /// <summary>
        /// Indexed by voltage group like the harmonic tables, so both arrays need four entries.
        /// Example: 230 V is group 0, giving 8 at 95% and 12 at 100%.
        /// </summary>
        private static readonly double[] _thd100Percent = new double[] { 12, 8, 6, 3 };
        private static readonly double[] _thd95Percent = new double[] { 8, 5, 4, 2 };
        /// <summary>
        /// Exclusive upper bounds. Below 1000 is group 0, 1000 to under 30000 is 1, 30000 to under
        /// 110000 is 2, and anything higher is 3. With three bounds there are four groups, which
        /// every limit array must match.
        /// </summary>
        private static readonly int[] _voltageUpperRanges = new int[] { 1000, 30000, 110000 };

        #region Harm limits constant data. Special thanks to hard-coding.

        /// <summary>
        /// Duration classes in milliseconds, shared by dips and swells through both the type-keyed
        /// and the dedicated getters.
        /// </summary>
        static readonly ReadOnlyCollection<Range<int>> _eventSwellDurationClasses = new ReadOnlyCollection<Range<int>>(new[] 
	    {
		    new Range<int>(10, 200),
		    new Range<int>(200, 500),
		    new Range<int>(500, 1000),
		    new Range<int>(1000, 5000),
		    new Range<int>(5000, 20000),
		    new Range<int>(20000, 60000),
	    });

        /// <summary>
        /// Swell residual voltage bands in percent, listed from the highest band downwards.
        /// </summary>
        static readonly ReadOnlyCollection<Range<int>> _eventSwellResidualVoltageClasses = new ReadOnlyCollection<Range<int>>(new[] 
	    {
		    new Range<int>(160, 180),
		    new Range<int>(140, 160),
		    new Range<int>(120, 140),
		    new Range<int>(110, 120),
	    });

        /// <summary>
        /// Dip residual voltage bands in percent, also listed from the highest band down to 0–10.
        /// </summary>
        static readonly ReadOnlyCollection<Range<int>> _eventDipResidualVoltageClasses = new ReadOnlyCollection<Range<int>>(new[] 
	    {
		    new Range<int>(85, 95),
		    new Range<int>(70, 85),
		    new Range<int>(40, 70),
		    new Range<int>(10, 40),
		    new Range<int>(0, 10),
	    });

        /// <summary>
        /// The last class is open-ended, reaching int.MaxValue.
        /// </summary>
        static readonly ReadOnlyCollection<Range<int>> _eventInterruptionDurationClasses = new ReadOnlyCollection<Range<int>>(new[] 
	    {
		    new Range<int>(0, 500),
		    new Range<int>(500, 1000),
		    new Range<int>(1000, 5000),
		    new Range<int>(5000, 20000),
		    new Range<int>(20000, 60000),
		    new Range<int>(60000, 180000),
		    new Range<int>(180000, int.MaxValue),
	    });

        /// <summary>
        /// Interruptions have a single residual voltage class.
        /// </summary>
        static readonly ReadOnlyCollection<Range<int>> _eventInterruptionResidualVoltageClasses = new ReadOnlyCollection<Range<int>>(new[] 
	    {
		    new Range<int>(0, 5),
	    });
        #endregion

        /// <summary>
        /// One resolved limit for a harmonic order, or 0 for THD, paired with the interval
        /// percentage (95 or 100) that it is passed to PQCriteria with.
        /// </summary>
        private class HarmLimit
        {
            private readonly int _harmonic;
            private readonly double _limit;
            private readonly double _percentIntervals;

            public int HarmNo { get { return _harmonic; } }
            public double Limit { get { return _limit; } }
            public double PercentIntervals { get { return _percentIntervals; } }

            public HarmLimit(int h, double limit, double percIntervals)
            {
                _harmonic = h;
                _limit = limit;
                _percentIntervals = percIntervals;
            }
        }

        /// <summary>
        /// The params limits keep positional meaning, so the order of the values must follow the
        /// voltage groups.
        /// </summary>
        private class HarmData
        {
            private readonly int _harmonic;
            private readonly double[] _limits;

            public int HarmNo {  get { return _harmonic; }  }
            public double[] Limits { get { return _limits; } }

            public HarmData(int h, params double[] limits)
            {
                _harmonic = h;
                _limits = limits;
            }
        }

        public static IntervalType GetDefaultIntervalType(QuantityType quantity)
        {
            // The quantity is normalized by PQConversion before matching, so qualified or signed
            // variants can reach these cases; anything not listed yields Undefined.
            var quant = PQConversion.GetQuantityTypeWithoutQualifierAndSign(quantity);

            switch (quant)
            {
                case QuantityType.Frequency:
                case QuantityType.VoltageUnsymmetry:
                case QuantityType.FlickerPLT:
                    return IntervalType.RmsAvg;

                case QuantityType.VoltageTHD:
                    return IntervalType.THDpercAvg;

                case QuantityType.VoltageHarmonic:
                case QuantityType.VoltageInterHarmonic:
                    return IntervalType.HarmAvgPerc;

                default:
                    return IntervalType.Undefined;
            } // switch
        }

        public static IEnumerable<PQCriteria> GetDefaultHarmonicCriteria(AnalysisSettings settings)
        {
            // Lazily yields two VoltageHarmonic criteria per harmonic order, carrying the order
            // number and the limit in the same argument position as the frequency criteria's
            // positive tolerance.
            foreach (var h in GetHarmonicLimits(settings.NominalVoltage))
                yield return new PQCriteria(
                    new QuantityInfo(QuantityType.VoltageHarmonic, PhaseType.Undefined, 0, IntervalType.HarmAvgPerc, h.HarmNo, false), new UnitInfo(Unit.Percent),
                    0, 0, h.Limit, h.PercentIntervals);
        }

        public static IEnumerable<PQCriteria> GetDefaultTHDCriteria(AnalysisSettings settings)
        {
            // Yields exactly two THD criteria, for 95 then 100 percent of intervals.
            foreach (var h in GetTHDLimits(settings.NominalVoltage))
                yield return new PQCriteria(new QuantityInfo(QuantityType.VoltageTHD, PhaseType.Undefined, 0, IntervalType.THDpercAvg), new UnitInfo(Unit.Percent), 0, 0, h.Limit, h.PercentIntervals);
        }

        /// <summary>
        /// 	Creates GOST criteria provider container with default criteria specified in standrad.
        /// </summary>
        /// <param name="settings">Nominal voltage, nominal frequency and the flag indicating if isolated frequency criteria must be used.</param>
        /// <returns></returns>
        public static ListCriteriaProvider GetDefault(AnalysisSettings settings)
        {
            var criteria = new List<PQCriteria>();
            // Positive and negative deviation each get a single 10 percent limit at 100 percent.
            criteria.Add(new PQCriteria(new QuantityInfo(QuantityType.VoltagePositiveDeviationPerc, PhaseType.Undefined, 0, IntervalType.RmsAvg), new UnitInfo(Unit.Percent), 0, 0, 10, 100));
            criteria.Add(new PQCriteria(new QuantityInfo(QuantityType.VoltageNegativeDeviationPerc, PhaseType.Undefined, 0, IntervalType.RmsAvg), new UnitInfo(Unit.Percent), 0, 0, 10, 100));
            
            // Default tolerances are 0.2 at 95% and 0.4 at 100%; the isolated flag widens them to
            // 1.0 and 5.0, both around the given nominal frequency.
            double nominalFrequency = settings.NominalFrequency;
            double frq02_percentAvg95 = 0.2;
            double frq04_percentAvg100 = 0.4;

            if (settings.IsFrequencyIsolated)
            {
                frq02_percentAvg95 = 1.0;
                frq04_percentAvg100 = 5.0;
            }

            criteria.Add(new PQCriteria(new QuantityInfo(QuantityType.Frequency, PhaseType.Undefined, 0, IntervalType.RmsAvg), new UnitInfo(Unit.Hertz), nominalFrequency, -frq02_percentAvg95, +frq02_percentAvg95, 95));
            criteria.Add(new PQCriteria(new QuantityInfo(QuantityType.Frequency, PhaseType.Undefined, 0, IntervalType.RmsAvg), new UnitInfo(Unit.Hertz), nominalFrequency, -frq04_percentAvg100, +frq04_percentAvg100, 100));

            // THD column is chosen from settings.NominalVoltage.
            criteria.AddRange(GetDefaultTHDCriteria(settings));

            // Negative and zero sequence each get 2 at 95% and 4 at 100%; the interval type comes
            // from GetDefaultIntervalType, called with a different argument for each row.
            criteria.Add(new PQCriteria(new QuantityInfo(QuantityType.VoltageUnsymmetryNegative, PhaseType.Undefined, 0, GetDefaultIntervalType(QuantityType.VoltageUnsymmetryNegative)), new UnitInfo(Unit.Percent), 0, 0, 2, 95));
            criteria.Add(new PQCriteria(new QuantityInfo(QuantityType.VoltageUnsymmetryNegative, PhaseType.Undefined, 0, GetDefaultIntervalType(QuantityType.VoltageUnsymmetry)), new UnitInfo(Unit.Percent), 0, 0, 4, 100));

            criteria.Add(new PQCriteria(new QuantityInfo(QuantityType.VoltageUnsymmetryZero, PhaseType.Undefined, 0, GetDefaultIntervalType(QuantityType.VoltageUnsymmetryNegative)), new UnitInfo(Unit.Percent), 0, 0, 2, 95));
            criteria.Add(new PQCriteria(new QuantityInfo(QuantityType.VoltageUnsymmetryZero, PhaseType.Undefined, 0, GetDefaultIntervalType(QuantityType.VoltageUnsymmetry)), new UnitInfo(Unit.Percent), 0, 0, 4, 100));

            // PST reuses the interval type chosen for FlickerPLT; both limits apply at 100%.
            criteria.Add(new PQCriteria(new QuantityInfo(QuantityType.FlickerPLT, PhaseType.Undefined, 0, GetDefaultIntervalType(QuantityType.FlickerPLT)), UnitInfo.Empty, 0, 0, 1, 100));
            criteria.Add(new PQCriteria(new QuantityInfo(QuantityType.FlickerPST, PhaseType.Undefined, 0, GetDefaultIntervalType(QuantityType.FlickerPLT)), UnitInfo.Empty, 0, 0, 1.38, 100));

            // For 35 harmonic orders this adds 70 criteria, ordered by harmonic number.
            criteria.AddRange(GetDefaultHarmonicCriteria(settings));

            //// Events are voltage specific, thus we need no qualifier.
            criteria.Add(new PQCriteria(new QuantityInfo(QuantityType.Events,PhaseType.Undefined), UnitInfo.Empty, EventType.Swell, 0, 0, 30, 100));

            // No long interruption threshold is passed here, unlike the stored-criteria path in
            // CriteriaProviderFactory.
            return new ListCriteriaProvider(PQStandard.GOST_P_54149_2010, criteria) { ShouldIgnoreFlaggedIntervals = true };
        }

        /// <summary>
        /// Yields 35 orders in table order, not sorted; GetHarmonicLimits(double) sorts them.
        /// </summary>
        private static IEnumerable<HarmData> GetHarmonicLimits()
        {
            foreach (var i in _oddHarmonicsNotMult3)
                yield return i;

            foreach (var i in _oddHarmonicsMult3)
                yield return i;

            // Yields 27, 33 and 39; the next step, 45, exceeds 40.
            for (int i = 27; i <= 40; i += 6)
                yield return new HarmData(i, 0.2, 0.2, 0.2, 0.2);

            foreach (var i in _evenHarmonics)
                yield return i;

            // Yields the 14 even orders 14, 16, … 40.
            for (int i = 14; i <= 40; i += 2)
                yield return new HarmData(i, 0.2, 0.2, 0.2, 0.2);
        }

        /// <summary>
        /// Returns the first index whose bound exceeds the voltage. Examples: 230 gives 0, exactly
        /// 1000 gives 1, and 110000 gives 3.
        /// </summary>
        private static int GetVoltageRangeGroup(double nominalVoltageInVolts)
        {
            for (int i = 0; i < _voltageUpperRanges.Length; i++)
            {
                if (nominalVoltageInVolts < _voltageUpperRanges[i])
                    return i;
            }
            return _voltageUpperRanges.Length;
        }

        /// <summary>
        ///     <para>
        ///         Fetches harmonic values for a given nominal voltage. It's scented with hard-coding spice.
        ///     </para>
        /// </summary>
        /// <param name="nominalVoltage">In volts, of whatever AC type (Phase/Line), as long as it's consistent.</param>
        /// <returns></returns>
        private static IEnumerable<HarmLimit> GetHarmonicLimits(double nominalVoltage)
        {
            // Example: 230 V gives column 0, so harmonic 5 yields 6 at 95% and 9 at 100%.
            int idx = GetVoltageRangeGroup(nominalVoltage);

            // OrderBy emits orders ascending from 2 to 40, each with its 95% entry before its 100%
            // entry.
            foreach (var h in GetHarmonicLimits().OrderBy(i => i.HarmNo))
            {
                yield return new HarmLimit(h.HarmNo, h.Limits[idx], 95);
                yield return new HarmLimit(h.HarmNo, h.Limits[idx] * 1.5, 100);
            }
        }

        private static IEnumerable<HarmLimit> GetTHDLimits(double nominalVoltage)
        {
            int idx = GetVoltageRangeGroup(nominalVoltage);
            // The harmonic number 0 marks the entry as THD rather than a single harmonic.
            yield return new HarmLimit(0, _thd95Percent[idx], 95);
            yield return new HarmLimit(0, _thd100Percent[idx], 100);
        }

        #region Event meta get
        /// <summary>
        ///     Return the event duration classes, as specified in the GOST norm 53372-2009.
        /// </summary>
        public static ReadOnlyCollection<Range<int>> GetEventDurationClassesInMs(EventType type)
        {
            // Dips and swells share one duration table.
            switch (type)
            {
                case EventType.Dip:
                case EventType.Swell:
                    return _eventSwellDurationClasses;

                case EventType.Interruption:
                    return _eventInterruptionDurationClasses;

                default:
                    // Any other event type throws rather than returning an empty table.
                    throw new NotImplementedException("Event type: " + type);
            }
        }

        /// <summary>
        ///     Return the event event classes, as specified in the GOST norm 53372-2009.
        /// </summary>
        public static ReadOnlyCollection<Range<int>> GetEventResidualVoltageClassesInPercent(EventType type)
        {
            // Each of the three types has its own residual voltage table.
            switch (type)
            {
                case EventType.Dip:
                    return _eventDipResidualVoltageClasses;
                case EventType.Swell:
                    return _eventSwellResidualVoltageClasses;

                case EventType.Interruption:
                    return _eventInterruptionResidualVoltageClasses;

                default:
                    throw new NotImplementedException("Event type: " + type);
            }
        }

        /// <summary>
        /// The dedicated getters return the same shared instances as the type-keyed methods.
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
            // Dip durations come from the table also used for swells, consistent with
            // GetEventDurationClassesInMs.
            return _eventSwellDurationClasses;
        }

        public static ReadOnlyCollection<Range<int>> GetEventDipResidualVoltageClassesInPercent()
        {
            return _eventDipResidualVoltageClasses;
        }

        public static ReadOnlyCollection<Range<int>> GetEventInterruptionDurationClassesInMs()
        {
            // Includes the open-ended class up to int.MaxValue.
            return _eventInterruptionDurationClasses;
        }

        public static ReadOnlyCollection<Range<int>> GetEventInterruptionResidualVoltageClassesInPercent()
        {
            // Returns the single 0–5 percent class.
            return _eventInterruptionResidualVoltageClasses;
        }
        #endregion
    }
}
