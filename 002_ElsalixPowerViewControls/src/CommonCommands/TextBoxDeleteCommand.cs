namespace Elsalix.PowerView.Controls.CommonCommands
{
    /// <summary>
    /// Removes the selected text, without touching the clipboard.
    /// </summary>
    public class TextBoxDeleteCommand : TextBoxCommand
    {
        public TextBoxDeleteCommand(IEditableControlWrapper textBox)
            : base(textBox)
        {
        }

        protected override void DoExecute()
        {
            _textBox.SelectedText = string.Empty;
        }
    }
}
