using System;
using System.Diagnostics;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using Elsalix.PowerView.Connections;
using Elsalix.PowerView.Instrument;
using Elsalix.PowerView.PQ;
using LcdSimulator;
using Xunit;

namespace PowerView.Tests.Instrument
{
    public class SimulatorDownloadTests
    {
        /// <summary>
        /// Starts the LCD simulator stand-in as its own process and waits until its remoting port
        /// takes connections.
        /// </summary>
        private static Process StartSimulator()
        {
            string exe = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "LcdSimulator.exe");
            bool mono = Type.GetType("Mono.Runtime") != null;
            var process = Process.Start(new ProcessStartInfo(mono ? "mono" : exe, mono ? "\"" + exe + "\"" : "")
            {
                UseShellExecute = false, RedirectStandardOutput = true
            });
            for (int i = 0; i < 100 && !process.HasExited; i++)
            {
                try
                {
                    using (new TcpClient("127.0.0.1", LcdSimulator.Program.Port))
                        return process;
                }
                catch (SocketException)
                {
                    Thread.Sleep(100);
                }
            }
            if (!process.HasExited)
                process.Kill();
            throw new TimeoutException("simulator did not start");
        }

        /// <summary>
        /// The download job as the download window runs it, over the LCD simulator connection
        /// that the settings give (SimulatorPortWrapper, remoting configured by the shipped file).
        /// </summary>
        [Fact]
        public void DownloadFromTheSimulatorListsItsRecordsAndGetsTwo()
        {
            Process simulator = StartSimulator();
            // The program reads the remoting configuration beside its assemblies; the test runner
            // loads them from a shadow copy.
            string config = "Elsalix.PowerView.Connections.dll.config";
            System.IO.File.Copy(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, config),
                Elsalix.PowerView.Common.UserFolders.GetApplicationPath() + config, true);
            var provider = new InstrumentDataProvider(new LcdSimulatorCommunicationParameters("STER Simulator", CommunicationParameters.ByteOrder.Normal));
            try
            {
                object result = null;
                var done = new AutoResetEvent(false);
                provider.InstrumentDetected += (s, e) => { result = e; done.Set(); };
                provider.InstrumentModelError += (s, e) => { result = e; done.Set(); };
                provider.RecordListDownloaded += (s, e) => { result = e; done.Set(); };
                provider.RecordsDownloaded += (s, e) => { result = e; done.Set(); };
                provider.ParserError += (s, e) => { result = e; done.Set(); };

                provider.DetectInstrumentModel();
                Assert.True(done.WaitOne(20000), "no detection");
                var detected = Assert.IsType<InstrumentDetectedEventArgs>(result).InstrumentModel;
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
                var harmonics = records[1].PQRecord.GetChannels(QuantityType.CurrentHarmonic)[0].PQMeasurements[0].AsArray;
                Assert.Equal(0.2, harmonics[3] / harmonics[1], 2);
            }
            finally
            {
                provider.Dispose();
                simulator.Kill();
                simulator.WaitForExit();
            }
        }
    }
}
