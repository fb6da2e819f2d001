/*
 * Runs a handler with a fixed argument later, through GuiThreadQueue with the given delay, unless
 * it is cancelled first. Cancel sets a flag, and the supplied predicate is asked only at run time,
 * so either one stops the call.
 */
using System;

namespace Elsalix.PowerView.Common
{
    public class CancellableDelayedStart<T>
    {
        Func<bool> _cancel;
        bool _externalCancel;
        readonly Action<T> _handler;
        readonly T _param;
        public void Cancel()
        {
            _externalCancel = true;
        }
        public CancellableDelayedStart(Action<T> handler, T param, int delay, Func<bool> cancel)
        {
            _handler = handler;
            _param = param;
            _cancel = cancel;
            GuiThreadQueue.Add(InvokeIfNotCancelled, delay);
        }
        private void InvokeIfNotCancelled()
        {
            if (_externalCancel) return;
            if (_cancel()) return;
            _handler(_param);
        }
    }
}
