using System;
using System.Reflection;
using System.Windows.Forms;
using ChartFX.WinForms;
using Elsalix.PowerView.Analyzer;
using Elsalix.PowerView.Common;
using Elsalix.PowerView.PQ;
using Xunit;

namespace PowerView.Tests.Analyzer
{
    /// <summary>
    /// Right-button scrolling and zooming out of a chart as its chart data joins them: a voltage
    /// pane over a current pane, X axis 0..1000 (step 10), current axis 0..100 (step 1), in a
    /// 600x400 chart whose mouse events hit-test as the chart does.
    /// </summary>
    public class ChartZoomManagerTests : IDisposable
    {
        private class MouseChart : Chart
        {
            public void Down(int x, int y) { OnMouseDown(new MouseEventArgs(MouseButtons.Right, 1, x, y, 0)); }
            public void Move(double x, double y) { OnMouseMove(new MouseEventArgs(MouseButtons.Right, 0, (int)Math.Round(x), (int)Math.Round(y), 0)); }
            public void Up(int x, int y) { OnMouseUp(new MouseEventArgs(MouseButtons.Right, 1, x, y, 0)); }
        }

        private readonly MDIParentForm _main = new MDIParentForm();
        private readonly bool _zoomMode = SettingsHelper<ViewOptions>.Current.Display.ChartZoomMode;
        private readonly MouseChart _chart = new MouseChart { Width = 600, Height = 400 };
        private readonly ChartData _chartData;
        private readonly IChartZoomManager _manager;
        private readonly Axis _current;
        private readonly int _x0, _y0, _plotX;
        private int _zoomChanged;

        public ChartZoomManagerTests()
        {
            // The main window has its handle, as in the program: work queued from the chart goes to it.
            GC.KeepAlive(_main.Handle);
            _chartData = ChartDataFactory.Create(_chart, ChartDataFactory.Axis(QuantityType.Voltage, Unit.Volts), ChartDataFactory.Axis(QuantityType.Current, Unit.Amps));
            _current = _chart.Panes[1].AxisY;
            _chart.AxisX.Min = 0;
            _chart.AxisX.Max = 1000;
            _chart.AxisX.Step = 10;
            _chart.AxisY.Min = 0;
            _chart.AxisY.Max = 50;
            _current.Min = 0;
            _current.Max = 100;
            _current.Step = 1;
            // On the current axis line, half way up its pane, and in the empty plot beside it.
            _x0 = _chart.AxisX.ValueToPixel(0) - 3;
            _y0 = _current.ValueToPixel(50);
            _plotX = _chart.AxisX.ValueToPixel(500);
            _manager = _chartData.ChartZoomManager;
            _manager.ZoomChanged += delegate { _zoomChanged++; };
        }

        public void Dispose()
        {
            // A right press opens the chart's menu, which under Mono holds the keyboard until a
            // click elsewhere dismisses it: dismissed here as by that click, so that later tests'
            // keys reach their windows.
            object menu = typeof(Application).GetField("keyboard_capture", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            if (menu != null)
                typeof(ToolStrip).GetMethod("Dismiss", BindingFlags.NonPublic | BindingFlags.Instance, null, Type.EmptyTypes, null).Invoke(menu, null);
            _chartData.Dispose();
            _chart.Dispose();
            _main.Dispose();
            SettingsHelper<ViewOptions>.Current.Display.ChartZoomMode = _zoomMode;
        }

        private static string View(Axis axis)
        {
            double min, max;
            axis.GetScrollView(out min, out max);
            return Math.Round(min) + ".." + Math.Round(max);
        }

        [Fact]
        public void RightDragOnAPanesAxisScrollsTheXAxisAndThatPaneByWholeSteps()
        {
            _chart.AxisX.Zoom(100, 200);
            _current.Zoom(20, 40);
            double stepX = _chart.AxisX.Step * _chart.AxisX.PixelsPerUnit;
            double stepY = _current.Step * _current.PixelsPerUnit;
            int x0 = _x0, y0 = _y0;

            _chart.Down(x0, y0);
            Assert.Equal(Cursors.SizeAll, _main.Cursor);
            _chart.Move(x0, y0);
            // 2.6 steps left and 2.4 steps down: the X view moves 3 steps on, the Y view 2.
            _chart.Move(x0 - 2.6 * stepX, y0 + 2.4 * stepY);
            Assert.Equal("130..230", View(_chart.AxisX));
            Assert.Equal("22..42", View(_current));

            // Half a step back is too little; a further 0.6 step adds up to one step back.
            _chart.Move(x0 - 2.1 * stepX, y0 + 2.4 * stepY);
            Assert.Equal("130..230", View(_chart.AxisX));
            _chart.Move(x0 - 1.5 * stepX, y0 + 2.4 * stepY);
            Assert.Equal("120..220", View(_chart.AxisX));

            // After more than three moves the release is no click: nothing zooms out.
            _chart.Up(x0, y0);
            Assert.Equal("120..220", View(_chart.AxisX));
            Assert.Equal("22..42", View(_current));
            Assert.Equal(Cursors.Default, _main.Cursor);
        }

        [Fact]
        public void RightDragOnTheEmptyPlotScrollsNothing()
        {
            _chart.AxisX.Zoom(100, 200);
            _chart.Down(_plotX, _y0);
            _chart.Move(_plotX, _y0);
            _chart.Move(_plotX - 200, _y0);

            Assert.Equal("100..200", View(_chart.AxisX));
        }

        [Theory]
        [InlineData(100, 200, "90..210", true)]   // a tenth wider at both ends
        [InlineData(0, 100, "0..110", true)]      // the low end already at the axis minimum
        [InlineData(950, 1000, "940..1000", true)] // at the maximum; a tenth (5) is less than a step (10)
        [InlineData(0, 950, "0..1000", false)]    // the whole range: zoom mode goes off
        public void ShortRightClickZoomsOutOneStep(double min, double max, string view, bool zoomModeAfter)
        {
            _chart.Zoom = true;
            SettingsHelper<ViewOptions>.Current.Display.ChartZoomMode = true;
            _chart.AxisX.Zoom(min, max);

            _chart.Down(_x0, _y0);
            _chart.Up(_x0, _y0);

            Assert.Equal(view, View(_chart.AxisX));
            Assert.Equal(zoomModeAfter, SettingsHelper<ViewOptions>.Current.Display.ChartZoomMode);
            Assert.Equal(1, _zoomChanged);
        }

        // The chart's menu opens only for a right press held half a second without dragging.
        [Theory]
        [InlineData(0, 0, true)]
        [InlineData(600, 0, false)]
        [InlineData(600, 6, true)]
        public void OnlyAHeldRightPressCountsAsAMenuClick(int holdMilliseconds, int moves, bool tooShort)
        {
            _chart.Down(_x0, _y0);
            for (int i = 0; i < moves; i++)
                _chart.Move(_x0, _y0 - i);
            System.Threading.Thread.Sleep(holdMilliseconds);
            _chart.Up(_x0, _y0);

            Assert.Equal(tooShort, _manager.WasClickTooShort);
        }

        [Fact]
        public void ZoomOffUnzoomsEveryPaneAndTheXAxis()
        {
            _manager.Zoom = true;
            _chart.AxisX.Zoom(100, 200);
            _chart.AxisY.Zoom(20, 40);
            _current.Zoom(2, 4);

            _manager.Zoom = false;

            Assert.False(_chart.Zoom);
            Assert.False(SettingsHelper<ViewOptions>.Current.Display.ChartZoomMode);
            Assert.Equal("0..1000", View(_chart.AxisX));
            Assert.Equal("0..50", View(_chart.AxisY));
            Assert.Equal("0..100", View(_current));
            Assert.Equal(2, _zoomChanged);
        }
    }
}
