/*
 * Base class that owns a fixed list of tool strip items and wires each item's Click to one
 * abstract handler supplied by subclasses. Disposal removes that wiring. Dispose(true) also
 * disposes the items themselves, while the finalizer path only detaches the handlers.
 */
#region Imports

using System;
using Elsalix.PowerView.Common;
using System.Collections.Generic;
using System.Windows.Forms;

#endregion

namespace Elsalix.PowerView.Analyzer.ViewControls
{
    public abstract class MultipleMenuItemsManager : IDisposable
    {
        private readonly List<ToolStripItem> _toolStripItems;

        /// <summary>
        /// Handles the <see cref="ToolStripItem.Click"/> event of the managed items.
        /// </summary>
        protected abstract void toolStripItem_Click(object sender, EventArgs e);

        protected IEnumerable<ToolStripItem> ToolStripItems
        {
            get
            {
                return _toolStripItems;
            }
        }

        #region Constructor and destructor

        public MultipleMenuItemsManager(params ToolStripItem[] toolStripItems)
        {
            // params allows zero items, which gives an empty list; only a null array is rejected.
            if (toolStripItems == null) throw new ArgumentNullException("toolStripItems");

            // Copying into a list keeps later changes to the caller's array out of the managed
            // set. Null entries are kept but skipped wherever the list is walked.
            _toolStripItems = new List<ToolStripItem>(toolStripItems);

            AttachHandlers();
        }

        ~MultipleMenuItemsManager()
        {
            // Detaches the handlers without disposing the items, following the pattern in which
            // managed objects are not touched during finalization.
            Dispose(false);
        }

        #endregion

        public void Dispose()
        {
            Log.DestructorStarted(this);
            Dispose(true);
            // After an explicit Dispose the finalizer would only repeat the detach, so it is
            // suppressed.
            GC.SuppressFinalize(this);
        }

        #region Dispose pattern (IDisposable) implementation

        protected virtual void Dispose(bool disposing)
        {
            DetachHandlers();

            if (disposing)
            {
                foreach (var it in _toolStripItems)
                {
                    if (it != null)
                        it.Dispose();
                }
            }
        }

        #endregion

        private void AttachHandlers()
        {
            foreach (var it in _toolStripItems)
            {
                if (it != null)
                    it.Click += toolStripItem_Click;
            }
        }

        private void DetachHandlers()
        {
            foreach (var it in _toolStripItems)
            {
                if (it != null)
                    it.Click -= toolStripItem_Click;
            }
        }
    }
}
