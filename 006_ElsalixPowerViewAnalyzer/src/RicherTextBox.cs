using System;
using System.Windows.Forms;

namespace Elsalix.PowerView.Analyzer
{
    /// <summary>
    /// The report editor: the rich text editor whose context menu is filled by its listeners, with
    /// the clipboard items of the report.
    /// </summary>
    public class RicherTextBox : global::RicherTextBox.RicherTextBox
    {
        public event EventHandler<ToolStripItemsEventArgs> ClipboardMenuItemsRequired;

        protected override void OnContextMenuItemsRequired(ToolStripItemCollection items)
        {
            var handler = ClipboardMenuItemsRequired;
            if (handler != null) handler(this, new ToolStripItemsEventArgs(items));
        }
    }
}
