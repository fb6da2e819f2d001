/*
 * A Windows Forms control that draws an event timeline as two stacked axes: a thin master strip
 * over the full range with the current selection shaded, and a padded detail view of the selected
 * range split into phase rows. SetEvents stores a start-sorted copy of the events, gives the
 * master its range with a single phase, and then reapplies the current selection through ScrollTo,
 * which sets the detail window. OnPaint lays out the strip, labels and axes and draws both
 * renderers from the same list. When the event under the mouse changes, it raises EventHovered and
 * highlights that event.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Elsalix.PowerView.Common;
using System.ComponentModel;

namespace Elsalix.PowerView.Controls
{
    public partial class EventChart : Control, Elsalix.PowerView.Controls.IEventChart
    {
        private int _numberOfPhases;
        private readonly AxisRenderer _masterChart;
        private readonly AxisRenderer _detailChart;

        #region Events
        [Description("Raised when mouse has moved over an event in this chart.")]
        public event EventHandler<ChartEventInfoEventArgs> EventHovered;

        protected virtual void OnEventHovered(IEventInfo e)
        {
            EventHandler<ChartEventInfoEventArgs> handler = EventHovered;
            if (handler != null)
                handler(this, new ChartEventInfoEventArgs(e));
        }
        #endregion

        private DateTime _selectionStart;
        public DateTime SelectionStart
        {
            get { return _selectionStart; }
        }

        private DateTime _selectionStop;
        public DateTime SelectionStop
        {
            get { return _selectionStop; }
        }

        public EventChart()
        {
            // User painting with double buffering, plus a full repaint on resize because the
            // layout depends on the client size.
            SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);

            // The master merges all phases into one row; the detail view separates phases and
            // signal levels and pads its window.
            _masterChart = new AxisRenderer(this, new SimpleEventRenderer(), AxisRenderer.RenderOptions.RenderAllPhasesAsOne);
            _detailChart = new AxisRenderer(this, new SimpleEventRenderer(), AxisRenderer.RenderOptions.RenderByPhaseNoAndEventType | AxisRenderer.RenderOptions.AddPadding);
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        private readonly object _listLock = new object();
        private readonly List<IEventInfo> _eventInfoList = new List<IEventInfo>();
        private Comparer<DateTime> dateTimeComparer = Comparer<DateTime>.Default;

        /// <summary>
        /// Sorts by ascending start time, the order the gap and group walks in AxisRenderer depend
        /// on.
        /// </summary>
        private int CompareByStartTime(IEventInfo first, IEventInfo second)
        {
            return dateTimeComparer.Compare(first.Start, second.Start);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            var bounds = GetControlBounds(ClientRectangle);
            DrawChartBackground(e.Graphics, bounds);

            // Span stays TimeSpan.MinValue until SetEvents has run, so only the background is
            // drawn before that.
            if (_masterChart.Span == TimeSpan.MinValue)
                return;

            Rectangle scrollbarBounds = GetScrollbarBounds(bounds);
            var axesBounds = GetAxesBounds(bounds, scrollbarBounds);
            // A control too small for any axes stops after the background.
            if (axesBounds.Width <= 0 || axesBounds.Height <= 0) return;

            _masterChart.Draw(e.Graphics, scrollbarBounds, _eventInfoList);
            _detailChart.Draw(e.Graphics, axesBounds, _eventInfoList);
        }

        private IEventInfo _previousHoveredEvent;
        /// <summary>
        /// Compares by reference, so the event is raised and the highlight changes only when a
        /// different event is under the cursor. Moving off every event gives null, which clears the
        /// highlight.
        /// </summary>
        private void RaiseHoverEvent(System.Drawing.Point cursor)
        {
            IEventInfo e = null;
            if (_detailChart.Bounds.Contains(cursor))
                e = _detailChart.GetEventAt(cursor);
            if (!ReferenceEquals(e, _previousHoveredEvent))
            {
                OnEventHovered(e);
                HighlightEvent(e);
                _previousHoveredEvent = e;
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            RaiseHoverEvent(e.Location);
            base.OnMouseMove(e);
        }

        public void HighlightEvent(IEventInfo e)
        {
            _detailChart.Highlight(e);
            Invalidate();
        }

        private void DrawChartBackground(Graphics g, Rectangle bounds)
        {
            g.FillRectangle(SystemBrushes.Control, bounds);
            g.DrawRectangle(SystemPens.ControlDark, bounds);
        }

        private int LeftRightMargins
        {
            get { return 40; }
        }

        private Rectangle GetControlBounds(Rectangle rectangle)
        {
            rectangle.Inflate(-1, -1);
            return rectangle;
        }

        private Rectangle GetScrollbarBounds(Rectangle controlBounds)
        {
            controlBounds.Inflate(-LeftRightMargins, 0);
            controlBounds.Height = 16;
            controlBounds.Y += 10;
            return controlBounds;
        }

        private Rectangle GetAxesBounds(Rectangle controlBounds, Rectangle scrollbarBounds)
        {
            // The axes start below the strip and its tick labels and end above the detail labels.
            // Each label height depends on whether that axis shows dates.
            int top = scrollbarBounds.Bottom + GetLabelsHeight(_masterChart.ShowDate);
            controlBounds.Inflate(-LeftRightMargins, 0);
            controlBounds.Height -= top;
            controlBounds.Y = top;
            controlBounds.Height -= GetLabelsHeight(_detailChart.ShowDate);
            return controlBounds;
        }

        /// <summary>
        /// Label height is the larger of 14 and font size plus 6, doubled when a date line is
        /// shown, plus 12. A 9 pt font with dates gives 15 * 2 + 12 = 42.
        /// </summary>
        private int GetLabelsHeight(bool showDate)
        {
            int height = 14;
            if (Font.Size + 6 > height)
                height = (int)(Font.Size + 6);
            if(showDate)
                height *= 2;
            return height + 12;
        }

        /// <summary>
        /// Used until SetLocalization supplies another. It labels phase 0 LN and every other phase
        /// L followed by its number.
        /// </summary>
        private IGraphLocalization _localization = new DummyLocalization();
        public void SetLocalization(IGraphLocalization localization)
        {
            _localization = localization;
        }

        private class DummyLocalization : IGraphLocalization
        {
            public string GetPhase(int phaseNo)
            {
                if (phaseNo == 0) return "LN";
                return "L" + phaseNo.ToString();
            }

            public string GetDateFormat()
            {
                return "d.M.yyyy";
            }

            public string GetTimeFormat()
            {
                return "HH:mm:ss";
            }
            public string GetTimeMsFormat()
            {
                return "HH:mm:ss.fff";
            }
        }

        public interface IGraphLocalization
        {
            string GetPhase(int phaseNo);
            string GetDateFormat();
            string GetTimeFormat();
            string GetTimeMsFormat();
        }

        /// <summary>
        /// Runs under the list lock. The master always gets one phase, while the stored phase count
        /// reaches the detail view through ScrollTo, which reapplies the unchanged current
        /// selection.
        /// </summary>
        public void SetEvents(IEnumerable<IEventInfo> eventInfoList, DateTime start, DateTime stop, Int32 numberOfPhases)
        {
            lock (_listLock)
            {
                _eventInfoList.Clear();
                _eventInfoList.AddRange(eventInfoList);
                _eventInfoList.Sort(CompareByStartTime);
                this._numberOfPhases = numberOfPhases;
                this._masterChart.SetEvents(start, stop, 1);
                ScrollTo(_selectionStart, _selectionStop);
            }
            Invalidate();
        }

        /// <summary>
        /// Sets the selection shaded on the master strip and the detail window, then repaints.
        /// </summary>
        public void ScrollTo(DateTime from, DateTime to)
        {
            _selectionStart = from;
            _selectionStop = to;
            _detailChart.SetEvents(from, to, this._numberOfPhases);
            Invalidate();
        }

        public void ZoomIn(DateTime time)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public void ZoomOut(DateTime time)
        {
            throw new Exception("The method or operation is not implemented.");
        }
    }
}
