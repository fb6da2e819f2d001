using System;

namespace Elsalix.Updater
{
    /// <summary>
    /// Logs in to the update server, finds the newest compatible release and saves it locally.
    /// </summary>
    public interface IUpdateManager
    {
        bool Login();

        IVersionInfo GetNewVersionNumber();

        DownloadResult SaveReleaseToLocalFolder();

        void StopCurrentOperation();

        event EventHandler<ProgressEventArgs> ProgressChanged;

        event EventHandler<ExceptionEventArgs> ExceptionThrown;

        event EventHandler<StatusEventArgs> StatusChanged;
    }
}
