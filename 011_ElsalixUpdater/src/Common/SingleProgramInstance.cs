using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Threading;

namespace Elsalix.PowerView.Common
{
    /// <summary>
    /// Tells whether another instance of the program holds the same name, by a named mutex that
    /// the first instance owns until it is disposed.
    /// </summary>
    public class SingleProgramInstance : IDisposable
    {
        private Mutex _mutex;
        private readonly bool _owned;

        public SingleProgramInstance(string name)
        {
            _mutex = new Mutex(true, name, out _owned);
        }

        public bool IsSingleInstance
        {
            get { return _owned; }
        }

        /// <summary>
        /// Brings the main window of the other running instance to the front.
        /// </summary>
        public void ActivateOtherInstance()
        {
            Process current = Process.GetCurrentProcess();
            foreach (Process process in Process.GetProcessesByName(current.ProcessName))
            {
                if (process.Id != current.Id && process.MainWindowHandle != IntPtr.Zero)
                {
                    ShowWindowAsync(process.MainWindowHandle, SW_RESTORE);
                    SetForegroundWindow(process.MainWindowHandle);
                    break;
                }
            }
        }

        public void Dispose()
        {
            if (_mutex != null)
            {
                if (_owned)
                {
                    _mutex.ReleaseMutex();
                }
                _mutex.Close();
                _mutex = null;
            }
        }

        private const int SW_RESTORE = 9;

        [DllImport("user32.dll")]
        private static extern bool SetForegroundWindow(IntPtr hWnd);

        [DllImport("user32.dll")]
        private static extern bool ShowWindowAsync(IntPtr hWnd, int nCmdShow);
    }
}
