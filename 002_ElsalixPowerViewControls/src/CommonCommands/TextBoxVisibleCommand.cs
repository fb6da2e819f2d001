using System.Windows.Forms;
using Elsalix.PowerView.Presentation;

namespace Elsalix.PowerView.Controls.CommonCommands
{
    /// <summary>
    /// Stands for a text box just shown for editing, so that undo hides it again and so leaves
    /// the edit. Once the text box was hidden some other way, the command can no longer be
    /// undone and drops off the undo stack.
    /// </summary>
    public class TextBoxVisibleCommand : ICommand
    {
        private readonly TextBox _textBox;

        public TextBoxVisibleCommand(TextBox textBox)
        {
            _textBox = textBox;
        }

        #region ICommand Members

        public string Name
        {
            get { return Localization.GetString("TextBoxEditCommand"); }
        }

        public bool Execute()
        {
            _textBox.Visible = true;
            return true;
        }

        public void Undo()
        {
            _textBox.Visible = false;
        }

        public void Redo()
        {
            _textBox.Visible = true;
            _textBox.Focus();
        }

        public bool CanUndo
        {
            get { return !_textBox.IsDisposed && _textBox.Visible; }
        }

        #endregion
    }
}
