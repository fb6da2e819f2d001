using System;
using System.Linq;
using System.Threading;
using Elsalix.PowerView.Common;
using Elsalix.PowerView.Connections;
using Elsalix.PowerView.Instrument;
using Elsalix.PowerView.Instrument.Instruments;
using Elsalix.PowerView.PQ;
using Xunit;

namespace PowerView.Tests.Instrument
{
    public class RecordDownloadTests
    {
        private const uint Start = 1600000000;

        /// <summary>
        /// Plays an instrument holding one record: 'DE' returns the record list (length, entries,
        /// CRC), 'DL' the record (length, data, constant record CRC).
        /// </summary>
        private static FakeInstrumentPort Instrument(byte[] listEntries, byte[] record)
        {
            var port = new FakeInstrumentPort();
            port.Answer = command =>
            {
                if (command[0] == 'D' && command[1] == 'E')
                {
                    ushort crc = Conversion.CRC16Update(0, listEntries);
                    return Records.Join(Records.Echo(command), BigEndian((ushort)listEntries.Length), listEntries, BigEndian(crc));
                }
                if (command[0] == 'D' && command[1] == 'L')
                {
                    return Records.Join(Records.Echo(command), BigEndian((uint)record.Length), record,
                        BigEndian(InstrumentConnection.RECORD_CONSTANT_CRC));
                }
                return null;
            };
            return port;
        }

        private static byte[] BigEndian(ushort v) { return new[] { (byte)(v >> 8), (byte)v }; }

        private static byte[] BigEndian(uint v) { return new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v }; }

        private static object Download(InstrumentProperties model, FakeInstrumentPort port)
        {
            var parser = model.GetParser(port);
            object result = null;
            var done = new ManualResetEventSlim();
            parser.ParsingError += (s, e) => { result = e; done.Set(); };
            parser.RecordListDownloaded += (s, e) => { result = e; done.Set(); };
            parser.RecordDownloaded += (s, e) => { result = e; done.Set(); };
            parser.StartRecordListDownload();
            Assert.True(done.Wait(10000), "no record list");
            var list = Assert.IsType<RecordListDownloadedEventArgs>(result);
            Assert.Single(list.RecordEntryList);

            done.Reset();
            parser.StartRecordDownload(new RecordEntryInfo(0));
            Assert.True(done.Wait(10000), "no record");
            parser.Dispose();
            return result;
        }

        private static InstrumentProperties Model(byte fw)
        {
            return InstrumentProperties.FromInstrument(new PQInstrument { HardwareVersionSimple = 10, FirmwareVersionSimple = fw });
        }

        /// <summary>
        /// One standard interval: IP_START with its time, then avg/min/max of the one channel.
        /// </summary>
        private static byte[] Interval(uint time, ushort avg, ushort min, ushort max)
        {
            return Records.Join(
                new PQ92Native.IP_START { cookie = ParserConstants.COOKIE_IPSTART, time = time },
                new PQ92Native.IP_REC { rms = new PQ92Native.IP_RMS { avg = avg, min = min, max = max } });
        }

        private const ushort StandardIp = 0x0113;

        /// <summary>
        /// A PQ92 standard IP record of three 10-minute intervals of the phase-1 voltage, with its
        /// list entry.
        /// </summary>
        private static FakeInstrumentPort PQ92Instrument(ushort startCookie)
        {
            var entry = new PQ92Native.REC_ENTRY
            {
                rec_type = StandardIp, vt = 1, ct = 1, meastype = 0, actStartTime = Start, actStopTime = Start + 1800,
                firm_data = "Maker", serial_no = "1", instrument = "PQ-Test", user_data = "", fw_version = 92, hw_version = 10
            };
            var spec = new PQ92Native.REC_SPEC();
            spec.ipRec.ipsel.rms_02 = 1; // phase 1, quantity 0: voltage
            spec.ipRec.rmsChSel = 1;
            spec.ipRec.ipnumber = 3;
            spec.ipRec.iplen = 600000;
            spec.ipRec.unom = 230;
            var record = Records.Join(
                new PQ92Native.REC_START { cookie = startCookie, time = Start, rec_type = StandardIp },
                Interval(Start, 2300, 2250, 2350),
                Interval(Start + 600, 2310, 2260, 2360),
                Interval(Start + 1200, 2290, 2240, 2340),
                new PQ92Native.REC_END { cookie = ParserConstants.COOKIE_ENDREC, rec_type = StandardIp });
            entry.dptrEnd = (uint)record.Length;
            return Instrument(Records.Join(entry, spec), record);
        }

        [Fact]
        public void PQ92RecordOfThreeVoltageIntervalsIsScaledAndTimed()
        {
            var downloaded = Assert.IsType<PQDataEventArgs>(Download(Model(92), PQ92Instrument(ParserConstants.COOKIE_STARTREC)))
                .PQData.PQDataRecords.Single();

            var voltage = Assert.Single(downloaded.PQRecord.PQChannels);
            Assert.Equal(QuantityType.Voltage, voltage.QuantityInfo.QuantityType);
            Assert.Equal(1, voltage.QuantityInfo.PhaseNumber);
            Assert.Equal(new[] { 230f, 231f, 229f }, voltage.FindMeasurement(IntervalType.RmsAvg).AsArray);
            Assert.Equal(new[] { 235f, 236f, 234f }, voltage.FindMeasurement(IntervalType.RmsMax).AsArray);
            Assert.Equal(UnixTime.ConvertToDateTime(Start, 0), downloaded.PQRecordProperties.ActualStartTime);
            // Each interval is stamped with its end: the next interval's start, the last one's
            // start plus the interval length.
            Assert.Equal(new[] { 600, 1200, 1800 }.Select(s => UnixTime.ConvertToDateTime(Start + (uint)s, 0)),
                downloaded.PQTimeAxis.ActualDateTime);
        }

        [Fact]
        public void RecordWithAWrongCookieFailsAfterTheRetries()
        {
            var port = PQ92Instrument(ParserConstants.COOKIE_IPSTART);

            var error = Assert.IsType<ParsingErrorEventArgs>(Download(Model(92), port));

            Assert.Contains(new ParserCookieNotFoundException(ParserConstants.COOKIE_STARTREC).Message, error.AdditionalInfo);
            // One record list request, then the record asked for three times.
            Assert.Equal(1 + Parser.MaxNumberOfRetries, port.Commands.Count);
        }

        [Fact]
        public void RecordStartWithAWrongCookieThrowsOnlyWhenCookiesMustBeThere()
        {
            var bytes = Records.Bytes(new PQ92Native.REC_START { cookie = ParserConstants.COOKIE_ENDREC });
            var buffer = new BinaryQueue(bytes);
            var recStart = new PQ92Structs().GetRecStart();

            Assert.Throws<ParserCookieNotFoundException>(() => recStart.GetParserResult(
                ParserExceptionHandling.ThrowAllExceptions, buffer, new StateData(), new IntermediateData(), new PQDataSingleRecord()));
            Assert.Equal(ParserResult.CookieNotFound, recStart.GetParserResult(
                ParserExceptionHandling.ThrowAllExceptCookie, buffer, new StateData(), new IntermediateData(), new PQDataSingleRecord()));
            Assert.Equal(bytes.Length, buffer.Length);
            Assert.Equal(ParserResult.NotEnoughDataForCookie, recStart.GetParserResult(
                ParserExceptionHandling.ThrowAllExceptions, new BinaryQueue(new byte[] { 0xD0 }), new StateData(), new IntermediateData(), new PQDataSingleRecord()));
        }
    }
}
