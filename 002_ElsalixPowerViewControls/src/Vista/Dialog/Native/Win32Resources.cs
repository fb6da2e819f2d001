using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Elsalix.PowerView.Controls.Vista.Dialog.Native
{
    /// <summary>Loads string resources from a Win32 library.</summary>
    internal class Win32Resources
    {
        private const uint LOAD_LIBRARY_AS_DATAFILE = 0x00000002;

        [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern IntPtr LoadLibraryEx(string lpFileName, IntPtr hFile, uint dwFlags);

        [DllImport("user32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern int LoadString(IntPtr hInstance, uint uID, StringBuilder lpBuffer, int nBufferMax);

        /// <summary>
        /// The library is mapped as data only, so none of its code runs; it stays loaded for the
        /// life of this object.
        /// </summary>
        private readonly IntPtr _module;

        /// <summary>Opens the given library for reading its resources.</summary>
        /// <param name="module">Name or path of the library, e.g. "comdlg32.dll".</param>
        public Win32Resources(string module)
        {
            _module = LoadLibraryEx(module, IntPtr.Zero, LOAD_LIBRARY_AS_DATAFILE);
            if (_module == IntPtr.Zero)
                throw new System.ComponentModel.Win32Exception(Marshal.GetLastWin32Error());
        }

        /// <summary>Loads a string resource.</summary>
        /// <param name="id">Resource string ID.</param>
        /// <returns>The string, or an empty string when the library has no string with this ID.</returns>
        public string LoadString(uint id)
        {
            StringBuilder buffer = new StringBuilder(1024);
            int length = LoadString(_module, id, buffer, buffer.Capacity);
            return buffer.ToString(0, length);
        }

        /// <summary>Loads a string resource and puts the arguments in place of its %1, %2… inserts.</summary>
        /// <param name="id">Resource string ID.</param>
        /// <param name="args">Values for the inserts, the first one for %1.</param>
        /// <returns>The formatted string.</returns>
        public string FormatString(uint id, params string[] args)
        {
            string format = LoadString(id);
            // Replaces from the highest number down, so %1 does not eat the start of %10.
            for (int i = args.Length; i > 0; i--)
                format = format.Replace("%" + i, args[i - 1]);
            return format;
        }
    }
}
