namespace Elsalix.PowerView.Controls.CommonCommands
{
    /// <summary>
    /// A checkpoint of typing: made when an edit starts, it keeps the content of that moment;
    /// executed later, it takes the typed content as the state redo goes to. CanUndo tells,
    /// before it is executed, whether anything was typed since the checkpoint.
    /// </summary>
    public class TextBoxEditCommand : TextBoxCommand
    {
        private bool _executed;

        public TextBoxEditCommand(IEditableControlWrapper textBox)
            : base(textBox)
        {
        }

        /// <summary>
        /// The typing already happened in the control, so nothing is done here.
        /// </summary>
        protected override void DoExecute()
        {
            _executed = true;
        }

        public override bool CanUndo
        {
            get
            {
                if (_executed)
                    return base.CanUndo;
                return !_textBox.Control.IsDisposed && _textBox.Content != ContentBefore;
            }
        }
    }
}
