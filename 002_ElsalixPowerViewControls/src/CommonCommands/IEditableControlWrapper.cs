using System.Windows.Forms;

namespace Elsalix.PowerView.Controls.CommonCommands
{
    /// <summary>
    /// An editable text control as the text box commands see it.
    /// </summary>
    public interface IEditableControlWrapper
    {
        Control Control { get; }

        /// <summary>
        /// The whole content, formatting included where the control has any.
        /// </summary>
        string Content { get; set; }

        int SelectionStart { get; set; }

        int SelectionLength { get; set; }

        string SelectedText { get; set; }

        void Cut();

        void Copy();

        void Paste();
    }
}
