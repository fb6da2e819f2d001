/*
 * Checks how the package descriptions turn release and file names into a version and an
 * architecture, and which package ID each description stands for.
 */
using Elsalix.Updater;
using Xunit;

namespace PowerView.Tests.Updater
{
    public class PackageInfoTests
    {
        [Fact]
        public void PowerViewFileNamesGiveVersionAndArchitecture()
        {
            var package = new PowerViewPackageInfo();

            // The four-part version is taken from the name, and the x64 suffix becomes the
            // architecture.
            IVersionInfo x64 = package.ParseFileVersion("VelraDex.PowerManager.2.1.0.5.x64.zip");
            Assert.Equal("2.1.0.5", x64.Version);
            Assert.Equal("x64", x64.Architecture.Name);

            // Light and Full name editions, not architectures.
            Assert.True(package.ParseFileVersion("VelraDex.PowerManager.2.1.0.5.Full.zip").Architecture.IsNeutral);
            // The underscore-and-v form of a file name gives the same version as the dotted form.
            Assert.Equal("2.1.0.5", package.ParseFileVersion("VelraDex.PowerManager_v2.1.0.5.zip").Version);
            // Release names carry no extension and no architecture, and still parse.
            Assert.Equal("2.1.0.5", package.ParseReleaseVersion("VelraDex.PowerManager.2.1.0.5").Version);
        }

        [Fact]
        public void FirmwareFileNamesAndPackages()
        {
            // The firmware package is built from the installed version, and the file versions it
            // parses come back as MajorMinorVersionInfo.
            var package = new PQFamilyPackageInfo(new VersionInfo("1.2.0"));
            IVersionInfo version = package.ParseFileVersion("MI2392_v1.2.7.zip");
            Assert.Equal("1.2.7", version.Version);
            Assert.IsType<MajorMinorVersionInfo>(version);

            // The ID depends on the installed firmware version: 9.1 gives 78, 10.1 gives 28, and
            // 1.2.0 (the package above) gives 77.
            Assert.Equal(78, new PQFamilyPackageInfo(new VersionInfo("9.1")).ID);
            Assert.Equal(28, new PQFamilyPackageInfo(new VersionInfo("10.1")).ID);
            Assert.Equal(77, package.ID);
        }
    }
}
