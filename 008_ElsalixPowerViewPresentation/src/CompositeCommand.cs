using System;
using System.Diagnostics;

namespace Elsalix.PowerView.Presentation
{
    /// <summary>
    /// Runs several commands as one undo step. If one of them fails, the ones before it are rolled
    /// back.
    /// </summary>
    public class CompositeCommand : ICommand
    {
        private readonly string _name;
        private readonly ICommand[] _commands;

        /// <summary>
        /// Creates new composite command nad executes all commands in it
        /// If any of the commands fails, Execute will returns false and this command
        /// shouldn't be stored in undo stast
        /// </summary>
        /// <param name="name"></param>
        /// <param name="commands"></param>
        public CompositeCommand(string name, params ICommand[] commands)
        {
            _name = name;
            _commands = commands;
        }
        #region ICommand Members

        public string Name
        {
            [DebuggerStepThrough]
            get
            {
                return _name;
            }
        }

        public bool Execute()
        {
            for (int i = 0; i < _commands.Length; ++i)
			{
                ICommand command = _commands[i];
                if (!command.Execute()) // if one of the commands fails undo all others
                {
                    // Only commands before index i are undone. The failed command is assumed to
                    // have left no change.
                    Undo(i);
                    return false;
                }
			}
            return true; // all ok
        }

        private void Undo(int lastCommandIdx)
        {
            // Undoes in reverse order of execution. A throwing Undo is logged and the remaining
            // commands are still undone.
            for (int i = lastCommandIdx - 1; i >= 0; --i)
            {
                ICommand command = _commands[i];
                try
                {
                    command.Undo();
                }
                catch (Exception ex)
                {
                    Common.Log.WriteException(this, ex);
                }
            }
        }

        public void Undo()
        {
            // Passing the length includes the last command in the rollback.
            Undo(_commands.Length);
        }

        public void Redo()
        {
            // Redoes each command in order of execution.
            foreach (ICommand command in _commands)
                command.Redo();
        }

        public bool CanUndo
        {
            get
            {
                // we assume that all commands are done in executed state
                // so check last one if we could undo
                return _commands[_commands.Length-1].CanUndo;
            }
        }

        #endregion
    }
}
