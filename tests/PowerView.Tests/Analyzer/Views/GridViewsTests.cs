/*
 * Drives the record analyzer's table views (RMS values, alarms, events) and the criteria form's
 * harmonic table through real WinForms grids placed on shown forms. For each view, the tests take
 * its control, add it to a form, show the form, call Init with DummyViewContainer and then Update
 * with a record node's DataNodeView. They read the results back by unwrapping each row's
 * ObjectView. The alarm and event tests toggle the process-wide ShowNativeEventsInRecordAnalyzer
 * display setting, and they restore its saved value in a finally block so other tests see it
 * unchanged. The event tests also reach the grid's header filter menu, both directly and through a
 * simulated mouse click using reflection.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Elsalix.PowerView.Analyzer;
using Elsalix.PowerView.Analyzer.Views;
using Elsalix.PowerView.Common;
using Elsalix.PowerView.PQ;
using Elsalix.PowerView.Presentation;
using Xunit;

namespace PowerView.Tests.Analyzer
{
    /// <summary>
    /// The table views as the record analyzer and the criteria form use them: a view binds its
    /// rows to a grid through a BindingListView, shown in a form.
    /// </summary>
    public class GridViewsTests
    {
        /// <summary>
        /// Casts each row's bound item to ObjectView&lt;T&gt; and unwraps it, in grid order; a row
        /// bound to a different type makes the cast throw InvalidCastException.
        /// </summary>
        private static List<T> Rows<T>(DataGridView grid)
        {
            return grid.Rows.Cast<DataGridViewRow>().Select(r => ((ObjectView<T>)r.DataBoundItem).Object).ToList();
        }

        /// <summary>
        /// Wraps the record in a node of the requested type under a fresh site node, which is the
        /// shape the views' Update and IsRecordSupported receive.
        /// </summary>
        private static DataNode Record(DataNodeType type, PQDataSingleRecord record)
        {
            var site = new DataNode(DataNodeType.Site, "Site", null);
            return site.AddNode(new DataNode(type, "Record", record));
        }

        [Fact]
        public void RmsValuesView_ShowsTheRecordsValuesInGroupOrder()
        {
            var record = new PQDataSingleRecord();
            // The three values are added peak first, then line, then phase, so the order checked
            // below comes from the view's grouping and not from insertion order.
            record.PQRecord.AddScalar(new ScalarValue(QuantityType.VoltageMaxRmsSincePeakReset, PhaseType.Phase, 1.0));
            record.PQRecord.AddScalar(new ScalarValue(QuantityType.Voltage, PhaseType.Line, 1.0));
            record.PQRecord.AddScalar(new ScalarValue(QuantityType.Voltage, PhaseType.Phase, 1.0));
            DataNode node = Record(DataNodeType.RecordWaveform, record);

            using (var form = new Form { ClientSize = new Size(400, 300) })
            using (var view = new RmsValuesView())
            {
                var grid = (DataGridView)view.GetDefaultGuiControl();
                form.Controls.Add(grid);
                form.Show();
                view.Init(DummyViewContainer.Instance);
                Assert.True(view.IsRecordSupported(node.DataNodeView));

                view.Update(node.DataNodeView);

                Assert.True(view.ContainsData);
                // Two header rows, the phase row, three spacer and header rows, the line row, three
                // more, the peak row; the rows without values are blank (no quantity).
                var rows = Rows<LocalizedRmsSingleRow>(grid);
                // Worked count: header rows 0 and 1, the phase row at 2, spacer and header rows 3
                // to 5, the line row at 6, rows 7 to 9, and the peak row at 10, for 11 rows.
                Assert.Equal(11, rows.Count);
                // Pairs each row with its index before filtering, so the indexes checked are grid
                // row numbers.
                var valued = rows.Select((r, i) => new { q = r.GetQuantityInfo(), i }).Where(x => x.q.QuantityType != QuantityType.None).ToList();
                Assert.Equal(new[] { 2, 6, 10 }, valued.Select(x => x.i).ToArray());
                Assert.Equal(new[] { QuantityType.Voltage, QuantityType.Voltage, QuantityType.VoltageMaxRmsSincePeakReset }, valued.Select(x => x.q.QuantityType).ToArray());
                // valued[1] is row 6, the line-voltage row, so its phase type must be Line.
                Assert.Equal(PhaseType.Line, valued[1].q.PhaseType);
            }
        }

        [Fact]
        public void AlarmsView_ShowsSystemAlarmsOnlyWithNativeEvents()
        {
            var record = new PQDataSingleRecord();
            // A system alarm carries only a type and no quantity, unlike the voltage alarm next to
            // it.
            var system = new PQAlarm { Type = AlarmType.InstrumentTurnedOn };
            var alarm = new PQAlarm { QuantityInfo = new QuantityInfo(QuantityType.Voltage, PhaseType.Phase, 1), UnitInfo = new UnitInfo(QuantityType.Voltage) };
            record.PQRecord.PQAlarms.Add(system);
            record.PQRecord.PQAlarms.Add(alarm);
            DataNode node = Record(DataNodeType.RecordAlarmTable, record);

            var display = SettingsHelper<ViewOptions>.Current.Display;
            // The display options come from the shared SettingsHelper instance, so the value is
            // saved before the test changes it.
            bool saved = display.ShowNativeEventsInRecordAnalyzer;
            try
            {
                using (var form = new Form { ClientSize = new Size(400, 300) })
                using (var view = new AlarmsView())
                {
                    var grid = (DataGridView)view.GetDefaultGuiControl();
                    form.Controls.Add(grid);
                    form.Show();
                    view.Init(DummyViewContainer.Instance);

                    display.ShowNativeEventsInRecordAnalyzer = true;
                    view.Update(node.DataNodeView);
                    // With native events shown, both the system alarm and the voltage alarm
                    // appear, along with an AlarmType column.
                    Assert.Equal(2, grid.Rows.Count);
                    Assert.Contains(grid.Columns.Cast<DataGridViewColumn>(), c => c.DataPropertyName == "AlarmType");

                    display.ShowNativeEventsInRecordAnalyzer = false;
                    view.Update(node.DataNodeView);
                    // With native events hidden, only the voltage alarm remains, matched through
                    // the AlarmQuantityType of a fresh localized copy.
                    Assert.Equal(new LocalizedPQAlarm(alarm).AlarmQuantityType, Rows<LocalizedPQAlarm>(grid).Single().AlarmQuantityType);
                    Assert.True(view.IsRecordSupported(node.DataNodeView));
                    // A record without alarms is not supported by the view.
                    Assert.False(view.IsRecordSupported(Record(DataNodeType.RecordAlarmTable, new PQDataSingleRecord()).DataNodeView));
                }
            }
            finally
            {
                display.ShowNativeEventsInRecordAnalyzer = saved;
            }
        }

        [Fact]
        public void AlarmsView_PrintedTableHeadsTheColumnsAsShown()
        {
            var record = new PQDataSingleRecord();
            // Unlike the previous alarm test, this record has an instrument set before the view is
            // updated.
            record.PQRecordProperties.ActualInstrumentUsed = new PQInstrument();
            record.PQRecord.PQAlarms.Add(new PQAlarm { QuantityInfo = new QuantityInfo(QuantityType.Voltage, PhaseType.Phase, 1), UnitInfo = new UnitInfo(QuantityType.Voltage) });

            using (var form = new Form { ClientSize = new Size(400, 300) })
            using (var view = new AlarmsView())
            {
                var grid = (DataGridView)view.GetDefaultGuiControl();
                form.Controls.Add(grid);
                form.Show();
                view.Init(DummyViewContainer.Instance);
                view.Update(Record(DataNodeType.RecordAlarmTable, record).DataNodeView);

                // The table the view's print part lays out over its grid.
                IHierarchicalTable table = new DataGridViewHierarchicalTable(grid);
                // Level 0 of the hierarchical table must give the grid's header texts, column by
                // column in the same order.
                Assert.Equal(grid.Columns.Cast<DataGridViewColumn>().Select(c => c.HeaderText),
                    Enumerable.Range(0, table.NumberOfDataColumns).Select(i => table.GetColumnHeaderText(0, i)));
            }
        }

        [Fact]
        public void EventsView_HidesSystemEventsUnlessNative_AndSortsByStartTime()
        {
            var record = new PQDataSingleRecord();
            record.PQRecordProperties.ActualInstrumentUsed = new PQInstrument();
            var late = new PQEvent(EventType.Dip) { StartTime = new DateTime(2020, 1, 1, 12, 0, 0) };
            var early = new PQEvent(EventType.Swell) { StartTime = new DateTime(2020, 1, 1, 8, 0, 0) };
            // Added in the order late, system, early, so the expected output order below differs
            // from insertion order.
            var system = new PQEvent(EventType.InstrumentTurnedOn) { StartTime = new DateTime(2020, 1, 1, 10, 0, 0) };
            record.PQRecord.PQEventGroups.Add(late);
            record.PQRecord.PQEventGroups.Add(system);
            record.PQRecord.PQEventGroups.Add(early);
            DataNode node = Record(DataNodeType.RecordEventTable, record);

            var display = SettingsHelper<ViewOptions>.Current.Display;
            bool saved = display.ShowNativeEventsInRecordAnalyzer;
            try
            {
                using (var form = new Form { ClientSize = new Size(600, 400) })
                using (var view = new EventsView())
                {
                    Control viewer = view.GetDefaultGuiControl();
                    form.Controls.Add(viewer);
                    form.Show();
                    view.Init(DummyViewContainer.Instance);
                    var grid = ((EventViewer)viewer).DataGridView;

                    display.ShowNativeEventsInRecordAnalyzer = false;
                    view.Update(node.DataNodeView);
                    // With native events hidden, the system event is left out and the other two
                    // are ordered by start time, 8:00 before 12:00.
                    Assert.Equal(new[] { early.StartTime, late.StartTime }, Rows<LocalizedPQEvent>(grid).Select(r => r.StartTime).ToArray());

                    display.ShowNativeEventsInRecordAnalyzer = true;
                    view.Update(node.DataNodeView);
                    // With native events shown, the 10:00 system event sits between the two
                    // others.
                    Assert.Equal(new[] { early.StartTime, system.StartTime, late.StartTime }, Rows<LocalizedPQEvent>(grid).Select(r => r.StartTime).ToArray());

                    // The event type column's header menu: "all", then each type shown.
                    var header = (DataGridInfoColumnProvider.FilterColumnHeaderCell)grid.Columns.Cast<DataGridViewColumn>().Single(c => c.DataPropertyName == "EventType").HeaderCell;
                    // Builds the header's filter menu; its four items are "all" followed by the
                    // three event types present.
                    ToolStripItemCollection items = header.CreateFilterMenu().Items;
                    Assert.Equal(4, items.Count);
                    // The fourth item keeps only the dip, whose start time is 12:00.
                    items[3].PerformClick();
                    Assert.Equal(new[] { late.StartTime }, Rows<LocalizedPQEvent>(grid).Select(r => r.StartTime).ToArray());
                    // The first item, "all", clears the type filter, so all three rows come back.
                    header.CreateFilterMenu().Items[0].PerformClick();
                    Assert.Equal(3, grid.Rows.Count);

                    // A left click on the button at the right end of the header, as the grid gets
                    // it, opens that menu.
                    Rectangle bounds = grid.GetCellDisplayRectangle(header.ColumnIndex, -1, false);
                    // OnMouseClick is protected, so it is called through reflection to feed the
                    // grid a left click as the grid itself would receive it.
                    typeof(DataGridView).GetMethod("OnMouseClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(grid,
                        new object[] { new MouseEventArgs(MouseButtons.Left, 1, bounds.Right - 10, bounds.Top + bounds.Height / 2, 0) });
                    // Reads a non-public static field of Application holding the toolstrip that
                    // currently has keyboard capture; null here would mean no menu opened.
                    var menu = (ToolStrip)typeof(Application).GetField("keyboard_capture", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
                    Assert.NotNull(menu);
                    menu.Items[3].PerformClick();
                    // Type.EmptyTypes selects the parameterless Dismiss overload, which closes the
                    // menu the click opened.
                    typeof(ToolStrip).GetMethod("Dismiss", BindingFlags.NonPublic | BindingFlags.Instance, null, Type.EmptyTypes, null).Invoke(menu, null);
                    // Picking the fourth item from the clicked menu filters the rows just as the
                    // directly built menu did.
                    Assert.Equal(new[] { late.StartTime }, Rows<LocalizedPQEvent>(grid).Select(r => r.StartTime).ToArray());
                }
            }
            finally
            {
                display.ShowNativeEventsInRecordAnalyzer = saved;
            }
        }

        [Fact]
        public void EventsView_CopyCellCopiesTheSelectedRowAsSorted()
        {
            var record = new PQDataSingleRecord();
            record.PQRecordProperties.ActualInstrumentUsed = new PQInstrument();
            // The dip at 12:00 is added before the swell at 8:00, so sorting puts the swell in row
            // 0.
            record.PQRecord.PQEventGroups.Add(new PQEvent(EventType.Dip) { StartTime = new DateTime(2020, 1, 1, 12, 0, 0) });
            record.PQRecord.PQEventGroups.Add(new PQEvent(EventType.Swell) { StartTime = new DateTime(2020, 1, 1, 8, 0, 0) });

            using (var form = new Form { ClientSize = new Size(600, 400) })
            using (var view = new EventsView())
            {
                Control viewer = view.GetDefaultGuiControl();
                form.Controls.Add(viewer);
                form.Show();
                view.Init(DummyViewContainer.Instance);
                view.Update(Record(DataNodeType.RecordEventTable, record).DataNodeView);
                var grid = ((EventViewer)viewer).DataGridView;
                // Column index of the event type, looked up by its bound property name.
                int type = grid.Columns.Cast<DataGridViewColumn>().Single(c => c.DataPropertyName == "EventType").Index;

                // Sorted by start time, the swell (second in the record) is the first row.
                grid.ClearSelection();
                // Selection is cleared first, so only this one cell in row 0 is selected.
                grid.Rows[0].Cells[type].Selected = true;
                var menu = new ContextMenuStrip();
                view.ClipboardMenuProvider.AppendMenuItems(menu.Items);
                // The first clipboard menu item copies the current selection.
                menu.Items[0].PerformClick();

                string copied = Clipboard.GetText();
                // The copied text holds row 0's type text but not row 1's, which shows the copy
                // follows the grid's sorted rows and not the record's order.
                Assert.Contains(grid.Rows[0].Cells[type].FormattedValue.ToString(), copied);
                Assert.DoesNotContain(grid.Rows[1].Cells[type].FormattedValue.ToString(), copied);
            }
        }

        /// <summary>
        /// The harmonics table as the criteria form shows it, with the menu the right click opens.
        /// </summary>
        private class HarmonicTable : VoltageQualityCriteriaHarmonicView
        {
            /// <summary>
            /// Passes the grid and the provider factory straight to the criteria view.
            /// </summary>
            public HarmonicTable(Control grid, Func<IPQCriteriaProvider> provider) : base(grid, provider)
            {
            }

            /// <summary>
            /// AppendMenuItems fills the menu that a right click would open; this method collects
            /// those items into a new strip.
            /// </summary>
            public ContextMenuStrip Menu()
            {
                var menu = new ContextMenuStrip();
                AppendMenuItems(menu);
                return menu;
            }
        }

        [Fact]
        public void HarmonicCriteriaTable_TakesTheProvidersHarmonicsAndAddsRowsUpToHarmonic50()
        {
            // The only harmonic criterion, for harmonic number 49.
            var harmonic = new PQCriteria(new QuantityInfo(QuantityType.VoltageHarmonic, PhaseType.Phase, 1, IntervalType.RmsAvg, 49), new UnitInfo(QuantityType.Voltage), 0, 0, 1.5, 95);
            // A plain voltage criterion that the harmonic table must not list.
            var voltage = new PQCriteria(new QuantityInfo(QuantityType.Voltage, PhaseType.Phase, 1), new UnitInfo(QuantityType.Voltage), 230, -10, 10, 95);
            IPQCriteriaProvider provider = new ListCriteriaProvider(PQStandard.Customized, new List<PQCriteria> { voltage, harmonic });

            using (var form = new Form { ClientSize = new Size(400, 300) })
            {
                var grid = new DataGridView { Dock = DockStyle.Fill };
                form.Controls.Add(grid);
                form.Show();
                var view = new HarmonicTable(grid, () => provider);
                view.Init(DummyViewContainer.Instance);
                // The node carries no record; the rows come from the provider's criteria.
                view.Update(new DataNode(DataNodeType.RecordIp, "Record", null).DataNodeView);
                // Only the harmonic criterion is listed, and it is the provider's own object.
                Assert.Same(harmonic, Rows<LocalizedVoltageQualityHarmonicCriteria>(grid).Single().Criteria);

                ToolStripItem addRow = view.Menu().Items[0];
                addRow.PerformClick();
                // Two clicks of the add-row item give harmonics 50 and 50: the first comes after
                // 49, and the second stays at 50 instead of going to 51.
                addRow.PerformClick();

                var rows = Rows<LocalizedVoltageQualityHarmonicCriteria>(grid);
                Assert.Equal(new[] { 49, 50, 50 }, rows.Select(r => r.HarmonicNumber));
                // Each row is a copy of its own; the provider's criterion stays at 49.
                Assert.Equal(3, rows.Select(r => r.Criteria).Distinct().Count());
                // The provider's criterion keeps harmonic number 49 after rows are added.
                Assert.Equal(49, harmonic.QuantityInfo.HarmonicNumber);
            }
        }
    }
}
