using System;

namespace Elsalix.PowerView.Analyzer.ViewSnapshots
{
    /// <summary>
    /// A named view whose state is kept in the snapshots of its manager.
    /// </summary>
    public interface IViewSnapshotSource
    {
        string Name { get; }

        IViewSnapshotManager SnapshotManager { get; }

        event EventHandler<SnapshotPropertyEventArgs> SnapshotDataChanged;
    }
}
