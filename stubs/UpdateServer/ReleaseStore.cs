// Stands in for the update server's file release store: packages, releases and files read from a
// folder, and the accounts allowed to read them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UpdateServer
{
    /// <summary>
    /// A release folder: root/&lt;package id&gt;/&lt;release name&gt;/&lt;files&gt;. A release whose folder holds
    /// a file named ".unreleased" is listed as not released. Accounts are "user:password" lines of
    /// root/accounts.txt; a project's news is the RSS file root/projectnews-&lt;project id&gt;.xml. The
    /// ids of releases and files are their places in the sorted folder listing, so they stay the
    /// same while the folder does.
    /// </summary>
    public class ReleaseStore
    {
        public const string UnreleasedMarker = ".unreleased";

        private readonly string _root;

        public ReleaseStore(string root)
        {
            _root = Path.GetFullPath(root);
        }

        public class Release
        {
            public int Id;
            public int PackageId;
            public string Name;
            public bool IsReleased;
            public List<ReleaseFile> Files = new List<ReleaseFile>();
        }

        public class ReleaseFile
        {
            public int Id;
            public string Name;
            public string Path;
            public long Size;
        }

        public bool IsAccount(string user, string password)
        {
            string file = Path.Combine(_root, "accounts.txt");
            if (!File.Exists(file) || user == null || password == null)
                return false;

            return File.ReadAllLines(file)
                .Select(line => line.Trim())
                .Any(line => line == user + ":" + password);
        }

        /// <summary>
        /// The project's RSS news file, or null when it has none.
        /// </summary>
        public string GetProjectNewsFile(int projectId)
        {
            string file = Path.Combine(_root, string.Format("projectnews-{0}.xml", projectId));
            return File.Exists(file) ? file : null;
        }

        public List<Release> GetReleases()
        {
            var releases = new List<Release>();
            int releaseId = 0, fileId = 0;

            foreach (string packageDir in Directory.GetDirectories(_root).OrderBy(d => d, StringComparer.Ordinal))
            {
                int packageId;
                if (!int.TryParse(Path.GetFileName(packageDir), out packageId))
                    continue;

                foreach (string releaseDir in Directory.GetDirectories(packageDir).OrderBy(d => d, StringComparer.Ordinal))
                {
                    var release = new Release
                    {
                        Id = ++releaseId,
                        PackageId = packageId,
                        Name = Path.GetFileName(releaseDir),
                        IsReleased = !File.Exists(Path.Combine(releaseDir, UnreleasedMarker))
                    };
                    foreach (string file in Directory.GetFiles(releaseDir).OrderBy(f => f, StringComparer.Ordinal))
                    {
                        if (Path.GetFileName(file) == UnreleasedMarker)
                            continue;
                        release.Files.Add(new ReleaseFile
                        {
                            Id = ++fileId,
                            Name = Path.GetFileName(file),
                            Path = file,
                            Size = new FileInfo(file).Length
                        });
                    }
                    releases.Add(release);
                }
            }
            return releases;
        }
    }
}
