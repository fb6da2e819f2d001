/*
 * Draws one time axis of the event chart. PrecalculateValues turns the bounds into row heights and
 * a seconds-per-pixel scale, and TimeToPixel maps times onto that scale. Draw paints the frame, a
 * shaded event-group band, placeholder fills for gaps in each phase row, the events and, in
 * all-phases-as-one mode, the parent's selection. SetEvents must run before Draw, because it sets
 * the time window, optional padding and phase numbering that the pixel calculations read. The
 * offset delegate picked in the constructor places rows by phase and signal level, by phase only,
 * or on one merged row, and Draw rebuilds the event map that GetEventAt hit-tests against.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Elsalix.PowerView.Common;

namespace Elsalix.PowerView.Controls
{
    public partial class EventChart
    {
        private class AxisRenderer
        {
            private readonly EventChart _parent;
            private readonly ISingleEventRenderer _eventRenderer;
            private readonly ISingleEventRenderer _highlightRenderer;
            private readonly RenderOptions _renderOptions;

            /// <summary>
            /// Flags tested with bitwise checks. AddPadding can be combined with one layout value.
            /// If both RenderByPhaseNoOnly and RenderAllPhasesAsOne are set, the constructor picks
            /// the phase-only offset, but PrecalculateValues still collapses to a single row.
            /// </summary>
            [Flags]
            public enum RenderOptions
            {
                None = 0,
                RenderByPhaseNoAndEventType = 1,
                RenderByPhaseNoOnly = 2,
                RenderAllPhasesAsOne = 4,
                AddPadding = 256
            }

            #region Properties

            /// <summary>
            /// Row count used for layout. SetEvents sets it, and PrecalculateValues overwrites it
            /// with 1 in all-phases-as-one mode.
            /// </summary>
            private int _numberOfPhases;
            /// <summary>
            /// Subtracted from an event's PhaseNo to get its row index. It is 0 when there are two
            /// phases and 1 otherwise.
            /// </summary>
            private int _phaseIdxOffset;
            /// <summary>
            /// Chosen once in the constructor; turns a row index and a signal level into the y
            /// coordinate handed to the event renderer.
            /// </summary>
            private readonly EventOffsetCalculator _getEventOffset;

            /// <summary>
            /// Rebuilt from the drawn events on each Draw and reset to null before the early
            /// returns, so GetEventAt finds nothing when the last paint drew no events.
            /// </summary>
            private EventMap _eventMap;
            public EventMap EventMap { get { return _eventMap; } }

            /// <summary>
            /// When set, Draw paints every event with the highlight renderer and then redraws this
            /// one with the normal renderer on top.
            /// </summary>
            private IEventInfo _highlightedEvent;

            public TimeSpan Span
            {
                get { return _span; }
            }

            public Boolean ShowDate
            {
                // True when the displayed window crosses midnight; DrawGrid then puts the date on
                // a line above each tick time, and the owning control doubles the label height.
                get { return _startTime.Date != _stopTime.Date; }
            }

            public Boolean ShowMillisec
            {
                // Under a minute of span, tick labels switch to the format with milliseconds.
                get { return _span.TotalSeconds < 60; }
            }

            /// <summary>
            /// Recomputes the layout from the bounds on every Draw. With several levels, each phase
            /// gets an equal stripe of 95% of the height, split into five event rows. For example,
            /// height 200 with 4 phases gives stripe 47.5, eventHeight (int)47.5/5 = 9 and a first
            /// offset of Top + 22. In single-row mode the one stripe fills the height minus small
            /// margins.
            /// </summary>
            private void PrecalculateValues(Rectangle bounds)
            {
                _precalc.axesBounds = bounds;
                _precalc.numberOfEventLevels = 5;
                // Merging all phases forces one row and one level, replacing the phase count given
                // to SetEvents.
                if ((_renderOptions & RenderOptions.RenderAllPhasesAsOne) > 0)
                {
                    _numberOfPhases = 1;
                    _precalc.numberOfEventLevels = 1;
                }

                _precalc.totalSpanSeconds = _span.TotalSeconds;
                _precalc.scaleFactor = bounds.Width / _precalc.totalSpanSeconds;

                _precalc.height = bounds.Height * 0.95;
                _precalc.width = bounds.Width;

                if (_precalc.numberOfEventLevels > 1)
                {
                    _precalc.stripeHeight = _precalc.height / _numberOfPhases;
                    _precalc.eventHeight = (Int32)_precalc.stripeHeight / _precalc.numberOfEventLevels;
                    _precalc.firstPhaseOffset = (Int32)(bounds.Top + _precalc.eventHeight * 2.5);
                }
                else
                {
                    _precalc.stripeHeight = _precalc.height - 2;
                    _precalc.eventHeight = (Int32)_precalc.stripeHeight - 4;
                    _precalc.firstPhaseOffset = bounds.Top + 4;
                }

                // TimeToPixel divides by this value. It is zero when the span is zero, which is
                // why Draw stops before placing any event in that case.
                _precalc.seconds_per_pixel = _precalc.totalSpanSeconds / _precalc.width;
            }

            private readonly Precalculated _precalc = new Precalculated();

            #endregion

            #region Fields

            private DateTime _startTime = DateTime.MinValue;
            private DateTime _stopTime = DateTime.MinValue;
            private TimeSpan _span = TimeSpan.MinValue;

            private DateTime _eventGroupStartTime = DateTime.MinValue;
            private DateTime _eventGroupStopTime = DateTime.MinValue;

            #endregion

            /// <summary>
            /// The highlight renderer is fixed here, whatever renderer is passed in. The offset
            /// calculator defaults to placement by phase and signal level. RenderByPhaseNoOnly is
            /// tested before RenderAllPhasesAsOne, so it wins if both are set.
            /// </summary>
            public AxisRenderer(EventChart parentGraph, ISingleEventRenderer eventRenderer, RenderOptions renderOptions)
            {
                _parent = parentGraph;
                _eventRenderer = eventRenderer;
                _highlightRenderer = new SimpleEventRenderer(true);
                _renderOptions = renderOptions;

                _getEventOffset = GetEventOffsetWithSignalLevel;
                if ((renderOptions & RenderOptions.RenderByPhaseNoOnly) == RenderOptions.RenderByPhaseNoOnly)
                {
                    _getEventOffset = GetEventOffset;
                }
                else if ((renderOptions & RenderOptions.RenderAllPhasesAsOne) == RenderOptions.RenderAllPhasesAsOne)
                {
                    _getEventOffset = GetEventOffsetDummy;
                }
            }

            #region Drawing

            /// <summary>
            /// Order matters. Layout is precalculated first because the axes, grid and TimeToPixel
            /// read it. Events are drawn after the gap fills and grid so they sit on top, and the
            /// highlighted event is drawn last, over the rest.
            /// </summary>
            public void Draw(Graphics g, Rectangle bounds, List<IEventInfo> eventInfoList)
            {
                // In all-phases-as-one mode the whole list is drawn unfiltered, no event-group
                // band is shaded, and the parent's selection is overlaid.
                Boolean renderingMaster = (_renderOptions & RenderOptions.RenderAllPhasesAsOne) == RenderOptions.RenderAllPhasesAsOne;

                PrecalculateValues(bounds);
                DrawChartAxes(g);
                _eventMap = null;

                // A zero span gives a zero seconds-per-pixel scale, so only the empty frame is
                // drawn.
                if (_span.TotalSeconds == 0) return;

                List<IEventInfo> events = eventInfoList;
                if (!renderingMaster)
                {
                    events = new List<IEventInfo>();
                    foreach (IEventInfo e in eventInfoList)
                    {
                        // Drops events that ended before the window or start after it. A Stop of
                        // DateTime.MinValue or UnixTime.MinUnixDateTime counts as still open, so
                        // those events are kept. Kept events stay in input order, which the gap
                        // and group walks rely on.
                        if (e.Stop < _startTime && e.Stop != DateTime.MinValue && e.Stop != UnixTime.MinUnixDateTime) continue;
                        if (e.Start > _stopTime) continue;
                        events.Add(e);
                    }
                }

                if (events.Count == 0) return;

                // With a highlight active, every event is first drawn with the highlight renderer,
                // and the highlighted one is then redrawn over it with the normal renderer.
                ISingleEventRenderer renderer = _eventRenderer;
                if (_highlightedEvent != null)
                    renderer = _highlightRenderer;

                if (!renderingMaster)
                    DrawEventGroups(g, events);

                DrawGrid(g);
                DrawNominalValues(g, events, renderer);
                // The map is built from the filtered events only, so hit-testing sees exactly what
                // was drawn.
                _eventMap = EventMap.CreateFrom(events);
                DrawEvents(g, _eventMap.GetChartEvents(), renderer);

                if (_highlightedEvent != null)
                    DrawEvents(g, _eventMap.MapToChart(_highlightedEvent), _eventRenderer);

                if (renderingMaster)
                {
                    DrawSelection(g, _parent.SelectionStart, _parent.SelectionStop);
                }
            }

            /// <summary>
            /// Shades the selected range in a translucent highlight colour. The box is at least 2
            /// px wide so a very short selection stays visible, and it reaches 2 px beyond the top
            /// and bottom of the axes.
            /// </summary>
            private void DrawSelection(Graphics g, DateTime from, DateTime to)
            {
                Int32 pixelFrom = TimeToPixel(from);
                Int32 pixelTo = TimeToPixel(to);
                if (pixelTo - pixelFrom < 2) pixelTo = pixelFrom + 2;
                Rectangle r = new Rectangle(pixelFrom, _precalc.axesBounds.Top - 2, pixelTo - pixelFrom, _precalc.axesBounds.Height + 4);
                using (Brush b = new SolidBrush(Color.FromArgb(96, SystemColors.Highlight)))
                {
                    g.FillRectangle(b, r);
                }
                g.DrawRectangle(SystemPens.Highlight, r);
            }

            private void DrawChartAxes(Graphics g)
            {
                g.FillRectangle(Brushes.White, _precalc.axesBounds);
                g.DrawRectangle(SystemPens.ControlDark, _precalc.axesBounds);
            }

            /// <summary>
            /// Shades the event group in translucent red over the full inner height. The group
            /// window is the unpadded range stored by SetEvents.
            /// </summary>
            private void DrawEventGroups(Graphics g, List<IEventInfo> eventInfoList)
            {
                using (Brush reddish = new SolidBrush(Color.FromArgb(32, Color.Red)))
                {
                    foreach (var range in GetEventGroups(_eventGroupStartTime, _eventGroupStopTime, eventInfoList))
                        g.FillRectangle(reddish, range.From, _precalc.axesBounds.Top + 1, range.Length, _precalc.axesBounds.Height - 1);
                }
            }

            /// <summary>
            /// Keeps the events that overlap the window, then merges starting from the first one:
            /// each following event that starts no later than the running stop can extend it. At
            /// the first event starting after the running stop, the merged range is returned and
            /// the walk ends, so at most one range is produced. Times are clamped to the window.
            /// For example, window 10:00-10:10 with events 09:58-10:02 and 10:01-10:04 gives one
            /// range, 10:00-10:04.
            /// </summary>
            private IEnumerable<IntRange> GetEventGroups(DateTime startTime, DateTime stopTime, List<IEventInfo> eventInfoList)
            {
                List<IEventInfo> filteredList = new List<IEventInfo>();
                foreach (IEventInfo e in eventInfoList)
                {
                    if (e.Stop < startTime) continue;
                    if (e.Start > stopTime) continue;
                    filteredList.Add(e);
                }
                if (filteredList.Count == 0) yield break;
                DateTime eventStartTime = filteredList[0].Start;
                if (eventStartTime < startTime) eventStartTime = startTime;
                DateTime eventStopTime = filteredList[0].Stop;
                if (eventStopTime > stopTime) eventStopTime = stopTime;
                for (int i = 1; i < filteredList.Count; i++)
                {
                    IEventInfo ei = filteredList[i];
                    if (ei.Start > eventStopTime)
                    {
                        yield return new IntRange(TimeToPixel(eventStartTime), TimeToPixel(eventStopTime));
                        yield break;
                    }
                    if (ei.Stop > eventStopTime) eventStopTime = ei.Stop;
                    if (eventStartTime < startTime) eventStartTime = startTime;
                    if (eventStopTime > stopTime) eventStopTime = stopTime;
                }
                yield return new IntRange(TimeToPixel(eventStartTime), TimeToPixel(eventStopTime));
            }

            /// <summary>
            /// For each phase row, fills the time gaps that have no event in that phase by
            /// rendering EventInfo.Empty at signal level 0. The row index goes to the offset
            /// calculator, while row plus _phaseIdxOffset is the phase number matched against
            /// events, mirroring the subtraction in DrawEvents.
            /// </summary>
            private void DrawNominalValues(Graphics g, IEnumerable<IEventInfo> eventInfoList, ISingleEventRenderer renderer)
            {
                // rows
                for (Int32 row = 0; row < _numberOfPhases; row++)
                {
                    Int32 offset = _getEventOffset(row, 0);

                    IEnumerable<IntRange> ranges = GetEmptyRangesByPhase(row + _phaseIdxOffset, eventInfoList);
                    foreach (IntRange range in ranges)
                        renderer.Render(g, _precalc.axesBounds, EventInfo.Empty, range.From, offset, range.Length, _precalc.eventHeight);
                }
            }

            /// <summary>
            /// Clips each event to the window before drawing. An open stop (DateTime.MinValue,
            /// MaxValue or UnixTime.MinUnixDateTime) or a stop past the window end is drawn to the
            /// window end, and a start before the window is moved to its start.
            /// </summary>
            private void DrawEvents(Graphics g, IEnumerable<IEventInfo> eventInfoList, ISingleEventRenderer eventRenderer)
            {
                // events
                foreach (IEventInfo e in eventInfoList)
                {
                    DateTime eventStartTime = e.Start;
                    DateTime eventStopTime = e.Stop;

                    if (eventStartTime > _stopTime) continue;

                    if (eventStopTime > _stopTime || eventStopTime == DateTime.MinValue || eventStopTime == DateTime.MaxValue || eventStopTime == UnixTime.MinUnixDateTime)
                        eventStopTime = _stopTime;

                    if (eventStopTime < _startTime) continue;

                    if (eventStartTime < _startTime) eventStartTime = _startTime;
                    
                    var x = TimeToPixel(eventStartTime);
                    // An x of exactly 0 becomes 1. The check after the next line gives every event
                    // a width of at least 1 px, so instantaneous events stay visible.
                    if (x == 0) x = 1;
                    var x2 = TimeToPixel(eventStopTime);
                    if (x2 - x < 1) x2 = x + 1;
                    var y = _getEventOffset(e.PhaseNo - _phaseIdxOffset, e.SignalLevel);

                    eventRenderer.Render(g, _precalc.axesBounds, e, x, y, x2 - x, _precalc.eventHeight);
                }
            }

            /// <summary>
            /// Linear map from time to x. For a 100 s window 500 px wide, seconds_per_pixel is 0.2,
            /// and a time 10 s after the start lands at Left + 50. Times outside the window give x
            /// outside the axes.
            /// </summary>
            private Int32 TimeToPixel(DateTime dateTime)
            {
                TimeSpan dt = dateTime - _startTime;
                return _precalc.axesBounds.Left + (Int32)(dt.TotalSeconds / _precalc.seconds_per_pixel);
            }

            /// <summary>
            /// Hit-tests the events of the last Draw, always using the phase-only offset. A point
            /// matches when it lies within one stripe height, starting one event height above the
            /// event's offset, and between the pixels of the event's start and stop. The first
            /// match is returned through the map as the actual event; otherwise null.
            /// </summary>
            public IEventInfo GetEventAt(Point point)
            {
                if (_eventMap == null) return null;
                foreach (IEventInfo e in EventMap.GetChartEvents())
                {
                    var offset = GetEventOffset(e.PhaseNo - _phaseIdxOffset, e.SignalLevel);
                    var y = offset - _precalc.eventHeight;
                    if (y < point.Y && point.Y < y + _precalc.stripeHeight && TimeToPixel(e.Start) <= point.X && TimeToPixel(e.Stop) >= point.X)
                        return EventMap.MapToActual(e);
                }
                return null;
            }
            #endregion

            /// <summary>
            /// Walks one phase's events in list order with a time cursor that starts at the window
            /// start. Each event starting after the cursor leaves a gap from the cursor to its
            /// start, capped at the window end, and the cursor then moves to that event's stop.
            /// Events ending before the cursor are skipped, and a final gap runs to the window end.
            /// Each range ends one pixel before the next event and is at least 1 px wide, and the
            /// walk assumes events are sorted by start.
            /// </summary>
            private IEnumerable<IntRange> GetEmptyRangesByPhase(Int32 phaseNo, IEnumerable<IEventInfo> eventInfoList)
            {
                DateTime time = _startTime;

                foreach (IEventInfo e in eventInfoList)
                {
                    if (e.PhaseNo != phaseNo) continue;
                    if (e.Stop < time) continue;
                    if (e.Start > time)
                    {
                        DateTime timeTo = e.Start;
                        if (timeTo > _stopTime) timeTo = _stopTime;

                        int timeFrom = TimeToPixel(time);
                        int timeToPixel = TimeToPixel(timeTo) - 1;
                        if (timeToPixel - timeFrom < 1) timeToPixel = timeFrom + 1;
                        yield return new IntRange(timeFrom, timeToPixel);
                    }
                    time = e.Stop;
                }

                if (time < _stopTime)
                {
                    Int32 timeFrom = TimeToPixel(time);
                    Int32 timeTo = TimeToPixel(_stopTime) - 1;
                    if (timeTo - timeFrom < 1) timeTo = timeFrom + 1;
                    yield return new IntRange(timeFrom, timeTo);
                }
            }

            /// <summary>
            /// Y of the grid line for a phase row: the row's base offset plus half an event height.
            /// </summary>
            private Int32 GetPhaseOffset(Int32 phaseNo)
            {
                return _precalc.firstPhaseOffset + (int)(_precalc.stripeHeight * phaseNo) + _precalc.eventHeight / 2;
            }

            private delegate Int32 EventOffsetCalculator(int phaseNo, int signalLevel);

            /// <summary>
            /// Each signal level raises the event by one event height. For example, offset 72,
            /// stripe 47.5, row 1, level 2 and event height 9 give 72 + (int)(47.5 - 18) = 101.
            /// </summary>
            private Int32 GetEventOffsetWithSignalLevel(Int32 phaseNo, Int32 signalLevel)
            {
                return _precalc.firstPhaseOffset + (int)(_precalc.stripeHeight * phaseNo - signalLevel * _precalc.eventHeight);
            }

            private Int32 GetEventOffset(Int32 phaseNo, Int32 signalLevel)
            {
                return _precalc.firstPhaseOffset + (int)(_precalc.stripeHeight * phaseNo);
            }

            /// <summary>
            /// Used in all-phases-as-one mode, where every event sits on the single row.
            /// </summary>
            private Int32 GetEventOffsetDummy(Int32 phaseNo, Int32 signalLevel)
            {
                return _precalc.firstPhaseOffset;
            }
            
            /// <summary>
            /// Draws a labelled line per phase row unless phases are merged, then vertical time
            /// ticks with labels below the axes. Tick spacing starts from the measured width of a
            /// sample label plus 6 px. A count above 5 is rounded down to a multiple of 5 and
            /// spread evenly: 600 px with 70 px labels gives 8, then 5 ticks 120 px apart. With no
            /// room for any tick, only the tick at the left edge is drawn.
            /// </summary>
            private void DrawGrid(Graphics g)
            {
                Boolean renderingIndividualPhasesOnTheirOwn = (_renderOptions & RenderOptions.RenderAllPhasesAsOne) == 0;

                if (renderingIndividualPhasesOnTheirOwn)
                {
                    for (Int32 phaseNo = 0; phaseNo < _numberOfPhases; ++phaseNo)
                    {
                        Int32 y = GetPhaseOffset(phaseNo);
                        g.DrawLine(SystemPens.ControlDark, _precalc.axesBounds.Left - 4, y, _precalc.axesBounds.Right - 1, y);
                        Rectangle r = new Rectangle(_precalc.axesBounds.Left - 50, y - 15, 42, 30);
                        // Each phase label sits in a 42x30 box ending 8 px left of the axes,
                        // right-aligned and centred vertically on its grid line.
                        TextRenderer.DrawText(g, _parent._localization.GetPhase(phaseNo + _phaseIdxOffset), _parent.Font, r, SystemColors.ControlText, TextFormatFlags.NoPrefix | TextFormatFlags.Right | TextFormatFlags.VerticalCenter | TextFormatFlags.NoPadding);
                    }
                }

                String tickFormat = ShowMillisec ? _parent._localization.GetTimeMsFormat() : _parent._localization.GetTimeFormat();
                if (ShowDate) tickFormat = _parent._localization.GetDateFormat() + Environment.NewLine + tickFormat;

                double delta = TextRenderer.MeasureText(DateTime.Now.ToString(tickFormat), _parent.Font).Width + 6;
                int numberOfTicks = (int)(_precalc.width / delta);
                if (numberOfTicks > 5)
                {
                    numberOfTicks = numberOfTicks / 5 * 5;
                    delta = _precalc.width / numberOfTicks;
                }
                else if (numberOfTicks <= 5 && numberOfTicks > 0)
                {
                    delta = _precalc.width / numberOfTicks;
                }

                double timeDelta = 0;

                if (numberOfTicks > 0)
                {
                    timeDelta = _span.TotalSeconds / numberOfTicks;
                }

                Int32 halfTextWidth = (int)delta;
                for (int i = 0; i <= numberOfTicks; i++)
                {
                    Int32 x = _precalc.axesBounds.Left + (int)(i * delta);
                    // Rounding i * delta can leave the last tick one pixel off the right edge, so
                    // it is snapped to the frame.
                    if (x - _precalc.axesBounds.Right == 1 || x - _precalc.axesBounds.Right == -1)
                    {
                        x = _precalc.axesBounds.Right;
                    }
                    g.DrawLine(SystemPens.ControlDark, x, _precalc.axesBounds.Top, x, _precalc.axesBounds.Bottom + 4);
                    DateTime time = _startTime.AddSeconds(i * timeDelta);
                    // The label box is 2 * delta wide and centred on the tick.
                    Rectangle r = new Rectangle(x - halfTextWidth, _precalc.axesBounds.Bottom + 6, 2 * halfTextWidth, _precalc.axesBounds.Bottom + 48);
                    TextRenderer.DrawText(g, time.ToString(tickFormat), _parent.Font, r, SystemColors.ControlText, TextFormatFlags.HorizontalCenter | TextFormatFlags.NoPrefix | TextFormatFlags.NoPadding );
                }
            }

            /// <summary>
            /// Sets the window and resets the event-group window to the unpadded range. With
            /// AddPadding, each side grows by a twenty-fifth of the span, at least 1 ms, unless
            /// that would pass DateTime.MinValue or MaxValue. For example, a 100 s window gains 4 s
            /// on each side and becomes 108 s.
            /// </summary>
            public void SetEvents(DateTime start, DateTime stop, Int32 numberOfPhases)
            {
                _startTime = start;
                _stopTime = stop;
                _span = _stopTime - _startTime;
                _eventGroupStartTime = start;
                _eventGroupStopTime = stop;

                if ((_renderOptions & RenderOptions.AddPadding) > 0)
                {
                    var dt = _span.TotalSeconds / 25.0;
                    if (dt < 0.001) dt = 0.001;

                    if (_startTime > DateTime.MinValue.AddSeconds(dt)) _startTime = _startTime.AddSeconds(-dt);
                    if (_stopTime < DateTime.MaxValue.AddSeconds(-dt)) _stopTime = _stopTime.AddSeconds(dt);
                    _span = _stopTime - _startTime;
                }

                this._numberOfPhases = numberOfPhases;
                // With two phases rows start at phase 0; otherwise they start at phase 1.
                this._phaseIdxOffset = _numberOfPhases == 2 ? 0 : 1;
            }

            /// <summary>
            /// Takes effect on the next Draw; the caller is responsible for invalidating.
            /// </summary>
            public void Highlight(IEventInfo e)
            {
                _highlightedEvent = e;
            }

            public Rectangle Bounds
            {
                get { return _precalc.axesBounds; }
            }
        }
    }
}
