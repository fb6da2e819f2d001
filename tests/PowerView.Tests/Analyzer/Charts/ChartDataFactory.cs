using System;
using System.Drawing;
using ChartFX.WinForms;
using Elsalix.PowerView.Analyzer;
using Elsalix.PowerView.Analyzer.ViewSnapshots;
using Elsalix.PowerView.PQ;
using Elsalix.PowerView.Presentation;
using PowerView.Tests.PQ;

namespace PowerView.Tests.Analyzer
{
    /// <summary>
    /// Chart data over a chart with a pane for each quantity's axis, the view options' default.
    /// </summary>
    internal static class ChartDataFactory
    {
        private class View : IViewSnapshotSource
        {
            public string Name { get { return "Chart"; } }
            public IViewSnapshotManager SnapshotManager { get { return new DummyViewSnapshotManager(); } }
            public event EventHandler<SnapshotPropertyEventArgs> SnapshotDataChanged { add { } remove { } }
        }

        /// <summary>The axis of a record's first channel of the quantity.</summary>
        public static ChannelAxis Axis(QuantityType quantity, Unit unit)
        {
            PQDataSingleRecord record = PQRecordFactory.CreateRecord(new DateTime(2024, 3, 1), 3, quantity, unit, (p, i) => 1);
            var intervals = SameAxisMultipleIntervals.GetListOfSameAxisMultipleIntervals(new MultipleIntervals(record.PQRecord.PQChannels[0]))[0];
            return new ChannelAxis(intervals, Color.Red);
        }

        public static ChartData Create(Chart chart, params ChannelAxis[] axes)
        {
            var chartData = new ChartData(new View(), chart);
            foreach (ChannelAxis axis in axes)
            {
                if (chart.Panes.Count < axes.Length)
                    chart.Panes.Add(new Pane());
                chartData.AxisChannelGroupingManager.FindBestAxisAndUpdateAxisInfo(axis);
            }
            return chartData;
        }
    }
}
