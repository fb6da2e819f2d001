/*
 * Identifies the package family for the installed version and parses versions out of release and
 * file names.
 */
namespace Elsalix.Updater
{
	public class PQFamilyPackageInfo : BasePackageInfo
	{
		private readonly int _id;

		public PQFamilyPackageInfo(IVersionInfo currentVersion)
		{
			// The ID is chosen by version prefix, so 9.1 gives 78, 10.2 gives 28, and anything
			// else gives 77.
			if (currentVersion.Version.StartsWith("9"))
				_id = 78;
			else if (currentVersion.Version.StartsWith("10"))
				_id = 28;
			else
				_id = 77;
		}

		public override int ID
		{
			get { return _id; }
		}

		public override IVersionInfo ParseReleaseVersion(string releaseName)
		{
			return new MajorMinorVersionInfo(Remove(releaseName));
		}

		public override IVersionInfo ParseFileVersion(string fileName)
		{
			// The listed prefixes are stripped first, and the rest is parsed like a release name.
			return ParseReleaseVersion(Remove(fileName,
				"MI2392_v", "MI2492_v", "MI2592_v", "MI2692_v", "MI2792_v"));
		}
	}
}
