using System.Windows.Forms;

namespace Elsalix.PowerView.Controls.CommonCommands
{
    /// <summary>
    /// Lets the text box commands work on a rich text box; its content is the RTF, so undoing
    /// an edit brings the formatting back too.
    /// </summary>
    public class RichTextBoxEditableWrapper : TextBoxEditableWrapper
    {
        private readonly RichTextBox _richTextBox;

        public RichTextBoxEditableWrapper(RichTextBox richTextBox)
            : base(richTextBox)
        {
            _richTextBox = richTextBox;
        }

        public override string Content
        {
            get { return _richTextBox.Rtf; }
            set { _richTextBox.Rtf = value; }
        }
    }
}
