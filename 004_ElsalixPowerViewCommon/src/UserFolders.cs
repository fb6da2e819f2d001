/*
 * Builds file-system paths for the application and makes sure their folders exist. It covers
 * per-user folders under Documents\Elsalix\PowerView, roaming, local and common application data,
 * common program files, the executable folder, the user temp folder, help files and installed UI
 * cultures. Most builders add a trailing backslash to a base folder, append a subfolder or file
 * name, and create the directory if it is missing, so callers can write at once. Each request for
 * a timestamped Bin, PQData or Log file path first deletes stale files with the same extension in
 * that folder. The only cached state is the application path.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;

namespace Elsalix.PowerView.Common
{
    public static class UserFolders
    {
        #region Declaration

        /// <summary>
        /// Subfolder names that GetUserPath appends under Documents\Elsalix\PowerView.
        /// </summary>
        private static readonly string BinFolder = "Bin";
        private static readonly string PQDataBackupFolder = "PQData";
        private static readonly string LogFolder = "Log";
        /// <summary>
        /// Age limit used by DeleteOldFiles: a file is deleted only when its age is strictly
        /// greater, so a file last accessed 14.2 days ago goes and one at 13.9 days stays.
        /// </summary>
        public const int DaysToKeepTempFiles = 14;
        #endregion

        #region Temporary file path's
        public static string GetTemporaryBinFilePath(string Prefix)
        {
            // With Prefix "Meter", the name is "Meter_" plus date, time and ten-thousandths of a
            // second, so two calls within the same tick can produce the same name.
            string fileName = string.Format(Prefix + "_{0:yyyyMMdd_HHmmss_ffff}", DateTime.Now);
            return GetTemporaryFilePath(BinFolder, fileName, ".bin");
        }
        public static string GetTemporaryPQDataFilePath(string Prefix, string extension)
        {
            string fileName = string.Format(Prefix + "_{0:yyyyMMdd_HHmmss_ffff}", DateTime.Now);
            // Lets callers pass "csv" or ".csv"; both become ".csv", which also sets the cleanup
            // pattern in GetTemporaryFilePath.
            if (!extension.StartsWith("."))
            {
                extension = "." + extension;
            }
            return GetTemporaryFilePath(PQDataBackupFolder, fileName, extension);
        }
        /// <summary>
        /// Returns the folder path without a trailing backslash and does not create the folder,
        /// unlike GetTemporaryFilePath.
        /// </summary>
        public static string TemporaryPQDataFolder
        {
            get
            {
                return GetUserPath(PQDataBackupFolder);
            }
        }
        public static string GetTemporaryLogFilePath(string fileName)
        {
            return GetTemporaryFilePath(LogFolder, fileName, ".log");
        }
        /// <summary>
        /// Creates the subfolder if needed and deletes stale files with this extension (and its
        /// .zip form) in that folder only, on every call; the returned file itself is not created.
        /// </summary>
        public static string GetTemporaryFilePath(string subFolder, string fileName, string extension)
        {
            string filePath = GetUserPath(subFolder);
            if (!Directory.Exists(filePath))
            {
                Directory.CreateDirectory(filePath);
            }
            //Bin files can contain highly sensitive data so we delete them after two weeks.
            DeleteOldFiles(Directory.GetFiles(filePath, "*" + extension, SearchOption.TopDirectoryOnly));
            //Zip files can contain lots of MBs, so we don't want to have them residing on the user's computer for too long.
            DeleteOldFiles(Directory.GetFiles(filePath, "*" + extension + ".zip", SearchOption.TopDirectoryOnly));
            // GetUserPath returns no trailing separator, so one is inserted before the file name.
            return filePath + "\\" + fileName + extension;
        }
        private static string GetUserPath(string subFolder)
        {
            string path = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            if (!path.EndsWith("\\"))
            {
                path += "\\";
            }
            // Only the Documents root is created here; the Elsalix\PowerView\subFolder part is
            // left for callers to create.
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            path = path + @"Elsalix\PowerView\" + subFolder;
            return path;
        }
        public static string GetMyDocumentsPath()
        {
            string path = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            if (!path.EndsWith("\\"))
            {
                path += "\\";
            }
            return path;
        }
        /// <summary>
        /// Ensures the folder exists and joins it to the file name without doubling the separator.
        /// </summary>
        public static string GetExistingFilePath(string path, string fileName)
        {
            if (!path.EndsWith("\\"))
            {
                path += "\\";
            }
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            // Leading backslashes are stripped so "C:\Data" plus "\a.txt" gives "C:\Data\a.txt"
            // and not "C:\Data\\a.txt".
            fileName = fileName.TrimStart(new char[] { '\\' });
            return path + fileName;
        }
        private static void DeleteOldFiles(string[] binFiles)
        {
            if (binFiles != null && binFiles.Length > 0)
            {
                TimeSpan tmpSpan;
                foreach (string binFile in binFiles)
                {
                    // Age is measured from the last access time, so an old file that was read
                    // recently is kept.
                    tmpSpan = DateTime.Now.Subtract(File.GetLastAccessTime(binFile));
                    if (tmpSpan.TotalDays > DaysToKeepTempFiles)
                    {
                        File.Delete(binFile);
                    }
                }
            }
        }
        public static string GetTextLogFilePath(string fileName)
        {
            // Unlike GetTemporaryLogFilePath, no timestamp or extension is added and no old logs
            // are deleted.
            string filePath = GetUserPath(LogFolder) + "\\";
            if (!Directory.Exists(filePath))
            {
                Directory.CreateDirectory(filePath);
            }
            return filePath + fileName;
        }
        #endregion

        #region Application paths
        public static string GetApplicationDataPath(string subfolders)
        {
            string path = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            if (!path.EndsWith("\\"))
            {
                path += "\\";
            }
            if (subfolders.StartsWith("\\"))
            {
                subfolders = subfolders.TrimEnd(new char[] { '\\' });
            }
            path += subfolders;
            // CreateDirectory builds every missing level, so a nested value such as "A\B" works in
            // one call.
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            // The returned path always ends with a backslash, ready for a file name to be
            // appended.
            if (!path.EndsWith("\\"))
            {
                path += "\\";
            }

            return path;
        }
        public static string GetLocalApplicationDataPath(string subfolders)
        {
            string path = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            if (!path.EndsWith("\\"))
            {
                path += "\\";
            }
            if (subfolders.StartsWith("\\"))
            {
                subfolders = subfolders.TrimEnd(new char[] { '\\' });
            }
            path += subfolders;
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            if (!path.EndsWith("\\"))
            {
                path += "\\";
            }

            return path;
        }
        /// <summary>
        /// Filled on the first call to GetApplicationPath and reused afterwards.
        /// </summary>
        private static string _appPath = null;
        public static string GetApplicationPath()
        {
            if (_appPath == null)
            {
                // Uses the folder of the assembly that contains this class, which need not be the
                // executable's folder.
                string path = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                if (!path.EndsWith("\\"))
                {
                    path += "\\";
                }
                _appPath = path;
            }
            return _appPath;
        }
        public static string GetCommonAppDataPath()
        {
            string path = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\Elsalix\PowerView";
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            // This path ends with a backslash.
            path += "\\";
            return path;
        }
        public static string GetProgramFilesCommonPath()
        {
            string path = Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFiles) + @"\Elsalix\PowerView";
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            // Unlike GetCommonAppDataPath, this path has no trailing backslash, so callers must
            // add one before appending a file name.
            return path;
        }
        #endregion

        #region Misc.

        /// <summary>
        /// Expects a file path and creates its parent folder. Any exception is logged and turned
        /// into false, including input with no directory part.
        /// </summary>
        public static bool CreateFolderIfNotFound(string path)
        {
            try
            {
                //Get the folder path
                string directoryPath = Path.GetDirectoryName(path);
                DirectoryInfo destinationDirectory = new DirectoryInfo(directoryPath);
                //if the folder doesn't exist - create a new folder
                if (!destinationDirectory.Exists)
                {
                    destinationDirectory.Create();
                }
                return true;
            }
            catch (Exception ex)
            {
                Log.WriteException("UserFolders.CreateFolderIfNotFound", ex);
                return false;
            }
        }
        /// <summary>
        /// Checks the parent folder of a file path, not the file itself; errors are logged and
        /// reported as false.
        /// </summary>
        public static bool PathFolderExists(string path)
        {
            try
            {
                //Get the folder path
                string directoryPath = Path.GetDirectoryName(path);
                DirectoryInfo destinationDirectory = new DirectoryInfo(directoryPath);
                return destinationDirectory.Exists;
            }
            catch (Exception ex)
            {
                Log.WriteException("UserFolders.PathFolderExists", ex);
                return false;
            }
        }
        /// <summary>
        /// Frees the path by moving an existing file aside under a timestamped name in the same
        /// folder.
        /// </summary>
        public static void RenameFileIfExists(string path)
        {
            FileInfo info = new FileInfo(path);
            //if file with same name exists then rename it
            if (info.Exists)
            {
                string fileName = info.Name;
                // Drops the extension so the backup name can carry its own suffix.
                fileName = fileName.Remove(fileName.LastIndexOf("."));

                // The backup becomes name_copy_ followed by the date, the time to milliseconds and
                // a .csv extension.
                string backupName = string.Format(fileName + "_copy_{0:yyyyMMdd-HHmmss-fff}.csv", DateTime.Now);

                Log.WriteLine("Common", string.Format("Existing {0} file was renamed to {1}", path, backupName));

                string path1 = Path.GetDirectoryName(path);
                if (!path1.EndsWith("\\"))
                {
                    path1 += "\\";
                }
                

                // MoveTo renames in place, leaving the original path free for the caller's new
                // file.
                info.MoveTo(path1 + backupName);
            }
        }
        public static string GetPathWithoutFile(string path)
        {
            return Path.GetDirectoryName(path);
        }
        public static string GetUserTemporaryFilePath(string subFolder, string fileName)
        {
            // Uses the platform separator rather than a literal backslash, and creates the
            // subfolder under the user temp folder if missing.
            string path = Path.GetTempPath();
            if (!path.EndsWith(Path.DirectorySeparatorChar.ToString()))
                path += Path.DirectorySeparatorChar;

            path += subFolder;

            if (!Directory.Exists(path))
                Directory.CreateDirectory(path);

            if (!path.EndsWith(Path.DirectorySeparatorChar.ToString()))
                path += Path.DirectorySeparatorChar;

            return path + fileName;
        }
        public static string GetDefaultHelpNamespace(string appName, System.Globalization.CultureInfo culture)
        {
            string path = Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath);
            if (!path.EndsWith("\\"))
                path += "\\";
            List<string> paths = new List<string>();
            // Candidates are tried in order: the full culture (e.g. de-DE\App_de-DE.chm), then its
            // parent (de\App_de.chm), then English (en\App_en.chm).
            paths.Add(string.Format("{0}{1}\\{2}_{1}.chm", path, culture.Name, appName));
            paths.Add(string.Format("{0}{1}\\{2}_{1}.chm", path, culture.Parent.Name, appName));
            paths.Add(string.Format("{0}{1}\\{2}_{1}.chm", path, "en", appName));
            foreach (string path1 in paths)
            {
                if (File.Exists(path1))
                {
                    return path1;
                }
            }
            // An empty string means no help file was found in any candidate folder.
            return string.Empty;
        }
        /// <summary>
        /// Lazy iterator: the executable folder is scanned each time the result is enumerated, and
        /// en-US is always yielded first.
        /// </summary>
        public static IEnumerable<System.Globalization.CultureInfo> GetInstalledCultures()
        {
            yield return new System.Globalization.CultureInfo("en-US");
            string path = Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath);
            foreach (string folder in System.IO.Directory.GetDirectories(path))
            {
                // Only subfolders containing satellite resource assemblies count as installed
                // cultures.
                if (Directory.GetFiles(folder, "*.resources.dll").Length > 0)
                {
                    // The folder name is taken as the culture name; a name that is not a known
                    // culture makes GetCultureInfo throw during enumeration.
                    var cultureLabel = folder.Split(Path.DirectorySeparatorChar).LastOrDefault();
                    var culture = System.Globalization.CultureInfo.GetCultureInfo(cultureLabel);
                    // The neutral zh-CHS and zh-CHT names are mapped to the specific cultures
                    // zh-CN and zh-TW, and other names go through CreateSpecificCulture, so a
                    // folder "de" yields a specific German culture.
                    if (culture.Name == "zh-CHS")
                        yield return System.Globalization.CultureInfo.CreateSpecificCulture("zh-CN");
                    else if (culture.Name == "zh-CHT")
                        yield return System.Globalization.CultureInfo.CreateSpecificCulture("zh-TW");
                    else
                        yield return System.Globalization.CultureInfo.CreateSpecificCulture(cultureLabel);

                }
            }
        }
        #endregion
    }
}
