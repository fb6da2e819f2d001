/*
 * Carries a ToolStripItemCollection to event handlers, which can add items to it;
 * RichTextBoxUndoManager appends its clipboard menu items this way.
 */
using System;
using System.Windows.Forms;

namespace Elsalix.PowerView.Analyzer
{
    public class ToolStripItemsEventArgs : EventArgs
    {
        private readonly ToolStripItemCollection _items;
        public ToolStripItemCollection Items
        {
            get
            {
                return _items;
            }
        }

        public ToolStripItemsEventArgs(ToolStripItemCollection items)
        {
            _items = items;
        }
    }
}
