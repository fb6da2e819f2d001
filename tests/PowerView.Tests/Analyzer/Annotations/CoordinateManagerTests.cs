using System;
using System.Drawing;
using ChartFX.WinForms;
using Elsalix.PowerView.Analyzer;
using Elsalix.PowerView.Analyzer.ChartAnnotations;
using Elsalix.PowerView.Analyzer.ViewSnapshots;
using Elsalix.PowerView.Common;
using Elsalix.PowerView.PQ;
using Elsalix.PowerView.Presentation;
using PowerView.Tests.PQ;
using Xunit;

namespace PowerView.Tests.Analyzer
{
    /// <summary>
    /// The coordinate manager finds a quantity's Y axis through the chart data's axis grouping and
    /// converts through the chart's own axes (one pane an axis, as the view options have it by default).
    /// </summary>
    public class CoordinateManagerTests
    {
        private class View : IViewSnapshotSource
        {
            public string Name { get { return "Chart"; } }
            public IViewSnapshotManager SnapshotManager { get { return new DummyViewSnapshotManager(); } }
            public event EventHandler<SnapshotPropertyEventArgs> SnapshotDataChanged { add { } remove { } }
        }

        private static ChannelAxis Axis(QuantityType quantity, Unit unit)
        {
            PQDataSingleRecord record = PQRecordFactory.CreateRecord(new DateTime(2024, 3, 1), 3, quantity, unit, (p, i) => 1);
            var intervals = SameAxisMultipleIntervals.GetListOfSameAxisMultipleIntervals(new MultipleIntervals(record.PQRecord.PQChannels[0]))[0];
            return new ChannelAxis(intervals, Color.Red);
        }

        [Fact]
        public void AQuantityOnTheSecondPaneIsProjectedToTheSamePixelOfTheFirstAxisAndBack()
        {
            Assert.True(SettingsHelper<ViewOptions>.Current.Display.ChartShowDataInMultiplePanes);
            using (var chart = new Chart { Width = 600, Height = 400 })
            using (var chartData = new ChartData(new View(), chart))
            {
                chart.Panes.Add(new Pane());
                chart.Panes[0].AxisY.Min = 200;
                chart.Panes[0].AxisY.Max = 250;
                chart.Panes[1].AxisY.Min = 0;
                chart.Panes[1].AxisY.Max = 100;
                ChannelAxis voltage = Axis(QuantityType.Voltage, Unit.Volts), current = Axis(QuantityType.Current, Unit.Amps);
                chartData.AxisChannelGroupingManager.FindBestAxisAndUpdateAxisInfo(voltage);
                chartData.AxisChannelGroupingManager.FindBestAxisAndUpdateAxisInfo(current);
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
