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

        [Fact]
        public void SelectedRecordIsDownloadedIntoTheSiteOfItsBar()
        {
            var recordAnswer = RecordDownloadTests.PQ92Answer(ParserConstants.COOKIE_STARTREC);
            var link = new ProviderTests.MemoryLink
            {
                Answer = command => command[0] == 'R' && command[1] == 'H'
                    ? Records.Join(command, DetectionTests.InstData(92))
                    : recordAnswer(command)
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

                var bars = (FlowLayoutPanel)form.Controls.Find("flowLayoutPanel", false).Single();
                var bar = WaitFor(() => bars.Controls.OfType<DownloadProgressBar>()
                    .FirstOrDefault(b => b.Mode == DownloadProgressBar.PanelMode.RecordInfo));
                var download = (Button)form.Controls.Find("btnDownload", false).Single();

                bar.Selected = true;
                Assert.True(download.Enabled);
                download.PerformClick();

                WaitFor(() => downloaded);
                var record = Assert.Single(downloaded.PQDataRecords);
                Assert.Equal("site-1", record.PQRecordProperties.ActualSiteUsed.ID);
                Assert.Equal(bar.Title.Split('.')[0], record.PQRecordProperties.DownloadedAsEntryNo);
                Assert.Equal(new[] { 230f, 231f, 229f },
                    record.PQRecord.PQChannels[0].FindMeasurement(IntervalType.RmsAvg).AsArray);
            }
        }
    }
}
