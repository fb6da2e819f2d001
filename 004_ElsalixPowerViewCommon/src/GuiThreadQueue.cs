using System.Threading;
using System.Windows.Forms;

namespace Elsalix.PowerView.Common
{
    /// <summary>
    /// Runs a method later on the GUI thread, after the message queue has handled what is already
    /// waiting, or after a delay in milliseconds.
    /// </summary>
    public static class GuiThreadQueue
    {
        private static SynchronizationContext _guiContext;

        public static void Add(ThreadStart method)
        {
            Add(method, 0);
        }

        public static void Add(ThreadStart method, int delayMs)
        {
            // Called on the GUI thread: its context is kept for calls from other threads.
            if (SynchronizationContext.Current is WindowsFormsSynchronizationContext)
            {
                _guiContext = SynchronizationContext.Current;
                StartTimer(method, delayMs);
            }
            else if (_guiContext != null)
            {
                _guiContext.Post(delegate { StartTimer(method, delayMs); }, null);
            }
            else if (Application.OpenForms.Count > 0)
            {
                Application.OpenForms[0].BeginInvoke(new MethodInvoker(delegate { StartTimer(method, delayMs); }));
            }
            else
            {
                ThreadPool.QueueUserWorkItem(delegate { Thread.Sleep(delayMs); method(); });
            }
        }

        private static void StartTimer(ThreadStart method, int delayMs)
        {
            var timer = new System.Windows.Forms.Timer();
            timer.Interval = delayMs > 0 ? delayMs : 1;
            timer.Tick += delegate
            {
                timer.Stop();
                timer.Dispose();
                method();
            };
            timer.Start();
        }
    }
}
