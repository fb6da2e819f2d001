using System;
using Elsalix.PowerView.PQ;

namespace Elsalix.PowerView.Analyzer.ViewSnapshots
{
    /// <summary>
    /// Holds the active view snapshot, in which the views keep their properties by view and
    /// property name.
    /// </summary>
    public interface IViewSnapshotManager
    {
        ViewSnapshot ActiveSnapshot { get; }

        T GetViewProperty<T>(string viewName, string propertyName) where T : ViewProperty, new();

        event EventHandler ActiveSnapshotChanged;
    }
}
