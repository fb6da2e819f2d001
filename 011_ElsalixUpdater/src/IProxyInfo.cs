namespace Elsalix.Updater
{
    /// <summary>
    /// Proxy that a download goes through; DownloadInfo carries it.
    /// </summary>
    public interface IProxyInfo
    {
    }
}
