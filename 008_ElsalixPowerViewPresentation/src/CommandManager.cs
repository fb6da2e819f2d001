/*
 * Keeps two stacks of commands: an undo stack of commands that ran and a redo stack of commands
 * that were undone, both guarded by one lock object. Execute runs a command and pushes it for undo
 * only when its Execute returns true. Any call to Execute, even one that records nothing, empties
 * the redo stack. Undo moves the top command to the redo stack if it can be undone, and Redo moves
 * it back. Execute, Undo and Redo each raise a started event and a done event. Changes to the
 * stacks raise CommandStackChanged plus PropertyChanged for CanUndo and CanRedo, and all these
 * events fire while the lock is held.
 */
#region Using directives

using System.Collections;
using System.Collections.Generic;
using System;
using System.ComponentModel;
using Elsalix.PowerView.Common;



#endregion

namespace Elsalix.PowerView.Presentation
{
    public class CommandManager : ICommandManager, INotifyPropertyChanged
    {
        public CommandManager()
        {
            _undoCommands = new Stack<ICommand>();
            _redoCommands = new Stack<ICommand>();
            // The single lock object guards both stacks, so a move between them is never seen half
            // done by another thread.
            _syncLock = new object();
        }
        

        /// <summary>
        /// Executes command.
        /// </summary>
        /// <param name="commmand"></param>
        public void Execute(ICommand commmand)
        {
            // The name is read before the lock so it can be logged on both sides of the lock; a
            // null command throws here before any event is raised.
            string commandName = commmand.Name;
            
            Log.WriteLine(this, "Executing command: ", commandName, " STARTED");
            
            lock (_syncLock)
            {
                try
                {
                    OnExecuteStarted();

                    // A command whose Execute returns false is not recorded.
                    if (commmand.Execute())
                    {
                        _undoCommands.Push(commmand);
                    }
                    
                    // The redo history is dropped even when nothing was pushed.
                    _redoCommands.Clear();
                    
                    OnCommandStackChanged();
                }
                finally
                {
                    // ExecuteDone is raised even if the command throws; the exception then
                    // propagates and the DONE log line is skipped.
                    OnExecuteDone();
                }
            }

            Log.WriteLine(this, "Executing command: ", commandName, " DONE");
        }

        public void Undo()
        {
            lock (_syncLock)
            {
                try
                {
                    OnUndoStarted();

                    // Pop throws InvalidOperationException on an empty stack, so callers should
                    // check CanUndo first; UndoDone is still raised by the finally block.
                    ICommand command = _undoCommands.Pop();

                    // A command that cannot be undone is dropped rather than moved to the redo
                    // stack.
                    if (command.CanUndo)
                    {
                        command.Undo();
                        _redoCommands.Push(command);
                    }

                    // This also removes any further commands at the top that cannot be undone, and
                    // it is Undo's only stack-change notification.
                    ValidateUndoStack();
                }
                finally
                {
                    OnUndoDone();
                }
            }
        }

        public void Redo()
        {
            lock (_syncLock)
            {
                try
                {
                    OnRedoStarted();

                    // Pop throws on an empty stack, so CanRedo should be checked first; CanUndo is
                    // not checked before Redo is called.
                    ICommand command = _redoCommands.Pop();

                    command.Redo();
                    _undoCommands.Push(command);
                    
                    OnCommandStackChanged();
                }
                finally
                {
                    OnRedoDone();
                }
            }
        }

        /// <summary>
        /// Gets if command stack contains any commands
        /// </summary>
        public bool CanUndo
        {
            get
            {
                bool canUndo;

                lock (_syncLock)
                {
                    // This is true whenever the stack holds a command, even one whose CanUndo is
                    // false, since Execute pushes without checking it.
                    canUndo = _undoCommands.Count > 0;
                }
                
                return canUndo;
            }
        }

        public bool CanRedo
        {
            get
            {
                bool canRedo;

                lock (_syncLock)
                {
                    canRedo = _redoCommands.Count > 0;
                }
                
                return canRedo;
            }
        }

        /// <summary>
        /// Gets the name of the last command
        /// on the stack with added undo prefix
        /// </summary>
        public string UndoCommandName
        {
            get 
            {
                string commandName;

                lock (_syncLock)
                {
                    commandName = null;

                    if (_undoCommands.Count > 0)
                    {
                        commandName = _undoCommands.Peek().Name;
                    }

                    // With an empty stack the empty name is still passed to the localized prefix
                    // text, and the combined result is trimmed.
                    commandName = commandName ?? string.Empty;

                    return Localization.GetUndoText(commandName).Trim();
                }
            }
        }

        /// <summary>
        /// Gets the name of the last command
        /// on the stack
        /// </summary>
        public string RedoCommandName
        {
            get
            {
                string commandName;

                lock (_syncLock)
                {
                    commandName = null;

                    if (_redoCommands.Count > 0)
                    {
                        commandName = _redoCommands.Peek().Name;
                    }

                    commandName = commandName ?? string.Empty;

                    return Localization.GetRedoText(commandName).Trim();
                }
            }
        }

        public event EventHandler CommandStackChanged;

        /// <summary>
        /// Remove all commands that can not be undone
        /// </summary>
        public void ValidateUndoStack()
        {
            lock (_syncLock)
            {
                // Only commands at the top are removed; the loop stops at the first undoable one,
                // so non-undoable commands below it stay.
                while (_undoCommands.Count > 0 &&
                       !_undoCommands.Peek().CanUndo)
                {
                    _undoCommands.Pop();
                }

                // The notification is raised even when nothing was removed.
                OnCommandStackChanged();
            }
        }

        /// <summary>
        /// Removes all items from stack
        /// </summary>
        public void Clear()
        {
            lock (_syncLock)
            {
                _undoCommands.Clear();
                _redoCommands.Clear();

                OnCommandStackChanged();
            }
        }

        public ICommand LastAddedCommand
        {
            get
            {
                lock (_syncLock)
                {
                    if (_undoCommands.Count > 0)
                    {
                        return _undoCommands.Peek();
                    }
                }
                // This is reached only when the undo stack is empty; it returns null rather than
                // EmptyCommand.Instance.
                return null;
            }
        }

        public event EventHandler UndoStarted;

        protected void OnUndoStarted()
        {
            // Copying the delegate to a local before the null check keeps a concurrent unsubscribe
            // from causing a null call.
            EventHandler eventHandler = UndoStarted;
            if (eventHandler != null)
            {
                eventHandler(this, EventArgs.Empty);
            }
        }

        public event EventHandler UndoDone;

        protected void OnUndoDone()
        {
            EventHandler eventHandler = UndoDone;
            if (eventHandler != null)
            {
                eventHandler(this, EventArgs.Empty);
            }
        }

        public event EventHandler RedoStarted;

        protected void OnRedoStarted()
        {
            EventHandler eventHandler = RedoStarted;
            if (eventHandler != null)
            {
                eventHandler(this, EventArgs.Empty);
            }
        }
        
        public event EventHandler RedoDone;

        protected void OnRedoDone()
        {
            EventHandler eventHandler = RedoDone;
            if (eventHandler != null)
            {
                eventHandler(this, EventArgs.Empty);
            }
        }
        
        public event EventHandler ExecuteStarted;

        protected void OnExecuteStarted()
        {
            EventHandler eventHandler = ExecuteStarted;
            if (eventHandler != null)
            {
                eventHandler(this, EventArgs.Empty);
            }
        }
        
        public event EventHandler ExecuteDone;

        protected void OnExecuteDone()
        {
            EventHandler eventHandler = ExecuteDone;
            if (eventHandler != null)
            {
                eventHandler(this, EventArgs.Empty);
            }
        }
        
        public event PropertyChangedEventHandler PropertyChanged;


        /// <summary>
        /// PropertyChanged is raised for CanUndo and CanRedo only, not for UndoCommandName or
        /// RedoCommandName.
        /// </summary>
        protected virtual void OnCommandStackChanged()
        {
            EventHandler eventHandler = CommandStackChanged;
            if (eventHandler != null)
            {
                eventHandler(this, EventArgs.Empty);
            }
            OnPropertyChanged("CanUndo");
            OnPropertyChanged("CanRedo");
        }
        
        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler eventHandler = PropertyChanged;
            if (eventHandler != null)
            {
                eventHandler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Gets stack of all commands that are available for undo.
        /// </summary>
        private Stack<ICommand> _undoCommands;

        /// <summary>
        /// Holds commands undone since the last Execute, with the most recently undone on top.
        /// </summary>
        private Stack<ICommand> _redoCommands;

        /// <summary>
        /// Syncronization object for mulithreading support
        /// </summary>
        private object _syncLock;
    }
}
