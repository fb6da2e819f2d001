using System;
using System.Reflection;

namespace Elsalix.PowerView.Analyzer
{
    /// <summary>
    /// Desktop actions of the Windows shell.
    /// </summary>
    internal static class DesktopHelper
    {
        /// <summary>
        /// Minimizes every top-level window, as the shell's "Show desktop" does. Where no Windows
        /// shell is registered, the windows are left as they are.
        /// </summary>
        public static void ShowDesktop()
        {
            Type shellType = Type.GetTypeFromProgID("Shell.Application");
            if (shellType == null)
                return;
            object shell = Activator.CreateInstance(shellType);
            shellType.InvokeMember("MinimizeAll", BindingFlags.InvokeMethod, null, shell, null);
        }
    }
}
