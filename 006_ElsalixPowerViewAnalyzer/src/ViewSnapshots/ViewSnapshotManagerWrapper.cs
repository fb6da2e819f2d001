/*
 * Stands in as a fixed IViewSnapshotManager while the real manager behind it can be swapped. Reads
 * go to whichever manager is current, under a lock shared with SwapManager. The current manager's
 * ActiveSnapshotChanged is forwarded to the wrapper's own subscribers, who therefore keep
 * receiving it across swaps.
 */
using System;
using Elsalix.PowerView.PQ;

namespace Elsalix.PowerView.Analyzer.ViewSnapshots
{
    public class ViewSnapshotManagerWrapper : IViewSnapshotManager
    {
        IViewSnapshotManager _manager;
        private readonly object _lock = new object();

        /// <summary>
        /// Starts on a DummyViewSnapshotManager, which stays in place until a real manager is
        /// swapped in.
        /// </summary>
        public ViewSnapshotManagerWrapper()
        {
            this.SwapManager(new DummyViewSnapshotManager());
        }

        /// <summary>
        /// Detaches from the old manager before attaching to the new one, so a replaced manager's
        /// events no longer reach subscribers; a null old manager, as on the first call, is
        /// skipped.
        /// </summary>
        public void SwapManager(IViewSnapshotManager manager)
        {
            lock (_lock)
            {
                this.DetachHandlers(this._manager);
                this._manager = manager;
                this.AttachHandlers(this._manager);
            }
        }

        private void AttachHandlers(IViewSnapshotManager manager)
        {
            if (manager != null)
            {
                manager.ActiveSnapshotChanged += new EventHandler(manager_ActiveSnapshotChanged);
            }
        }

        private void DetachHandlers(IViewSnapshotManager manager)
        {
            if (manager != null)
            {
                // A fresh delegate unsubscribes correctly because delegate equality compares
                // target and method.
                manager.ActiveSnapshotChanged -= new EventHandler(manager_ActiveSnapshotChanged);
            }
        }

        void manager_ActiveSnapshotChanged(object sender, EventArgs e)
        {
            this.OnActiveSnapshotChanged(sender, e);
        }

        #region IViewSnapshotManager Members

        public ViewSnapshot ActiveSnapshot
        {
            get
            {
                lock (_lock)
                {
                    return this._manager.ActiveSnapshot;
                }
            }
        }

        /// <summary>
        /// Keeps the original sender, so subscribers see the inner manager rather than the wrapper.
        /// </summary>
        protected virtual void OnActiveSnapshotChanged(object sender, EventArgs e) {
            if (this.ActiveSnapshotChanged != null) {
                this.ActiveSnapshotChanged(sender, e);
            }
        }

        protected virtual void OnActiveSnapshotChanged(EventArgs e) {
            if (this.ActiveSnapshotChanged != null) {
                this.ActiveSnapshotChanged(this, e);
            }
        }

        [System.ComponentModel.Description("Raised when ActiveSnapshotChanged.")]
        public event EventHandler ActiveSnapshotChanged;

        public T GetViewProperty<T>(string viewName, string propertyName) where T : ViewProperty, new() {
            lock (_lock) {
                return this._manager.GetViewProperty<T>(viewName, propertyName);
            }
        }

        #endregion
    }
}
