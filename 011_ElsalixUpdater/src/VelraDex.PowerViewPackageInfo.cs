/*
 * Reuses PowerView file-name parsing under package ID 89.
 */
namespace Elsalix.Updater
{
	public class VelraDexPackageInfo : PowerViewPackageInfo
	{
		public override int ID { get { return 89; } }
	}
}
