namespace Elsalix.PowerView.Controls.CommonCommands
{
    /// <summary>
    /// Puts the clipboard text in place of the selection.
    /// </summary>
    public class TextBoxPasteCommand : TextBoxCommand
    {
        public TextBoxPasteCommand(IEditableControlWrapper textBox)
            : base(textBox)
        {
        }

        protected override void DoExecute()
        {
            _textBox.Paste();
        }
    }
}
