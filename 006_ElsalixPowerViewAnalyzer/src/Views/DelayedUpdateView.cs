using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Elsalix.PowerView.Presentation;

namespace Elsalix.PowerView.Analyzer.Views
{
    /// <summary>
    /// A multiple view whose drawing is costly: updates are gathered and drawn once, shortly after
    /// the last one arrives, so that a burst of selection changes draws only the final nodes.
    /// UpdateImmediately draws at once.
    /// </summary>
    public abstract class DelayedUpdateView : MultipleView
    {
        /// <summary>
        /// Milliseconds to wait for further updates before drawing.
        /// </summary>
        private const int UpdateDelay = 100;

        private readonly Timer _updateTimer = new Timer();
        private List<IDataNodeView> _nodes = new List<IDataNodeView>();

        protected DelayedUpdateView()
        {
            _updateTimer.Interval = UpdateDelay;
            _updateTimer.Tick += updateTimer_Tick;
        }

        /// <summary>
        /// Draws the given nodes.
        /// </summary>
        protected abstract void UpdateNow(IEnumerable<IDataNodeView> dataNodes);

        protected override void InitInternal()
        {
        }

        /// <summary>
        /// True when the view was last given any node to show, drawn or still waiting.
        /// </summary>
        public override bool ContainsData
        {
            get { return _nodes.Count > 0; }
        }

        public override void UpdateMultiple(IEnumerable<IDataNodeView> dataNodes)
        {
            _nodes = new List<IDataNodeView>(dataNodes);
            // Restarting the timer postpones the drawing until updates stop coming.
            _updateTimer.Stop();
            _updateTimer.Start();
        }

        public override void UpdateImmediately(IEnumerable<IDataNodeView> dataNodes)
        {
            _updateTimer.Stop();
            _nodes = new List<IDataNodeView>(dataNodes);
            UpdateNow(_nodes);
        }

        public override void UpdateImmediately(IDataNodeView recordDataNode)
        {
            UpdateImmediately(GetSupportedNodes(recordDataNode));
        }

        private void updateTimer_Tick(object sender, EventArgs e)
        {
            _updateTimer.Stop();
            if (!Disposed)
            {
                UpdateNow(_nodes);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _updateTimer.Stop();
                _updateTimer.Tick -= updateTimer_Tick;
                _updateTimer.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
