/*
 * Base for package descriptions. Subclasses supply the ID and turn release and file names into
 * versions. This class supplies default account and vendor values, a numeric version comparison
 * and a helper that cuts a name down to its version text.
 */
using System;

namespace Elsalix.Updater
{
    public abstract class BasePackageInfo : IPackageInfo
    {
		public abstract int ID { get; }

        public abstract IVersionInfo ParseReleaseVersion(string releaseName);

        public abstract IVersionInfo ParseFileVersion(string fileName);

        public virtual string UserName
        {
            get { return "powerview"; }
        }

        public virtual string Pwd
        {
            get { return "PASSWORD_PLACEHOLDER"; }
        }

        public virtual string DefaultVendor
        {
            get { return "Elsalix";  }
        }

        public virtual bool IsVersionNewer(string availableVersion, string installedVersion)
        {
            // Both strings must parse as System.Version or the constructor throws; the comparison
            // is numeric per component, so 1.10 counts as newer than 1.9.
            Version a = new Version(availableVersion), i = new Version(installedVersion);
            return (a > i);
        }

        /// <summary>
        /// Cuts version off the string
        /// </summary>
        /// <param name="source">Full path to string with version number</param>
        /// <param name="stringsToRemove">Strings that will be removed from the source string</param>
        protected string Remove(string source, params string[] stringsToRemove)
        {
            // Example: Setup_v2.3.1.zip lowercases to setup_v2.3.1.zip, the cut after _v leaves
            // 2.3.1.zip, and dropping .zip gives 2.3.1; the result is always lowercase.
            source = source.ToLowerInvariant();
            foreach (string strRemove in stringsToRemove)
            {
                source = source.Replace(strRemove.ToLowerInvariant(), "");
            }

            int cutIndex = source.IndexOf("_v");
            if (cutIndex > 0) source = source.Substring(cutIndex + 2);

            source = source.Replace(".zip", "");
            source = source.Replace("version", "");
            
            // Strips leading dots and v letters that the removals leave behind, so version.1.4.zip
            // becomes .1.4 and then 1.4.
            while(source.StartsWith(".") || source.StartsWith("v"))
            	source = source.Substring(1);

            return source;
        }
    }
}
