/*
 * Pins down version comparison rules. Ordering is numeric rather than textual, and an unparsable
 * version is never newer. Architectures must match unless one is neutral. Firmware variants need
 * the same major and minor (MajorMinorVersionInfo) or only the same major (MajorVersionInfo) to
 * count as compatible.
 */
using Elsalix.Updater;
using Xunit;

namespace PowerView.Tests.Updater
{
    public class VersionInfoTests
    {
        private static readonly ICompatibilityInfo X64 = new CompatibilityInfo("x64");
        private static readonly ICompatibilityInfo X86 = new CompatibilityInfo("x86");

        [Fact]
        public void NewerComparesNumbersNotText()
        {
            // As text, 2.10 sorts before 2.9, but as numbers 10 is greater than 9.
            Assert.True(new VersionInfo("2.10.0.0").IsNewerThan(new VersionInfo("2.9.0.0")));
            Assert.False(new VersionInfo("2.9.0.0").IsNewerThan(new VersionInfo("2.10.0.0")));
            // An equal version is not newer.
            Assert.False(new VersionInfo("2.1.0.0").IsNewerThan(new VersionInfo("2.1.0.0")));
            // A version that does not parse is never newer.
            Assert.False(new VersionInfo("beta").IsNewerThan(VersionInfo.Unknown));
        }

        [Fact]
        public void ArchitectureMustMatchUnlessNeutral()
        {
            var installed = new VersionInfo("1.0.0.0", CompatibilityInfo.Neutral, X64);
            Assert.True(new VersionInfo("2.0.0.0", CompatibilityInfo.Neutral, X64).IsCompatibleWith(installed));
            // A version built without an architecture is compatible with an x64 installation.
            Assert.True(new VersionInfo("2.0.0.0").IsCompatibleWith(installed));
            Assert.False(new VersionInfo("2.0.0.0", CompatibilityInfo.Neutral, X86).IsCompatibleWith(installed));
            // A version that is not compatible is also never newer, even with a higher number.
            Assert.False(new VersionInfo("2.0.0.0", CompatibilityInfo.Neutral, X86).IsNewerThan(installed));
            // ToString appends a specific architecture in parentheses.
            Assert.Equal("2.0.0.0(x86)", new VersionInfo("2.0.0.0", CompatibilityInfo.Neutral, X86).ToString());
        }

        [Fact]
        public void FirmwareVersionsMustShareMajorAndMinor()
        {
            var installed = new VersionInfo("1.2.0");
            // 1.2.7 shares major 1 and minor 2 with 1.2.0, so it counts as newer.
            Assert.True(new MajorMinorVersionInfo("1.2.7").IsNewerThan(installed));
            Assert.False(new MajorMinorVersionInfo("1.3.0").IsCompatibleWith(installed));
            // MajorVersionInfo needs only the major to match, so 1.3.0 is accepted where the
            // MajorMinor variant rejects it.
            Assert.True(new MajorVersionInfo("1.3.0").IsNewerThan(installed));
            Assert.False(new MajorVersionInfo("2.0.0").IsCompatibleWith(installed));
        }
    }
}
