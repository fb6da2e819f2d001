/*
 * Talks to a GForge server through the GForgeAPI proxy to find and fetch the newest release
 * compatible with the installed version. Callers go through three steps in order. Login opens a
 * session, GetNewVersionNumber scans the package's releases and remembers the newest compatible
 * one, and SaveReleaseToLocalFolder writes that release's files into a folder named after it under
 * the configured temporary folder. The session and the chosen release are fields shared by these
 * steps and by subclasses through protected helpers. A volatile stop flag, set by
 * StopCurrentOperation from any thread, is polled between network calls, and progress, status and
 * errors are reported through events.
 */
using System;
using System.IO;
using Elsalix.PowerView.Common;
using Elsalix.Updater.ElsalixServer;

namespace Elsalix.Updater
{
    /// <summary>
    /// GForgeAPI wrapper that downloads the latest release from GForge.
    /// </summary>
    class GForgeUpdateManager : IUpdateManager
    {
        private readonly IPackageInfo _packageInfo;
        private readonly IVersionInfo _currentVersion;
        /// <summary>
        /// Created by Login with the configured proxy; null until then.
        /// </summary>
        private GForgeAPI _gforgeApi;
        /// <summary>
        /// Set only by GetNewVersionNumber. GetLocalFolder, GetFileSystemsForLastRelease and
        /// GetLastReleaseID dereference it, so they need that call to have found a release first.
        /// </summary>
        private FrsRelease _lastRelease;
        /// <summary>
        /// Session token from login, passed to every API call; CheckSession treats null as not
        /// logged in.
        /// </summary>
        private string _session;
        /// <summary>
        /// Volatile because StopCurrentOperation may run on a different thread from the one polling
        /// ShouldStop; nothing in this class sets it back to false.
        /// </summary>
        private volatile bool _forceStop;


#region Properties

        protected virtual IVersionInfo CurrentVersion { get { return _currentVersion; } }

        protected virtual IPackageInfo PackageInfo { get { return _packageInfo; } }

        protected GForgeAPI API { get { return _gforgeApi; } }

#endregion Properties

        private void CheckSession()
        {
            if (_session == null)
            {
                throw new InvalidOperationException("Not logged in");
            }
        }

        public GForgeUpdateManager(IPackageInfo packageInfo, IVersionInfo currentVersion)
        {
            _packageInfo = packageInfo;
            _currentVersion = currentVersion;
        }

        /// <summary>
        /// Returns false when a stop is requested at any of its three checkpoints, and true once a
        /// session is obtained. An error from the API login call is not caught here and reaches the
        /// caller.
        /// </summary>
        public virtual bool Login()
        {
            LogU.WriteLine(this, "Login start");
            if (ShouldStop) return false;

            LogU.WriteLine(this, "  GForge API Initializing. ", "tic");
            _gforgeApi = new GForgeAPI();
            _gforgeApi.Proxy = SettingsHelper<ProxySettings>.Current.GetWebProxy();
            LogU.WriteLine(this, "  GForge API Initializing. ", "tac");

            if (ShouldStop) return false;

            LogU.WriteLine(this, "  GForge API Login. ", "tic");
            OnStatusChanged("Authenticating...");
            _session = _gforgeApi.login(PackageInfo.UserName, PackageInfo.Pwd);
            LogU.WriteLine(this, "  GForge API Login. ", "tac");

            if (ShouldStop) return false;

            LogU.WriteLine(this, "Login done");

            return true;
        }

        /// <summary>
        /// Throws InvalidOperationException unless Login has stored a session.
        /// </summary>
        public virtual IVersionInfo GetNewVersionNumber()
        {
            LogU.WriteLine(this, "GetNewVersionNumber start");
            CheckSession();

            LogU.WriteLine(this, "Current version is ", _currentVersion.ToString());

            if (ShouldStop) return VersionInfo.Unknown;

            LogU.WriteLine(this, "  GForge API Retrieving product releases. ", "tic");
            FrsRelease[] releases = API.getFrsReleases(_session, _packageInfo.ID, -1);
            LogU.WriteLine(this, "  GForge API Retrieving product releases. ", "tac");

            // Returning here leaves any release chosen by an earlier call in place.
            if (releases.Length == 0) return VersionInfo.Unknown;

            if (ShouldStop) return VersionInfo.Unknown;

            // Reset before scanning so that an earlier call's choice is not reused when nothing
            // matches now.
            _lastRelease = null;
            IVersionInfo versionInfo = null;
            // Keeps the newest released, compatible entry whatever the order; e.g. with 2.1
            // installed and released 2.3, 2.5 and an incompatible 3.0, the result is 2.5.
            // Unreleased entries are skipped without being parsed.
            foreach (FrsRelease release in releases)
            {
                if (release.is_released)
                {
                    IVersionInfo relVersion = ParseVersion(release.release_name);

                    LogU.WriteLine(this, "      Found: ", release.release_name, ", parsed as \"", relVersion.ToString(), "\"");

                    if (!relVersion.IsCompatibleWith(_currentVersion))
                    {
                        LogU.WriteLine(this, "         - not compatible with ", _currentVersion.ToString());
                    }
                    else if (_lastRelease == null || versionInfo == null || relVersion.IsNewerThan(versionInfo))
                    {
                        _lastRelease = release;
                        versionInfo = relVersion;
                    }
                }
            }

            // Null here means no released entry was compatible.
            if (_lastRelease == null || !_lastRelease.is_released)
            {
                return VersionInfo.Unknown;
            }

            LogU.WriteLine(this, "GetNewVersionNumber done");
            LogU.WriteLine(this, "Last version found: ", versionInfo.ToString());

            return versionInfo;
        }

        /// <summary>
        /// Fetches each file's content through the API and writes it under the release folder. Any
        /// exception is logged, raised through ExceptionThrown and returned as FailedException; on
        /// success the result carries the path of the first file.
        /// </summary>
        public virtual DownloadResult SaveReleaseToLocalFolder()
        {
            try
            {
                LogU.WriteLine(this, "SaveReleaseToLocalFolder start");

                // Creates the folder when missing; this call and the next throw when no release
                // was chosen, and the catch turns that into FailedException.
                string destination = GetLocalFolder();

                if (ShouldStop) return DownloadResult.UserInterrupt;

                Filesystem[] files = GetFileSystemsForLastRelease();
                if (files.Length == 0)
                {
                    LogU.WriteLine(this, "No files found");
                    return new DownloadResult(DownloadResultType.NoReleasesFound);
                }

                if (ShouldStop) return DownloadResult.UserInterrupt;

                LogU.WriteLine(this, "  GForge API Downloading files. ", "tic");
                // In this path progress counts files, not bytes.
                OnProgressChanged(0, files.Length);

                //Loop through each file of the latest release and download it
                for (int i = 0; i < files.Length; i++)
                {
                    Filesystem fileSystemInfo = files[i];

                    FilesystemData fileData = API.getFilesystemData(_session, fileSystemInfo.filesystem_id);

                    if (ShouldStop) return DownloadResult.UserInterrupt;

                    //Write file locally
                    using (StreamWriter writer = new StreamWriter(destination + GetValidatedName(fileSystemInfo.file_name)))
                    {
                        // Written as text through StreamWriter, replacing any existing file of the
                        // same name.
                        writer.Write(fileData.file_data);
                    }

                    OnProgressChanged(i, files.Length);
                }

                LogU.WriteLine(this, "  GForge API Downloading files. ", "tac");
                LogU.WriteLine(this, "SaveReleaseToLocalFolder done");
                return new DownloadResult(DownloadResultType.Success, destination + files[0].file_name);
            }
            catch (Exception ex)
            {
                LogU.WriteException(this, ex);
                OnExceptionThrown(ex);
                return new DownloadResult(DownloadResultType.FailedException, ex);
            }
        }

        /// <summary>
        /// Overridable; the base reads only the volatile flag.
        /// </summary>
        protected virtual bool ShouldStop { get { return _forceStop; } }

        public virtual void StopCurrentOperation()
        {
            _forceStop = true;
        }

        /// <summary>
        /// Lists the files attached to the chosen release and throws InvalidOperationException when
        /// there are none, so callers can index the first element.
        /// </summary>
        protected Filesystem[] GetFileSystemsForLastRelease()
        {
            Filesystem[] files = API.getFilesystems(_session, "frsrelease", _lastRelease.frs_release_id);

            if (files.Length == 0)
            {
                throw new InvalidOperationException("No files found");
            }

            return files;
        }

        /// <summary>
        /// Concatenates the temporary folder setting as is, the validated release name and a
        /// backslash, e.g. temp folder plus "MyApp 2.5" gives "...MyApp 2.5\"; any separator before
        /// the name must come from the setting.
        /// </summary>
        protected string GetLocalFolder()
        {
            // Make a new folder in the configured temporary folder
            string destination = SettingsHelper<Settings>.Current.TemporaryFolder + GetValidatedName(_lastRelease.release_name) + @"\";
            UserFolders.CreateFolderIfNotFound(destination);

            return destination;
        }

        /// <summary>
        /// Rejects null or empty names, names with any character invalid in a file name (path
        /// separators included, so a name stays a single path segment), and names of only dots and
        /// spaces such as "..".
        /// </summary>
        private static string GetValidatedName(string name)
        {
            if (string.IsNullOrEmpty(name)
                || name.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0
                || name.Trim('.', ' ').Length == 0)
            {
                throw new InvalidDataException("Invalid file or folder name received from server: " + name);
            }
            return name;
        }

        /// <summary>
        /// Release names go through ParseReleaseVersion, unlike file names, which use
        /// ParseFileVersion.
        /// </summary>
        protected IVersionInfo ParseVersion(string releaseName)
        {
            return _packageInfo.ParseReleaseVersion(releaseName);
        }

        protected int GetPackageID()
        {
            return _packageInfo.ID;
        }

        protected int GetLastReleaseID()
        {
            return _lastRelease.frs_release_id;
        }


        #region Events

        /// <summary>
        /// The base class reports file counts through this event, the HTTPS subclass byte counts.
        /// </summary>
        public event EventHandler<ProgressEventArgs> ProgressChanged;
        protected void OnProgressChanged(ProgressEventArgs progress)
        {
            // The delegate is copied first so a handler removed on another thread between the
            // check and the call does not cause a null invocation.
            var handler = ProgressChanged;
            if (handler != null) handler(this, progress);
        }
        protected void OnProgressChanged(long bytesDownloaded, long bytesTotal)
        {
            var handler = ProgressChanged;
            if (handler != null) handler(this, new ProgressEventArgs(bytesDownloaded, bytesTotal));
        }

        public event EventHandler<ExceptionEventArgs> ExceptionThrown;
        protected void OnExceptionThrown(ExceptionEventArgs exception)
        {
            var handler = ExceptionThrown;
            if (handler != null) handler(this, exception);
        }
        protected void OnExceptionThrown(Exception exception)
        {
            var handler = ExceptionThrown;
            if (handler != null) handler(this, new ExceptionEventArgs(exception));
        }

        public event EventHandler<StatusEventArgs> StatusChanged;
        protected void OnStatusChanged(StatusEventArgs status)
        {
            var handler = StatusChanged;
            if (handler != null) handler(this, status);
        }
        protected void OnStatusChanged(string status)
        {
            var handler = StatusChanged;
            if (handler != null) handler(this, new StatusEventArgs(status));
        }

        #endregion Events
    }
}
