using Elsalix.PowerView.Presentation;

namespace Elsalix.PowerView.Controls.CommonCommands
{
    /// <summary>
    /// An undoable change of a text control: the content and selection are taken before and
    /// after the change, and undo and redo put them back. A change that leaves the content as it
    /// was is not kept on the undo stack. The command's name is the localized string keyed by
    /// its class name.
    /// </summary>
    public abstract class TextBoxCommand : ICommand
    {
        protected readonly IEditableControlWrapper _textBox;
        private string _contentBefore;
        private int _selectionStartBefore;
        private int _selectionLengthBefore;
        private string _contentAfter;
        private int _selectionStartAfter;
        private int _selectionLengthAfter;
        private bool _executed;

        protected TextBoxCommand(IEditableControlWrapper textBox)
        {
            _textBox = textBox;
            TakeBefore();
        }

        /// <summary>
        /// Keeps the content and selection that undo goes back to.
        /// </summary>
        protected void TakeBefore()
        {
            _contentBefore = _textBox.Content;
            _selectionStartBefore = _textBox.SelectionStart;
            _selectionLengthBefore = _textBox.SelectionLength;
        }

        protected string ContentBefore
        {
            get { return _contentBefore; }
        }

        /// <summary>
        /// Makes the change on the control.
        /// </summary>
        protected abstract void DoExecute();

        #region ICommand Members

        public virtual string Name
        {
            get { return Localization.GetString(GetType().Name); }
        }

        public virtual bool Execute()
        {
            DoExecute();
            _contentAfter = _textBox.Content;
            _selectionStartAfter = _textBox.SelectionStart;
            _selectionLengthAfter = _textBox.SelectionLength;
            _executed = true;
            return _contentAfter != _contentBefore;
        }

        public void Undo()
        {
            Restore(_contentBefore, _selectionStartBefore, _selectionLengthBefore);
        }

        public void Redo()
        {
            Restore(_contentAfter, _selectionStartAfter, _selectionLengthAfter);
        }

        /// <summary>
        /// Only while the control lives and the command changed its content.
        /// </summary>
        public virtual bool CanUndo
        {
            get { return !_textBox.Control.IsDisposed && _executed && _contentAfter != _contentBefore; }
        }

        #endregion

        private void Restore(string content, int selectionStart, int selectionLength)
        {
            _textBox.Content = content;
            _textBox.SelectionStart = selectionStart;
            _textBox.SelectionLength = selectionLength;
            _textBox.Control.Focus();
        }
    }
}
