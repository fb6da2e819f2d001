using System;

namespace Elsalix.Updater
{
    /// <summary>
    /// Runs the steps of an update (check, download, unzip) off the GUI thread and reports each
    /// outcome through its events.
    /// </summary>
    public interface IBackgroundUpdate
    {
        void CheckForUpdates();

        void DownloadNewVersion();

        void Unzip();

        void Stop();

        event EventHandler<AppVersionEventArgs> LatestVersionAlreadyInstalled;

        event EventHandler<AppVersionEventArgs> NewVersionAvailable;

        event EventHandler<StatusEventArgs> ExceptionThrown;

        event EventHandler<DownloadEventArgs> DataDownloaded;

        event EventHandler<DownloadEventArgs> ZipExtracted;

        event EventHandler<ProgressEventArgs> ProgressChanged;

        event EventHandler<StatusEventArgs> StatusChanged;

        event EventHandler Done;
    }
}
