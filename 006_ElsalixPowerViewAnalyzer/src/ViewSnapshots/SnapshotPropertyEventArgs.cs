/*
 * Event data carrying one ViewProperty, handed to SnapshotDataChanged listeners so they receive
 * the snapshot property whose data changed.
 */
using System;
using Elsalix.PowerView.PQ;

namespace Elsalix.PowerView.Analyzer.ViewSnapshots
{
    public class SnapshotPropertyEventArgs : EventArgs
    {
        readonly ViewProperty _property;

        public ViewProperty Property
        {
            get { return _property; }
        }

        public SnapshotPropertyEventArgs(ViewProperty prop)
        {
            _property = prop;
        }
    }
}
