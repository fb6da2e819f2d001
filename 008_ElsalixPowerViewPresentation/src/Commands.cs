/*
 * Declares the undo/redo contracts: an ICommand that can be executed, undone and redone, and an
 * ICommandManager that takes commands through Execute, keeps undo and redo history, reports the
 * names of the next undo and redo, notifies property changes, and raises events before and after
 * each execute, undo and redo and when its stack changes.
 */
using System;
using System.ComponentModel;

namespace Elsalix.PowerView.Presentation
{
    #region //[ Commands ]......................................

    public enum CopyMode
    {
        Move,
        Copy
    }

    public interface ICommand
    {
        string Name { get; }

        bool Execute();

        void Undo();

        void Redo();

        bool CanUndo { get; }
    }

    public interface ICommandManager : INotifyPropertyChanged
    {
        void Execute(ICommand commmand);

        void Undo();

        void Redo();

        bool CanUndo { get; }

        bool CanRedo { get; }

        void ValidateUndoStack();

        string UndoCommandName { get; }

        string RedoCommandName { get; }

        ICommand LastAddedCommand { get; }

        void Clear();

        event EventHandler CommandStackChanged;

        event EventHandler UndoStarted;

        event EventHandler UndoDone;

        event EventHandler RedoStarted;

        event EventHandler RedoDone;

        event EventHandler ExecuteStarted;

        event EventHandler ExecuteDone;
    }

    #endregion
}
