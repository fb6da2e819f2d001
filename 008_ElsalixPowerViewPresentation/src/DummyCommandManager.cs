using System;
using System.ComponentModel;

namespace Elsalix.PowerView.Presentation
{
    public class DummyCommandManager : ICommandManager, INotifyPropertyChanged
    {
        /// <summary>
        /// Single shared instance created with the type and exposed only as ICommandManager.
        /// </summary>
        private static readonly DummyCommandManager _instance = new DummyCommandManager();
        public static ICommandManager Instance
        {
            get { return DummyCommandManager._instance; }
        }
        #region ICommandManager Members

        public void Execute(ICommand commmand)
        {
            // The command's result is ignored and nothing is recorded, so the change cannot be
            // undone through this manager. A null command throws here.
            commmand.Execute();
        }

        public void Undo()
        {
            
        }

        public void Redo()
        {
            
        }

        public bool CanUndo
        {
            // Fixed false because nothing is ever recorded; CanRedo below is fixed false for the
            // same reason.
            get { return false; }
        }

        public bool CanRedo
        {
            get { return false; }
        }

        public event EventHandler CommandStackChanged;
        /// <summary>
        /// This and the raising helpers below share one pattern: raise with this as sender and
        /// EventArgs.Empty, and do nothing when nobody is subscribed.
        /// </summary>
        protected virtual void OnCommandStackChanged()
        {
            if (CommandStackChanged != null)
            {
                CommandStackChanged(this, EventArgs.Empty);
            }
        }
        #endregion

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string name)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }

        #endregion


        #region ICommandManager Members


        public void ValidateUndoStack()
        {
            
        }

        /// <summary>
        /// Both names return an empty string rather than null.
        /// </summary>
        public string UndoCommandName
        {
            get { return string.Empty; }
        }

        public string RedoCommandName
        {
            get { return string.Empty; }
        }

        public ICommand LastAddedCommand
        {
            // Always null because no command is ever stored, so callers must handle a null result.
            get { return null; }
        }

        public void Clear()
        {
            
        }

        public event EventHandler UndoStarted;

        protected virtual void OnUndoStarted()
        {
            if (UndoStarted != null)
            {
                UndoStarted(this, EventArgs.Empty);
            }
        }

        public event EventHandler UndoDone;

        protected virtual void OnUndoDone()
        {
            if (UndoDone != null)
            {
                UndoDone(this, EventArgs.Empty);
            }
        }

        public event EventHandler RedoStarted;

        protected virtual void OnRedoStarted()
        {
            if (RedoStarted != null)
            {
                RedoStarted(this, EventArgs.Empty);
            }
        }

        public event EventHandler RedoDone;

        protected virtual void OnRedoDone()
        {
            if (RedoDone != null)
            {
                RedoDone(this, EventArgs.Empty);
            }
        }

        public event EventHandler ExecuteStarted;

        protected virtual void OnExecuteStarted()
        {
            if (ExecuteStarted != null)
            {
                ExecuteStarted(this, EventArgs.Empty);
            }
        }

        public event EventHandler ExecuteDone;

        protected virtual void OnExecuteDone()
        {
            if (ExecuteDone != null)
            {
                ExecuteDone(this, EventArgs.Empty);
            }
        }

        #endregion
    }

}
