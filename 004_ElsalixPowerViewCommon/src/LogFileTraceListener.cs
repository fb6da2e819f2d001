using System.Diagnostics;

namespace Elsalix.PowerView.Common
{
    /// <summary>
    /// A file trace listener for the program's config file: it writes the <see cref="Log"/> lines
    /// to the named file in the user's log folder, which <see cref="Log.LogFileName"/> then names.
    /// </summary>
    public class LogFileTraceListener : TextWriterTraceListener
    {
        public LogFileTraceListener(string fileName)
            : base(UserFolders.GetTextLogFilePath(fileName))
        {
        }
    }
}
