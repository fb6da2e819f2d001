using System.Net;

namespace Elsalix.Updater
{
    /// <summary>
    /// Proxy that a download goes through; DownloadInfo carries it.
    /// </summary>
    public interface IProxyInfo
    {
        /// <summary>
        /// The proxy for a request to the update server: none (a direct connection), the system's,
        /// or the given host and port with its credentials.
        /// </summary>
        IWebProxy GetWebProxy();
    }
}
