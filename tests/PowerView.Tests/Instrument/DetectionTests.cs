/*
 * Tests instrument detection through fake ports. A model parser sends the info command, builds the
 * matching instrument properties from the answer, and gives up after its retry limit when refused.
 * On a non-serial port, a device type parser asks as a PowerQ directly. On a serial port it first
 * sends a one-byte probe: a calibration answer means a VoltScanner, a refusal means a fall back to
 * the PowerQ request, and an unknown answer ends in a timeout error.
 */
using System;
using System.Threading;
using Elsalix.PowerView.Connections;
using Elsalix.PowerView.Instrument;
using Elsalix.PowerView.Instrument.Instruments;
using Elsalix.PowerView.PQ;
using Xunit;

namespace PowerView.Tests.Instrument
{
    public class DetectionTests
    {
        /// <summary>
        /// Packs an instrument data record with the given firmware number, which picks the family
        /// in the tests below.
        /// </summary>
        internal static byte[] InstData(byte fw)
        {
            return Records.Bytes(new PQ92Native.INSTDATA
            {
                firm_data = "Maker", serial_no = "12345678", instrument = "PQ-Test", user_data = "",
                production_date = new PQ92Native.PROD_DATE { year = 120, mon = 2, mday = 14 },
                hw_version = 10, fw_version = fw
            });
        }

        /// <summary>
        /// Subscribes to both outcome events before starting, returns whichever event args arrive,
        /// and disposes the parser; no answer within waitMs fails the test.
        /// </summary>
        private static object Detect(IModelParser parser, int waitMs = 10000)
        {
            object result = null;
            var done = new ManualResetEventSlim();
            parser.ModelDetected += (s, e) => { result = e; done.Set(); };
            parser.ParsingError += (s, e) => { result = e; done.Set(); };
            parser.StartInstrumentDetection();
            Assert.True(done.Wait(waitMs), "no answer from detection");
            parser.Dispose();
            return result;
        }

        [Theory]
        [InlineData(92, Family.PowerQPlus, typeof(PQ92InstrumentProperties), "9.2")]
        [InlineData(100, Family.PowerQPlusPlus, typeof(PQ100InstrumentProperties), "10.0.345")]
        [InlineData(115, Family.PowerQ4, typeof(PQ110InstrumentProperties), "11.5.345")]
        public void ModelParserReportsTheModelThatAnswers(byte fw, Family family, Type properties, string version)
        {
            var port = new FakeInstrumentPort();
            // Families after the PQ92 add the extended block (function, build) to the answer.
            var ext = Records.Bytes(new PQ100Native.INSTDATA_EXT { function = 1, buildNo = 345 });
            // The answer is the echoed command, then the record, then the extended block only for
            // firmware above 92.
            port.Answer = command => Records.Join(Records.Echo(command), InstData(fw), fw > 92 ? ext : new byte[0]);

            var detected = Assert.IsType<InstrumentDetectedEventArgs>(Detect(new ModelParser(port)));

            // The request is the two code bytes 0x52 0x48 followed by four zero bytes.
            Assert.Equal(new byte[] { 0x52, 0x48, 0, 0, 0, 0 }, port.Commands[0]);
            Assert.IsType(properties, detected.InstrumentModel);
            var instrument = detected.InstrumentModel.PQInstrumentDefinition;
            Assert.Equal(family, instrument.Family);
            Assert.Equal("PQ-Test", instrument.Model);
            // The version splits the firmware number into major and minor and adds the build: 100
            // gives 10.0.345, 115 gives 11.5.345, and 92 with no extended block gives 9.2.
            Assert.Equal(version, instrument.FirmwareVersionExtended);
        }

        [Fact]
        public void ModelParserGivesUpAfterFiveRefusals()
        {
            var port = new FakeInstrumentPort();
            // Each answer repeats only the command's two code bytes followed by ERR!, which counts
            // as a refusal.
            port.Answer = command => Records.Join(new[] { command[0], command[1] }, System.Text.Encoding.ASCII.GetBytes("ERR!"));

            var error = Assert.IsType<ParsingErrorEventArgs>(Detect(new ModelParser(port)));

            Assert.Equal(ParsingErrorEventArgs.ErrorType.InstrumentErr, error.ActualErrorType);
            // Each refusal leads to one more request, so the number of commands sent equals the
            // retry limit.
            Assert.Equal(ModelParser.MaxNumberOfRetries, port.Commands.Count);
        }

        [Fact]
        public void DeviceTypeParserAsksAPowerQDirectlyOffSerialLines()
        {
            var port = new FakeInstrumentPort();
            port.Answer = command => Records.Join(Records.Echo(command), InstData(92));

            var detected = Assert.IsType<InstrumentDetectedEventArgs>(Detect(new DeviceTypeParser(port)));

            Assert.Equal(Family.PowerQPlus, detected.InstrumentModel.PQInstrumentDefinition.Family);
        }

        [Fact]
        public void DeviceTypeParserFindsAVoltScannerByItsCalibrationAnswer()
        {
            var port = new FakeSerialPort();
            // Big-endian gains: PN23 281 (in range), NG1 300 (out of range), PN12 146.
            var calibration = new byte[] { 1, 25, 1, 44, 0, 146, 0, 0, 1, 25, 1, 44, 0, 146, 0, 0 };
            // Only a command starting with W gets K plus the calibration bytes; every other
            // command gets null.
            port.Answer = command => command[0] == 'W' ? Records.Join(new[] { (byte)'K' }, calibration) : null;

            var detected = Assert.IsType<InstrumentDetectedEventArgs>(Detect(new DeviceTypeParser(port)));

            var voltScanner = Assert.IsType<VoltScannerInstrumentProperties>(detected.InstrumentModel);
            Assert.Equal(Family.VoltScanner, voltScanner.PQInstrumentDefinition.Family);
            // The PN23 constant is 281.346 divided by the gain of 281 read from the answer.
            Assert.Equal(281.346 / 281, voltScanner.CalibConstants.Const50Hz.PN23, 6);
            Assert.Equal(146.789 / 146, voltScanner.CalibConstants.Const50Hz.PN12, 6);
            // NG1's gain of 300 is out of range, so its constant stays 1.0.
            Assert.Equal(1.0, voltScanner.CalibConstants.Const50Hz.NG1);
        }

        [Fact]
        public void DeviceTypeParserFallsBackToPowerQWhenTheProbeIsRefused()
        {
            var port = new FakeSerialPort();
            // The one-byte probe is refused; longer commands get a PowerQ answer, so detection
            // falls back to the PowerQ path.
            port.Answer = command => command.Length == 1
                ? System.Text.Encoding.ASCII.GetBytes("WWerr!")
                : Records.Join(Records.Echo(command), InstData(92), new byte[0]);

            var detected = Assert.IsType<InstrumentDetectedEventArgs>(Detect(new DeviceTypeParser(port)));

            Assert.Equal(Family.PowerQPlus, detected.InstrumentModel.PQInstrumentDefinition.Family);
        }

        [Fact]
        public void DeviceTypeParserTimesOutOnAnUnknownAnswer()
        {
            var port = new FakeSerialPort();
            // Every command gets a lone 0x3F, which neither path accepts.
            port.Answer = command => new byte[] { 0x3F };

            // The longer wait leaves room for the parser's own timeout to end in an error.
            var error = Assert.IsType<ParsingErrorEventArgs>(Detect(new DeviceTypeParser(port), 20000));

            Assert.Equal(ParsingErrorEventArgs.ErrorType.Timeout, error.ActualErrorType);
        }
    }
}
