/*
 * Judges made-up records against the default criteria of EN 50160 and GOST R 54149. A
 * VoltageQualityCalculator reads them through a FullIntervalsProvider. The tests check the pass or
 * fail of each result for the chosen quantity, the overall result and the count of intervals
 * outside limits. They also check that VoltageQualityEventCounter sorts an interruption down to 0
 * V into a class.
 */
using System;
using System.Linq;
using Elsalix.PowerView.PQ;
using Xunit;

namespace PowerView.Tests.PQ
{
    public class VoltageQualityCalculatorTests
    {
        /// <summary>
        /// Judges twenty intervals of the quantity against the standard's default criteria; one
        /// interval is 3 units lower than the rest.
        /// </summary>
        private static IPQAnalysisResults Judge(PQStandard standard, QuantityType quantity, Unit unit, float value)
        {
            // All three phases get the same values. Traced for 233 V: interval 7 reads 230 V,
            // still inside 207 to 253 V.
            var record = PQRecordFactory.CreateRecord(new DateTime(2021, 1, 1), 20, quantity, unit, (phase, i) => i == 7 ? value - 3 : value);
            IPQCriteriaProvider criteria = CriteriaProviderFactory.CreateDefaultCriteriaProvider(standard);
            var calculator = new VoltageQualityCalculator(new FullIntervalsProvider(record, criteria), criteria);
            return calculator.CalculateResults();
        }

        [Theory]
        // EN 50160: 230 V within +-10 % in 95 % of intervals, -15 %/+10 % in all of them.
        [InlineData(PQStandard.EN_50160, QuantityType.Voltage, Unit.Volts, 233f, 6)]
        // GOST R 54149: positive deviation up to 10 % in all intervals.
        [InlineData(PQStandard.GOST_P_54149_2010, QuantityType.VoltagePositiveDeviationPerc, Unit.Percent, 5f, 3)]
        public void ValuesWithinLimitsPass(PQStandard standard, QuantityType quantity, Unit unit, float value, int expectedResults)
        {
            var results = Judge(standard, quantity, unit, value);

            var judged = results.Results.Where(r => r.QuantityInfo.QuantityType == quantity).ToList();
            // expectedResults is the number of results the standard's criteria give for this
            // quantity, and every one of them must pass.
            Assert.Equal(expectedResults, judged.Count);
            Assert.All(judged, r => Assert.True(r.Passed));
        }

        [Theory]
        [InlineData(PQStandard.EN_50160, QuantityType.Voltage, Unit.Volts, 260f)]
        [InlineData(PQStandard.GOST_P_54149_2010, QuantityType.VoltagePositiveDeviationPerc, Unit.Percent, 12f)]
        public void ValuesOutsideLimitsFail(PQStandard standard, QuantityType quantity, Unit unit, float value)
        {
            // 260 V lies 30 V above 230 V, beyond the +10 % limit of 253 V, in every interval;
            // interval 7 reads 257 V. For GOST, 12 % exceeds 10 % in 19 intervals, while interval
            // 7 at 9 % lies inside.
            var results = Judge(standard, quantity, unit, value);

            var judged = results.Results.Where(r => r.QuantityInfo.QuantityType == quantity).ToList();
            Assert.NotEmpty(judged);
            Assert.All(judged, r => Assert.False(r.Passed));
            // Besides each result for the quantity, the overall result must fail too.
            Assert.False(results.Passed);
        }

        [Fact]
        public void IntervalsWithinPercentLimitsAreNotCountedOutside()
        {
            // 245 V lies 15 V above 230 V, within the 10 % (23 V) limits.
            var results = Judge(PQStandard.EN_50160, QuantityType.Voltage, Unit.Volts, 245f);

            var judged = results.Results.Where(r => r.QuantityInfo.QuantityType == QuantityType.Voltage).ToList();
            Assert.NotEmpty(judged);
            // 245 V and interval 7's 242 V both lie inside 207 to 253 V, so the test expects zero
            // intervals outside for every result.
            Assert.All(judged, r => Assert.Equal(0, r.NumberOfIntervalsOutsideLimits));
        }

        [Fact]
        public void InterruptionDownToZeroVoltsIsCounted()
        {
            // The counter takes the 230 V nominal voltage and EN 50160's duration classes and
            // residual-voltage classes for interruptions.
            var counter = new VoltageQualityEventCounter(230,
                EN50160DefaultCriteriaProvider.GetEventDurationClassesInMs(EventType.Interruption),
                EN50160DefaultCriteriaProvider.GetEventResidualVoltageClassesInPercent(EventType.Interruption));
            var start = new DateTime(2021, 1, 1);
            var interruption = new PQEvent(EventType.Interruption) { StartTime = start, EndTime = start.AddSeconds(1), RecordedValue = 0, Unit = Unit.Volts };

            // The counts are a table over the two class lists. The test expects the 1-second
            // interruption with 0 V residual voltage in cell [0, 0].
            int[,] counts = counter.GetEventCounts(new[] { interruption });

            Assert.Equal(1, counts[0, 0]);
        }
    }
}
