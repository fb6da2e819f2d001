/*
 * Forwards every undo and redo operation to a replaceable inner command manager, so callers can
 * keep one object while the real manager is swapped. _switchLock guards both the swap in
 * UseCommandManager and each forwarded call or property read, so no call sees a half-switched
 * manager. The facade re-raises the inner manager's CommandStackChanged and PropertyChanged events
 * as its own, and wraps Execute, Undo and Redo in Started/Done event pairs. When no manager is
 * given, DummyCommandManager.Instance stands in, so _manager is non-null once construction ends.
 */
using System;
using System.ComponentModel;

namespace Elsalix.PowerView.Presentation
{
    public class CommandManagerFacade : ICommandManager, INotifyPropertyChanged
    {
        /// <summary>
        /// Target of all forwarded calls; it is null only until the constructor installs the dummy
        /// manager.
        /// </summary>
        private ICommandManager _manager = null;
        /// <summary>
        /// Monitor shared by the swap and every forwarded member. C# lock is reentrant, so event
        /// handlers running on the same thread may call back into the facade.
        /// </summary>
        private object _switchLock = new object();

        public CommandManagerFacade()
        {
            // Installs the dummy manager, so forwarded calls never meet a null _manager.
            UseEmptyCommandManager();
        }

        public void UseCommandManager(ICommandManager manager)
        {
            // Null means no real manager, so fall back to the dummy; that call re-enters this
            // method with a non-null argument.
            if (manager == null)
            {
                UseEmptyCommandManager();
                return;
            }
            lock (_switchLock)
            {
                // Detach from the previous manager first, or its events would keep reaching this
                // facade after the swap. Skipped only on the constructor's first call, when
                // _manager is still null.
                if (_manager != null)
                {
                    _manager.CommandStackChanged -= new EventHandler(_manager_CommandStackChanged);
                    _manager.PropertyChanged -= new PropertyChangedEventHandler(_manager_PropertyChanged);
                }
                _manager = manager;
                _manager.CommandStackChanged += new EventHandler(_manager_CommandStackChanged);
                _manager.PropertyChanged += new PropertyChangedEventHandler(_manager_PropertyChanged);
                // Announces the switch: listeners get CommandStackChanged with the facade as
                // sender, plus CanUndo and CanRedo change notices, because both now read from a
                // different manager.
                OnCommandStackChanged();
                // Raises CommandStackChanged a second time, now with the new manager as sender,
                // through the same path the manager's own stack events take.
                _manager_CommandStackChanged(_manager, EventArgs.Empty);
            }
        }

        protected virtual void OnCommandStackChanged()
        {
            if (CommandStackChanged != null)
            {
                CommandStackChanged(this, EventArgs.Empty);
            }
            OnPropertyChanged("CanUndo");
            OnPropertyChanged("CanRedo");
        }

        /// <summary>
        /// Re-raises any property change of the inner manager with the facade as sender, keeping
        /// the same property name.
        /// </summary>
        void _manager_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged(e.PropertyName);
        }

        public void UseEmptyCommandManager()
        {
            UseCommandManager(DummyCommandManager.Instance);
        }

        /// <summary>
        /// Passes the inner manager's sender and arguments through unchanged, so handlers of this
        /// path see the inner manager, not the facade, as sender.
        /// </summary>
        void _manager_CommandStackChanged(object sender, EventArgs e)
        {
            if (CommandStackChanged != null)
            {
                CommandStackChanged(sender, e);
            }
        }
        #region ICommandManager Members

        public void Execute(ICommand commmand)
        {
            lock (_switchLock)
            {
                try
                {
                    // ExecuteStarted fires before the inner call and ExecuteDone in finally, so
                    // Done is raised even when the inner Execute throws; the exception still
                    // propagates. Undo and Redo follow the same pattern.
                    OnExecuteStarted();
                    _manager.Execute(commmand);
                }
                finally
                {
                    OnExecuteDone();
                }
            }
        }

        public void Undo()
        {
            lock (_switchLock)
            {
                try
                {
                    OnUndoStarted();
                    _manager.Undo();
                }
                finally
                {
                    OnUndoDone();
                }
            }
        }

        public void Redo()
        {
            lock (_switchLock)
            {
                try
                {
                    OnRedoStarted();
                    _manager.Redo();
                }
                finally
                {
                    OnRedoDone();
                }
            }
        }

        /// <summary>
        /// Read under the lock, so the value comes from the manager current at that moment and not
        /// from one being swapped out.
        /// </summary>
        public bool CanUndo
        {
            get 
            {
                lock (_switchLock)
                {
                    return _manager.CanUndo;
                }
            }
        }

        public bool CanRedo
        {
            get 
            {
                lock (_switchLock)
                {
                    return _manager.CanRedo;
                }
            }
        }

        public event EventHandler CommandStackChanged;

        #endregion

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raised with the facade as sender; does nothing when nobody is subscribed.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion

        #region ICommandManager Members


        public void ValidateUndoStack()
        {
            lock (_switchLock)
            {
                _manager.ValidateUndoStack();
            }
        }

        public string UndoCommandName
        {
            get 
            {
                lock (_switchLock)
                {
                    return _manager.UndoCommandName;
                }
            }
        }

        public string RedoCommandName
        {
            get 
            {
                lock (_switchLock)
                {
                    return _manager.RedoCommandName;
                }
            }
        }

        public ICommand LastAddedCommand
        {
            get 
            {
                lock (_switchLock)
                {
                    return _manager.LastAddedCommand;
                }
            }
        }

        public void Clear()
        {
            lock (_switchLock)
            {
                _manager.Clear();
            }
        }

        public event EventHandler UndoStarted;

        protected void OnUndoStarted()
        {
            if (UndoStarted != null)
            {
                UndoStarted(this, EventArgs.Empty);
            }
        }

        public event EventHandler UndoDone;

        protected void OnUndoDone()
        {
            if (UndoDone != null)
            {
                UndoDone(this, EventArgs.Empty);
            }
        }

        public event EventHandler RedoStarted;

        protected void OnRedoStarted()
        {
            if (RedoStarted != null)
            {
                RedoStarted(this, EventArgs.Empty);
            }
        }

        public event EventHandler RedoDone;

        protected void OnRedoDone()
        {
            if (RedoDone != null)
            {
                RedoDone(this, EventArgs.Empty);
            }
        }

        public event EventHandler ExecuteStarted;

        protected void OnExecuteStarted()
        {
            if (ExecuteStarted != null)
            {
                ExecuteStarted(this, EventArgs.Empty);
            }
        }

        public event EventHandler ExecuteDone;

        protected void OnExecuteDone()
        {
            if (ExecuteDone != null)
            {
                ExecuteDone(this, EventArgs.Empty);
            }
        }

        #endregion
    }
}
