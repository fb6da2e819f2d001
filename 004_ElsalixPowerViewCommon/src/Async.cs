using System;
using System.Threading;

namespace Elsalix.PowerView.Common
{
    /// <summary>
    /// A method without parameters or result.
    /// </summary>
    public delegate void Dlg();

    /// <summary>
    /// Runs work on a thread-pool thread.
    /// </summary>
    public static class Async
    {
        /// <summary>
        /// Queues the method and returns at once. An exception thrown by it is logged.
        /// </summary>
        public static void Do(Dlg method)
        {
            ThreadPool.QueueUserWorkItem(delegate
            {
                try
                {
                    method();
                }
                catch (Exception e)
                {
                    Log.WriteException("Async.Do", e);
                }
            });
        }
    }
}
