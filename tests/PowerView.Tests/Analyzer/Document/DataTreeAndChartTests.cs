/*
 * Opens a one-record file in a document window under a new main window, then works its data tree
 * and trend chart: typing in the tree's search box, adding a chart annotation through the chart's
 * context menu, asking the node menu for export, pressing F4, and building rich-text and print
 * reports from the chart. The constructor turns off the startup news fetch in the shared view
 * options, and Dispose puts that setting back. ChartTheVoltages checks the record's voltage
 * channels and returns the trend view the analyzer then shows, and SelectRecord selects the
 * record's node in the tree. DocumentParentTests.Wait pumps the message loop between steps so
 * delayed view updates have run before an assertion reads them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using ChartFX.WinForms;
using ChartFX.WinForms.Annotation;
using Elsalix.PowerView.Analyzer;
using Elsalix.PowerView.Analyzer.ChartAnnotations;
using Elsalix.PowerView.Analyzer.Reports;
using Elsalix.PowerView.Analyzer.Views;
using Elsalix.PowerView.Common;
using Elsalix.PowerView.Controls;
using Elsalix.PowerView.PQ;
using Elsalix.PowerView.Presentation;
using PowerView.Tests.PQ;
using ReportPrinting;
using Xunit;

namespace PowerView.Tests.Analyzer
{
    /// <summary>
    /// A one-record file opened in a document window, as the user works its data tree (its node menu
    /// and keys) and chart (its report and print parts).
    /// </summary>
    public class DataTreeAndChartTests : IDisposable
    {
        /// <summary>
        /// The options object is the current shared settings, so changes made here are seen by the
        /// windows the test opens and must be undone in Dispose.
        /// </summary>
        private readonly ViewOptions _options = SettingsHelper<ViewOptions>.Current;
        /// <summary>
        /// Holds the news-fetch setting as it was before the test, for Dispose to put back.
        /// </summary>
        private readonly bool _fetchNews;
        private readonly MDIParentForm _main = new MDIParentForm();
        private readonly DocumentParent _doc;

        public DataTreeAndChartTests()
        {
            // The setting is saved before it is switched off, so the main window shown below
            // starts without fetching the feed.
            _fetchNews = _options.Environment.FetchRssFeedOnStartup;
            _options.Environment.FetchRssFeedOnStartup = false;
            // Each value is 230 plus its phase and its index, so the channels and samples do not
            // all hold one value.
            var record = PQRecordFactory.CreateRecord(new DateTime(2024, 3, 1), 6, QuantityType.Voltage, Unit.Volts, (phase, i) => 230 + phase + i);
            record.PQRecordProperties.ActualSettingsUsed.VoltageRatios.Add(new PQChannelRatio(1, 230, 1));
            _main.Show();
            _doc = new DocumentParent(new PresentationModel(PQRecordFactory.CreateData(record)), _main);
            _doc.Show(_main.DockPanel);
            // Pumps the message loop so the document's delayed updates have run before any test
            // reads the tree or the active analyzer.
            DocumentParentTests.Wait();
        }

        public void Dispose()
        {
            _main.Dispose();
            _options.Environment.FetchRssFeedOnStartup = _fetchNews;
            // Disposed with its document open, the main window leaves the analyzer's interval
            // filter in the display options.
            _options.Display.ShouldEnableFilteringForIntervalType = ViewOptions.DisplayViewOptions.NoIntervalTypeFiltering;
        }

        /// <summary>
        /// Checks every channel node under the record whose text starts with U, waits, and returns
        /// the analyzer's active view; IsType fails the test unless that view is the trend chart.
        /// </summary>
        private ChartTrendView ChartTheVoltages()
        {
            RecordAnalyzer analyzer = _doc.GetActiveAnalyzer();
            foreach (DataNode channel in analyzer.RecordDataNode.GetAllChildren().Where(n => n.Text.StartsWith("U")))
                channel.CheckState = ChkState.Checked;
            // Checking a channel updates the views after a delay, so without the wait ActiveView
            // could still be the view shown before.
            DocumentParentTests.Wait();
            return Assert.IsType<ChartTrendView>(analyzer.ActiveView);
        }

        /// <summary>
        /// Selects the tree node of the active analyzer's record and returns the tree, for tests
        /// that work the node menu or keys on a selected record.
        /// </summary>
        private TreeViewAdv SelectRecord()
        {
            TreeViewAdv tree = _doc.DataExplorer.TreeView;
            tree.SelectedNode = tree.FindTreeNodeByDataNode(_doc.GetActiveAnalyzer().RecordDataNode);
            return tree;
        }

        [Fact]
        public void SearchBoxFiltersOnWhatIsTypedNeverOnItsHint()
        {
            TreeViewAdv tree = _doc.DataExplorer.TreeView;
            ExtendedTextBox search = DocumentParentTests.Find<ExtendedTextBox>(_doc.DataExplorer).Single();
            // Before the box has focus, its Text is the hint, and the assertion ties that text to
            // InactiveText so the later check can compare against it.
            string hint = search.Text;
            Assert.Equal(search.InactiveText, hint);

            // Entering the box clears its hint.
            search.Focus();
            DocumentParentTests.Wait();
            Assert.Equal("", search.Text);
            // While the box holds only its hint or nothing, FilterValue stays null, so the hint
            // never filters the tree.
            Assert.Null(tree.FilterValue);

            search.Text = "U1";
            // The filter is set at once, with no wait, and holds exactly the typed text.
            Assert.Equal("U1", tree.FilterValue);

            // Emptied and left, the box shows its hint again and the tree is whole.
            search.Text = "";
            tree.Focus();
            DocumentParentTests.Wait();
            Assert.Equal(hint, search.Text);
            Assert.Null(tree.FilterValue);
            // The root still has children, so an empty filter hides nothing.
            Assert.NotEmpty(tree.Root.Children);
        }

        [Fact]
        public void AddedChartAnnotationStaysDrawnWhenTheChartIsFilledAgain()
        {
            ChartData chartData = ChartTheVoltages().ChartData;
            Chart chart = chartData.Chart;

            // The chart's context menu adds a rectangle where it was clicked.
            var click = new HitTestEventArgs(new MouseEventArgs(MouseButtons.Right, 1, chart.Width / 2, chart.Height / 2, 0), HitType.Between, -1, -1);
            // The provider's items go into a new menu strip, so one can be clicked without opening
            // the chart's own menu; the click is placed at the chart's centre, Width/2 and
            // Height/2 pixels in.
            var menu = new ContextMenuStrip();
            new ChartActionMenuProvider(chartData, click).AppendMenuItems(menu.Items);
            ((ToolStripMenuItem)menu.Items[0]).DropDownItems.Cast<ToolStripItem>().Last().PerformClick();
            // Refresh draws the chart, so the new annotation is part of what is drawn before the
            // chart is filled again.
            chart.Refresh();
            DocumentParentTests.Wait();

            // Filled again, as a change of the record's views does, the chart still draws it.
            chartData.DisplayGatheredData();
            chart.Refresh();
            // Single fails unless there is exactly one extension holding exactly one rectangle, so
            // refilling neither lost nor duplicated the annotation.
            Assert.Single(chart.Extensions.Single().List.OfType<AnnotationRectangle>());
        }

        [Fact]
        public void ChartAnnotationIsNoLongerDrawnInASnapshotWithoutAnnotations()
        {
            ChartTrendView trend = ChartTheVoltages();
            Chart chart = trend.ChartData.Chart;
            // The same right click at the chart's centre as in the test above; the first menu
            // item's last sub-item adds the rectangle.
            var click = new HitTestEventArgs(new MouseEventArgs(MouseButtons.Right, 1, chart.Width / 2, chart.Height / 2, 0), HitType.Between, -1, -1);
            var menu = new ContextMenuStrip();
            new ChartActionMenuProvider(trend.ChartData, click).AppendMenuItems(menu.Items);
            ((ToolStripMenuItem)menu.Items[0]).DropDownItems.Cast<ToolStripItem>().Last().PerformClick();
            chart.Refresh();
            // Something is drawn before the snapshot changes, so the later emptiness comes from
            // the snapshot and not from a failed add.
            Assert.NotEmpty(chart.Extensions.Single().List);

            // The same channels, without the annotation, become the active snapshot.
            RecordAnalyzer analyzer = _doc.GetActiveAnalyzer();
            // Clears the annotations the analyzer keeps for this trend view under the
            // ChartAnnotations property, leaving its channels as they are.
            analyzer.GetViewProperty<AnnotationSnapshot>(trend.Name, "ChartAnnotations").Annotations.Clear();
            // Assigning the active snapshot to itself makes the analyzer apply it again, redrawing
            // the views from the cleared annotations.
            analyzer.ActiveSnapshot = analyzer.ActiveSnapshot;
            chart.Refresh();
            // No extension remains at all, not merely one with an empty list.
            Assert.Empty(chart.Extensions);
        }

        [Fact]
        public void NodeMenuOffersExportForTheSelectedRecord()
        {
            // The record is selected first, since the node menu's items are judged on the selected
            // node.
            SelectRecord();
            var menu = new ToolStrip();

            _doc.DataExplorer.AppendMenuItems(MenuGroupType.Edit, menu.Items, null);

            // The expected text comes from an ExportMenuItem built on the same explorer, so the
            // check does not depend on the language of the menu text; Single also fails if the
            // item appears twice.
            string export = new ExportMenuItem(_doc.DataExplorer).MenuItemText;
            Assert.True(menu.Items.Cast<ToolStripItem>().Single(i => i.Text == export).Enabled);
        }

        [Fact]
        public void F4InTheDataTreeOpensThePropertiesWindow()
        {
            TreeViewAdv tree = SelectRecord();
            DataExplorer explorer = _doc.DataExplorer;
            // Nothing is shown in the auto-hide area at first, so the later check sees the effect
            // of F4 and not a window left open.
            Assert.Null(explorer.DockPanel.ActiveAutoHideContent);

            // OnKeyUp is protected on Control, so reflection calls it on the tree to deliver the
            // key-up as the control's own key handling would, with no real keyboard.
            typeof(Control).GetMethod("OnKeyUp", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(tree, new object[] { new KeyEventArgs(Keys.F4) });

            Assert.Same(explorer.PropertiesForm, explorer.DockPanel.ActiveAutoHideContent);
        }

        [Fact]
        public void ReportFromTheViewsTakesMoreThanOneChart()
        {
            // The box is docked in a shown form, so the control exists on screen while the report
            // is written into it.
            using (var form = new Form())
            {
                var box = new RichTextBox { Dock = DockStyle.Fill };
                form.Controls.Add(box);
                form.Show();

                ChartTrendView trend = ChartTheVoltages();
                // The same component is passed twice, so the report holds two charts.
                new RichReportGenerator(box).Generate(new[] { trend.RichReportComponent, trend.RichReportComponent });

                // Figure 2 is present only if the second chart was numbered after the first.
                Assert.Contains("Figure 2", box.Text);
            }
        }

        [Fact]
        public void PrintReportTakesTheChartPicture()
        {
            // The chart is written to a temporary file and read back as the report's picture.
            var parts = ChartTheVoltages().SimpleReportComponents.ToList();
            // The loop has no assertion; the test passes if every part appends itself to the print
            // document without throwing.
            Assert.NotEmpty(parts);
            var document = new PrintReportDocument();
            foreach (ISimpleReportComponent part in parts)
                part.AppendComponent(new PrintReportBuilder(document));
        }
    }
}
