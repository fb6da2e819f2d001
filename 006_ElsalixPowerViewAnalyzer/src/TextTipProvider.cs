/*
 * Base for chart tooltip providers. The constructor subscribes to the chart data's TipPoint event,
 * each event is passed with the stored chart data to the abstract ProvideTooltipText, and Dispose
 * unsubscribes. If the chart data or its Events is null, no subscription is made and the provider
 * never supplies text.
 */
using System;

namespace Elsalix.PowerView.Analyzer
{
    abstract class TextTipProvider : IDisposable
    {
        readonly ChartData _chartData;
        protected ChartData ChartData
        {
            get
            {
                return _chartData;
            }
        }

        public TextTipProvider(ChartData chartData)
        {
            _chartData = chartData;

            AttachHandlers();
        }

        private void AttachHandlers()
        {
            if (_chartData != null && _chartData.Events != null)
            {
                _chartData.Events.TipPoint += Events_TipPoint;
            }
        }

        private void DetachHandlers()
        {
            if (_chartData != null && _chartData.Events != null)
            {
                _chartData.Events.TipPoint -= Events_TipPoint;
            }
        }

        /// <summary>
        /// Implementations fill in e, as the harmonics provider does by setting e.Text.
        /// </summary>
        protected abstract void ProvideTooltipText(ChartData chartData, ChartTipEventArgs e);

        private void Events_TipPoint(object sender, ChartTipEventArgs e)
        {
            ProvideTooltipText(this.ChartData, e);
        }

        #region IDisposable
        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// With no finalizer, handlers are detached only by an explicit Dispose.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                DetachHandlers();
            }
        }
        #endregion
    }
}
