namespace Elsalix.PowerView.Analyzer
{
    using Elsalix.PowerView.Common;
    using Elsalix.PowerView.Common.Rss;
    using Elsalix.Updater;
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Threading;

    /// <summary>
    /// Helper class for downloading rss instance in a Asynchronous way.
    /// </summary>
    class RssBackgroundLoader
    {
        //
        // Private member variables
        //
        private readonly string _rssUrl;

        /// <summary>
        /// Written on the worker thread and read in Notify after GuiThreadQueue hands control back.
        /// </summary>
        private RssChannel _rssData;

        //
        // Events
        //
        /// <summary>
        /// Raised when rss feed has been downloaded.
        /// </summary>
        [Description("Raised when rss feed has been downloaded.")]
        public event EventHandler<RssEventArgs> RssDownloaded;

        //
        // Instance constructors
        //
        /// <summary>
        /// Initializes a new instance of the <see cref="RssBackgroundLoader"/> class.
        /// </summary>
        public RssBackgroundLoader()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RssBackgroundLoader"/> class.
        /// </summary>
        /// <param name="rssUrl">Rss URL.</param>
        public RssBackgroundLoader(string rssUrl)
        {
            this._rssUrl = rssUrl;
        }

        //
        // Public methods
        //
        /// <summary>
        /// Starts the background loading.
        /// </summary>
        public void Start()
        {
            // Lowest priority and background so the download neither competes with the UI nor
            // keeps the process alive on exit.
            var background = new Thread(LoadRss)
            {
                Priority = ThreadPriority.Lowest,
                IsBackground = true
            };

            background.Start();
        }

        //
        // Private methods
        //
        private void LoadRss()
        {
            try
            {
                Log.WriteLine(this, "Rss loading", " started...");
 
                var httpsInfo    = new PowerViewHttpsInfo();
                var packageInfo  = new PowerViewPackageInfo();
                var rssInfo      = new PowerViewRssInfo();

                var loginSubmitUrl    = httpsInfo.GetLoginSubmitUrl();
                var loginSubmitParams = httpsInfo.GetLoginSubmitParams(
                    packageInfo.UserName, packageInfo.Pwd);
                // Without a URL passed to the constructor, the default feed URL from
                // PowerViewRssInfo is used.
                var url = this._rssUrl ?? rssInfo.GetRssUrl();

                string sRss = "";  
                using (var ms = new System.IO.MemoryStream())
                {
                    var info = new DownloadInfo(loginSubmitUrl, loginSubmitParams, url);
                    info.ProxyInfo = SettingsHelper<ProxySettings>.Current;
                    var downloader = new HttpsDownloader();
                    // Downloads through the login submit URL with the package credentials before
                    // fetching the feed.
                    DownloadResult result = downloader.Download(info, ms, 0);
                    // No size is expected, so only a request that failed (no server, a dead
                    // proxy) is a failure; it is logged as such below.
                    if (result.Type == DownloadResultType.FailedException)
                    {
                        throw (Exception)result.Info;
                    }

                    using (var sr = new System.IO.StreamReader(ms))
                    {
                        // The downloader leaves the stream at its end, so it must be rewound
                        // before reading or the result would be empty.
                        ms.Seek(0L, System.IO.SeekOrigin.Begin);
                        sRss = sr.ReadToEnd();
                    }
                }

                // Create object out of the sRss.
                this._rssData = new SimpleRssParser(sRss, 
                    SimpleRssParser.Options.ConvertMatchToUrlToDataBind).GetRss();

                Log.WriteLine(this, "Rss loading", " done...");
            }
            catch (Exception ex)
            {
                Log.WriteException(this, ex);
                // Any failure, including a parse error, yields an empty channel, so subscribers
                // always receive a non-null feed.
                this._rssData = RssChannel.Empty;
            }

            // Runs after both success and failure, so every Start raises RssDownloaded once,
            // queued to GuiThreadQueue instead of raised on the worker thread.
            GuiThreadQueue.Add(Notify);
        }

        private void Notify()
        {
            this.OnRssDownloaded(new RssEventArgs(this._rssData));
        }

        /// <summary>
        /// Called to raise the <see cref="RssDownloaded"/> event.
        /// </summary>
        /// <param name="e">Event arguments.</param>
        protected virtual void OnRssDownloaded(RssEventArgs e)
        {
            EventHandler<RssEventArgs> handler = this.RssDownloaded;
            if (null != handler) handler(this, e);
        }
    }

    /// <summary>
    /// Event arguments used when rss feed has been downloaded.
    /// </summary>
    public class RssEventArgs : EventArgs
    {
        //
        // Private member variables
        //
        private readonly RssChannel _rssFeed;

        //
        // Instance constructors
        //
        /// <summary>
        /// Initializes a new instance of the <see cref="RssEventArgs"/> class.
        /// </summary>
        /// <param name="rssFeed">Rss feed.</param>
        [DebuggerStepThrough]
        public RssEventArgs(RssChannel rssFeed)
        {
            this._rssFeed = rssFeed;
        }

        //
        // Public properties
        //
        /// <summary>
        /// Indicates the downloaded rss feed.
        /// </summary>
        [Description("Indicates the downloaded rss feed.")]
        public RssChannel Feed
        {
            [DebuggerStepThrough]
            get { return this._rssFeed; }
        }
    }
}
