/*
 * Gives the chart right-button drag scrolling and short right-click zoom-out, and turns zoom mode
 * on or off. A right press on an axis, axis title or series records the press time, picks the Y
 * axis under the mouse and works out the pixels per scroll step. Each later move turns the pixel
 * distance into scroll steps on the X axis and on that Y axis, clamped to the scroll range. The
 * release either zooms both axes out by a tenth of their range or just ends the drag, and it then
 * clears the drag state. ZoomChanged is raised on user zoom, on the Zoom command, on short right
 * clicks and whenever the Zoom property is set. Nothing acts until the panes manager reports at
 * least one pane.
 */
using System;
using System.Windows.Forms;
using ChartFX.WinForms;
using Elsalix.PowerView.Common;

namespace Elsalix.PowerView.Analyzer
{
    class ChartZoomManager : IChartZoomManager, IDisposable
    {
        private const int ButtonRight = 0x200000;

        private readonly Chart chart;
        private readonly IPanesManager panesManager;

        /// <summary>
        /// Triggered when zoom on/off or zoom/scroll rate is changed
        /// </summary>
        public event EventHandler ZoomChanged;

        /// <summary>
        /// The event is raised with null arguments, so subscribers must not read them.
        /// </summary>
        private void OnZoomChanged()
        {
            if (ZoomChanged != null)
                ZoomChanged(this, null);
        }

        private void chart_UserZoom(object sender, EventArgs e)
        {
            OnZoomChanged();
        }

        public ChartZoomManager(Chart chart, IPanesManager chartData)
        {
            this.chart = chart;
            panesManager = chartData;
            AttachHandlers();
        }

        ~ChartZoomManager()
        {
            Dispose(false);
        }

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Handlers are detached however Dispose is reached, including from the finalizer.
        /// </summary>
        protected void Dispose(bool disposing)
        {
            DetachHandlers();
        }

        #endregion

        private void AttachHandlers()
        {
            chart.MouseUp += new HitTestEventHandler(chart_MouseUpEvent);
            chart.MouseDown += new HitTestEventHandler(chart_MouseDownEvent);
            chart.MouseMove += new HitTestEventHandler(chart_MouseMoveEvent);
            
          
            chart.UserCommand += new CommandUIEventHandler(chart_InternalCommand);

            chart.UserZoom += new EventHandler(chart_UserZoom);
        }

        private void DetachHandlers()
        {
            chart.MouseUp -= new HitTestEventHandler(chart_MouseUpEvent);
            chart.MouseDown -= new HitTestEventHandler(chart_MouseDownEvent);
            chart.MouseMove -= new HitTestEventHandler(chart_MouseMoveEvent);

            chart.UserCommand -= new CommandUIEventHandler(chart_InternalCommand);
            chart.UserZoom -= new EventHandler(chart_UserZoom);
        }

        /// <summary>
        /// This is to prevent code trying to access chart's axis even when we don't have a valid
        /// chart yet
        /// </summary>
        private bool ReadyToZoomOrScroll
        {
            get { return panesManager.NumberOfPanes > 0 ; }
        }


            void globalMouseHook_OnMouseActivity(object sender, MouseEventArgs e)
        {
            
        }

        // this will only work for 2D charts
        void chart_UserCommand(object sender, CommandUIEventArgs e)
        {
            Log.DebugWriteLine(this, "USER COMMAND: ", EnumHelper<HitType>.ToString(e.HitType));
        }

        void chart_UserScroll(object sender, CommandUIEventArgs e)
        {

        }
        
        /// <summary>
        /// Only the Zoom command id raises ZoomChanged; every other user command is ignored here.
        /// </summary>
        void chart_InternalCommand(object sender, CommandUIEventArgs e)
        {
            if (e.CommandId == (int)ChartCommandId.Zoom)
            {
                OnZoomChanged();
            }
        }



        /// <summary>
        /// Last mouse position during a drag; int.MinValue means none yet, so the first move after
        /// a press only records the point and does not scroll.
        /// </summary>
        int xPrev = int.MinValue, yPrev = int.MinValue;

        private void chart_MouseDownEvent(object sender, HitTestEventArgs e)
        {
            Log.WriteLine(this, "mouseDown, buttons = ", e.Button.ToString());

            // The time is recorded for a press of any button, so WasClickTooShort and the mouse-up
            // check measure from the latest press of any kind.
            _mouseDownTime = DateTime.Now;
            if (ReadyToZoomOrScroll && e.Button == MouseButtons.Right)
            {
                // Only a right press on an axis, axis title, series line or series point starts a
                // drag; a right press anywhere else clears mouseRightBtnDown.
                if (e.HitType == HitType.Axis || 
                    e.HitType == HitType.SeriesLine || 
                    e.HitType == HitType.SeriesPoint || 
                    e.HitType == HitType.AxisTitle)
                {
                    mouseRightBtnDown = true;
                    mouseMoveCount = 0;
                    
                    Log.DebugWriteLine(this, "TRYING TO GET Y AXIS");

                    yAxisSelected = GetYAxisAtMouseLocation(e.X, e.Y);
                    if (yAxisSelected == null)
                    {
                        // With no axis under the mouse, the first Y axis is used.
                        yAxisSelected = panesManager.GetYAxisByNumber(0);
                    }

                    Log.DebugWriteLine(this, "FOUND YAXIS: ", yAxisSelected.Title.Text);

                    // The ratios are fixed for the whole drag: each is the pixel length of one
                    // axis step. For example, Step 1 at 20 pixels per unit gives 20, so the mouse
                    // must move more than 20 pixels before the axis scrolls.
                    xPixelToScrollRatio = GetPixelToScrollRatio(chart.AxisX);
                    yPixelToScrollRatio = GetPixelToScrollRatio(yAxisSelected);
                    // The move cursor appears only when at least one of the two axes has something
                    // to scroll.
                    if (chart.AxisX.ScrollSize > 0 || (yAxisSelected != null && yAxisSelected.ScrollSize > 0))
                    {
                        MDIParentForm.MainForm.Cursor = System.Windows.Forms.Cursors.SizeAll;
                    }
                }
                else
                {
                    mouseRightBtnDown = false;
                }
            }
            else
            {
                mouseRightBtnDown = false;
            }

            // A press on the zoom area or on an axis label is marked Handled for any button,
            // separately from the drag state set above.
            if (e.HitType == HitType.Zoom || e.HitType == HitType.AxisLabel)
                e.Handled = true;
        }

        /// <summary>
        /// Only the y coordinate is used; x is ignored and the panes manager picks the axis by
        /// pixel row.
        /// </summary>
        private Axis GetYAxisAtMouseLocation(int x, int y)
        {
            return panesManager.GetYAxisByPixel(y);           
        }

        double GetPixelToScrollRatio(Axis axis)
        {
            // Abs keeps the ratio positive when the step or the pixels per unit are negative.
            return Math.Abs(axis.Step * axis.PixelsPerUnit);
        }

        TimeSpan TimeSinceMouseDown
        {
            get
            {
                return DateTime.Now - _mouseDownTime;
            }
        }

        private int mouseMoveCount = 0;

        /// <summary>
        /// True when less than half a second has passed since the last press, or when at least 6
        /// moves were counted during a right drag. These limits differ from the 0.2 second,
        /// three-move test in chart_MouseUpEvent.
        /// </summary>
        public bool WasClickTooShort
        {
            get
            {
                return (this.TimeSinceMouseDown.TotalSeconds < 0.50d) || mouseMoveCount >= 6;
            }
        }

        private void chart_MouseMoveEvent(object sender, HitTestEventArgs e)
        {
            // Moves do nothing unless a right drag was started by a valid press in
            // chart_MouseDownEvent.
            if (ReadyToZoomOrScroll && mouseRightBtnDown)
            {
                mouseMoveCount++;
                if (yAxisSelected == null)
                {
                    yAxisSelected = panesManager.GetYAxisByNumber(0);
                    Log.WriteLine(this, "WARNING! Mouse down did not find a good axis number");
                }
                int xNow = e.X;
                int yNow = e.Y;
                if (xPrev != int.MinValue && yPrev != int.MinValue)
                {
                    // handle x axis

                    if (Math.Abs(xNow - xPrev) > xPixelToScrollRatio && chart.AxisX.ScrollSize > 0)
                    {
                        // Dragging left gives a positive count that moves ScrollPosition forward;
                        // for example, a ratio of 20 and a 50-pixel move left gives 2.5, which
                        // rounds away from zero to 3 steps.
                        int pixelMove = (int)Math.Round(((xPrev - xNow) / xPixelToScrollRatio), MidpointRounding.AwayFromZero);

                        int position = chart.AxisX.ScrollPosition;

                        // In both directions the new position is clamped to 0..ScrollSize; for
                        // example, with ScrollSize 10, position 9 and 3 steps the result is 10,
                        // not 12.
                        if (pixelMove > 0)
                        {
                            if (position <= (chart.AxisX.ScrollSize - pixelMove))
                            {
                                position += pixelMove;
                                if (position < chart.AxisX.ScrollSize)
                                {
                                    chart.AxisX.ScrollPosition = position;
                                }
                                else
                                {
                                    chart.AxisX.ScrollPosition = chart.AxisX.ScrollSize;
                                }
                            }
                            else
                            {
                                chart.AxisX.ScrollPosition = chart.AxisX.ScrollSize;
                            }
                        }
                        else
                        {
                            if (position >= -pixelMove)
                            {
                                position += pixelMove;
                                if (position >= 0)
                                {
                                    chart.AxisX.ScrollPosition = position;
                                }
                                else
                                {
                                    chart.AxisX.ScrollPosition = 0;
                                }
                            }
                            else
                            {
                                chart.AxisX.ScrollPosition = 0;
                            }
                        }
                        // xPrev is updated only once the threshold is passed, so small moves add
                        // up until the total exceeds one step's pixels.
                        xPrev = xNow;
                    }

                    // handle y axis
                    if (Math.Abs(yNow - yPrev) > yPixelToScrollRatio && yAxisSelected.ScrollSize > 0)
                    {
                        Axis axis = yAxisSelected;

                        if (axis != null)
                        {
                            // The Y sign is the reverse of X: moving down (larger y) gives a
                            // positive count and increases ScrollPosition.
                            int pixelMove = (int)Math.Round(((yNow - yPrev) / yPixelToScrollRatio), MidpointRounding.AwayFromZero);

                            int position = axis.ScrollPosition;

                            // The same clamping to 0..ScrollSize applies as for the X axis.
                            if (pixelMove < 0)
                            {
                                if (position >= -pixelMove)
                                {
                                    position += pixelMove;
                                    if (position >= 0)
                                    {
                                        axis.ScrollPosition = position;
                                    }
                                    else
                                    {
                                        axis.ScrollPosition = 0;
                                    }
                                }
                                else
                                {
                                    axis.ScrollPosition = 0;
                                }
                            }
                            else
                            {
                                if (position <= (axis.ScrollSize - pixelMove))
                                {
                                    position += pixelMove;
                                    if (position < axis.ScrollSize)
                                    {
                                        axis.ScrollPosition = position;
                                    }
                                    else
                                    {
                                        axis.ScrollPosition = axis.ScrollSize;
                                    }
                                }
                                else
                                {
                                    axis.ScrollPosition = axis.ScrollSize;
                                }
                            }
                            // As with X, yPrev advances only after a scroll, so sub-step moves
                            // accumulate.
                            yPrev = yNow;
                        }
                    }
                }
                else
                {
                    xPrev = xNow;
                    yPrev = yNow;
                }
            }
        }

        private DateTime _mouseDownTime; //to detect s short mouse click and not a drag

        /// <summary>
        /// Handle the zoom out on a short right click and end any scroll drag
        /// </summary>
        private void chart_MouseUpEvent(object sender, HitTestEventArgs e)
        {
            // A release on the zoom rectangle returns at once and leaves the drag state, the
            // previous position and the selected axis as they are.
            if (e.HitType == HitType.ZoomRectangle)
            {
                Log.WriteLine(this, "MOUSE UP - HitType Zoom");
                return;
            }
            if (ReadyToZoomOrScroll)
            {
                // The cursor is reset on release of any button whenever at least one pane exists.
                MDIParentForm.MainForm.Cursor = System.Windows.Forms.Cursors.Default;
                if (mouseRightBtnDown)
                {
                    if (e.Button == MouseButtons.Right)
                    {
                        // A right release within 0.2 seconds and after at most three moves zooms
                        // both axes out one step; for example, release at 0.15 s after 2 moves
                        // zooms out, but at 0.3 s it does not. ZoomChanged is raised for any
                        // release under 0.2 s, even after more moves.
                        if ((DateTime.Now - _mouseDownTime).TotalSeconds < 0.2 )
                        {
                            if(mouseMoveCount <= 3)
                            {
                                ZoomOutOneStep(chart.AxisX);
                                ZoomOutOneStep(yAxisSelected);
                                // If zoom mode is on and neither axis has anything left to scroll,
                                // the zoom setting is turned off.
                                if (chart.Zoom && chart.AxisX.ScrollSize == 0 && yAxisSelected.ScrollSize == 0)
                                {
                                    Log.DebugWriteLine(this, "TURNING OFF ZOOM");
                                    SettingsHelper<ViewOptions>.Current.Display.ChartZoomMode = false;
                                }                             
                            }
                            // inform others that zoom has changed 
                            OnZoomChanged();
                        }
                    }

                    mouseRightBtnDown = false;
                }
                // The previous position and the selected axis are cleared on every release,
                // whatever the button.
                xPrev = yPrev = int.MinValue;

                yAxisSelected = null;
            }
        }

        #region Zoom & Scroll Implementaion
        private bool mouseRightBtnDown = false;
        private Axis yAxisSelected;

        /// <summary>
        /// Pixels per scroll step, worked out on each right press and used by chart_MouseMoveEvent.
        /// </summary>
        double xPixelToScrollRatio, yPixelToScrollRatio;

        /// <summary>
        /// Because of the Conditional attribute, calls to this method, including their arguments,
        /// are removed from builds without DEBUG.
        /// </summary>
        [System.Diagnostics.Conditional("DEBUG")]
        private void DbgLogScroll(Axis axis)
        {
            double a = 0d, b = 0d;
            axis.GetScrollView(out a, out b);
            Log.WriteLine(this, "AXIS MIN = ", a.ToString(), ", MAX = ", b.ToString());
        }

        /// <summary>
        /// Widens the visible range by a tenth of its width on each side not already at a scroll
        /// limit, but by never less than one axis step. For example, a view of 100..200 with Step
        /// 1, scrolled mid-range, becomes 90..210. With ScrollSize 0 it only switches zoom off.
        /// </summary>
        private void ZoomOutOneStep(Axis axis)
        {
            if (axis.ScrollSize > 0)
            {
                DbgLogScroll(axis);
                double min = 0d, max = 0d;
                axis.GetScrollView(out min, out max);
                double zoomBy10PercentValue = (max - min) / 10.0d;
                // no point zooming closer than 1 sample!
                if (zoomBy10PercentValue < Math.Abs(axis.Step))
                {
                    zoomBy10PercentValue = Math.Abs(axis.Step);
                }
                // The lower end is widened only when not scrolled to the start, and the upper end
                // only when not scrolled to the end.
                if (axis.ScrollPosition > 0)
                {
                    min -= zoomBy10PercentValue;
                }
                if (axis.ScrollPosition < axis.ScrollSize)
                {
                    max += zoomBy10PercentValue;
                }
                axis.Zoom(min, max);
                // If widening leaves nothing to scroll, zoom is switched off for this axis.
                if (axis.ScrollSize == 0)
                {
                    axis.ZoomOff();
                }
                DbgLogScroll(axis);
                
            }
            else
            {
                axis.ZoomOff();
            }
        }

        private void ZoomInOneStep(Axis axis)
        {
            double min = 0d, max = 0d;
            axis.GetScrollView(out min, out max);

            double size = axis.ScrollSize;
        
            double zoomBy5PercentValue = size * (max - min) / 10.0;

            if (false == chart.Zoom)
            {
                SettingsHelper<ViewOptions>.Current.Display.ChartZoomMode = true;
            }

            axis.Zoom(min + zoomBy5PercentValue, max);

            axis.GetScrollView(out min, out max);

            axis.Zoom(min, max - zoomBy5PercentValue);
        }

        /// <summary>
        /// Each set stores the value in ViewOptions and raises ZoomChanged, even when the value
        /// does not change. Turning zoom off first resets every pane's Y axis and the X axis to
        /// their full range.
        /// </summary>
        public bool Zoom
        {
            get
            {
                return  chart.Zoom;
            }
            set
            {
                chart.Zoom = value;
                SettingsHelper<ViewOptions>.Current.Display.ChartZoomMode = value;
                if (false == value)
                {
                    for (int i = 0; i < panesManager.NumberOfPanes; i++)
                    {
                        ZoomOff(panesManager.GetYAxisByNumber(i));
                    }
                    ZoomOff(chart.AxisX);
                }
                OnZoomChanged();
            }
        }

        /// <summary>
        /// The scroll view is set to the full Min..Max range before ZoomOff is called.
        /// </summary>
        private void ZoomOff(Axis axis)
        {
            axis.SetScrollView(axis.Min, axis.Max);
            axis.ZoomOff();
        }



        #endregion
    }
}
