/*
 * Downloads a release's package over HTTPS instead of through the GForge file API, while still
 * using the GForge base class to find the release and list its files. SaveReleaseToLocalFolder
 * picks the first file whose parsed version is compatible with the installed one. It builds the
 * login and download requests from the IHttpsInfo and hands them to a fresh HttpsDownloader, whose
 * progress, status and exception events are re-raised as this manager's own. Login and
 * GetNewVersionNumber from the base class must have run first, because the file list needs the
 * GForge session and the chosen release. StopCurrentOperation may be called from another thread to
 * halt a running transfer.
 */
using System;
using System.IO;
using Elsalix.PowerView.Common;
using Elsalix.Updater.ElsalixServer;


namespace Elsalix.Updater
{
    class GForgeToHttpsUpdateManager : GForgeUpdateManager
    {
        private HttpsDownloader _downloader;
        /// <summary>
        /// Supplies the login form URL, its POST body built from the package credentials, and the
        /// per-file download URL.
        /// </summary>
        private readonly IHttpsInfo _httpsInfo;

        public GForgeToHttpsUpdateManager(IPackageInfo packageInfo, IHttpsInfo httpsInfo, IVersionInfo installedVersion)
            : base(packageInfo, installedVersion)
        {
            _httpsInfo = httpsInfo;
        }

        public override DownloadResult SaveReleaseToLocalFolder()
        {
            LogU.WriteLine(this, "SaveReleaseToLocalFolder start");
            DownloadResult result = new DownloadResult(DownloadResultType.Undefined);
            string localFilePath;
            try
            {
                string destination = GetLocalFolder();
                Filesystem[] files = GetFileSystemsForLastRelease();
                int lastReleaseID = GetLastReleaseID();

                // search if there is a compatible one
                Filesystem fileToDownload = files[0];
                // Falls back to the first file when none is compatible; otherwise the first
                // compatible file wins, e.g. files A (incompatible), B and C (compatible) yield B.
                // Index 0 exists because GetFileSystemsForLastRelease throws on an empty list.
                foreach (Filesystem fileInfo in files)
                {
                    IVersionInfo version = PackageInfo.ParseFileVersion(fileInfo.file_name);
                    LogU.WriteLine(this, "  - file: ", fileInfo.file_name, ", parsed as \"", version.ToString(), "\"");

                    if (!version.IsCompatibleWith(CurrentVersion))
                    {
                        LogU.WriteLine(this, "     - not compatible with ", CurrentVersion.ToString());
                    }
                    else
                    {
                        fileToDownload = fileInfo;
                        break;
                    }
                }


                string loginUrl = _httpsInfo.GetLoginSubmitUrl();
                string loginParams = _httpsInfo.GetLoginSubmitParams(PackageInfo.UserName, PackageInfo.Pwd);
                string fileUrl = _httpsInfo.GetDownloadUrl(lastReleaseID, fileToDownload.filesystem_id, fileToDownload.file_name);
                // GetValidatedName throws for a server name such as ".." or one holding a path
                // separator, and the catch below turns that into a FailedException result.
                localFilePath = destination + GetValidatedName(fileToDownload.file_name);
                // Passed to the downloader, which uses it for progress reports and to detect a
                // short transfer.
                long totalBytesExpected = fileToDownload.file_size;

                // A new downloader is made for each call, and handlers are attached before
                // Download so its first progress event is forwarded.
                _downloader = new HttpsDownloader();
                AttachHandlers();

                // Checked before the transfer starts; the finally block still detaches the
                // handlers on this early return.
                if (ShouldStop) return DownloadResult.UserInterrupt;

                LogU.WriteLine(this, "  Https Downloading files. ", "tic");
                OnProgressChanged(0, fileToDownload.file_size);

                var downloadInfo = new DownloadInfo(loginUrl, loginParams, fileUrl);
                // The proxy settings are handed down so that both the login POST and the file
                // request go through them.
                downloadInfo.ProxyInfo = SettingsHelper<ProxySettings>.Current;
                result = _downloader.Download(downloadInfo, localFilePath, totalBytesExpected);

                LogU.WriteLine(this, "  Https Downloading files. ", "tac");
                LogU.WriteLine(this, "  Download result: ", result.Type.ToString(),
                               ", info: ", result.Info == null ? "null" : result.Info.ToString());
            }
            catch (Exception ex)
            {
                LogU.WriteException(this, ex);
                return new DownloadResult(DownloadResultType.FailedException, ex);
            }
            finally
            {
                // Runs on every exit, including the interrupt return, so the downloader's events
                // keep no reference to this manager.
                DetachHandlers();
            }

            // A stop requested during the transfer takes precedence over whatever result the
            // downloader returned.
            if (ShouldStop) return DownloadResult.UserInterrupt;

            LogU.WriteLine(this, "SaveReleaseToLocalFolder done");

            // The downloader's success result carries no path, so it is rebuilt with the local
            // file path for the caller.
            return result.Type == DownloadResultType.Success
                       ? new DownloadResult(DownloadResultType.Success, localFilePath)
                       : result;
        }

        /// <summary>
        /// Returns the name unchanged or throws InvalidDataException; e.g. "setup.zip" passes,
        /// while "", ". ." and "a\b.zip" throw.
        /// </summary>
        private static string GetValidatedName(string name)
        {
            if (string.IsNullOrEmpty(name)
                || name.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0
                || name.Trim('.', ' ').Length == 0)
            {
                throw new InvalidDataException("Invalid file name received from server: " + name);
            }
            return name;
        }

        private void AttachHandlers()
        {
            if (_downloader != null)
            {
                _downloader.ProgressChanged += _downloader_ProgressChanged;
                _downloader.StatusChanged += _downloader_StatusChanged;
                _downloader.ExceptionThrown += _downloader_ExceptionThrown;
            }
        }

        private void DetachHandlers()
        {
            if (_downloader != null)
            {
                _downloader.ProgressChanged -= _downloader_ProgressChanged;
                _downloader.StatusChanged -= _downloader_StatusChanged;
                _downloader.ExceptionThrown -= _downloader_ExceptionThrown;
            }
        }

        private void _downloader_ExceptionThrown(object sender, ExceptionEventArgs e)
        {
            OnExceptionThrown(e);
        }

        private void _downloader_StatusChanged(object sender, StatusEventArgs e)
        {
            OnStatusChanged(e);
        }

        private void _downloader_ProgressChanged(object sender, ProgressEventArgs e)
        {
            OnProgressChanged(e);
        }

        /// <summary>
        /// Copies the field into a local so the null check and the Stop call see the same instance.
        /// Stop waits briefly for the read loop to end, then the handlers are detached and the base
        /// flag makes ShouldStop true.
        /// </summary>
        public override void StopCurrentOperation()
        {
            HttpsDownloader downloader = _downloader;
            if (downloader != null)
            {
                downloader.Stop();
            }
            DetachHandlers();
            base.StopCurrentOperation();
        }
    }
}
