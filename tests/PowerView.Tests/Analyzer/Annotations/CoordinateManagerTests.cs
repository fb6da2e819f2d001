using ChartFX.WinForms;
using Elsalix.PowerView.Analyzer;
using Elsalix.PowerView.Analyzer.ChartAnnotations;
using Elsalix.PowerView.Common;
using Elsalix.PowerView.PQ;
using Xunit;

namespace PowerView.Tests.Analyzer
{
    /// <summary>
    /// The coordinate manager finds a quantity's Y axis through the chart data's axis grouping and
    /// converts through the chart's own axes.
    /// </summary>
    public class CoordinateManagerTests
    {
        [Fact]
        public void AQuantityOnTheSecondPaneIsProjectedToTheSamePixelOfTheFirstAxisAndBack()
        {
            Assert.True(SettingsHelper<ViewOptions>.Current.Display.ChartShowDataInMultiplePanes);
            ChannelAxis voltage = ChartDataFactory.Axis(QuantityType.Voltage, Unit.Volts), current = ChartDataFactory.Axis(QuantityType.Current, Unit.Amps);
            using (var chart = new Chart { Width = 600, Height = 400 })
            using (ChartData chartData = ChartDataFactory.Create(chart, voltage, current))
            {
                chart.Panes[0].AxisY.Min = 200;
                chart.Panes[0].AxisY.Max = 250;
                chart.Panes[1].AxisY.Min = 0;
                chart.Panes[1].AxisY.Max = 100;
                var manager = new CoordinateManager(chartData);

                var projection = new AxisToFirstAxisProjection(manager, current.Intervals);
                Point<double> projected = projection.GetProjection(new Point<double>(7, 50));

                Assert.Equal(7, projected.X);
                Assert.Equal(chart.Panes[1].AxisY.ValueToPixel(50), chart.Panes[0].AxisY.ValueToPixel(projected.Y));
                Assert.InRange(projection.GetInverseProjection(projected).Y, 49.5, 50.5);
                // Another phase's current shares the current axis; a current in volts has none.
                Assert.True(manager.HasAxis(new QuantityUnitInfo(QuantityType.Current, PhaseType.Phase, 2, Unit.Amps)));
                Assert.False(manager.HasAxis(new QuantityUnitInfo(QuantityType.Current, PhaseType.Phase, 2, Unit.Volts)));
            }
        }
    }
}
