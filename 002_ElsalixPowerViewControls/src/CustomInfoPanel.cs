using System.Windows.Forms;

namespace Elsalix.PowerView.Controls
{
    /// <summary>
    /// Base of the information panels that are stacked in a list, such as the download progress
    /// bars. A derived panel sets up its own state in Initialize, which runs once when the panel
    /// is built.
    /// </summary>
    public abstract class CustomInfoPanel : UserControl
    {
        protected CustomInfoPanel()
        {
            // Called before the derived constructor body, so Initialize must not touch the
            // derived panel's child controls.
            Initialize();
        }

        protected abstract void Initialize();
    }
}
