using System;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using Elsalix.PowerView.Analyzer;
using Elsalix.PowerView.Common.Rss;
using Elsalix.Updater;
using ICSharpCode.SharpZipLib.Zip;
using UpdateServer;
using Xunit;

namespace PowerView.Tests.Analyzer
{
    /// <summary>
    /// The stand-in update server on the release folder it ships with, the Updater's service setting
    /// pointed at it as the Analyzer's App.config does.
    /// </summary>
    public sealed class ShippedReleasesFixture : IDisposable
    {
        public readonly GForgeServer Server;

        public ShippedReleasesFixture()
        {
            string folder = AppDomain.CurrentDomain.BaseDirectory;
            while (!Directory.Exists(Path.Combine(folder, "stubs", "UpdateServer", "sample-releases")))
                folder = Path.GetDirectoryName(folder);

            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();

            Server = new GForgeServer(Path.Combine(folder, "stubs", "UpdateServer", "sample-releases"), port);
            Server.Start();
            var settings = (ApplicationSettingsBase)typeof(UpdateManagerFactory).Assembly
                .GetType("Elsalix.Updater.Properties.Settings").GetProperty("Default").GetValue(null);
            settings["Elsalix_Updater_projekti_elsalix_si_GForgeAPI"] = Server.BaseUrl + "gf/xmlcompatibility/soap5/";
        }

        public void Dispose()
        {
            Server.Dispose();
        }
    }

    public class UpdateServerJobsTests : IClassFixture<ShippedReleasesFixture>
    {
        /// <summary>
        /// The welcome page's loader logs in and reads the project's news from the server.
        /// </summary>
        [Fact]
        public void NewsLoaderReadsTheServersProjectNews()
        {
            using (var form = new Form())
            {
                form.Show();
                RssChannel feed = null;
                var loader = new RssBackgroundLoader();
                loader.RssDownloaded += (s, e) => feed = e.Feed;
                loader.Start();

                DateTime end = DateTime.Now.AddSeconds(20);
                while (feed == null && DateTime.Now < end)
                {
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(10);
                }
                Assert.NotNull(feed);
                Assert.Equal(2, feed.RssItems.Count);
                Assert.All(feed.RssItems, i => Assert.False(string.IsNullOrEmpty(i.Title)));
            }
        }

        /// <summary>
        /// Firmware 11.5.600 (the instrument stand-in's) finds the newer release of its family, and
        /// the archive downloaded holds the .hex file that the firmware update form programs.
        /// </summary>
        [Fact]
        public void InstrumentFirmwareFindsTheNewerReleaseWithItsHexFile()
        {
            var installed = new MajorMinorVersionInfo("11.5.600");
            IUpdateManager manager = UpdateManagerFactory.CreateForInstrument(installed);

            Assert.True(manager.Login());
            IVersionInfo found = manager.GetNewVersionNumber();
            Assert.Equal("11.5.700", found.Version);
            Assert.True(found.IsNewerThan(installed));

            DownloadResult result = manager.SaveReleaseToLocalFolder();
            Assert.Equal(DownloadResultType.Success, result.Type);
            string extracted = Path.Combine(Path.GetTempPath(), "FirmwareTest" + Guid.NewGuid().ToString("N"));
            try
            {
                new FastZip().ExtractZip((string)result.Info, extracted, null);
                Assert.Single(Directory.GetFiles(extracted, "*.hex"));
            }
            finally
            {
                Directory.Delete(extracted, true);
            }
        }
    }
}
