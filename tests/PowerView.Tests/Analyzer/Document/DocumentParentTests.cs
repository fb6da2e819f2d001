/*
 * Opens generated power-quality records in document windows and checks what the user is shown: the
 * site, record, phase groups and events in the data tree, the record opening in its analyzer, the
 * trend chart for checked voltage channels, the events tab after an event is selected, the docked
 * tree not being covered, and which view tabs a waveform-snapshot record gets. The constructor
 * saves three shared view options and sets them for the tests: a lone record opens by itself, no
 * news is fetched at startup, and channels are grouped by phase. Dispose puts all three back. Find
 * and Wait are internal so DataTreeAndChartTests calls them too: Find walks a control tree, and
 * Wait pumps the message loop so delayed updates run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Elsalix.PowerView.Analyzer;
using Elsalix.PowerView.Analyzer.Views;
using Elsalix.PowerView.Common;
using Elsalix.PowerView.Controls;
using Elsalix.PowerView.PQ;
using Elsalix.PowerView.Presentation;
using PowerView.Tests.PQ;
using Xunit;

namespace PowerView.Tests.Analyzer
{
    /// <summary>
    /// A file opened in a document window: its data tree, and the record analyzer that a record
    /// opens in, with the views that support the record.
    /// </summary>
    public class DocumentParentTests : IDisposable
    {
        /// <summary>
        /// These are the current shared settings, changed by the constructor for every test in the
        /// class and restored in Dispose.
        /// </summary>
        private readonly ViewOptions _options = SettingsHelper<ViewOptions>.Current;
        private readonly bool _openSingle;
        private readonly bool _fetchNews;
        /// <summary>
        /// Grouping is saved here and set to phase in the constructor, which the tree check for L1,
        /// L2 and L3 relies on.
        /// </summary>
        private readonly GroupCriteria _groupBy;

        public DocumentParentTests()
        {
            _openSingle = _options.Display.OpenRecordAutomaticallyIfOnlyOneInFile;
            _fetchNews = _options.Environment.FetchRssFeedOnStartup;
            _groupBy = _options.Display.GroupBy;
            // With this on, a file with one record opens it by itself, so GetActiveAnalyzer has
            // that record's analyzer to return.
            _options.Display.OpenRecordAutomaticallyIfOnlyOneInFile = true;
            _options.Environment.FetchRssFeedOnStartup = false;
            _options.Display.GroupBy = GroupCriteria.Phase;
        }

        public void Dispose()
        {
            _options.Display.OpenRecordAutomaticallyIfOnlyOneInFile = _openSingle;
            _options.Environment.FetchRssFeedOnStartup = _fetchNews;
            _options.Display.GroupBy = _groupBy;
            // The main window is disposed with its document open, as at the program's end, so
            // nothing resets the analyzer's interval filter that the display options hold.
            _options.Display.ShouldEnableFilteringForIntervalType = ViewOptions.DisplayViewOptions.NoIntervalTypeFiltering;
        }

        /// <summary>
        /// Yields every descendant of parent that is a T, depth first: each child is tested before
        /// its own children, in the order of the Controls collection. The parent itself is never
        /// tested, and a parent with no children yields nothing.
        /// </summary>
        internal static IEnumerable<T> Find<T>(Control parent) where T : Control
        {
            foreach (Control child in parent.Controls)
            {
                if (child is T)
                    yield return (T)child;
                foreach (T inner in Find<T>(child))
                    yield return inner;
            }
        }

        /// <summary>
        /// Lets the delayed view updates run.
        /// </summary>
        internal static void Wait()
        {
            // Thirty rounds of pumping with 20 ms sleeps give about 600 ms, plus the time the
            // events take, for timers and posted updates to fire; an update slower than that is
            // missed.
            for (int i = 0; i < 30; i++)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        /// <summary>
        /// Returns the captions of the analyzer's tab pages in order; Single fails if the analyzer
        /// holds no tab control or more than one.
        /// </summary>
        private static string[] Tabs(RecordAnalyzer analyzer)
        {
            return Find<TabControl>(analyzer).Single().TabPages.Cast<TabPage>().Select(p => p.Text).ToArray();
        }

        [Fact]
        public void RecordOfTheFileOpensDrawsItsCheckedChannelsAndShowsASelectedEvent()
        {
            var record = PQRecordFactory.CreateRecord(new DateTime(2024, 3, 1), 6, QuantityType.Voltage, Unit.Volts, (phase, i) => 230 + phase + i);
            record.PQRecordProperties.ActualSettingsUsed.VoltageRatios.Add(new PQChannelRatio(1, 230, 1));
            // One dip, as the instruments store it: a group holding the dip on L2.
            var start = new DateTime(2024, 3, 1, 0, 5, 0);
            // The group and its sub-event span the same 100 ms; only the sub-event carries the
            // phase and the recorded value.
            var group = new PQEvent(EventType.Dip) { StartTime = start, EndTime = start.AddMilliseconds(100) };
            group.SubEvents.Add(new PQEvent(EventType.Dip) { PhaseNo = 2, RecordedValue = 115, StartTime = start, EndTime = start.AddMilliseconds(100) });
            record.PQRecord.PQEventGroups.Add(group);
            PQData data = PQRecordFactory.CreateData(record);
            // The site is named so the tree's top node can be recognised by its text.
            data.PQSites[0].Name = "Plant";
            var model = new PresentationModel(data);

            using (var main = new MDIParentForm())
            {
                main.Show();
                var doc = new DocumentParent(model, main);
                doc.Show(main.DockPanel);
                // Only one round of events is pumped before the tree is read; Wait is used once
                // the analyzer's views are involved.
                Application.DoEvents();

                // The tree shows the site, the record under it, its channels grouped by phase and
                // its events.
                TreeNodeAdv site = doc.DataExplorer.TreeView.Root.Children.Single();
                Assert.Equal("Plant", site.DataNode.Text);
                DataNode recordNode = site.DataNode.DataNodes.Single();
                // With grouping by phase, the record's first three nodes are the phase groups;
                // Take(3) leaves any later nodes, such as events, out of this check.
                Assert.Equal(new[] { "L1", "L2", "L3" }, recordNode.DataNodes.Take(3).Select(n => n.Text));

                // The file's one record opens on its own; checking its voltages brings the trend
                // chart forward with them drawn.
                RecordAnalyzer analyzer = doc.GetActiveAnalyzer();
                // The analyzer holds the same node instance that the tree shows, not merely an
                // equal one.
                Assert.Same(recordNode, analyzer.RecordDataNode);
                foreach (DataNode channel in recordNode.GetAllChildren().Where(n => n.Text.StartsWith("U")))
                    channel.CheckState = ChkState.Checked;
                Wait();
                var trend = Assert.IsType<ChartTrendView>(analyzer.ActiveView);
                Assert.Contains(trend.Text, Tabs(analyzer));
                // At least three series are drawn, matching the three phase groups; the check
                // allows more.
                Assert.True(trend.ChartData.Chart.Data.Series >= 3);

                // Selecting the event in the tree selects the events tab.
                DataNode evt = recordNode.GetAllChildren().Single(n => n.DataNodeType == DataNodeType.VoltageEvent);
                doc.DataExplorer.TreeView.SelectedNode = doc.DataExplorer.TreeView.FindTreeNodeByDataNode(evt);
                Wait();
                Assert.IsType<EventsView>(analyzer.ActiveView);
            }
        }

        [Fact]
        public void DataTreeIsTheTopmostControlWhereItIsDocked()
        {
            var record = PQRecordFactory.CreateRecord(new DateTime(2024, 3, 1), 6, QuantityType.Voltage, Unit.Volts, (phase, i) => 230);
            record.PQRecordProperties.ActualSettingsUsed.VoltageRatios.Add(new PQChannelRatio(1, 230, 1));
            var model = new PresentationModel(PQRecordFactory.CreateData(record));

            using (var main = new MDIParentForm())
            {
                main.Show();
                var doc = new DocumentParent(model, main);
                doc.Show(main.DockPanel);
                Wait();

                // The panel-wide auto-hide strip must not lie over the docked tree.
                DataExplorer explorer = doc.DataExplorer;
                var panel = explorer.DockPanel;
                // The tree's centre is converted from its own coordinates to the screen and then
                // to the dock panel's, since GetChildAtPoint takes a point in the panel's client
                // area and returns only a direct child.
                var centre = panel.PointToClient(explorer.PointToScreen(new System.Drawing.Point(explorer.Width / 2, explorer.Height / 2)));
                Control top = panel.GetChildAtPoint(centre);
                // Contains is true when the tree lies inside the top child, so a container holding
                // the tree passes, while any other control there fails with its type name in the
                // message.
                Assert.True(top.Contains(explorer), top.GetType().Name + " covers the data tree");
            }
        }

        [Fact]
        public void WaveformSnapshotsAnalyzerShowsItsHarmonicsAndNoTrend()
        {
            var record = PQRecordFactory.CreateRecord(new DateTime(2024, 3, 1), 1, QuantityType.Voltage, Unit.Volts, (phase, i) => 230);
            record.PQRecordProperties.MainType = RecordMainType.WaveformSnapshot;
            record.PQRecordProperties.ActualSettingsUsed.VoltageRatios.Add(new PQChannelRatio(1, 230, 1));
            // A voltage harmonic channel with one RMS-average measurement is added, so the record
            // has harmonic data to chart.
            var harmonics = new PQChannel(new QuantityInfo(QuantityType.VoltageHarmonic, PhaseType.Phase, 1));
            harmonics.AddMeasurement(new PQMeasurement(IntervalType.RmsAvg, Unit.Volts, new float[] { 0, 230, 1, 5, 0.5f, 3 }));
            record.PQRecord.PQChannels.Add(harmonics);
            var model = new PresentationModel(PQRecordFactory.CreateData(record));
            // The model takes the text colour scheme from the display options before any view is
            // built.
            model.ColorScheme = _options.Display.TextColorScheme;
            DataNode recordNode = model.GetAllRecordNodes().Single();
            // Every channel is checked before the analyzer exists, so its views are chosen from
            // channels that are already checked.
            foreach (DataNode channel in recordNode.GetAllChildren())
                channel.CheckState = ChkState.Checked;

            using (var main = new MDIParentForm())
            {
                main.Show();
                // The analyzer is built directly on the record node with its own command manager,
                // with no document window or data tree.
                var analyzer = new RecordAnalyzer(recordNode, new CommandManager());
                analyzer.Show(main.DockPanel);
                Wait();

                string[] tabs = Tabs(analyzer);
                // Tab names are compared through Localization, so the check holds in whatever
                // language the strings are read in.
                Assert.Contains(Localization.GetString("ViewNameChartHarmonics"), tabs);
                Assert.DoesNotContain(Localization.GetString("ViewNameChartLogging"), tabs);
            }
        }
    }
}
