using System;
using ChartFX.WinForms;
using Elsalix.PowerView.Common;

namespace Elsalix.PowerView.Analyzer
{

    // handle events related to moving the cursor and reporting back the point under the cursor
    // as well as paint events, focus loss and clicks on the chart


    class ChartEvents : IDisposable
    {
        private Chart chart;
        private ChartData chartData;

        /// <summary>
        /// Fired when the mouse moven over the chart (ref. to tooltip)
        /// </summary>
        public event EventHandler<ChartTipEventArgs> TipPoint;
        /// <summary>
        /// Fired when the mouse clicks on a chart element
        /// </summary>
        public event EventHandler<ChartTipEventArgs> Click;
        /// <summary>
        /// Fired after the chart is painted
        /// </summary>
        public event EventHandler ChartPainted;

        /// <summary>
        /// Fired when focus leaves chart
        /// </summary>
        public event EventHandler LostFocus;


        public ChartEvents(ChartData chartData)
        {
            chart = chartData.Chart;
            
            this.chartData = chartData;
            // The chart's built-in context menus are switched off for every chart wrapped here.
            chart.ContextMenus = false;
            
            AttachHandlers();
        }

        private void AttachHandlers()
        {
            chart.GetTip += new GetTipEventHandler(chart_GetTip);
            chart.MouseUp += new HitTestEventHandler(chart_MouseUpEvent);
            chart.PostPaint += new CustomPaintEventHandler(chart_PostPaint);
            chart.PrePaint += new CustomPaintEventHandler(chart_PrePaint);

            chart.LostFocus += chart_LostFocus;   
        }

        void chart_LostFocus(object sender, EventArgs e)
        {
            if (LostFocus != null)
                LostFocus(this, e);
        }
        /// <summary>
        /// Each removal builds a new delegate, and it still matches the one added because delegates
        /// compare equal on target and method.
        /// </summary>
        private void DetachHandlers()
        {
            chart.GetTip -= new GetTipEventHandler(chart_GetTip);
            chart.MouseUp -= new HitTestEventHandler(chart_MouseUpEvent);
            chart.PostPaint -= new CustomPaintEventHandler(chart_PostPaint);
            chart.PrePaint -= new CustomPaintEventHandler(chart_PrePaint);

            chart.LostFocus -= chart_LostFocus;
        }

        ~ChartEvents()
        {
            Dispose(false);
        }

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Handlers are detached on both paths, including from the finalizer. Dispose() suppresses
        /// finalization, so after an explicit Dispose they are not detached a second time.
        /// </summary>
        protected void Dispose(bool disposing)
        {
            DetachHandlers();
        }

        #endregion

        // tooltips
        private void chart_GetTip(object sender, GetTipEventArgs e)
        {
            // Get the text to display to view y values for a point
            switch (e.HitType)
            {
                // Tooltips for series lines and series points go to TipPoint subscribers. Every
                // other hit type keeps the chart's own text.
                case HitType.SeriesLine: // over the data line's area
                case HitType.SeriesPoint: // over one of the data points
                    if (TipPoint != null)
                    {
                        var arg = new ChartTipEventArgs(e.Series, e.Point, e.HitType);

                        TipPoint(this, arg);

                        // A subscriber that leaves Text null keeps the chart's default tooltip for
                        // this point.
                        if (arg.Text != null)
                            e.Text = arg.Text;
                    }

                    break;
                default:
                    // This relies on the chart supplying non-null default text for these hit
                    // types. Only surrounding whitespace is removed.
                    e.Text = e.Text.Trim(); 
                    
                    break;
            }
        }

        private void chart_MouseUpEvent(object sender, HitTestEventArgs e)
        {
            // Raised on every mouse-up, whatever the button or hit type, so subscribers must
            // filter by HitType themselves.
            if (this.Click != null)
            {
                var ev = new ChartTipEventArgs(e.Series, e.Point, e.HitType);
                
                Click(this, ev);
            }
        }
        private void chart_MouseMoveEvent(object sender, HitTestEventArgs e)
        {

        }

        private void chart_PrePaint(object sender, CustomPaintEventArgs e)
        {
        }

        private void chart_PostPaint(object sender, CustomPaintEventArgs e)
        {
            Log.WriteLine(this, " *********************** Chart  Post  Paint ***************************");

            // ChartPainted is raised with null event args, so handlers must not read e.
            if(ChartPainted != null)
                ChartPainted(this, null );
        }

    }
}
