using System.Linq;
using System.Reflection;

namespace Elsalix.PowerView.Presentation
{
    /// <summary>
    /// Where and how this build was made. Only Release builds count as official; the others show
    /// the working copy that they were built from.
    /// </summary>
    public static class SvnBuild
    {
        private static readonly Assembly _assembly = typeof(SvnBuild).Assembly;

        public static bool IsOfficial
        {
            get
            {
                var configuration = _assembly.GetCustomAttribute<AssemblyConfigurationAttribute>();
                return configuration != null && configuration.Configuration == "Release";
            }
        }

        /// <summary>
        /// The project folder that was built, written into the assembly by the project file.
        /// </summary>
        public static string WorkingCopyProjectPath
        {
            get
            {
                var path = _assembly.GetCustomAttributes<AssemblyMetadataAttribute>().FirstOrDefault(a => a.Key == "WorkingCopyProjectPath");
                return path == null ? string.Empty : path.Value;
            }
        }
    }
}
