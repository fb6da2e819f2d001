/*
 * Drives TabularDataView, and HarmonicsTabDataView's record check, through records built by
 * PQRecordFactory. ShowRecord builds a three-interval voltage record, checks its channels and
 * hosts the view's control in a shown form. It then runs Init and Update and passes the record
 * node to each test's check while the form is still open. The tests read the grid through the
 * view's Table control, the clipboard after a context-menu copy, and the hierarchical report
 * table. Two tests change the shared display options and restore them afterwards.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Elsalix.PowerView.Analyzer;
using Elsalix.PowerView.Analyzer.Views;
using Elsalix.PowerView.Common;
using Elsalix.PowerView.PQ;
using Elsalix.PowerView.Presentation;
using PowerView.Tests.PQ;
using Xunit;

namespace PowerView.Tests.Analyzer
{
    /// <summary>
    /// The tabular view: one column per shown series of the checked channels of a record, one row
    /// per interval, and the same table with group and channel headers for the reports.
    /// </summary>
    public class TabularDataViewTests
    {
        /// <summary>
        /// A voltage record of three intervals, U1..U3 holding average, min and max, with its
        /// channels checked, shown in the view as the record window's tab page shows it.
        /// </summary>
        private static void ShowRecord(TabularDataView view, Action<DataNode> check)
        {
            // Each value is 230 + phase + interval index, so U1's first average is 231 and U2's
            // third is 234.
            PQDataSingleRecord record = PQRecordFactory.CreateRecord(new DateTime(2024, 3, 1), 3, QuantityType.Voltage, Unit.Volts, (phase, i) => 230 + phase + i);
            var model = new PresentationModel(PQRecordFactory.CreateData(record));
            DataNode recordNode = model.GetAllRecordNodes().First();
            foreach (DataNode node in recordNode.GetAllChildren())
            {
                // Every child is checked because the view takes its columns from the checked
                // channels.
                node.IsChecked = true;
            }

            // The control is docked in a form that is shown before Init and Update, so the grid is
            // laid out on screen. The view is disposed before the form is.
            using (var form = new Form())
            {
                Control control = view.GetDefaultGuiControl();
                control.Dock = DockStyle.Fill;
                form.Controls.Add(control);
                form.Show();
                view.Init(DummyViewContainer.Instance);
                view.Update(recordNode.DataNodeView);
                check(recordNode);
                view.Dispose();
            }
        }

        [Fact]
        public void ViewFillsItsTableFromTheRecordsChannels()
        {
            var view = new TabularDataView();
            ShowRecord(view, recordNode =>
            {
                DataGridView grid = ((Table)view.Control).DataGridView;
                Assert.True(view.ContainsData);
                // Three intervals give three rows, and three channels with average, min and max
                // give nine columns.
                Assert.Equal(3, grid.RowCount);
                Assert.Equal(9, grid.ColumnCount);

                // U1 comes first with its series in record order: average, min, max; then U2.
                Assert.Equal(231.0.ToString("0.000"), grid.Rows[0].Cells[0].Value);
                // The assertions expect 232 for U1's min and 235 for U2's max in the third
                // interval: one below U1's average of 233 and one above U2's average of 234.
                Assert.Equal(232.0.ToString("0.000"), grid.Rows[2].Cells[1].Value);
                Assert.Equal(235.0.ToString("0.000"), grid.Rows[2].Cells[5].Value);
            });
        }

        [Fact]
        public void CopyCellCopiesASingleCellOfTheFirstRowWithItsTimeAndHeader()
        {
            var view = new TabularDataView();
            ShowRecord(view, recordNode =>
            {
                DataGridView grid = ((Table)view.Control).DataGridView;
                grid.ClearSelection();
                grid.Rows[0].Cells[1].Selected = true;
                // Putting other text on the clipboard first means the assertions read what the
                // menu item wrote, not text left there earlier.
                Clipboard.SetText("old");
                var menu = new ContextMenuStrip();
                view.ClipboardMenuProvider.AppendMenuItems(menu.Items);
                menu.Items[0].PerformClick();

                // The time column and U1's min of the first interval, with their headers.
                string[] lines = Clipboard.GetText().Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
                // There is one header line and one value line, each with two tab-separated fields:
                // the time and the selected cell. The quoted 230 is the min, one below U1's first
                // average of 231.
                Assert.Equal(2, lines.Length);
                Assert.Equal(2, lines[1].Split('\t').Length);
                Assert.EndsWith("\"" + 230.0.ToString("0.000") + "\"", lines[1]);
            });
        }

        [Fact]
        public void SelectedRowsPastTheEndOfShorterDataAreDroppedOnUpdate()
        {
            var view = new TabularDataView();
            ShowRecord(view, recordNode =>
            {
                DataGridView grid = ((Table)view.Control).DataGridView;
                // Shift+Down from the second row selects the second and third rows.
                grid.CurrentCell = grid[0, 1];
                // DataGridView handles Shift+Down in its non-public ProcessDataGridViewKey, so the
                // method is called through reflection to act as the key press.
                typeof(DataGridView).GetMethod("ProcessDataGridViewKey", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(grid, new object[] { new KeyEventArgs(Keys.Down | Keys.Shift) });

                // A record of two intervals shown in the same view.
                var model = new PresentationModel(PQRecordFactory.CreateData(PQRecordFactory.CreateRecord(new DateTime(2024, 3, 1), 2, QuantityType.Voltage, Unit.Volts, (phase, i) => 230)));
                DataNode shorter = model.GetAllRecordNodes().First();
                foreach (DataNode node in shorter.GetAllChildren())
                {
                    node.IsChecked = true;
                }
                // The same view is updated with the shorter record, so the selection made on the
                // three-row grid is still in place.
                view.Update(shorter.DataNodeView);

                Assert.Equal(2, grid.RowCount);
                // Row 1 keeps its selection, while row 2, which lies past the end of the two new
                // rows, is dropped.
                Assert.True(grid.Rows[1].Selected);
            });
        }

        [Fact]
        public void ReportTableGroupsByPhaseAndLeavesFilteredSeriesOut()
        {
            // The display options are shared through SettingsHelper, so both are saved here and
            // restored in finally for the tests that follow.
            var display = SettingsHelper<ViewOptions>.Current.Display;
            GroupCriteria savedGroupBy = display.GroupBy;
            IntervalType savedFilter = display.IntervalTypesToFilter;
            try
            {
                display.GroupBy = GroupCriteria.Phase;
                // Every interval type except the maxima stays in the filter, so the report shows
                // only average and min.
                display.IntervalTypesToFilter = IntervalTypeFilters.AllIntervals & ~IntervalTypeFilters.AllMaxIntervals;
                var view = new TabularDataView();
                ShowRecord(view, recordNode =>
                {
                    // u2 is the second logging-data child, the channel the formatter is built
                    // from.
                    IDataNodeView u2 = recordNode.GetAllChildren().Where(n => n.DataNodeType == DataNodeType.LoggingData).ElementAt(1).DataNodeView;
                    IHierarchicalTable table = view.GetHierarchicalTable(new ChannelDataHierarchicalTableFormatter(u2, GroupCriteria.Phase));

                    // The time column, then per phase one group of its channel's average and min.
                    Assert.Equal(7, table.NumberOfDataColumns);
                    // The time header spans all three header rows: phase group, channel and
                    // series.
                    Assert.Equal(3, table.GetColumnHeaderRowSpan(0, 0));
                    // In the top header row, each phase group reports a span of 2 at its first
                    // column and 1 at its second.
                    Assert.Equal(new[] { 2, 1, 2, 1, 2, 1 }, Enumerable.Range(1, 6).Select(c => table.GetColumnHeaderColumnSpan(0, c)));
                    // Column 3 opens the second group, phase 2. Below it is u2's symbol, and at
                    // column 4 the unit of its min series.
                    Assert.Equal(Localization.GetPhaseDescription(PhaseType.Phase, 2), table.GetColumnHeaderText(0, 3));
                    Assert.Equal(Localization.GetSymbolPhase(u2.MultipleIntervalsCache.QuantityInfo), table.GetColumnHeaderText(1, 3));
                    Assert.Equal(Localization.GetIntervalTypeUnit(u2.MultipleIntervalsCache.MinInterval), table.GetColumnHeaderText(2, 4));
                    // Column 3 holds phase 2's average, and row 1 is the second interval: 230 + 2
                    // + 1 = 233.
                    Assert.Equal(233.0.ToString("0.000"), table.GetTableValue(3, 1));
                });
            }
            finally
            {
                display.GroupBy = savedGroupBy;
                display.IntervalTypesToFilter = savedFilter;
            }
        }

        [Fact]
        public void OnlyRecordsWithSeriesOverTimeAndTheirChannelsAreShown()
        {
            var view = new TabularDataView();
            // Each check uses a bare node of the given record type with no data, so the answer
            // depends on the node type alone.
            Func<DataNodeType, bool> record = type => view.IsRecordSupported(new DataNode(type, "record", null).DataNodeView);
            Assert.True(record(DataNodeType.RecordIp));
            Assert.True(record(DataNodeType.RecordTransient));
            Assert.False(record(DataNodeType.RecordWaveform));
            Assert.False(record(DataNodeType.RecordEventTable));

            Assert.True(view.IsDataSupported(DataNodeType.LoggingData));
            Assert.True(view.IsDataSupported(DataNodeType.LongWaveformData));
            Assert.False(view.IsDataSupported(DataNodeType.TabularData));

            // The harmonics tab shows interval records only.
            var harmonics = new HarmonicsTabDataView();
            Assert.True(harmonics.IsRecordSupported(new DataNode(DataNodeType.RecordIp, "record", null).DataNodeView));
            Assert.False(harmonics.IsRecordSupported(new DataNode(DataNodeType.RecordTransient, "record", null).DataNodeView));
        }
    }
}
