/*
 * Runs a function on a thread-pool thread through delegate BeginInvoke and lets callers collect
 * its result later. When the work ends, the completion handler stores either the result or the
 * exception, signals _lock, and only then calls the callback, so a callback reading Value finds it
 * ready without blocking. Value blocks until both the async call and the signal are done, then
 * rethrows any stored exception or returns the result.
 */
using System;
using System.Threading;

using ExceptionLogger = Elsalix.PowerView.Common.Log;

namespace Elsalix.PowerView.Common
{
    public class Future<TResult>
    {
        private TResult _value;
        private Exception _exception;
        private readonly IAsyncResult _asyncResult;
        /// <summary>
        /// Passed as the async state and set in the finally block, so it is signaled whether the
        /// function returns or throws.
        /// </summary>
        private readonly ManualResetEvent _lock;
        private readonly Action<Future<TResult>> _callback;

        public Future(Func<TResult> action)
            : this(action, a => { }) { }

        public Future(Func<TResult> action, Action<Future<TResult>> callback)
        {
            if (action == null || callback == null)
                throw new ArgumentNullException();
            _lock = new ManualResetEvent(false);
            _callback = callback;
            _asyncResult = action.BeginInvoke(asyncResult =>
                {
                    try
                    {
                        _value = action.EndInvoke(asyncResult);
                    }
                    catch (Exception e)
                    {
                        _exception = e;
                    }
                    finally
                    {
                        ((ManualResetEvent)asyncResult.AsyncState).Set();
                        try
                        {
                            _callback(this);
                        }
                        catch (Exception e)
                        {
                            // A throwing callback is logged instead of escaping on the pool
                            // thread; the result or exception has already been recorded by then.
                            ExceptionLogger.WriteException(this, e);
                        }
                    }
                }, _lock);
            _callback = callback;
        }

        public bool IsCompleted
        {
            get { return _asyncResult.IsCompleted && _lock.WaitOne(0, false); }
        }

        public TResult Value
        {
            get
            {
                if (!IsCompleted)
                {
                    _asyncResult.AsyncWaitHandle.WaitOne();
                    _lock.WaitOne();
                }
                if (HasThrownException)
                    throw Exception;
                return _value;
            }
        }

        public Exception Exception
        {
            get { return _exception; }
        }

        public bool HasThrownException
        {
            get { return _exception != null; }
        }
    }
}
