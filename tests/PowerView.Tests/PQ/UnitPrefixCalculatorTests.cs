/*
 * Checks how a metric prefix is chosen for values. UnitPrefixCalculator gives all measurements of
 * a unit in a record one prefix, set by the largest value, and scales their values to it. Percent
 * measurements keep no prefix. UnitPrefixInfo maps a single value to a prefix and to the ratio
 * that scales the value into it.
 */
using System;
using Elsalix.PowerView.PQ;
using Xunit;

namespace PowerView.Tests.PQ
{
    public class UnitPrefixCalculatorTests
    {
        [Fact]
        public void LargestValueOfUnitSetsPrefixOfAllItsMeasurements()
        {
            // Phase 3 reaches 23 kV, so every voltage measurement is shown in kV.
            var record = PQRecordFactory.CreateRecord(new DateTime(2021, 1, 1), 4, QuantityType.Voltage, Unit.Volts, (phase, i) => phase == 3 ? 23000f : 230f);
            var percent = new PQMeasurement(IntervalType.RmsAvg, Unit.Percent, new[] { 5000f });
            // The percent THD channel holds 5000, far above 1000, yet the test expects it left
            // unscaled.
            record.PQRecord.PQChannels.Add(new PQChannel(new QuantityInfo(QuantityType.VoltageTHD, PhaseType.Phase, 1), percent));

            new UnitPrefixCalculator().Process(record);

            var phase1 = record.PQRecord.PQChannels[0].PQMeasurements[0];
            var phase3 = record.PQRecord.PQChannels[2].PQMeasurements[0];
            Assert.Equal(UnitPrefix.Kilo, phase1.UnitInfo.UnitPrefix);
            // 230 V in kilovolts is 230 * 0.001 = 0.23, and 23000 V becomes 23.
            Assert.Equal(0.23f, phase1.AsArray[0], 4);
            Assert.Equal(23f, phase3.AsArray[3], 4);
            Assert.Equal(UnitPrefix.None, percent.UnitInfo.UnitPrefix);
            Assert.Equal(5000f, percent.AsArray[0]);
        }

        [Theory]
        [InlineData(999.0, UnitPrefix.None, 1.0)]
        [InlineData(1000.0, UnitPrefix.Kilo, 0.001)]
        [InlineData(2500000.0, UnitPrefix.Mega, 0.000001)]
        [InlineData(0.005, UnitPrefix.Milli, 1000.0)]
        public void PrefixIsThePowerOfThousandAtOrBelowTheValue(double value, UnitPrefix prefix, double ratio)
        {
            // Traced: 999 stays unprefixed with ratio 1, and 1000 reaches kilo with ratio 0.001.
            // 2,500,000 is mega. 0.005 lies below 1, so it gets milli with ratio 1000 and reads as
            // 5.
            var info = new UnitPrefixInfo(value);

            Assert.Equal(prefix, info.UnitPrefix);
            Assert.Equal(ratio, info.Ratio, 9);
        }
    }
}
