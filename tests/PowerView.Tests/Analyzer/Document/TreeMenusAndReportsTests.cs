using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Elsalix.PowerView.Analyzer;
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
    /// A one-record file opened in a document window with its voltages charted: the data tree's
    /// node menu and keys, and the report and print parts of the chart.
    /// </summary>
    public class TreeMenusAndReportsTests : IDisposable
    {
        private readonly ViewOptions _options = SettingsHelper<ViewOptions>.Current;
        private readonly bool _fetchNews;
        private readonly MDIParentForm _main = new MDIParentForm();
        private readonly DocumentParent _doc;
        private readonly ChartTrendView _trend;

        public TreeMenusAndReportsTests()
        {
            _fetchNews = _options.Environment.FetchRssFeedOnStartup;
            _options.Environment.FetchRssFeedOnStartup = false;
            var record = PQRecordFactory.CreateRecord(new DateTime(2024, 3, 1), 6, QuantityType.Voltage, Unit.Volts, (phase, i) => 230 + phase + i);
            record.PQRecordProperties.ActualSettingsUsed.VoltageRatios.Add(new PQChannelRatio(1, 230, 1));
            _main.Show();
            _doc = new DocumentParent(new PresentationModel(PQRecordFactory.CreateData(record)), _main);
            _doc.Show(_main.DockPanel);
            DocumentParentTests.Wait();
            RecordAnalyzer analyzer = _doc.GetActiveAnalyzer();
            foreach (DataNode channel in analyzer.RecordDataNode.GetAllChildren().Where(n => n.Text.StartsWith("U")))
                channel.CheckState = ChkState.Checked;
            DocumentParentTests.Wait();
            _trend = Assert.IsType<ChartTrendView>(analyzer.ActiveView);
        }

        public void Dispose()
        {
            _main.Dispose();
            _options.Environment.FetchRssFeedOnStartup = _fetchNews;
            // Disposed with its document open, the main window leaves the analyzer's interval
            // filter in the display options.
            _options.Display.ShouldEnableFilteringForIntervalType = ViewOptions.DisplayViewOptions.NoIntervalTypeFiltering;
        }

        private TreeViewAdv SelectRecord()
        {
            TreeViewAdv tree = _doc.DataExplorer.TreeView;
            tree.SelectedNode = tree.FindTreeNodeByDataNode(_doc.GetActiveAnalyzer().RecordDataNode);
            return tree;
        }

        [Fact]
        public void NodeMenuOffersExportForTheSelectedRecord()
        {
            SelectRecord();
            var menu = new ToolStrip();

            _doc.DataExplorer.AppendMenuItems(MenuGroupType.Edit, menu.Items, null);

            string export = new ExportMenuItem(_doc.DataExplorer).MenuItemText;
            Assert.True(menu.Items.Cast<ToolStripItem>().Single(i => i.Text == export).Enabled);
        }

        [Fact]
        public void F4InTheDataTreeOpensThePropertiesWindow()
        {
            TreeViewAdv tree = SelectRecord();
            DataExplorer explorer = _doc.DataExplorer;
            Assert.Null(explorer.DockPanel.ActiveAutoHideContent);

            typeof(Control).GetMethod("OnKeyUp", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(tree, new object[] { new KeyEventArgs(Keys.F4) });

            Assert.Same(explorer.PropertiesForm, explorer.DockPanel.ActiveAutoHideContent);
        }

        [Fact]
        public void ReportFromTheViewsTakesMoreThanOneChart()
        {
            using (var form = new Form())
            {
                var box = new RichTextBox { Dock = DockStyle.Fill };
                form.Controls.Add(box);
                form.Show();

                new RichReportGenerator(box).Generate(new[] { _trend.RichReportComponent, _trend.RichReportComponent });

                Assert.Contains("Figure 2", box.Text);
            }
        }

        [Fact]
        public void PrintReportTakesTheChartPicture()
        {
            // The chart is written to a temporary file and read back as the report's picture.
            var parts = _trend.SimpleReportComponents.ToList();
            Assert.NotEmpty(parts);
            var document = new PrintReportDocument();
            foreach (ISimpleReportComponent part in parts)
                part.AppendComponent(new PrintReportBuilder(document));
        }
    }
}
