namespace Elsalix.Updater
{
    /// <summary>
    /// Addresses of the download site: its login form and the files of a release.
    /// </summary>
    public interface IHttpsInfo
    {
        string GetDownloadUrl(int releaseId, int fileId, string fileName);

        string GetLoginSubmitUrl();

        string GetLoginSubmitParams(string username, string password);
    }
}
