/*
 * Drives a full main window under Mono through its documents, menus and tool windows, checking
 * what each action leaves on the screen and in the document. Each test creates and shows its own
 * MDIParentForm, opens one or more synthetic records or sample files, and pumps the message loop
 * with Wait so queued work can finish before anything is asserted. Internal behaviour is reached
 * through reflection: protected mouse handlers, the dock panel's auto-hide window, and Mono's own
 * message queue. Modal windows are handled by a WinForms timer started before the click that opens
 * them, because its ticks still run inside the modal loop. Options the tests change are saved
 * beforehand and put back afterwards.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Elsalix.PowerView.Analyzer;
using Elsalix.PowerView.Analyzer.Reports;
using Elsalix.PowerView.Common;
using Elsalix.PowerView.Controls;
using Elsalix.PowerView.PQ;
using Elsalix.PowerView.Presentation;
using Elsalix.PowerView.Reporting;
using PowerView.Tests.PQ;
using WeifenLuo.WinFormsUI.Docking;
using Xunit;

namespace PowerView.Tests.Analyzer
{
    /// <summary>
    /// Open documents in the main window under Mono: their tabs, the document the main window acts
    /// on, the record the data tree marks as shown, and the tool windows of the View menu.
    /// </summary>
    public class DocumentWindowsTests : IDisposable
    {
        /// <summary>
        /// Shared settings object: every change made here is seen by the program code under test
        /// and by later tests, so the three fields below hold the values to restore in Dispose.
        /// </summary>
        private readonly ViewOptions _options = SettingsHelper<ViewOptions>.Current;
        private readonly bool _openSingle;
        private readonly bool _fetchNews;
        private readonly bool _welcome;

        /// <summary>
        /// Makes each run independent of saved options: a file with a single record opens it
        /// automatically, no news is fetched at startup, and the welcome page is shown, which is
        /// why a welcome tab sits beside the documents.
        /// </summary>
        public DocumentWindowsTests()
        {
            _openSingle = _options.Display.OpenRecordAutomaticallyIfOnlyOneInFile;
            _fetchNews = _options.Environment.FetchRssFeedOnStartup;
            _welcome = _options.Display.ShowWelcomeScreenOnStartup;
            _options.Display.OpenRecordAutomaticallyIfOnlyOneInFile = true;
            _options.Environment.FetchRssFeedOnStartup = false;
            _options.Display.ShowWelcomeScreenOnStartup = true;
        }

        public void Dispose()
        {
            _options.Display.OpenRecordAutomaticallyIfOnlyOneInFile = _openSingle;
            _options.Environment.FetchRssFeedOnStartup = _fetchNews;
            _options.Display.ShowWelcomeScreenOnStartup = _welcome;
            // This option is not saved in the constructor; it is set to no interval-type
            // filtering, whatever its value was before the test.
            _options.Display.ShouldEnableFilteringForIntervalType = ViewOptions.DisplayViewOptions.NoIntervalTypeFiltering;
        }

        /// <summary>
        /// Pumps the message loop 20 times with 20 ms sleeps between them, so each call takes at
        /// least about 400 ms and lets posted messages, layout and timers run.
        /// </summary>
        private static void Wait()
        {
            for (int i = 0; i < 20; i++)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        private static DocumentParent Open(string name)
        {
            // A record of constant 230 values for every phase and index, so the test does not
            // depend on the data's shape.
            var record = PQRecordFactory.CreateRecord(new DateTime(2024, 3, 1), 6, QuantityType.Voltage, Unit.Volts, (phase, i) => 230);
            record.PQRecordProperties.ActualSettingsUsed.VoltageRatios.Add(new PQChannelRatio(1, 230, 1));
            PQData data = PQRecordFactory.CreateData(record);
            data.FileName = name;
            // Each test shows its main window before calling this, so the new document has a
            // window to open in; Wait then lets it lay out and activate.
            DocumentParent document = MDIParentForm.OpenNewWindow(new PresentationModel(data));
            Wait();
            return document;
        }

        private static ToolStripMenuItem Menu(MDIParentForm main, string text)
        {
            // Matches a top-level menu by its text with mnemonic ampersands removed; Single throws
            // when no item, or more than one, matches.
            return main.MainMenuStrip.Items.OfType<ToolStripMenuItem>().Single(m => m.Text.Replace("&", "") == text);
        }

        [Fact]
        public void TwoDocumentsShowTabsAndTheShownOneIsTheOneActedOn()
        {
            using (var main = new MDIParentForm())
            {
                main.Show();
                DocumentParent first = Open("First.pwv");
                DocumentParent second = Open("Second.pwv");

                // The welcome page and both documents have tabs to switch between them.
                Control strip = first.Pane.Controls.OfType<DockPaneStripBase>().Single();
                Assert.True(strip.Height > 10, "document tab strip is " + strip.Height + " px high");
                // The document opened last is the active one until another tab is chosen.
                Assert.Same(second, main.GetActiveDocument());

                // A tab clicked shows its document; the menus then act on it.
                first.Pane.ActiveContent = first;
                Wait();
                Assert.Same(first, main.GetActiveDocument());
                Assert.Contains(Menu(main, "Action").DropDownItems.Cast<ToolStripItem>(), i => i.Text == Localization.GetString("ContextMenuAddViewSnapshot"));

                // Each document's data tree marks the record its analyzer shows, which a view
                // snapshot is added to.
                DataNode record = first.Model.GetAllRecordNodes().Single();
                Assert.Same(record, first.GetActiveAnalyzer().RecordDataNode);
                // The record is the only one in the file, so it must be both the record the
                // analyzer shows and the node the tree marks as active.
                Assert.Same(record, first.DataExplorer.TreeView.ActiveDataNode);
            }
        }

        [Fact]
        public void ViewMenuShowsAndHidesTheDocumentsToolWindows()
        {
            using (var main = new MDIParentForm())
            {
                main.Show();
                DocumentParent document = Open("Tools.pwv");
                ToolStripMenuItem view = Menu(main, "View");

                // The drop-down is opened before its items are searched, and the item is looked up
                // again each time it reopens instead of reusing the earlier reference.
                view.ShowDropDown();
                ToolStripMenuItem explorer = view.DropDownItems.OfType<ToolStripMenuItem>().Single(i => i.Text == document.DataExplorer.Text);
                Assert.True(explorer.Checked);
                explorer.PerformClick();
                view.HideDropDown();
                Assert.True(document.DataExplorer.IsHidden);

                view.ShowDropDown();
                explorer = view.DropDownItems.OfType<ToolStripMenuItem>().Single(i => i.Text == document.DataExplorer.Text);
                Assert.False(explorer.Checked);
                explorer.PerformClick();
                view.HideDropDown();
                Assert.False(document.DataExplorer.IsHidden);
            }
        }

        [Fact]
        public void ViewMenusIntervalAndZoomItemsActOnTheShownChart()
        {
            using (var main = new MDIParentForm())
            {
                main.Show();
                DocumentParent document = Open("Chart.pwv");
                // Checks every channel whose name begins with "U", so the analyzer has a chart to
                // act on.
                foreach (DataNode channel in document.Model.GetAllRecordNodes().Single().GetAllChildren().Where(n => n.Text.StartsWith("U")))
                    channel.CheckState = ChkState.Checked;
                Wait();
                ToolStripMenuItem view = Menu(main, "View");
                // Finds a View menu item by its text with ampersands removed; Single fails if the
                // text is missing or appears twice.
                Func<string, ToolStripItem> item = text => view.DropDownItems.Cast<ToolStripItem>().Single(i => i.Text.Replace("&", "") == text);

                // The record holds minimum, average and maximum values, no "average on".
                Assert.True(item("Min").Enabled);
                Assert.True(item("Max").Enabled);
                Assert.False(item("Average (on)").Enabled);

                // Zoom turns the chart's zoom on, and off again.
                IChartState chart = document.GetActiveAnalyzer().GetChartState();
                item("Zoom").PerformClick();
                Assert.True(chart.Zoom);
                item("Zoom").PerformClick();
                Assert.False(chart.Zoom);
            }
        }

        /// <summary>
        /// Command that does nothing but supplies a name, so the Edit menu's undo and redo texts
        /// can be checked against it.
        /// </summary>
        private class RenameCommand : ICommand
        {
            public string Name { get { return "Rename"; } }
            public bool Execute() { return true; }
            public void Undo() { }
            public void Redo() { }
            public bool CanUndo { get { return true; } }
        }

        [Fact]
        public void EditMenuNamesTheCommandToUndoAndRedoOnceAndAtOnce()
        {
            using (var main = new MDIParentForm())
            {
                main.Show();
                Open("Edit.pwv");
                main.CommandManager.Execute(new RenameCommand());
                // The menu text is compared with the localized undo text trimmed, so padding in
                // the localized string does not matter.
                Assert.Equal(Localization.GetUndoText("Rename").Trim(), Menu(main, "Edit").DropDownItems[0].Text);

                main.CommandManager.Undo();
                // After Undo the second Edit item is the redo entry, enabled and naming the
                // command just undone.
                ToolStripItem redo = Menu(main, "Edit").DropDownItems[1];
                Assert.True(redo.Enabled);
                Assert.Equal(Localization.GetRedoText("Rename").Trim(), redo.Text);
            }
        }

        [Fact]
        public void FilePrintListsTheReportPartsOfTheShownRecord()
        {
            using (var main = new MDIParentForm())
            {
                main.Show();
                DocumentParent document = Open("Print.pwv");
                ToolStripMenuItem file = Menu(main, "File");
                file.ShowDropDown();
                ToolStripItem print = file.DropDownItems.Cast<ToolStripItem>().Single(i => i.Text == "&Print...");
                Assert.True(print.Enabled);

                string[] listed = null;
                // Print opens a modal report window, so PerformClick does not return until it
                // closes; this timer ticks inside that modal loop, reads the listed parts, and
                // closes the window.
                var timer = new System.Windows.Forms.Timer { Interval = 100 };
                timer.Tick += delegate
                {
                    SimpleReport report = Application.OpenForms.OfType<SimpleReport>().FirstOrDefault();
                    if (report != null)
                    {
                        timer.Stop();
                        listed = report.Controls.OfType<CheckedListBox>().Single().Items.Cast<string>().ToArray();
                        report.Close();
                    }
                };
                timer.Start();
                print.PerformClick();
                timer.Dispose();

                // Both sides are sorted first, so only which report parts appear is compared, not
                // the order they are listed in.
                Assert.Equal(document.GetSupportedReportComponents().Select(c => c.Name).OrderBy(n => n), listed.OrderBy(n => n));
            }
        }

        [Fact]
        public void EditPropertiesSlidesOutThePropertiesOfTheSelectedRecord()
        {
            using (var main = new MDIParentForm())
            {
                main.Show();
                DocumentParent document = Open("Properties.pwv");
                DataExplorer explorer = document.DataExplorer;
                DataNode record = document.Model.GetAllRecordNodes().Single();
                // Selects the record's own node in the tree, so the properties shown belong to the
                // record itself and not to one of its channels.
                explorer.TreeView.SelectedNode = explorer.TreeView.FindTreeNodeByDataNode(record);
                Wait();

                explorer.ShowPropertiesForm();
                Wait();
                // Showing the properties form slides it out as the dock panel's active auto-hide
                // content rather than docking it.
                Assert.Same(explorer.PropertiesForm, explorer.DockPanel.ActiveAutoHideContent);
                Assert.IsType<RecordProperties>(explorer.PropertiesForm.Controls.OfType<PropertyGrid>().Single().SelectedObject);
            }
        }

        /// <summary>
        /// A tool window slid out and clicked into (Properties, Harmonic analysis) slides back when
        /// another pane of the window is clicked; Mono tells it no Leave.
        /// </summary>
        [Fact]
        public void SlidOutToolWindowSlidesBackWhenAnotherPaneIsClicked()
        {
            using (var main = new MDIParentForm())
            {
                main.Show();
                DocumentParent document = Open("Slide.pwv");
                DataExplorer explorer = document.DataExplorer;
                explorer.ShowPropertiesForm();
                Wait();
                Assert.Same(explorer.PropertiesForm, explorer.DockPanel.ActiveAutoHideContent);

                // The dock panel's non-public auto-hide window acts as a message filter; it is
                // called directly here with a click aimed at the tree view, just as the filter
                // would see that click.
                var window = (IMessageFilter)typeof(DockPanel).GetProperty("AutoHideWindow", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                    .GetValue(explorer.DockPanel, null);
                // A click message addressed to the data tree's handle, a pane other than the
                // slid-out window.
                Message click = Message.Create(explorer.TreeView.Handle, 0x0201, IntPtr.Zero, IntPtr.Zero);
                window.PreFilterMessage(ref click);

                // Once that click has been filtered, the slid-out window has slid back and no
                // auto-hide content is active.
                Assert.Null(explorer.DockPanel.ActiveAutoHideContent);
            }
        }

        /// <summary>
        /// What the screen shows of a control.
        /// </summary>
        private static int[] OnScreen(Control control)
        {
            // A sliding pane may still reach past the screen's edge, or still be on its way, where
            // XGetImage reads nothing; it is read again once it has come to rest.
            for (int tries = 0; ; tries++)
            {
                Rectangle bounds = control.RectangleToScreen(control.ClientRectangle);
                // Retries up to 50 times, with a Wait between tries, while the control is not
                // wholly on the primary screen; after that it reads the screen anyway.
                if (tries < 50 && !Screen.PrimaryScreen.Bounds.Contains(bounds))
                {
                    Wait();
                    continue;
                }
                using (var picture = new Bitmap(bounds.Width, bounds.Height))
                {
                    try
                    {
                        using (Graphics graphics = Graphics.FromImage(picture))
                            graphics.CopyFromScreen(bounds.Location, Point.Empty, bounds.Size);
                    }
                    catch (InvalidOperationException) when (tries < 50)
                    {
                        Wait();
                        continue;
                    }
                    // Pixels in row-major order: index i is column i % width on row i / width;
                    // with a width of 3, index 4 is (1, 1).
                    return Enumerable.Range(0, bounds.Width * bounds.Height).Select(i => picture.GetPixel(i % bounds.Width, i / bounds.Width).ToArgb()).ToArray();
                }
            }
        }

        /// <summary>
        /// Hovers the first point of the chart found down the column at x.
        /// </summary>
        private static void Hover(ChartFX.WinForms.Chart chart, int x)
        {
            bool point = false;
            // The chart's own MouseMove event reports what the pointer is over; the flag records
            // whether that is a data point.
            ChartFX.WinForms.HitTestEventHandler hit = (sender, e) => point = e.HitType == ChartFX.WinForms.HitType.Point;
            chart.MouseMove += hit;
            MethodInfo move = typeof(Control).GetMethod("OnMouseMove", BindingFlags.Instance | BindingFlags.NonPublic);
            // Moves down the column from the top, one pixel at a time, through the protected
            // OnMouseMove, stopping at the first row that hits a point.
            for (int y = 0; y < chart.Height && !point; y++)
                move.Invoke(chart, new object[] { new MouseEventArgs(MouseButtons.None, 0, x, y, 0) });
            // The handler is removed before asserting, so a failed hover does not leave it
            // attached to the chart.
            chart.MouseMove -= hit;
            Assert.True(point, "no point at x = " + x);
            Wait();
        }

        /// <summary>
        /// The Harmonic analysis pane, slid out once before and out again with its tab clicked,
        /// shows the spectrum of each interval hovered on the trend, under its text.
        /// </summary>
        [Fact]
        public void HarmonicAnalysisPaneShowsTheSpectrumOfEachHoveredInterval()
        {
            using (var main = new MDIParentForm())
            {
                // Each new window is shown further down the screen than the one before it, so the
                // tests' main window is put at the top where the whole pane can be read.
                main.StartPosition = FormStartPosition.Manual;
                main.Location = Point.Empty;
                main.Show();
                IGuiController controller = main;
                controller.OpenFile(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Samples", "SampleData2.pwv"));
                Wait();
                DocumentParent document = controller.GetActiveDocument();
                RecordAnalyzer analyzer = document.GetActiveAnalyzer();
                // Checks the channel for the 3rd voltage harmonic among the record's logging data,
                // so the trend and the harmonic pane have data to show.
                analyzer.RecordDataNode.GetAllChildren().First(n => n.DataNodeType == DataNodeType.LoggingData && n.ActualData is PQChannel
                    && ((PQChannel)n.ActualData).QuantityInfo.QuantityType == QuantityType.VoltageHarmonic && ((PQChannel)n.ActualData).QuantityInfo.HarmonicNumber == 3).CheckState = ChkState.Checked;
                Wait();
                ChartFX.WinForms.Chart trend = DocumentParentTests.Find<ChartFX.WinForms.Chart>(analyzer).Single(c => c.Visible);
                // The harmonic analysis pane is the only tool window that acts as a chart tooltip.
                BaseToolbar pane = document.ToolWindows.Single(w => w is IChartTooltip);
                ChartFX.WinForms.Chart spectrum = DocumentParentTests.Find<ChartFX.WinForms.Chart>(pane).Single();

                // Slides the pane out once and back again before its tab is clicked; that earlier
                // slide is part of the behaviour under test.
                pane.DockPanel.ActiveAutoHideContent = pane;
                Wait();
                pane.DockPanel.ActiveAutoHideContent = null;
                Wait();

                // Its tab clicked, the pane stays out once the mouse has left for the document.
                AutoHideStripBase strip = DocumentParentTests.Find<AutoHideStripBase>(document).Single();
                MethodInfo hitTest = strip.GetType().GetMethod("HitTest", BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { typeof(Point) }, null);
                // Scans down the column at x = 10 of the auto-hide strip until the strip's own
                // HitTest names this pane, which gives a point on its tab.
                Point tab = Enumerable.Range(0, strip.Height).Select(y => new Point(10, y)).First(p => hitTest.Invoke(strip, new object[] { p }) == pane);
                // The real cursor is moved onto the tab before the mouse press is raised, so the
                // strip sees the pointer where the press happens.
                Cursor.Position = strip.PointToScreen(tab);
                Wait();
                typeof(Control).GetMethod("OnMouseDown", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(strip, new object[] { new MouseEventArgs(MouseButtons.Left, 1, tab.X, tab.Y, 0) });
                // Moves the cursor into the document, near the bottom middle of the client area,
                // then waits three times so any slide-back on the mouse leaving would already have
                // happened.
                Cursor.Position = main.PointToScreen(new Point(main.ClientSize.Width / 2, main.ClientSize.Height - 5));
                for (int i = 0; i < 3; i++)
                    Wait();

                Hover(trend, trend.Width / 4);
                Assert.Same(pane, pane.DockPanel.ActiveAutoHideContent);
                // Hovering a quarter and then three quarters of the way across the trend picks two
                // different intervals, so the spectrum's pixels must change between them.
                int[] first = OnScreen(spectrum);
                Hover(trend, trend.Width * 3 / 4);
                Assert.NotEqual(first, OnScreen(spectrum));
                // A label drawn in a single colour has no visible text, so more than one distinct
                // colour is required.
                Assert.True(OnScreen(DocumentParentTests.Find<Label>(pane).Single()).Distinct().Count() > 1, "the pane's text is not drawn");
            }
        }

        [Fact]
        public void ToolWindowsSharingAPaneHaveTabs()
        {
            // The annotation explorer is turned on so that it shares a pane with the data
            // explorer; the old value is put back in the finally block.
            bool annotations = _options.Display.ShowAnnotationExplorer;
            _options.Display.ShowAnnotationExplorer = true;
            try
            {
                using (var main = new MDIParentForm())
                {
                    main.Show();
                    DocumentParent document = Open("Annotations.pwv");
                    DockPane pane = document.DataExplorer.Pane;
                    // The data explorer and the annotation explorer: exactly two tool windows in
                    // the shared pane.
                    Assert.Equal(2, pane.Contents.Count);
                    Control strip = pane.Controls.OfType<DockPaneStripBase>().Single();
                    Assert.True(strip.Height > 10, "tool window tab strip is " + strip.Height + " px high");
                    pane.ActiveContent = document.DataExplorer;
                    Assert.True(document.DataExplorer.Visible);
                }
            }
            finally
            {
                _options.Display.ShowAnnotationExplorer = annotations;
            }
        }

        /// <summary>
        /// Posts the message to the control's window as the mouse's and the keyboard's are (Mono's
        /// message queue), so the program's message loop takes it.
        /// </summary>
        private static void Post(Control control, int message, int wParam, int lParam)
        {
            // Mono's internal XplatUI and Msg types, found by name in the WinForms assembly and
            // called through reflection.
            Type xplatUI = typeof(Control).Assembly.GetType("System.Windows.Forms.XplatUI");
            Type msg = typeof(Control).Assembly.GetType("System.Windows.Forms.Msg");
            MethodInfo post = xplatUI.GetMethod("PostMessage", BindingFlags.NonPublic | BindingFlags.Static, null, new[] { typeof(IntPtr), msg, typeof(IntPtr), typeof(IntPtr) }, null);
            // Enum.ToObject turns the plain message number into the Msg enum type that PostMessage
            // expects.
            post.Invoke(null, new object[] { control.Handle, Enum.ToObject(msg, message), (IntPtr)wParam, (IntPtr)lParam });
        }

        /// <summary>
        /// A click in the middle of the area, posted as the mouse's is.
        /// </summary>
        private static void Click(Control control, System.Drawing.Rectangle area)
        {
            // Packs the area's centre as the mouse messages do, y in the high 16 bits and x in the
            // low; for Left 10, Top 20, Width 40, Height 10 that is (25 << 16) | 30 = 1638430.
            int at = ((area.Top + area.Height / 2) << 16) | (area.Left + area.Width / 2);
            // Posts the press and then the release of the click, both at the same point.
            Post(control, 0x201, 1, at);
            Post(control, 0x202, 0, at);
        }

        /// <summary>
        /// The data tree's menu item that opens the voltage quality criteria of the document's record.
        /// </summary>
        private static ToolStripItem CriteriaMenuItem(DocumentParent document)
        {
            TreeViewAdv tree = document.DataExplorer.TreeView;
            // The record node is selected first, because the menu items are built for the current
            // selection.
            tree.SelectedNode = tree.FindTreeNodeByDataNode(document.Model.GetAllRecordNodes().Single());
            var menu = new ToolStrip();
            // The action items are added to a temporary strip that is never shown, only searched
            // for the criteria item by its localized text.
            document.DataExplorer.AppendMenuItems(MenuGroupType.Action, menu.Items, null);
            return menu.Items.Cast<ToolStripItem>().Single(i => i.Text == Localization.GetString("ContextMenuEditEn50160Criteria"));
        }

        /// <summary>
        /// "abc" typed into a cell of the record's voltage quality criteria and left for another
        /// cell, by a click or by Enter: the program's exception handler (as Main joins it) logs
        /// the error and shows it, and the criteria window stays open.
        /// </summary>
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void CriteriaCellMistakeLeavesTheWindowOpenAndTheErrorInTheLog(bool enter)
        {
            var log = new StringWriter();
            var listener = new TextWriterTraceListener(log);
            Trace.Listeners.Add(listener);
            // Joined as Main joins it, so an exception escaping the grid's edit reaches the
            // program's own handler; it is removed again in the finally block.
            Application.ThreadException += Program.ShowThreadException;
            try
            {
                using (var main = new MDIParentForm())
                {
                    main.Show();
                    ToolStripItem criteria = CriteriaMenuItem(Open("Criteria.pwv"));

                    string shown = null;
                    bool openAfterwards = false;
                    int ticks = 0;
                    var timer = new System.Windows.Forms.Timer { Interval = 100 };
                    // Steps run on each tick while the criteria window is open: close any other
                    // modal window (the error) and note its title; otherwise type "abc" into the
                    // cell once; otherwise, once the error has been seen or after 100 ticks (about
                    // ten seconds), finish.
                    timer.Tick += delegate
                    {
                        VoltageQualityCriteriaForm form = Application.OpenForms.OfType<VoltageQualityCriteriaForm>().SingleOrDefault();
                        if (form == null) return;
                        // Any modal form other than the criteria window is taken to be the error
                        // the handler shows.
                        Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal && f != form);
                        DataGridView grid = DocumentParentTests.Find<DataGridView>(form).First(g => g.Visible);
                        if (box != null)
                        {
                            shown = box.Text;
                            box.Close();
                        }
                        else if (shown == null && !grid.IsCurrentCellInEditMode)
                        {
                            // Column 1 of row 0 is edited; the click goes to column 1 of row 1, so
                            // either Enter or the click leaves the edited cell.
                            grid.CurrentCell = grid[1, 0];
                            grid.BeginEdit(true);
                            grid.EditingControl.Text = "abc";
                            // Marks the cell dirty, so leaving it commits the text and the grid
                            // validates it.
                            grid.NotifyCurrentCellDirty(true);
                            if (enter)
                                Post(grid.EditingControl, 0x100, (int)Keys.Enter, 0);
                            else
                                Click(grid, grid.GetCellDisplayRectangle(1, 1, false));
                        }
                        else if (shown != null || ++ticks > 100)
                        {
                            timer.Stop();
                            // Whether the criteria window is still visible after the error is what
                            // the test asserts.
                            openAfterwards = form.Visible;
                            // Cancels the bad edit before closing, so the "abc" value is not
                            // committed again when the form closes.
                            grid.CancelEdit();
                            form.Close();
                        }
                    };
                    timer.Start();
                    criteria.PerformClick();
                    timer.Dispose();

                    Assert.Equal(Localization.GetString("UnhandledExceptionTitle"), shown);
                    Assert.True(openAfterwards);
                    // The handler writes its log line through Trace, which the listener added
                    // above copies into this writer.
                    Assert.Contains("] Main: ", log.ToString());
                }
            }
            finally
            {
                Application.ThreadException -= Program.ShowThreadException;
                Trace.Listeners.Remove(listener);
            }
        }

        /// <summary>
        /// OK in the criteria window of the EN 50160 sample, nothing changed: the record keeps its
        /// criteria, and its EN 50160 report still judges the short and the long interruptions.
        /// </summary>
        [Fact]
        public void CriteriaWindowOkWithNothingChangedKeepsTheRecordsCriteria()
        {
            using (var main = new MDIParentForm())
            {
                main.Show();
                IGuiController controller = main;
                controller.OpenFile(SampleFilesTests.Sample("SampleData.pwv"));
                Wait();
                DocumentParent document = controller.GetActiveDocument();
                var record = (PQDataSingleRecord)document.Model.GetAllRecordNodes().Single().ActualData;
                // Deep copies taken before the window opens, so the comparison is against the
                // criteria as they were and not against the same objects.
                var before = record.PQRecord.PQVoltageQualityData.CriteriaList.Select(c => c.GetUniqueDeepCopy()).ToList();

                var timer = new System.Windows.Forms.Timer { Interval = 100 };
                timer.Tick += delegate
                {
                    VoltageQualityCriteriaForm form = Application.OpenForms.OfType<VoltageQualityCriteriaForm>().SingleOrDefault();
                    // Waits until the criteria window is open, then presses its OK button once,
                    // with nothing changed.
                    if (form == null) return;
                    timer.Stop();
                    ((Button)form.AcceptButton).PerformClick();
                };
                timer.Start();
                CriteriaMenuItem(document).PerformClick();
                timer.Dispose();

                var after = record.PQRecord.PQVoltageQualityData.CriteriaList;
                Assert.Equal(before.Count, after.Count);
                // Every original criterion must still be there; the counts are checked equal
                // first, so nothing can have been added either.
                Assert.All(before, c => Assert.Contains(c, after));
                // Builds the EN 50160 report for the record and reads its summary rows from the
                // report's data store.
                var summary = ((IEnumerable)ReportGeneratorFactory.GetReportGenerator(PQStandard.EN_50160).CreateReportFor(record, null)
                    .DataStore["SummaryRow"]).Cast<EN50160HarmonicRow>().ToList();
                // Rows for short and long interruptions begin with the localized event name
                // followed by " (", so their presence shows those criteria were still judged.
                Assert.Contains(summary, r => r.HarmNo.StartsWith(Localization.GetEventType(EventType.ShortInterruption) + " ("));
                Assert.Contains(summary, r => r.HarmNo.StartsWith(Localization.GetEventType(EventType.LongInterruption) + " ("));
            }
        }
    }
}
