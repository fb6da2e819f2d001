using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using Elsalix.PowerView.Analyzer;
using Elsalix.PowerView.Common;
using Elsalix.PowerView.Common.Rss;
using Elsalix.PowerView.Presentation;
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
            RssChannel feed = LoadNews();

            Assert.Equal(2, feed.RssItems.Count);
            Assert.All(feed.RssItems, i => Assert.False(string.IsNullOrEmpty(i.Title)));
            // The welcome page opens the Updater for this link.
            Assert.Contains(feed.RssItems, i => i.Link == "INTERNAL:NewVersion");
        }

        /// <summary>
        /// With a custom proxy in the settings, the news and the Updater's service calls go to that
        /// proxy (the server's name here is one that only a proxy could reach), and fail with its
        /// refusal.
        /// </summary>
        [Fact]
        public void NewsAndUpdateCheckGoThroughTheProxyOfTheSettings()
        {
            const string key = "Elsalix_Updater_projekti_elsalix_si_GForgeAPI";
            var settings = (ApplicationSettingsBase)typeof(UpdateManagerFactory).Assembly
                .GetType("Elsalix.Updater.Properties.Settings").GetProperty("Default").GetValue(null);
            object served = settings[key];
            var proxy = new TcpListener(IPAddress.Loopback, 0);
            proxy.Start();
            var requests = new List<string>();
            Task.Run(() => RefuseAll(proxy, requests));
            ProxySettings proxySettings = SettingsHelper<ProxySettings>.Current;
            try
            {
                settings[key] = "http://update-server.test:8731/gf/xmlcompatibility/soap5/";
                proxySettings.ProxyType = ProxyType.Custom;
                proxySettings.ProxyHost = "127.0.0.1";
                proxySettings.ProxyPort = ((IPEndPoint)proxy.LocalEndpoint).Port.ToString();

                Assert.Empty(LoadNews().RssItems);
                IUpdateManager manager = UpdateManagerFactory.CreateForInstrument(new MajorMinorVersionInfo("11.5.600"));
                Assert.ThrowsAny<Exception>(() => manager.Login());

                lock (requests)
                {
                    Assert.Contains(requests, r => r.StartsWith("POST http://update-server.test:8731/gf/account/?action=LoginAction "));
                    Assert.Contains(requests, r => r.StartsWith("POST http://update-server.test:8731/gf/xmlcompatibility/soap5/ "));
                }
            }
            finally
            {
                proxySettings.ProxyType = ProxyType.None;
                settings[key] = served;
                proxy.Stop();
            }
        }

        private static RssChannel LoadNews()
        {
            var loader = new RssBackgroundLoader();
            typeof(RssBackgroundLoader).GetMethod("LoadRss", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(loader, null);
            return (RssChannel)typeof(RssBackgroundLoader).GetField("_rssData", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(loader);
        }

        /// <summary>
        /// A proxy that notes each request line and answers 502 until the listener stops.
        /// </summary>
        private static void RefuseAll(TcpListener proxy, List<string> requests)
        {
            try
            {
                while (true)
                {
                    using (TcpClient client = proxy.AcceptTcpClient())
                    {
                        NetworkStream stream = client.GetStream();
                        var head = new StringBuilder();
                        int read;
                        while (!head.ToString().EndsWith("\r\n\r\n") && (read = stream.ReadByte()) >= 0)
                            head.Append((char)read);
                        lock (requests) requests.Add(head.ToString().Split('\r')[0]);
                        byte[] answer = Encoding.ASCII.GetBytes("HTTP/1.0 502 Bad Gateway\r\nContent-Length: 0\r\n\r\n");
                        stream.Write(answer, 0, answer.Length);
                    }
                }
            }
            catch (SocketException)
            {
            }
            catch (IOException)
            {
            }
            catch (ObjectDisposedException)
            {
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
