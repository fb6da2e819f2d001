using System;
using System.Configuration;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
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
        /// The welcome page's loader logs in and reads the project's news from the server. Its
        /// worker runs here, on the test's thread: the GUI thread that it hands the feed to is the
        /// one that made the first window of the test run.
        /// </summary>
        [Fact]
        public void NewsLoaderReadsTheServersProjectNews()
        {
            var loader = new RssBackgroundLoader();
            typeof(RssBackgroundLoader).GetMethod("LoadRss", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(loader, null);
            var feed = (RssChannel)typeof(RssBackgroundLoader).GetField("_rssData", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(loader);

            Assert.Equal(2, feed.RssItems.Count);
            Assert.All(feed.RssItems, i => Assert.False(string.IsNullOrEmpty(i.Title)));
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
