using System.ComponentModel;
using System.Linq;
using Elsalix.PowerView.Analyzer.Views;
using Elsalix.PowerView.PQ;
using Elsalix.PowerView.Presentation;
using Xunit;

namespace PowerView.Tests.Analyzer
{
    /// <summary>
    /// The RMS values table lists phase rows, then line rows, then the peak rows, each group in
    /// quantity priority order and with blank rows between the groups.
    /// </summary>
    public class RmsValuesSortTests
    {
        private static LocalizedRmsSingleRow Row(QuantityType type, PhaseType phase)
        {
            return new LocalizedRmsSingleRow(new[] { new ScalarValue(type, phase, 1.0) });
        }

        [Fact]
        public void GroupsPhaseLineAndPeakRows_InPriorityOrder_WithBlankRowsBetween()
        {
            var current = Row(QuantityType.Current, PhaseType.Phase);
            var voltage = Row(QuantityType.Voltage, PhaseType.Phase);
            var lineVoltage = Row(QuantityType.Voltage, PhaseType.Line);
            var peak = Row(QuantityType.VoltageMaxRmsSincePeakReset, PhaseType.Phase);
            var input = new BindingList<LocalizedRmsSingleRow> { peak, current, lineVoltage, voltage };

            var sort = new RmsValuesSort(input) { NumberOfEmptyRowsBetweenGroups = 1 };
            var sorted = sort.GetSortedRmsValues();

            Assert.Equal(2, sort.NumberOfPhaseValues);
            Assert.Equal(1, sort.NumberOfLineValues);
            Assert.Equal(1, sort.NumberOfPeakValues);
            // 2 blank rows, 2 phase rows, 1 blank, 1 line row, 1 blank, 1 peak row.
            Assert.Equal(8, sorted.Count);
            var phaseRows = new[] { sorted[2], sorted[3] };
            bool voltageFirst = PQConversion.GetPriority(QuantityType.Voltage) < PQConversion.GetPriority(QuantityType.Current);
            Assert.Equal(voltageFirst ? new[] { voltage, current } : new[] { current, voltage }, phaseRows);
            Assert.Same(lineVoltage, sorted[5]);
            Assert.Same(peak, sorted[7]);
            Assert.All(new[] { 0, 1, 4, 6 }.Select(i => sorted[i]), row => Assert.DoesNotContain(row, input));
            // The caller's list keeps its order.
            Assert.Same(peak, input[0]);
        }
    }
}
