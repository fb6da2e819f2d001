namespace Elsalix.PowerView.Controls.Vista.Dialog.Native
{
    /// <summary>Wrapper around some ComDlg32.Dll resources.</summary>
    internal static class ComDlgResources
    {
        /// <summary>Core resource strings.</summary>
        public enum ComDlgResourceId : int
        {
            /// <summary>
            /// These values are passed unchanged as uint resource IDs to comdlg32.dll, so each one
            /// must match a string ID in that library.
            /// </summary>
            OpenButton = 370,
            Open = 384,
            FileNotFound = 391,
            CreatePrompt = 402,
            ReadOnly = 427,
            ConfirmSaveAs = 435,
        }

        /// <summary>
        /// The static initializer creates one shared loader before the class is first used. It is
        /// kept for the life of the process.
        /// </summary>
        private static Win32Resources _resources = new Win32Resources("comdlg32.dll");

        /// <summary>Loads a string from ComDlg32.Dll.</summary>
        /// <param name="id">Resource string to load.</param>
        /// <returns>Resource string.</returns>
        public static string LoadString(ComDlgResources.ComDlgResourceId id)
        {
            return ComDlgResources._resources.LoadString((uint)id);
        }

        /// <summary>Loads and formats a string from ComDlg32.Dll.</summary>
        /// <param name="id">Resource string to load.</param>
        /// <param name="args">Optional string formatting arguments.</param>
        /// <returns>Resource string.</returns>
        public static string FormatString(ComDlgResources.ComDlgResourceId id, params string[] args)
        {
            return ComDlgResources._resources.FormatString((uint)id, args);
        }
    }
}
