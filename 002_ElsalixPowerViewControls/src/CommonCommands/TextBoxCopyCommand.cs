namespace Elsalix.PowerView.Controls.CommonCommands
{
    /// <summary>
    /// Copies the selected text to the clipboard; it changes nothing, so it is not kept for
    /// undo.
    /// </summary>
    public class TextBoxCopyCommand : TextBoxCommand
    {
        public TextBoxCopyCommand(IEditableControlWrapper textBox)
            : base(textBox)
        {
        }

        protected override void DoExecute()
        {
            _textBox.Copy();
        }
    }
}
