using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Elsalix.PowerView.Analyzer;
using Elsalix.PowerView.Connections;
using Elsalix.PowerView.Controls;
using Elsalix.PowerView.Instrument;
using Elsalix.PowerView.PQ;
using Elsalix.PowerView.Presentation;
using PowerView.Tests.Instrument;
using Xunit;

namespace PowerView.Tests.Analyzer
{
    /// <summary>
    /// The download window against an instrument held in memory: it detects the instrument, lists
    /// its records as bars, and downloads the records selected into the site chosen on each bar.
    /// </summary>
    public class DownloadFormTests
    {
        private class Site : ISiteNodeInfo
        {
            public Site(PQSite site) { SiteNode = new DataNode(DataNodeType.Site, "Site", site); }
            public string FullName { get { return "Site"; } }
            public DataNode SiteNode { get; private set; }
            public PQType SiteType { get { return PQType.PQSite; } }
        }

        private static T WaitFor<T>(Func<T> found) where T : class
        {
            DateTime end = DateTime.Now.AddSeconds(20);
            T result;
            while ((result = found()) == null && DateTime.Now < end)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            }
            Assert.NotNull(result);
            return result;
        }

        /// <summary>
        /// Opens the window on an instrument that answers detection as a PQ92 and everything else
        /// through answer, selects every record bar and clicks Download; returns the record bars and
        /// what was downloaded.
        /// </summary>
        private static PQData Download(Func<byte[], byte[]> answer, out List<DownloadProgressBar> bars)
        {
            var link = new ProviderTests.MemoryLink
            {
                Answer = command => command[0] == 'R' && command[1] == 'H'
                    ? Records.Join(command, DetectionTests.InstData(92))
                    : answer(command)
            };
            InstrumentDataProvider provider = null;
            FakeInstrumentPort.OpenOneAtATime(() => provider = new InstrumentDataProvider(new TcpCommunicationParameters(link)));

            using (var form = new InstrumentInterfaceForm())
            {
                form.ListOfSites = new List<ISiteNodeInfo> { new Site(new PQSite { ID = "site-1" }) };
                PQData downloaded = null;
                form.RecordsDownloaded += (s, e) => downloaded = e.PQData;

                // The provider on the in-memory link takes the place of the one the connection
                // settings would give; the rest is the window's own sequence.
                const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;
                typeof(InstrumentInterfaceForm).GetField("myInstrumentDataProvider", Private).SetValue(form, provider);
                typeof(InstrumentInterfaceForm).GetMethod("AttachHandlers", Private).Invoke(form, null);
                form.Show();
                typeof(InstrumentInterfaceForm).GetMethod("GetInstrumentModel", Private).Invoke(form, null);

                var panel = (FlowLayoutPanel)form.Controls.Find("flowLayoutPanel", false).Single();
                bars = WaitFor(() =>
                {
                    var listed = panel.Controls.OfType<DownloadProgressBar>().Where(b => b.Mode == DownloadProgressBar.PanelMode.RecordInfo).ToList();
                    return listed.Count > 0 ? listed : null;
                });
                var download = (Button)form.Controls.Find("btnDownload", false).Single();
                foreach (var bar in bars)
                {
                    // The list scrolls to each record.
                    panel.ScrollControlIntoView(bar);
                    Assert.InRange(bar.Bottom, bar.Height, panel.ClientSize.Height);
                    bar.Selected = true;
                }
                Assert.True(download.Enabled);
                download.PerformClick();

                return WaitFor(() => downloaded);
            }
        }

        [Fact]
        public void SelectedRecordIsDownloadedIntoTheSiteOfItsBar()
        {
            List<DownloadProgressBar> bars;
            var downloaded = Download(RecordDownloadTests.PQ92Answer(ParserConstants.COOKIE_STARTREC), out bars);

            var record = Assert.Single(downloaded.PQDataRecords);
            Assert.Equal("site-1", record.PQRecordProperties.ActualSiteUsed.ID);
            Assert.Equal(bars[0].Title.Split('.')[0], record.PQRecordProperties.DownloadedAsEntryNo);
            Assert.Equal(new[] { 230f, 231f, 229f },
                record.PQRecord.PQChannels[0].FindMeasurement(IntervalType.RmsAvg).AsArray);
        }

        /// <summary>
        /// Two records, both selected; the instrument refuses the first. Its bar shows the error and
        /// the download goes on with the record still waiting.
        /// </summary>
        [Fact]
        public void RecordsLeftAfterAFailedOneAreStillDownloaded()
        {
            var oneRecord = RecordDownloadTests.PQ92Answer(ParserConstants.COOKIE_STARTREC);
            byte[] refused = null;
            Func<byte[], byte[]> answer = command =>
            {
                byte[] reply = oneRecord(command);
                if (command[0] == 'D' && command[1] == 'E')
                {
                    // The list reply: echo, length, entries, CRC; the entry is listed twice.
                    byte[] entry = reply.Skip(8).Take(reply.Length - 10).ToArray();
                    byte[] entries = entry.Concat(entry).ToArray();
                    ushort crc = Conversion.CRC16Update(0, entries);
                    return Records.Join(command, new[] { (byte)(entries.Length >> 8), (byte)entries.Length }, entries,
                        new[] { (byte)(crc >> 8), (byte)crc });
                }
                if (command[0] == 'D' && (refused == null || refused.SequenceEqual(command)))
                {
                    refused = command;
                    return Records.Join(new[] { command[0], command[1] }, System.Text.Encoding.ASCII.GetBytes("ERR!"));
                }
                return reply;
            };

            List<DownloadProgressBar> bars;
            var downloaded = Download(answer, out bars);

            Assert.Equal(2, bars.Count);
            Assert.Equal(DownloadProgressBar.PanelMode.ErrorInfo, bars[0].Mode);
            var record = Assert.Single(downloaded.PQDataRecords);
            Assert.Equal(bars[1].Title.Split('.')[0], record.PQRecordProperties.DownloadedAsEntryNo);
        }
    }
}
