/*
 * Groups typing in a rich text box into undo steps on a shared command manager. On focus, a
 * pending TextBoxEditCommand is created against the box. A text change pushes that command through
 * the command manager and starts a new one in three cases: the change did not follow a key press,
 * it is the first change after focus, or more than 50 keys have been counted. Leaving the box
 * after any counted key also pushes it. While the command manager runs an undo, redo or execute,
 * changes are not grouped, and afterwards the pending command is recreated. Handlers are attached
 * in the constructor and removed on dispose.
 */
using System;
using System.Windows.Forms;
using Elsalix.PowerView.Analyzer.Views;
using Elsalix.PowerView.Controls.CommonCommands;
using Elsalix.PowerView.Presentation;

namespace Elsalix.PowerView.Analyzer
{
    /// <summary>
    /// After 50 changes or after focus lost - > the chars are pushed to undo stack
    /// </summary>
    public class RichTextBoxUndoManager : IDisposable
    {
        readonly ICommandManager _commandManager;
        readonly TextBoxClipboardMenuProvider _clipboardProvider;


        readonly RicherTextBox _richerTextBox;
        readonly RichTextBox _richTextBox;
        public RichTextBox RichTextBox
        {
            get
            {
                return _richTextBox;
            }
        }

        /// <summary>
        /// The clipboard menu provider and every pending command wrap the inner RichTextBox of
        /// richerTb, and the handlers are live before the constructor returns.
        /// </summary>
        public RichTextBoxUndoManager(ICommandManager commandManager, RicherTextBox richerTb)
        {
            _richerTextBox = richerTb;
            _richTextBox = richerTb.RichTextBox;
            _commandManager = commandManager;
            _clipboardProvider = new TextBoxClipboardMenuProvider(commandManager,
                                                                  new RichTextBoxEditableWrapper(_richTextBox));
            AttachHandlers();
        }

        void AttachHandlers()
        {
            _commandManager.UndoStarted += _clipboardProvider_MenuItemClicking;
            _commandManager.UndoDone += _clipboardProvider_MenuItemClicked;

            _commandManager.RedoStarted += _clipboardProvider_MenuItemClicking;
            _commandManager.RedoDone += _clipboardProvider_MenuItemClicked;

            _commandManager.ExecuteStarted += _clipboardProvider_MenuItemClicking;
            _commandManager.ExecuteDone += _clipboardProvider_MenuItemClicked;

            _richTextBox.Enter += _richTextBox_Enter;
            _richTextBox.Leave += _richTextBox_Leave;
            _richTextBox.KeyDown += _richTextBox_KeyDown;

            _richTextBox.TextChanged += _richTextBox_TextChanged;

            _richerTextBox.ClipboardMenuItemsRequired += _richerTextBox_ClipboardMenuItemsRequired;
        }

        /// <summary>
        /// Must mirror AttachHandlers event by event, because any handler left attached keeps this
        /// object referenced by the command manager or the text box.
        /// </summary>
        void DetachHandlers()
        {
            _commandManager.UndoStarted -= _clipboardProvider_MenuItemClicking;
            _commandManager.UndoDone -= _clipboardProvider_MenuItemClicked;

            _commandManager.RedoStarted -= _clipboardProvider_MenuItemClicking;
            _commandManager.RedoDone -= _clipboardProvider_MenuItemClicked;

            _commandManager.ExecuteStarted -= _clipboardProvider_MenuItemClicking;
            _commandManager.ExecuteDone -= _clipboardProvider_MenuItemClicked;

            _richTextBox.Enter -= _richTextBox_Enter;
            _richTextBox.Leave -= _richTextBox_Leave;
            _richTextBox.KeyDown -= _richTextBox_KeyDown;
            _richTextBox.TextChanged -= _richTextBox_TextChanged;

            _richerTextBox.ClipboardMenuItemsRequired -= _richerTextBox_ClipboardMenuItemsRequired;
        }

        private void _richTextBox_Leave(object sender, EventArgs e)
        {
            // YES - Execute the last element even if 1 character pressed
            if (_numberOfCharsPressed > 0)
            {
                AddEditUndoCommand();
            }

            // Called on every leave, whether or not a step was pushed.
            _commandManager.ValidateUndoStack();
        }

        private void _richTextBox_Enter(object sender, EventArgs e)
        {
            // Makes the next change from typing push a step even when fewer than 51 keys have been
            // counted.
            _justFocused = true;

            _undoCheckpointCommand = new TextBoxEditCommand(new RichTextBoxEditableWrapper(_richTextBox));
        }

        /// <summary>
        /// Item clipboard menu clicked - undo/redo/find/cut/copy/paste something
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _clipboardProvider_MenuItemClicked(object sender, EventArgs e)
        {
            clipboardCommandExecuting = false;

            // Reuses the Enter logic, so after an undo, redo or execute the pending command is
            // created against the box as it now stands.
            _richTextBox_Enter(sender, e);
        }

        /// <summary>
        /// Item clipboard menu clicking - undo/redo/find/cut/copy/paste something
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _clipboardProvider_MenuItemClicking(object sender, EventArgs e)
        {
            // Stays set for the whole command-manager operation, so text changes it causes are not
            // turned into edit steps.
            clipboardCommandExecuting = true;
        }


        /// <summary>
        /// True between a command manager Started event and the matching Done event.
        /// </summary>
        bool clipboardCommandExecuting;
        bool _justFocused;
        /// <summary>
        /// Set in KeyDown and cleared after every TextChanged, so it tells whether the current
        /// change followed a key.
        /// </summary>
        bool _keyPressed;
        /// <summary>
        /// Reset only when TextChanged pushes a step; Leave reads it but does not reset it.
        /// </summary>
        int _numberOfCharsPressed = 0;

        /// <summary>
        /// The pending undo step; it is null until the first Enter or push.
        /// </summary>
        TextBoxEditCommand _undoCheckpointCommand;

        void _richTextBox_TextChanged(object sender, EventArgs e)
        {
            if (!clipboardCommandExecuting)
            {
                // A change with no KeyDown before it, such as setting Text in code, pushes at
                // once. While typing, the change from the 51st counted key pushes, because KeyDown
                // raises the count before TextChanged fires.
                if (!_keyPressed || _numberOfCharsPressed > 50)
                {
                    _numberOfCharsPressed = 0;

                    AddEditUndoCommand();
                }
                else if (_justFocused)
                {
                    _numberOfCharsPressed = 0;

                    AddEditUndoCommand();
                }
            }

            // Both flags are cleared on every change, including changes made during a
            // command-manager operation.
            _justFocused = false;
            _keyPressed = false;
        }

        void _richTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            _keyPressed = true;

            // Every other key counts toward the 50-key limit, including modifiers such as Shift or
            // Ctrl and keys such as Home, even when it changes no text.
            switch (e.KeyCode)
            {
                case Keys.Escape:
                case Keys.Left:
                case Keys.Up:
                case Keys.Right:
                case Keys.Down:
                    {
                        break;
                    }
                default:
                    {
                        _numberOfCharsPressed++;
                        break;
                    }
            }
        }

        /// <summary>
        /// This is NOT the same as from the command manager. The logic is different.
        /// </summary>
        private void AddEditUndoCommand()
        {
            // A pending command whose CanUndo is false is replaced rather than pushed, so only
            // commands reporting CanUndo reach the stack.
            if (_undoCheckpointCommand != null && _undoCheckpointCommand.CanUndo)
            {
                // First push the last element and then create a new element
                _commandManager.Execute(_undoCheckpointCommand);
            }

            _undoCheckpointCommand = new TextBoxEditCommand(new RichTextBoxEditableWrapper(_richTextBox));
        }

        public IClipboardMenuProvider ClipboardMenuProvider
        {
            get
            {
                return _clipboardProvider;
            }
        }
        
        /// <summary>
        /// Raised by RicherTextBox when its menu is built; the provider appends its items to the
        /// collection it receives.
        /// </summary>
        void _richerTextBox_ClipboardMenuItemsRequired(object sender, ToolStripItemsEventArgs e)
        {
            _clipboardProvider.AppendMenuItems(e.Items);
        }

        #region IDisposable
        ~RichTextBoxUndoManager()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Ignores disposing, so the finalizer path detaches handlers as well.
        /// </summary>
        protected void Dispose(bool disposing)
        {
            DetachHandlers();
        }
        #endregion
    }
}
