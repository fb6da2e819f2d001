/*
 * Implements the snapshot manager with no backing store: it keeps one empty ViewSnapshot for its
 * lifetime, answers every property lookup with a new default instance, and drops change-event
 * subscriptions.
 */
using System;
using Elsalix.PowerView.PQ;

namespace Elsalix.PowerView.Analyzer.ViewSnapshots
{
    public class DummyViewSnapshotManager : IViewSnapshotManager
    {
        private ViewSnapshot _snapshot = new ViewSnapshot(); 

        public ViewSnapshot ActiveSnapshot
        {
            get { return _snapshot; }
        }
        public T GetViewProperty<T>(string viewName, string  propertyName) where T : ViewProperty, new()
        {
            return new T();
        }
        public event EventHandler ActiveSnapshotChanged
        {
            add { }
            remove { }
        }
    }
}
