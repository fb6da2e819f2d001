/*
 * Parses PowerView versions from release and file names after stripping the vendor prefixes and,
 * for files, the .zip extension.
 */
using System;

namespace Elsalix.Updater
{
	public class PowerViewPackageInfo : BasePackageInfo
	{
		public override int ID { get { return 74; } }

		public override IVersionInfo ParseReleaseVersion(string releaseName)
		{
			var version = Remove(releaseName,
				Elsalix.PowerView.VendorInfo.AssemblyAppNamePrefix,
				Elsalix.PowerView.VendorInfo.AssemblyCompanyNamePrefix);
			return new VersionInfo(version);
		}

		public override IVersionInfo ParseFileVersion(string fileName)
		{
			var version = Remove(fileName,
				Elsalix.PowerView.VendorInfo.AssemblyAppNamePrefix,
				Elsalix.PowerView.VendorInfo.AssemblyCompanyNamePrefix,
				".zip");
			var separPoints = version.Split('.');
			if (separPoints.Length > 4)
			{
				var compatibilityInfo = CompatibilityInfo.Neutral;
				if (separPoints.Length == 5 && separPoints[4] != "light" && separPoints[4] != "full")
					compatibilityInfo = new CompatibilityInfo(separPoints[4]);
				version = String.Join(".", separPoints, 0, 4);
				return new VersionInfo(version, CompatibilityInfo.Neutral, compatibilityInfo);
			}
			else
				return new VersionInfo(version);
		}
	}
}
