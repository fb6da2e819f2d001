using System;
using System.Windows.Forms;
using Elsalix.PowerView.Common;
using ChartFX.WinForms;

namespace Elsalix.PowerView.Analyzer
{
    class ChartContextMenu : IChartContextMenu
    {
        private readonly ChartData _chartData;
        private readonly Chart _chart;
        public ChartContextMenu(ChartData chartData)
        {
            _chartData = chartData;
            _chart = chartData.Chart;
            AttachHandlers();
        }

        /// <summary>
        /// The finalizer also detaches the chart handlers.
        /// </summary>
        ~ChartContextMenu() { Dispose(false); }
        #region IDisposable Implementation

        public void Dispose()
        {
            Dispose(true);
        }

        protected void Dispose(bool disposing)
        {
            DetachHandlers();
        }
        #endregion

        private void AttachHandlers()
        {
            _chart.MouseDown += _chart_MouseDown;
            _chart.MouseUp += _chart_MouseUp;
        }

        private void DetachHandlers()
        {
            _chart.MouseDown -= _chart_MouseDown;
            _chart.MouseUp -= _chart_MouseUp;
        }

        private void _chart_MouseDown(object sender, HitTestEventArgs e)
        {
            if (e.Button != MouseButtons.Right)
                return;

            // When zoomed, a right-click may be an unzoom click. The menu is started after a delay
            // of 500 instead. It is cancelled on mouse up or when ShouldNotDisplayMenu reports the
            // click was too short.
            if (_chart.Zoom)
            {
                //?Why this strang procedure. we don't want to show the
                //?contex menu if this is a unzoom click. But that is the
                //?click we get. There was never a MouseDown event. (it is
                //?impossible to have a click without a MouseDown. before the
                //?click event is fired. The is MouseDown, then MouseClick
                //?then MouseUp
                _delayedStart = new CancellableDelayedStart<HitTestEventArgs>(ShowContextMenu, e, 500, ShouldNotDisplayMenu);
            }
            else
            {
                ShowContextMenu(e);
            }

        }

        private void _chart_MouseUp(object sender, HitTestEventArgs e)
        {
            if (null != _delayedStart)
                _delayedStart.Cancel();
        }

        /// <summary>
        /// Only the latest delayed start is kept; a new right-click replaces it.
        /// </summary>
        CancellableDelayedStart<HitTestEventArgs> _delayedStart;

        private void ShowContextMenu(HitTestEventArgs e)
        {
            var contextMenu = new ContextMenuStrip();

            var menuProvider = new ChartActionMenuProvider(_chartData, e);
            menuProvider.AppendMenuItems(contextMenu.Items);

            // No menu is shown when the provider adds no items.
            if (contextMenu.Items.Count > 0)
                contextMenu.Show(_chart, e.Location);
        }

        private bool ShouldNotDisplayMenu()
        {
            // True when the zoom manager judged the click too short.
            return _chartData.ChartZoomManager.WasClickTooShort;
        }
    }
}
