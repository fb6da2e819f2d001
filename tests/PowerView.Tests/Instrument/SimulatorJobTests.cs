using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using Elsalix.PowerView.Common;
using Elsalix.PowerView.Connections;
using Elsalix.PowerView.Instrument;
using Elsalix.PowerView.PQ;
using Elsalix.PowerView.RemoteConfiguration.Data;
using Elsalix.PowerView.RemoteConfiguration.Rules;
using LcdSimulator;
using Xunit;

namespace PowerView.Tests.Instrument
{
    /// <summary>
    /// Starts the LCD simulator stand-in as its own process and waits until its remoting port
    /// takes connections; the program reaches it through the shipped remoting configuration.
    /// </summary>
    public sealed class SimulatorProcess : IDisposable
    {
        private readonly Process _process;

        public SimulatorProcess()
        {
            // The program reads the remoting configuration beside its assemblies; the test runner
            // loads them from a shadow copy.
            const string config = "Elsalix.PowerView.Connections.dll.config";
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, config), UserFolders.GetApplicationPath() + config, true);

            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "LcdSimulator.exe");
            bool mono = Type.GetType("Mono.Runtime") != null;
            _process = Process.Start(new ProcessStartInfo(mono ? "mono" : exe, mono ? "\"" + exe + "\"" : "")
            {
                UseShellExecute = false, RedirectStandardOutput = true
            });
            for (int i = 0; i < 100 && !_process.HasExited; i++)
            {
                try
                {
                    using (new TcpClient("127.0.0.1", LcdSimulator.Program.Port))
                        return;
                }
                catch (SocketException)
                {
                    Thread.Sleep(100);
                }
            }
            Dispose();
            throw new TimeoutException("simulator did not start");
        }

        public void Dispose()
        {
            if (!_process.HasExited)
                _process.Kill();
            _process.WaitForExit();
        }
    }

    public class SimulatorJobTests : IClassFixture<SimulatorProcess>
    {
        /// <summary>
        /// The parameters CommParametersFactory builds for the LCD simulator connection.
        /// </summary>
        private static CommunicationParameters Parameters()
        {
            return new LcdSimulatorCommunicationParameters("STER Simulator", CommunicationParameters.ByteOrder.Normal);
        }

        private static object Detect(InstrumentDataProvider provider, AutoResetEvent done, Func<object> result)
        {
            provider.DetectInstrumentModel();
            Assert.True(done.WaitOne(20000), "no detection");
            return result();
        }

        /// <summary>
        /// The download job as the download window runs it, over the LCD simulator connection
        /// that the settings give (SimulatorPortWrapper, remoting configured by the shipped file).
        /// </summary>
        [Fact]
        public void DownloadFromTheSimulatorListsItsRecordsAndGetsTwo()
        {
            var provider = new InstrumentDataProvider(Parameters());
            try
            {
                object result = null;
                var done = new AutoResetEvent(false);
                provider.InstrumentDetected += (s, e) => { result = e; done.Set(); };
                provider.InstrumentModelError += (s, e) => { result = e; done.Set(); };
                provider.RecordListDownloaded += (s, e) => { result = e; done.Set(); };
                provider.RecordsDownloaded += (s, e) => { result = e; done.Set(); };
                provider.ParserError += (s, e) => { result = e; done.Set(); };

                var detected = Assert.IsType<InstrumentDetectedEventArgs>(Detect(provider, done, () => result)).InstrumentModel;
                Assert.IsType<PQ110InstrumentProperties>(detected);
                Assert.Equal(SimulatedInstrument.SerialNumber, detected.PQInstrumentDefinition.SerialNumber);

                provider.StartRecordListDownload();
                Assert.True(done.WaitOne(20000), "no record list");
                var entries = Assert.IsType<RecordListDownloadedEventArgs>(result).RecordEntryList
                    .Where(entry => !detected.IsRecordSystem(entry)).ToArray();
                Assert.Equal(2, entries.Length);

                provider.StartRecordsDownload(entries.Select(entry => (IRecordEntryInfo)new Elsalix.PowerView.Instrument.Instruments.RecordEntryInfo(entry.EntryNumber)).ToArray(), false);
                Assert.True(done.WaitOne(60000), "no records");
                var error = result as ParsingErrorEventArgs;
                Assert.True(error == null, error == null ? "" : error.ActualErrorType + " " + error.AdditionalInfo + " " + error.ActualParserState);
                var records = Assert.IsType<PQDataEventArgs>(result).PQData.PQDataRecords;
                Assert.Equal(2, records.Count);

                // A day of 10-minute intervals of U and I in each phase, then a snapshot whose
                // currents carry the simulator's 20 % third harmonic.
                Assert.Equal(144, records[0].PQTimeAxis.ActualDateTime.Length);
                var channels = records[0].PQRecord.PQChannels;
                Assert.Equal(new[] { 1, 1, 2, 2, 3, 3 }, channels.Select(c => c.QuantityInfo.PhaseNumber));
                Assert.InRange(channels[0].FindMeasurement(IntervalType.RmsAvg).AsArray[0], 220f, 240f);
                Assert.InRange(channels[1].FindMeasurement(IntervalType.RmsAvg).AsArray[0], 30f, 70f);
                Assert.Equal(RecordMainType.WaveformSnapshot, records[1].PQRecordProperties.MainType);
                // Its time axis holds no times: the views' times start at the snapshot's start.
                Assert.Equal(records[1].PQRecordProperties.ActualStartTime, new Elsalix.PowerView.Presentation.TimeMeasurement(records[1].PQTimeAxis).ActualDateTime[0]);
                var harmonics = records[1].PQRecord.GetChannels(QuantityType.CurrentHarmonic)[0].PQMeasurements[0].AsArray;
                Assert.Equal(0.2, harmonics[3] / harmonics[1], 2);
                // Its phases follow in the positive sequence, unequally loaded: little unbalance.
                Func<QuantityType, double> unbalance = type => records[1].PQRecord.PQScalars.Single(v => v.QuantityInfo.QuantityType == type).Value;
                Assert.InRange(unbalance(QuantityType.VoltageUnsymmetryNegative), 0, 1);
                Assert.InRange(unbalance(QuantityType.CurrentUnsymmetryNegative), 5, 15);
            }
            finally
            {
                provider.Dispose();
            }
        }

        /// <summary>
        /// The memory dump and test sequence dump windows' job: the whole flash memory arrives in
        /// one flash data event, the records where the instrument keeps them (the first record's
        /// REC_START at address 0, the rest erased). The memory dump comes in blocks, the test
        /// sequence whole, as the settings' default (single-block download) asks for it.
        /// </summary>
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void MemoryDumpGetsTheWholeFlash(bool testSequence)
        {
            CommunicationParameters parameters = Parameters();
            parameters.ForceSingleBlockDownload = testSequence;
            var provider = new InstrumentDataProvider(parameters);
            try
            {
                object result = null;
                var done = new AutoResetEvent(false);
                provider.InstrumentDetected += (s, e) => { result = e; done.Set(); };
                provider.InstrumentModelError += (s, e) => { result = e; done.Set(); };
                provider.RecordsDownloaded += (s, e) => { result = e; done.Set(); };
                provider.ParserError += (s, e) => { result = e; done.Set(); };
                Assert.IsType<InstrumentDetectedEventArgs>(Detect(provider, done, () => result));

                if (testSequence)
                    provider.StartTestSequenceDownload();
                else
                    provider.StartFlashDownload();
                Assert.True(done.WaitOne(120000), "no end of the flash download");
                var error = result as ParsingErrorEventArgs;
                Assert.True(error == null, error == null ? "" : error.ActualErrorType + " " + error.AdditionalInfo + " " + error.ActualParserState);
                byte[] image = Assert.IsType<FlashDataEventArgs>(result).RawData;
                Assert.Equal(InstrumentMemory.FlashSize, image.Length);
                Assert.Equal(new byte[] { 0xD0, 0xDA }, image.Take(2));
                Assert.Equal(0xFF, image[image.Length - 1]);
            }
            finally
            {
                provider.Dispose();
            }
        }

        /// <summary>
        /// Sends a protocol's command through the port and gives its answer to the protocol, as
        /// the remote configuration window does.
        /// </summary>
        private static void Exchange(SimplePort port, IRemoteProtocol protocol)
        {
            port.Send(protocol.GetCommand());
            Assert.True(port.WaitUntil(() => protocol.GetParserResult(port.PeekString()).Type != Elsalix.PowerView.RemoteConfiguration.Rules.ResultType.NotEnoughData, 5000), protocol.Name);
            Assert.Equal(Elsalix.PowerView.RemoteConfiguration.Rules.ResultType.Success, protocol.GetParserResult(port.PeekString()).Type);
            protocol.SetResponse(port.GetResponse());
        }

        /// <summary>
        /// The remote configuration job: read the settings, change one, write them and read them
        /// back into fresh data, which holds the change.
        /// </summary>
        [Fact]
        public void RemoteConfigurationReadsBackWhatItWrote()
        {
            PortWrapper port = PortWrapperFactory.CreatePortWrapper(Parameters());
            port.Open();
            try
            {
                using (var sp = new SimplePort(port))
                {
                    var data = new RemoteData();
                    Exchange(sp, ProtocolPackageFactory.GetInstrumentVersionProtocol(data));
                    Assert.Equal(SimulatedInstrument.FirmwareVersion, data.Settings.InstrumentInfo.FwVersion);
                    IProtocolPackage package = ProtocolPackageFactory.CreateFor(data);
                    foreach (IRemoteProtocol protocol in package.GetQueryProtocols())
                        Exchange(sp, protocol);

                    data.Settings.Signaling.Freq1 = data.Settings.Signaling.Freq1 + 12.5f;
                    foreach (IRemoteProtocol protocol in package.GetUpdateProtocols())
                        Exchange(sp, protocol);

                    var readBack = new RemoteData();
                    Exchange(sp, ProtocolPackageFactory.GetInstrumentVersionProtocol(readBack));
                    foreach (IRemoteProtocol protocol in ProtocolPackageFactory.CreateFor(readBack).GetQueryProtocols())
                        Exchange(sp, protocol);
                    Assert.Equal(data.Settings.Signaling.Freq1, readBack.Settings.Signaling.Freq1);
                }
            }
            finally
            {
                port.Close();
            }
        }
    }
}
