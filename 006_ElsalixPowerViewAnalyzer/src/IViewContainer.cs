using Elsalix.PowerView.Analyzer.ViewSnapshots;
using Elsalix.PowerView.Presentation;

namespace Elsalix.PowerView.Analyzer
{
    /// <summary>
    /// What holds the views: it gives them the command manager for undoable edits and the
    /// snapshot manager that keeps their state.
    /// </summary>
    public interface IViewContainer
    {
        ICommandManager CommandManager { get; }

        IViewSnapshotManager SnapshotManager { get; }
    }
}
