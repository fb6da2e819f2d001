/*
 * Runs InstrumentDataProvider against MemoryLink, an in-memory TCP link whose replies come back on
 * their own thread after 50 ms. One test walks through detection, record list and record download
 * in turn, starting each step only after the previous event has arrived. The other test swaps in a
 * parser that never becomes ready and waits for ParserError.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Threading;
using Elsalix.PowerView.Connections;
using Elsalix.PowerView.Instrument;
using Elsalix.PowerView.Instrument.Instruments;
using Elsalix.PowerView.PQ;
using Xunit;

namespace PowerView.Tests.Instrument
{
    public class ProviderTests
    {
        [Fact]
        public void ProviderDetectsTheInstrumentAndDownloadsItsRecords()
        {
            var recordAnswer = RecordDownloadTests.PQ92Answer(ParserConstants.COOKIE_STARTREC);
            // Commands starting with 'R','H' get model 92's detection data joined to the command;
            // every other command goes to the record answer.
            var link = new MemoryLink
            {
                Answer = command => command[0] == 'R' && command[1] == 'H'
                    ? Records.Join(command, DetectionTests.InstData(92))
                    : recordAnswer(command)
            };
            InstrumentDataProvider provider = null;
            // The provider is built inside OpenOneAtATime because each open port logs to a file
            // named to the 0.1 ms.
            FakeInstrumentPort.OpenOneAtATime(() => provider = new InstrumentDataProvider(new TcpCommunicationParameters(link)));
            object result = null;
            // The AutoResetEvent resets on each WaitOne, so every step below waits for a new
            // event. Each handler stores its args in result, so an error event fails the next
            // IsType check instead of timing out.
            var done = new AutoResetEvent(false);
            provider.InstrumentDetected += (s, e) => { result = e; done.Set(); };
            provider.RecordListDownloaded += (s, e) => { result = e; done.Set(); };
            provider.RecordsDownloaded += (s, e) => { result = e; done.Set(); };
            provider.InstrumentModelError += (s, e) => { result = e; done.Set(); };
            provider.ParserError += (s, e) => { result = e; done.Set(); };

            provider.DetectInstrumentModel();
            Assert.True(done.WaitOne(10000));
            // Model 92's detection data yields the PQ92 properties.
            Assert.IsType<PQ92InstrumentProperties>(Assert.IsType<InstrumentDetectedEventArgs>(result).InstrumentModel);

            provider.StartRecordListDownload();
            Assert.True(done.WaitOne(10000));
            Assert.Single(Assert.IsType<RecordListDownloadedEventArgs>(result).RecordEntryList);

            provider.StartRecordsDownload(new IRecordEntryInfo[] { new RecordEntryInfo(0) }, false);
            Assert.True(done.WaitOne(10000));
            var data = Assert.IsType<PQDataEventArgs>(result).PQData;
            var record = Assert.Single(data.PQDataRecords);
            // This is the first channel's RmsAvg series as the record answer supplies it.
            Assert.Equal(new[] { 230f, 231f, 229f },
                record.PQRecord.PQChannels[0].FindMeasurement(IntervalType.RmsAvg).AsArray);
            Assert.Equal("PQ-Test", data.PQInstruments.Single().Model);
            provider.Dispose();
        }

        /// <summary>
        /// A parser that is not ready within the second the provider waits for it is reported
        /// through ParserError, not lost on the background call that starts the record download.
        /// </summary>
        [Fact]
        public void ParserThatIsNotReadyForTheRecordDownloadIsReported()
        {
            InstrumentDataProvider provider = null;
            FakeInstrumentPort.OpenOneAtATime(() => provider = new InstrumentDataProvider(new TcpCommunicationParameters(new MemoryLink())));
            // The PowerPA parser never becomes ready.
            typeof(InstrumentDataProvider).GetField("myParser", BindingFlags.NonPublic | BindingFlags.Instance)
                .SetValue(provider, new Elsalix.PowerView.Instrument.Instruments.PowerPA.PAParser());
            // The event stays set once ParserError fires, so the wait below also passes if the
            // error arrives before the wait starts.
            var done = new ManualResetEventSlim();
            provider.ParserError += (s, e) => done.Set();

            provider.StartRecordsDownload(new IRecordEntryInfo[] { new RecordEntryInfo(0) }, false);

            // Five seconds leaves room beyond the one second the provider waits for the parser.
            Assert.True(done.Wait(5000), "no error reported");
            provider.Dispose();
        }

        /// <summary>
        /// A TCP link held in memory: what the program sends goes to Answer, whose reply comes
        /// back 50 ms later.
        /// </summary>
        internal class MemoryLink : ITcpConnectionManager
        {
            public Func<byte[], byte[]> Answer;

            public void SendToClient(byte[] data)
            {
                var reply = Answer(data);
                // A null reply sends nothing back.
                if (reply == null) return;
                // The reply is raised on a new thread after 50 ms, so it reaches the program
                // outside the SendToClient call, as it would from a network.
                new Thread(() =>
                {
                    Thread.Sleep(50);
                    // The handler is copied before the null check so that an unsubscribe between
                    // the check and the call cannot leave it null.
                    var handler = DataReceived;
                    if (handler != null) handler(this, new TcpDataEventArgs(reply));
                }).Start();
            }

            public void Open() { }
            public void OpenAsync() { }
            public void Close() { }
            public int Port { get; set; }
            public string ClientIP { get { return "127.0.0.1"; } }
            public bool LinkActive { get { return true; } }
            public bool RouterSupportsUPnP { get { return false; } }
            public bool PortForwardedSuccessfully { get { return false; } }
            /// <summary>
            /// The link always reports itself as connected and active, with no UPnP or port
            /// forwarding.
            /// </summary>
            public TcpManagerState State { get { return TcpManagerState.Connected; } }
            public ResultType LastServerCallbackResult { get { return ResultType.Unknown; } }
            public event EventHandler<TcpDataEventArgs> DataReceived;
            /// <summary>
            /// These events discard their subscribers and are never raised.
            /// </summary>
            public event EventHandler<TcpSocketEventArgs> NewClientConnected { add { } remove { } }
            public event EventHandler<ServerCallbackEventArgs> ServerCallbackSuccess { add { } remove { } }
            public event PropertyChangedEventHandler PropertyChanged { add { } remove { } }
            public void Dispose() { }
        }
    }
}
