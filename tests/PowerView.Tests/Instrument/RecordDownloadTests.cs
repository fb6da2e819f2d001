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
        internal const uint Start = 1600000000;

        /// <summary>
        /// Plays an instrument holding one record: 'DE' returns the record list (length, entries,
        /// CRC), 'DL' the record (length, data, constant record CRC).
        /// </summary>
        private static FakeInstrumentPort Instrument(byte[] listEntries, byte[] record)
        {
            return new FakeInstrumentPort { Answer = Answer(listEntries, record) };
        }

        private static Func<byte[], byte[]> Answer(byte[] listEntries, byte[] record)
        {
            return command =>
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
        }

        private class Tolerance : System.Collections.Generic.IEqualityComparer<double>
        {
            public bool Equals(double a, double b) { return Math.Abs(a - b) <= 1e-6 * Math.Max(Math.Abs(a), Math.Abs(b)); }
            public int GetHashCode(double v) { return 0; }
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
            WaitUntilIdle(parser);

            done.Reset();
            parser.StartRecordDownload(new RecordEntryInfo(0));
            Assert.True(done.Wait(10000), "no record");
            parser.Dispose();
            return result;
        }

        /// <summary>
        /// The VoltScanner parser goes Idle only after its subscribers have run; a request sent
        /// before that would be overwritten, and no user's click comes that quickly.
        /// </summary>
        private static void WaitUntilIdle(IParser parser)
        {
            var state = parser.GetType().GetProperty("State", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            Assert.True(SpinWait.SpinUntil(() => state.GetValue(parser).ToString() == "Idle", 10000), "not idle");
        }

        private static InstrumentProperties Model(byte fw, ushort build = 0)
        {
            return InstrumentProperties.FromInstrument(new PQInstrument
            {
                HardwareVersionSimple = 10, FirmwareVersionSimple = fw, BuildVersionSimple = build,
                BuildVersionSimpleSpecified = build != 0
            });
        }

        /// <summary>
        /// One standard interval: IP_START with its time, then avg/min/max of each channel (avg,
        /// avg - 50, avg + 50).
        /// </summary>
        private static byte[] Interval(uint time, params ushort[] avgs)
        {
            return Records.Join(new object[] { new PQ92Native.IP_START { cookie = ParserConstants.COOKIE_IPSTART, time = time } }
                .Concat(avgs.Select(avg => (object)new PQ92Native.IP_REC
                {
                    rms = new PQ92Native.IP_RMS { avg = avg, min = (ushort)(avg - 50), max = (ushort)(avg + 50) }
                })).ToArray());
        }

        private const ushort StandardIp = 0x0113;

        /// <summary>
        /// A PQ92 standard IP record of three 10-minute intervals of the phase-1 voltage and
        /// current, with its list entry. The current comes through a clamp set to mA (bit 7) with a
        /// primary multiplier of 1 and ct 100.
        /// </summary>
        private static FakeInstrumentPort PQ92Instrument(ushort startCookie)
        {
            return new FakeInstrumentPort { Answer = PQ92Answer(startCookie) };
        }

        internal static Func<byte[], byte[]> PQ92Answer(ushort startCookie)
        {
            var entry = new PQ92Native.REC_ENTRY
            {
                rec_type = StandardIp, vt = 1, ct = 100, Iclamp = 0x1080, meastype = 0, actStartTime = Start, actStopTime = Start + 1800,
                firm_data = "Maker", serial_no = "1", instrument = "PQ-Test", user_data = "", fw_version = 92, hw_version = 10
            };
            var spec = new PQ92Native.REC_SPEC();
            spec.ipRec.ipsel.rms_02 = 3; // phase 1, quantities 0 and 1: voltage and current
            spec.ipRec.rmsChSel = 2;
            spec.ipRec.ipnumber = 3;
            spec.ipRec.iplen = 600000;
            spec.ipRec.unom = 230;
            var record = Records.Join(
                new PQ92Native.REC_START { cookie = startCookie, time = Start, rec_type = StandardIp },
                Interval(Start, 2300, 2000),
                Interval(Start + 600, 2310, 3000),
                Interval(Start + 1200, 2290, 1000),
                new PQ92Native.REC_END { cookie = ParserConstants.COOKIE_ENDREC, rec_type = StandardIp });
            entry.dptrEnd = (uint)record.Length;
            return Answer(Records.Join(entry, spec), record);
        }

        /// <summary>
        /// Builds from 529 on read the mA clamp without the extra factor of ten.
        /// </summary>
        [Theory]
        [InlineData(0, 0.00001)]
        [InlineData(529, 0.0001)]
        public void PQ92RecordIsScaledAndTimed(ushort build, double clampRatio)
        {
            var downloaded = Assert.IsType<PQDataEventArgs>(Download(Model(92, build), PQ92Instrument(ParserConstants.COOKIE_STARTREC)))
                .PQData.PQDataRecords.Single();

            Assert.Equal(2, downloaded.PQRecord.PQChannels.Count);
            var current = downloaded.PQRecord.PQChannels[1];
            Assert.Equal(QuantityType.Current, current.QuantityInfo.QuantityType);
            Assert.Equal(new[] { 200 * clampRatio, 300 * clampRatio, 100 * clampRatio },
                current.FindMeasurement(IntervalType.RmsAvg).AsArray.Select(v => (double)v), new Tolerance());
            var voltage = downloaded.PQRecord.PQChannels[0];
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

        /// <summary>
        /// The PQ100 family (PQ100, PQ110, its build-690 variant, PQ120) lists records with the
        /// PQ100 entry and spec; here a standard IP record of the phase-1 voltage, the same three
        /// intervals as the PQ92 one.
        /// </summary>
        private static FakeInstrumentPort PQ100Instrument(byte fw, ushort build)
        {
            var entry = new PQ100Native.REC_ENTRY
            {
                rec_type = StandardIp, vt = 1, ct = 1, v10_ctN = 1, meastype = 0x2000, actStartTime = Start, actStopTime = Start + 1800,
                firm_data = "Maker", serial_no = "1", instrument = "PQ-Test", user_data = "", fw_version = fw, hw_version = 10,
                v10_build_no = build
            };
            var spec = new PQ100Native.REC_SPEC();
            spec.ipRec.ipsel.ph_00 = 1; // phase 1, quantity 0: voltage
            spec.ipRec.ipnumber = 3;
            spec.ipRec.iplen = 600000;
            spec.ipRec.unom = 230;
            var record = Records.Join(
                new PQ92Native.REC_START { cookie = ParserConstants.COOKIE_STARTREC, time = Start, rec_type = StandardIp },
                Interval(Start, 2300),
                Interval(Start + 600, 2310),
                Interval(Start + 1200, 2290),
                new PQ92Native.REC_END { cookie = ParserConstants.COOKIE_ENDREC, rec_type = StandardIp });
            entry.dptrEnd = (uint)record.Length;
            return Instrument(Records.Join(entry, spec), record);
        }

        [Theory]
        [InlineData(100, 0, typeof(PQ100InstrumentProperties))]
        [InlineData(115, 600, typeof(PQ110InstrumentProperties))]
        [InlineData(115, 700, typeof(PQ110_690InstrumentProperties))]
        [InlineData(120, 700, typeof(PQ120InstrumentProperties))]
        public void PQ100FamilyRecordIsScaledAndTimed(byte fw, ushort build, Type model)
        {
            Assert.IsType(model, Model(fw, build));

            var result = Download(Model(fw, build), PQ100Instrument(fw, build));

            var error = result as ParsingErrorEventArgs;
            Assert.True(error == null, error == null ? "" : error.ActualErrorType + " " + error.AdditionalInfo + " " + error.ActualParserState);
            var downloaded = Assert.IsType<PQDataEventArgs>(result).PQData.PQDataRecords.Single();
            var voltage = downloaded.PQRecord.PQChannels.Single(c => c.QuantityInfo.QuantityType == QuantityType.Voltage);
            Assert.Equal(1, voltage.QuantityInfo.PhaseNumber);
            Assert.Equal(new[] { 230f, 231f, 229f }, voltage.FindMeasurement(IntervalType.RmsAvg).AsArray);
            Assert.Equal(new[] { 600, 1200, 1800 }.Select(s => UnixTime.ConvertToDateTime(Start + (uint)s, 0)),
                downloaded.PQTimeAxis.ActualDateTime);
        }

        [Fact]
        public void VoltScannerPeriodicRecordIsScaledAndTimed()
        {
            var consts = new CalibConsts { PN23 = 1, PN12 = 1, NG1 = 1 };
            var model = new VoltScannerInstrumentProperties(new VoltScannerCalibConstants(consts, consts), 0x10);
            // Reference time 2020-09-13 12:00:00, start 60 s later, periodics at 50 Hz / 230 V,
            // 60 s intervals, 30 bytes of record, then the checksum.
            var header = new byte[] { 20, 20, 9, 13, 12, 0, 0, 0, 0, 60, 1, 0, 60, 0, 30, 0 };
            header[15] = (byte)(0x10 + 0x52 + header.Take(15).Sum(b => b));
            // Time (s after the reference), L-N, N-G and L-L counts, end cookie; 281 counts are
            // 230 V.
            var record = Records.Join(
                new byte[] { 0, 0, 120, 1, 25, 0, 10, 1, 26, 0xFF },
                new byte[] { 0, 0, 180, 1, 26, 0, 12, 1, 27, 0xFF },
                new byte[] { 0, 0, 240, 1, 24, 0, 11, 1, 25, 0xFF });
            var port = new FakeInstrumentPort();
            port.Answer = command => command[0] == 'R' ? Records.Join(command, header) : command[0] == 'D' ? record : null;

            var downloaded = Assert.IsType<PQDataEventArgs>(Download(model, port)).PQData.PQDataRecords.Single();

            var channel = Assert.Single(downloaded.PQRecord.PQChannels);
            Assert.Equal(new[] { 230f, 231f, 229f }, channel.FindMeasurement(IntervalType.RmsAvg).AsArray);
            Assert.Equal(new[] { 8f, 10f, 9f }, channel.FindMeasurement(IntervalType.RmsMax).AsArray);
            var reference = new DateTime(2020, 9, 13, 12, 0, 0, DateTimeKind.Local);
            Assert.Equal(reference.AddSeconds(60), downloaded.PQRecordProperties.ActualStartTime);
            Assert.Equal(new[] { 120, 180, 240 }.Select(sec => reference.AddSeconds(sec)), downloaded.PQTimeAxis.ActualDateTime);
        }

        /// <summary>
        /// A second list and record download on the same parser reads the header again and holds
        /// only the new record's samples.
        /// </summary>
        [Fact]
        public void VoltScannerParserDownloadsTheRecordAgain()
        {
            var consts = new CalibConsts { PN23 = 1, PN12 = 1, NG1 = 1 };
            var model = new VoltScannerInstrumentProperties(new VoltScannerCalibConstants(consts, consts), 0x10);
            var header = new byte[] { 20, 20, 9, 13, 12, 0, 0, 0, 0, 60, 1, 0, 60, 0, 20, 0 };
            header[15] = (byte)(0x10 + 0x52 + header.Take(15).Sum(b => b));
            var record = Records.Join(
                new byte[] { 0, 0, 120, 1, 25, 0, 10, 1, 26, 0xFF },
                new byte[] { 0, 0, 180, 1, 26, 0, 12, 1, 27, 0xFF });
            var port = new FakeInstrumentPort();
            port.Answer = command => command[0] == 'R' ? Records.Join(command, header) : command[0] == 'D' ? record : null;
            var parser = model.GetParser(port);
            object result = null;
            var done = new ManualResetEventSlim();
            parser.ParsingError += (s, e) => { result = e; done.Set(); };
            parser.RecordListDownloaded += (s, e) => { result = e; done.Set(); };
            parser.RecordDownloaded += (s, e) => { result = e; done.Set(); };

            for (int download = 0; download < 2; download++)
            {
                done.Reset();
                parser.StartRecordListDownload();
                Assert.True(done.Wait(10000), "no record list");
                Assert.IsType<RecordListDownloadedEventArgs>(result);
                WaitUntilIdle(parser);
                done.Reset();
                parser.StartRecordDownload(new RecordEntryInfo(0));
                Assert.True(done.Wait(10000), "no record");
                var downloaded = Assert.IsType<PQDataEventArgs>(result).PQData.PQDataRecords.Single();
                Assert.Equal(new[] { 230f, 231f }, Assert.Single(downloaded.PQRecord.PQChannels).FindMeasurement(IntervalType.RmsAvg).AsArray);
                WaitUntilIdle(parser);
            }
            parser.Dispose();
        }

        /// <summary>
        /// A CT clamp (bit 9) set to mA (bit 7) has the gain 1 instead of 100, so its ratio is a
        /// hundredth of the same clamp's ratio in A.
        /// </summary>
        [Fact]
        public void CtClampInMilliampsHasAHundredthOfTheRatio()
        {
            var calculator = new BaseClampDataCalculator();

            double amperes = calculator.GetSingleClampData(0x0200, 500, 10, 100).ClampRatio;
            double milliamperes = calculator.GetSingleClampData(0x0280, 500, 10, 100).ClampRatio;

            Assert.Equal(3.75, amperes, 6);
            Assert.Equal(amperes / 100, milliamperes, 6);
        }

        /// <summary>
        /// Without an H1 channel the fundamental comes from RMS and THD: 250 V with a THD of 75 %
        /// has a fundamental of 250 / 1.25 = 200 V. Harmonics and interharmonics share one H1.
        /// </summary>
        [Fact]
        public void HarmonicsWithoutH1TakeTheFundamentalFromRmsAndThd()
        {
            var record = PQ.PQRecordFactory.CreateRecord(new DateTime(2024, 3, 1), 1, QuantityType.Voltage, Unit.Volts, (phase, i) => 250);
            var thd = new PQChannel(new QuantityInfo(QuantityType.VoltageTHD, PhaseType.Phase, 1));
            thd.AddMeasurement(new PQMeasurement(IntervalType.THDpercAvg, Unit.Percent, new[] { 75f }));
            var harmonic = new PQChannel(new QuantityInfo(QuantityType.VoltageHarmonic, PhaseType.Phase, 1, IntervalType.Undefined, 3));
            harmonic.AddMeasurement(new PQMeasurement(IntervalType.HarmAvgPerc, Unit.Percent, new[] { 10f }));
            var interharmonic = new PQChannel(new QuantityInfo(QuantityType.VoltageInterHarmonic, PhaseType.Phase, 1, IntervalType.Undefined, 3));
            interharmonic.AddMeasurement(new PQMeasurement(IntervalType.HarmAvgPerc, Unit.Percent, new[] { 10f }));
            record.PQRecord.PQChannels.Add(thd);
            record.PQRecord.PQChannels.Add(harmonic);
            record.PQRecord.PQChannels.Add(interharmonic);

            new BaseHarmonicTrendChannels().Process(record);

            Assert.Equal(new[] { 20f }, harmonic.FindMeasurement(IntervalType.HarmAvgOn).AsArray);
            Assert.Equal(new[] { 20f }, interharmonic.FindMeasurement(IntervalType.HarmAvgOn).AsArray);
            Assert.Single(record.PQRecord.PQChannels, c => c.QuantityInfo.HarmonicNumber == 1);
        }

        private class RmsScaling : BaseScaling
        {
            public double RmsInCounts(short amplitude)
            {
                var samples = new short[1024];
                for (int i = 0; i < samples.Length; i++)
                    samples[i] = (short)(i % 2 == 0 ? amplitude : -amplitude);
                return GetRmsValueInCounts(samples, null);
            }
        }

        /// <summary>
        /// The RMS in counts grows with the amplitude, also near the top of the range.
        /// </summary>
        [Fact]
        public void WaveformRmsNearFullScaleIsTenTimesTheTenthAmplitude()
        {
            var scaling = new RmsScaling();

            Assert.Equal(10 * scaling.RmsInCounts(3000), scaling.RmsInCounts(30000), 6);
        }

        /// <summary>
        /// The scalars of a four-wire snapshot of the L1 channels given, ten periods of a sine of
        /// peak 10 each, so U1 and I1 together give P1 = 50.
        /// </summary>
        private static SmartQUList<ScalarValue> SnapshotScalars(ScalarValue[] existing, params QuantityType[] quantities)
        {
            var samples = Enumerable.Range(0, 1024).Select(i => (float)(10 * Math.Sin(2 * Math.PI * 10 * i / 1024))).ToArray();
            var measurements = quantities.Select(q =>
            {
                var channel = new PQChannel(new QuantityInfo(q, PhaseType.Phase, 1));
                channel.AddMeasurement(new PQMeasurement(IntervalType.Undefined, q.GetDefaultUnit(), samples));
                return (ISingleMeasurement)new SingleMeasurement(channel.PQMeasurements[0], new ConversionConstants());
            }).ToList();
            var settings = new PQRecordSetting { WiringConfiguration = WiringConfiguration.FourWire };
            return new BaseRmsValues(new BaseScaling()).CalculateScalars(new MeasurementData(measurements, settings), existing);
        }

        /// <summary>
        /// Voltages alone give no power, so no total and no total power factor.
        /// </summary>
        [Fact]
        public void VoltageOnlySnapshotHasNoTotals()
        {
            var scalars = SnapshotScalars(new ScalarValue[0], QuantityType.Voltage);

            Assert.DoesNotContain(scalars, s => s.QuantityInfo.PhaseType == PhaseType.Totals);
        }

        /// <summary>
        /// An L1 power that the record already holds is counted once in the total, not again
        /// with the one computed from the waveforms.
        /// </summary>
        [Fact]
        public void PhasePowerTheRecordHoldsCountsOnceInTheTotal()
        {
            var held = new ScalarValue(new QuantityInfo(QuantityType.ActivePower, PhaseType.Phase, 1), 50);

            var scalars = SnapshotScalars(new[] { held }, QuantityType.Voltage, QuantityType.Current);

            Assert.Equal(50, scalars.FindByQuantityPhaseType(QuantityType.ActivePower, PhaseType.Totals).Value, 3);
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

        /// <summary>
        /// A test sequence download that the instrument refuses is asked for again as a test
        /// sequence ('DX'), not as the whole flash memory ('DL').
        /// </summary>
        [Fact]
        public void RefusedTestSequenceIsAskedForAgainAsATestSequence()
        {
            var port = new FakeInstrumentPort();
            port.Answer = command => Records.Join(new[] { command[0], command[1] }, System.Text.Encoding.ASCII.GetBytes("ERR!"));
            var parser = (Parser)Model(100).GetParser(port);
            var done = new ManualResetEventSlim();
            parser.ParsingError += (s, e) => done.Set();

            parser.StartTestSequenceDownload();

            Assert.True(done.Wait(10000), "no error reported");
            parser.Dispose();
            Assert.True(port.Commands.Count > 1, "no retry");
            Assert.All(port.Commands, command => Assert.Equal("DX", System.Text.Encoding.ASCII.GetString(command, 0, 2)));
        }

        /// <summary>
        /// A pass of the processing loop that runs after the parser was disposed finds the
        /// receive buffer gone and ends quietly.
        /// </summary>
        [Fact]
        public void LoopPassAfterDisposeDoesNotThrow()
        {
            var parser = (Parser)Model(92).GetParser(new FakeInstrumentPort());
            parser.Dispose();

            Assert.Null(Record.Exception(() => typeof(Parser)
                .GetMethod("MainLoopBody", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .Invoke(parser, null)));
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
