/*
 * Builds the download-site addresses and the login form body, all rooted at the scheme, host and
 * port of the configured API setting; each member is virtual so a subclass can replace one piece.
 */
using System;
using Elsalix.Updater;

namespace Elsalix.Updater
{
    public class BaseHttpsInfo : IHttpsInfo
    {
        public virtual string GetHost()
        {
            return new Uri(Properties.Settings.Default.Elsalix_Updater_projekti_elsalix_si_GForgeAPI).GetLeftPart(UriPartial.Authority);
        }

        public virtual string GetDownloadUrl(int releaseId, int fileId, string fileName)
        {
            return GetHost() + string.Format("/gf/download/frsrelease/{0}/{1}/{2}", releaseId, fileId, fileName);
        }

        public virtual string GetLoginSubmitUrl()
        {
            return GetHost() + "/gf/account/?action=LoginAction";
        }

        public virtual string GetLoginSubmitParams(string username, string password)
        {
            // Both values are escaped so that an & or = inside a password cannot split the form
            // fields.
            return string.Format("username={0}&password={1}&submit=Submit", System.Uri.EscapeDataString(username), System.Uri.EscapeDataString(password));
        }
    }
}
