/*
 * Event data holding one ViewSnapshot, for events that report which snapshot they concern.
 */
using System;
using Elsalix.PowerView.PQ;

namespace Elsalix.PowerView.Analyzer.ViewSnapshots
{
    public class ViewSnapshotEventArgs : EventArgs
    {
        readonly ViewSnapshot _vs;

        public ViewSnapshot ViewSnapshot
        {
            get { return _vs; }
        }

        public ViewSnapshotEventArgs(ViewSnapshot vs)
        {
            _vs = vs;
        }
    }
}
