/*
 * Builds the RSS news feed URL by appending a fixed query path to the host from
 * PowerViewHttpsInfo.
 */
namespace Elsalix.Updater
{
	public class PowerViewRssInfo
	{
		public string GetRssUrl()
		{
			var host = new PowerViewHttpsInfo().GetHost();
			var projectId = new PowerViewPackageInfo().ID;
			return host + string.Format("/gf/?action=Rss&section=projectnews&project_id=63");
		}
	}
}
