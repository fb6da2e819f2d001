/*
 * Chooses the package description from a vendor name, case-insensitively; null, unknown or empty
 * names fall back to PowerView.
 */
namespace Elsalix.Updater.Packages
{
    class PackageInfoFactory
    {
		public static IPackageInfo CreateForVendor(string vendorName)
		{
			vendorName = (vendorName ?? "").ToLowerInvariant();
			switch(vendorName)
			{
				case "velradex": 
					return new VelraDexPackageInfo();
				default:
					return new PowerViewPackageInfo();
			}
		}
    }
}
