/*
 * Downloads one file over HTTPS behind a form login. DownloadInfo bundles the login URL, the
 * form-encoded login body, the file URL and an optional proxy. HttpsDownloader.Download posts the
 * login, then reads the file through a web client that shares the login's cookie container,
 * copying it into a target stream in buffer-sized chunks. Two volatile flags let Stop, called from
 * another thread, end the read loop and wait for it. The received byte count is compared with the
 * expected size to choose Success or FailedSizeDifferent, and progress and status are reported
 * through events.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Text;
using Elsalix.PowerView.Common;
using Elsalix.Updater.ElsalixServer;

namespace Elsalix.Updater
{
    /// <summary>
    /// Plain holder filled by the caller; none of its values are checked here.
    /// </summary>
    public class DownloadInfo
    {
        private string _loginUrl;
        private string _loginParams;
        private string _fileUrl;
        private IProxyInfo _proxyInfo;

        #region Properties
        public string LoginUrl { get { return _loginUrl; } set { _loginUrl = value; } }

        public string LoginParams { get { return _loginParams; } set { _loginParams = value; } }

        public string FileUrl { get { return _fileUrl; } set { _fileUrl = value; } }

        public IProxyInfo ProxyInfo { get { return _proxyInfo; } set { _proxyInfo = value; } }

        #endregion

        public DownloadInfo(string loginUrl, string loginParams, string fileUrl)
        {
            _loginParams = loginParams;
            _loginUrl = loginUrl;
            _fileUrl = fileUrl;
        }
    }

    public class HttpsDownloader
    {
        private volatile bool _doRun;
        private volatile bool _running;

        /// <summary>
        /// Sets the process-wide ServicePointManager callback, so after construction every HTTPS
        /// request in the application domain accepts a server certificate only when there are no
        /// SSL policy errors.
        /// </summary>
        public HttpsDownloader()
        {
            ServicePointManager.ServerCertificateValidationCallback =
                (sender, certificate, chain, sslPolicyErrors) => sslPolicyErrors == SslPolicyErrors.None;
        }

        /// <summary>
        /// FileMode.Create makes a new file or truncates an existing one, and FileShare.None keeps
        /// others from opening it during the transfer; the file is left in place whatever the
        /// result.
        /// </summary>
        public DownloadResult Download(DownloadInfo downloadInfo, string targetFilePath, long totalBytesExpected)
        {
            using (Stream target = new FileStream(targetFilePath, FileMode.Create, FileAccess.Write, FileShare.None))
            {
                return Download(downloadInfo, target, totalBytesExpected);
            }
        }

        /// <summary>
        /// Sets both flags before any work and clears them in finally, so Stop's wait ends on every
        /// exit; exceptions become a FailedException result instead of propagating.
        /// </summary>
        public DownloadResult Download(DownloadInfo downloadInfo, Stream targetStream, long totalBytesExpected)
        {
            try
            {
                _doRun = true;
                _running = true;

                OnProgressChanged(0, totalBytesExpected);

                DownloadResult result = DownloadFile(downloadInfo, targetStream, totalBytesExpected);

                return result;
            }
            catch (Exception ex)
            {
                LogU.WriteException(this, ex);
                return new DownloadResult(DownloadResultType.FailedException, ex);
            }
            finally
            {
                _doRun = false;
                _running = false;
            }
        }

        private DownloadResult DownloadFile(DownloadInfo info, Stream targetStream, long totalBytesExpected)
        {
            LogU.WriteLine(this, "Downloading started");
            int byteCounter = 0;

            // A file URL ending in two slashes is treated as a directory and is never requested.
            if (info.FileUrl.EndsWith(@"//")) //Directory
            {
                OnStatusChanged(string.Format("Warning: skipped \"{0}\", failed to download a directory.", info.FileUrl));
                _doRun = false;
                _running = false;
                return new DownloadResult(DownloadResultType.InvalidUrl, info.FileUrl);
            }

            using (CookieAwareWebClient webClient = new CookieAwareWebClient())
            {
                OnStatusChanged("Begin downloading: " + info.FileUrl);
                webClient.Timeout = 30000;
                // The login and the file request go through the proxy of the settings.
                if (info.ProxyInfo != null)
                {
                    webClient.Proxy = info.ProxyInfo.GetWebProxy();
                }

                LogU.WriteLine(this, @"Https Login: " + info.LoginUrl);

                #region Requirements to Login
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(info.LoginUrl);
                // The login request and the web client share one cookie container, so cookies set
                // by the login response go along with the later file request.
                request.CookieContainer = webClient.Cookies;
                request.Proxy = webClient.Proxy;
                request.KeepAlive = true;
                request.ContentType = @"application/x-www-form-urlencoded";
                request.Method = "POST";
                // The parameters are sent as ASCII bytes, so the caller must supply a body that is
                // already form-encoded.
                byte[] requestBytes = Encoding.ASCII.GetBytes(info.LoginParams);

                if (!_doRun)
                    return DownloadResult.UserInterrupt;

                Stream requestStream = null;
                try
                {
                    // ContentLength must be set before the request stream is opened.
                    request.ContentLength = requestBytes.Length;
                    requestStream = request.GetRequestStream();
                    requestStream.Write(requestBytes, 0, requestBytes.Length);
                }
                #region HttpPost Exceptions
                catch (WebException exception)
                {
                    Console.WriteLine(exception.Message + " " + @"HttpPost: Request error");
                    return new DownloadResult(DownloadResultType.FailedException, exception);
                }
                #endregion HttpPost Exceptions
                finally
                {
                    if (requestStream != null)
                        requestStream.Close();
                }

                if (!_doRun)
                    return DownloadResult.UserInterrupt;

                // The file is requested only after the login response arrives, inside its using
                // block, so the session cookies are already stored.
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                {
                    LogU.WriteLine(this, "Response: " + response.StatusDescription);
                    OnStatusChanged("Response: " + response.StatusDescription);

                    OnStatusChanged(@"Downloading");
                    using (Stream source = webClient.OpenRead(info.FileUrl))
                    {
                        LogU.WriteLine(this, "Stream opened: ", info.FileUrl);

                        int value;
                        // Chunk size comes from the settings.
                        byte[] buffer = new byte[SettingsHelper<Settings>.Current.DownloadBufferSize];

                        DateTime lastTime = DateTime.Now;
                        // _doRun is checked before each read, so after Stop at most the buffer
                        // being read is still written.
                        while (_doRun && (value = source.Read(buffer, 0, buffer.Length)) > 0)
                        {
                            targetStream.Write(buffer, 0, value);
                            byteCounter += value;
                            // Progress is raised at most about twice a second; e.g. reads 0.2 s
                            // apart give an event roughly every third read.
                            if (DateTime.Now.Subtract(lastTime).TotalSeconds > 0.5)
                            {
                                lastTime = DateTime.Now;
                                OnProgressChanged(byteCounter, totalBytesExpected);
                            }
                        }

                        if (!_doRun)
                            return DownloadResult.UserInterrupt;

                        // Reached only when the stream ended without a stop; reports the expected
                        // total as complete.
                        OnProgressChanged(totalBytesExpected, totalBytesExpected);
                        OnStatusChanged("Done downloading " + info.FileUrl + "...");
                    }
                }
                #endregion Requirements to Login
            }

            

            _running = false;
            _doRun = false;

            // E.g. 1000 bytes expected and 990 received gives FailedSizeDifferent with
            // "Expected:1000, Received:990".
            if (byteCounter != totalBytesExpected)
            {
                return new DownloadResult(DownloadResultType.FailedSizeDifferent, string.Format("Expected:{0}, Received:{1}", totalBytesExpected, byteCounter));
            }
            return new DownloadResult(DownloadResultType.Success);
        }

        /// <summary>
        /// Clears _doRun, then calls Condition.WaitForTrue with 500 on !_running, giving the read
        /// loop time to exit before the caller continues.
        /// </summary>
        public void Stop()
        {
            _doRun = false;
            Condition.WaitForTrue(() => !_running, 500);
        }

        #region Events

        public event EventHandler<ProgressEventArgs> ProgressChanged;
        protected void OnProgressChanged(long bytesDownloaded, long bytesTotal)
        {
            var handler = ProgressChanged;
            if (handler != null) handler(this, new ProgressEventArgs(bytesDownloaded, bytesTotal));
        }

        public event EventHandler<ExceptionEventArgs> ExceptionThrown;
        protected void OnExceptionThrown(Exception exception)
        {
            var handler = ExceptionThrown;
            if (handler != null) handler(this, new ExceptionEventArgs(exception));
        }

        public event EventHandler<StatusEventArgs> StatusChanged;
        protected void OnStatusChanged(string status)
        {
            var handler = StatusChanged;
            if (handler != null) handler(this, new StatusEventArgs(status));
        }

        #endregion Events
    }
}
