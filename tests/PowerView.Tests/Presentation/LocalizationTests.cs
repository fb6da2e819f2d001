/*
 * Tests localized texts: that each formatted text takes in every value its caller passes, and that
 * record descriptions add the complexity text only for the record type that carries it. Every
 * formatted text goes through AssertShows, which looks for a leftover placeholder and then for
 * each value in turn.
 */
using Elsalix.PowerView.Presentation;
using Elsalix.PowerView.PQ;
using Xunit;

namespace PowerView.Tests.Presentation
{
    public class LocalizationTests
    {
        /// <summary>
        /// Texts that their callers format show each value given, as the callers give them: the
        /// remote connection balloons, the clear-memory question, the firmware connection error,
        /// the Updater's questions and an undo step's name.
        /// </summary>
        [Fact]
        public void FormattedTextsShowTheValuesTheirCallersGive()
        {
            AssertShows(Localization.GetAndFormat("SocketOpen", "8214", "PowerManager"), "8214", "PowerManager");
            AssertShows(Localization.GetAndFormat("ClientIpInfo", "10.0.0.7"), "10.0.0.7");
            AssertShows(Localization.GetAndFormat("RemConfCommandClearMessage", "Clear records"), "Clear records");
            AssertShows(Localization.GetAndFormat("FwUpdtUnableToConnectMsg", "Timeout", "no answer", "Handshake"), "Timeout", "no answer", "Handshake");
            AssertShows(Localization.GetAndFormat("UpdaterNewVersionFound", "2.1.0.0"), "2.1.0.0");
            AssertShows(Localization.GetAndFormat("UpdaterFirmwareUpToDateDetails", "11.5.600", "11.5.700"), "11.5.600", "11.5.700");
            // This text is filled by string.Format with a count, as its caller does, rather than
            // through GetAndFormat.
            AssertShows(string.Format(Localization.GetString("CommandCopyNRecords"), 3), "3");
        }

        [Fact]
        public void IpRecordIsDescribedWithItsComplexity()
        {
            string standard = Localization.GetRecordComplexity(RecordComplexity.Standard);
            // An IP record's description ends with a space and the complexity text, while a
            // triggered waveform snapshot's description leaves that text out.
            Assert.EndsWith(" " + standard, Localization.GetRecordDescription(RecordMainType.IP, RecordSubType.General, RecordComplexity.Standard));
            Assert.DoesNotContain(standard, Localization.GetRecordDescription(RecordMainType.WaveformSnapshot, RecordSubType.Triggered, RecordComplexity.Standard));
        }

        private static void AssertShows(string text, params string[] values)
        {
            // A %s left in the text would mean a value was never put in.
            Assert.DoesNotContain("%s", text);
            foreach (string value in values)
                Assert.Contains(value, text);
        }
    }
}
