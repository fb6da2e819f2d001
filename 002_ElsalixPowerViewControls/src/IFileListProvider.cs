using System;
using System.Collections.Generic;

namespace Elsalix.PowerView.Controls
{
    /// <summary>
    /// Gives out a list of file paths and tells when that list has changed.
    /// </summary>
    public interface IFileListProvider
    {
        IEnumerable<string> GetFileList();

        event EventHandler FileListChanged;
    }
}
