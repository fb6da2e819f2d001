/*
 * Adapts a WinForms text box to IEditableControlWrapper by passing each member straight to the
 * TextBoxBase it holds. The public constructor takes only a TextBox. The protected one takes any
 * TextBoxBase, so a derived wrapper can reuse the selection and clipboard members and override
 * only Content.
 */
using System.Windows.Forms;

namespace Elsalix.PowerView.Controls.CommonCommands
{
    /// <summary>
    /// Lets the text box commands work on a text box; its content is the plain text.
    /// </summary>
    public class TextBoxEditableWrapper : IEditableControlWrapper
    {
        private readonly TextBoxBase _textBox;

        /// <summary>
        /// The cast selects the protected overload; without it this constructor would call itself.
        /// </summary>
        public TextBoxEditableWrapper(TextBox textBox)
            : this((TextBoxBase)textBox)
        {
        }

        protected TextBoxEditableWrapper(TextBoxBase textBox)
        {
            _textBox = textBox;
        }

        public Control Control
        {
            get { return _textBox; }
        }

        /// <summary>
        /// Virtual, so a derived wrapper can offer another form of the whole content, such as RTF,
        /// that undo and redo store and put back.
        /// </summary>
        public virtual string Content
        {
            get { return _textBox.Text; }
            set { _textBox.Text = value; }
        }

        public int SelectionStart
        {
            get { return _textBox.SelectionStart; }
            set { _textBox.SelectionStart = value; }
        }

        public int SelectionLength
        {
            get { return _textBox.SelectionLength; }
            set { _textBox.SelectionLength = value; }
        }

        public string SelectedText
        {
            get { return _textBox.SelectedText; }
            set { _textBox.SelectedText = value; }
        }

        public void Cut()
        {
            _textBox.Cut();
        }

        public void Copy()
        {
            _textBox.Copy();
        }

        public void Paste()
        {
            _textBox.Paste();
        }
    }
}
