/*
 * Runs the updater against the server that UpdateServerFixture starts once for the class through
 * IClassFixture. The tests cover finding and downloading a release, the downloader's checks of
 * size and login, and a background check while the service is unreachable. The fixture has already
 * written the server's address into the updater's process-wide settings. The last test replaces
 * that address and restores it in finally, so the server stays reachable for any test that runs
 * afterwards.
 */
using System.Configuration;
using System.IO;
using System.Net;
using System.Threading.Tasks;
using Elsalix.Updater;
using Xunit;

namespace PowerView.Tests.Updater
{
    public class UpdateManagerTests : IClassFixture<UpdateServerFixture>
    {
        private readonly UpdateServerFixture _fixture;

        public UpdateManagerTests(UpdateServerFixture fixture)
        {
            _fixture = fixture;
        }

        [Fact]
        public void FindsNewestReleasedVersionAndDownloadsTheFileForItsArchitecture()
        {
            var installed = new VersionInfo("2.0.0.0", CompatibilityInfo.Neutral, new CompatibilityInfo("x64"));
            IUpdateManager manager = UpdateManagerFactory.CreateForPowerView(installed);

            // Login has to succeed before any version can be looked up.
            Assert.True(manager.Login());
            IVersionInfo found = manager.GetNewVersionNumber();
            // 3.0.0.0 is on the server but not released.
            Assert.Equal("2.1.0.0", found.Version);
            // The version found is also newer by the same comparison that VersionInfoTests covers.
            Assert.True(found.IsNewerThan(installed));

            DownloadResult result = manager.SaveReleaseToLocalFolder();
            Assert.Equal(DownloadResultType.Success, result.Type);
            string local = (string)result.Info;
            Assert.EndsWith("VelraDex.PowerManager.2.1.0.0.x64.zip", local);
            // Byte-for-byte equality with the fixture's file shows the whole download was written.
            Assert.Equal(File.ReadAllBytes(_fixture.FilePath("VelraDex.PowerManager.2.1.0.0", "VelraDex.PowerManager.2.1.0.0.x64.zip")),
                File.ReadAllBytes(local));
        }

        [Fact]
        public void ShortDownloadAndRefusedLoginAreReported()
        {
            var https = new PowerViewHttpsInfo();
            // Release 2 holds files 2 (x64, 5000 bytes) and 3 (x86), in the order of the folder.
            string fileUrl = https.GetDownloadUrl(2, 2, "VelraDex.PowerManager.2.1.0.0.x64.zip");

            // The correct account is used, but the expected size is 6000 bytes against the 5000
            // the file holds. The difference is reported through Info.
            var login = new DownloadInfo(https.GetLoginSubmitUrl(), https.GetLoginSubmitParams("powerview", "PASSWORD_PLACEHOLDER"), fileUrl);
            DownloadResult tooShort = new HttpsDownloader().Download(login, new MemoryStream(), 6000);
            Assert.Equal(DownloadResultType.FailedSizeDifferent, tooShort.Type);
            Assert.Equal("Expected:6000, Received:5000", tooShort.Info);

            var refused = new DownloadInfo(https.GetLoginSubmitUrl(), https.GetLoginSubmitParams("powerview", "wrong"), fileUrl);
            // A wrong password makes the server answer 403. Download reports this as
            // FailedException, with the WebException in Info.
            DownloadResult result = new HttpsDownloader().Download(refused, new MemoryStream(), 5000);
            Assert.Equal(DownloadResultType.FailedException, result.Type);
            Assert.Equal(HttpStatusCode.Forbidden, ((HttpWebResponse)Assert.IsType<WebException>(result.Info).Response).StatusCode);
        }

        [Fact]
        public async Task CheckWithTheServerDownReportsTheError()
        {
            const string key = "Elsalix_Updater_projekti_elsalix_si_GForgeAPI";
            // The updater's Settings.Default is reached by reflection on its assembly, the same
            // way the fixture reaches it.
            var settings = (ApplicationSettingsBase)typeof(UpdateManagerFactory).Assembly
                .GetType("Elsalix.Updater.Properties.Settings").GetProperty("Default").GetValue(null);
            object served = settings[key];
            // Loopback port 1 takes the place of the service address for the duration of this
            // test.
            settings[key] = "http://127.0.0.1:1/gf/xmlcompatibility/soap5/";
            try
            {
                var installed = new VersionInfo("2.0.0.0", CompatibilityInfo.Neutral, new CompatibilityInfo("x64"));
                var update = new BackgroundUpdate(UpdateManagerFactory.CreateForPowerView(installed), installed);
                var thrown = new TaskCompletionSource<bool>();
                update.ExceptionThrown += (s, e) => thrown.TrySetResult(true);
                update.CheckForUpdates();
                // If ExceptionThrown is not raised within 30 s, the delay task finishes first and
                // Assert.Same fails.
                Assert.Same(thrown.Task, await Task.WhenAny(thrown.Task, Task.Delay(30000)));
            }
            finally
            {
                settings[key] = served;
            }
        }
    }
}
