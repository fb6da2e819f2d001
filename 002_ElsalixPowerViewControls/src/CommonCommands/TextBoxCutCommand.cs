namespace Elsalix.PowerView.Controls.CommonCommands
{
    /// <summary>
    /// Moves the selected text to the clipboard.
    /// </summary>
    public class TextBoxCutCommand : TextBoxCommand
    {
        public TextBoxCutCommand(IEditableControlWrapper textBox)
            : base(textBox)
        {
        }

        protected override void DoExecute()
        {
            _textBox.Cut();
        }
    }
}
