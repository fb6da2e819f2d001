/*
 * Creates the update manager for either the desktop application or instrument firmware. Both paths
 * pair a package description with a download-site builder in a GForgeToHttpsUpdateManager.
 */
using System.Windows.Forms;
using Elsalix.PowerView;
using Elsalix.PowerView.Common;
using Elsalix.Updater.Packages;

namespace Elsalix.Updater
{
    public class UpdateManagerFactory
    {
        /// <summary>
        /// Builds a new object on each read: product version, Neutral vendor, and x64 or x86 from
        /// the operating system's bitness.
        /// </summary>
        public static IVersionInfo PowerViewVersionInfo
        {
            get
            {
                string arch = Utility.IsOS64Bit ? "x64" : "x86";
                return new VersionInfo(Application.ProductVersion, CompatibilityInfo.Neutral, new CompatibilityInfo(arch));
            }
        }

        public static IUpdateManager CreateForInstrument(IVersionInfo versionInfo)
        {
            // The firmware package is built around the given instrument version.
            var package = new PQFamilyPackageInfo(versionInfo);
            var https = new PQFamilyHttpsInfo();
            var manager = new GForgeToHttpsUpdateManager(package, https, versionInfo);

            return manager;
        }

        public static IUpdateManager CreateForPowerView(IVersionInfo versionInfo)
        {
			// The package description follows the configured company short name through
			// PackageInfoFactory.
			IPackageInfo package = PackageInfoFactory.CreateForVendor(VendorInfo.CompanyShort);
			var https = new PowerViewHttpsInfo();
			var manager = new GForgeToHttpsUpdateManager(package, https, versionInfo);

            return manager;
        }

        public static IUpdateManager CreateForPowerView()
        {
            // Uses the running application's version, so callers need not build one.
            return CreateForPowerView(PowerViewVersionInfo);
        }
    }
}
