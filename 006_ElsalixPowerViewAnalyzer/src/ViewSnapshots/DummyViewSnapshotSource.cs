/*
 * Provides a named snapshot source whose manager is a DummyViewSnapshotManager created on first
 * access; subscriptions to its data-changed event are discarded, so it never notifies anyone.
 */
using System;
using Elsalix.PowerView.Presentation;

namespace Elsalix.PowerView.Analyzer.ViewSnapshots
{
    public class DummyViewSnapshotSource : IViewSnapshotSource
    {
        private IViewSnapshotManager _mgr;
        private string _name;

        public DummyViewSnapshotSource(string name)
        {
            _name = name;
        }
        public IViewSnapshotManager SnapshotManager
        {
            get
            {
                // Created once on first read, so every later read returns the same manager and the
                // same ActiveSnapshot.
                if (_mgr == null)
                {
                    _mgr = new DummyViewSnapshotManager();
                }
                return _mgr;
            }
        }
        public event EventHandler<SnapshotPropertyEventArgs> SnapshotDataChanged
        {
            add { }
            remove { }
        }

        public string Name
        {
            get { return _name; }
        }
    }
}
