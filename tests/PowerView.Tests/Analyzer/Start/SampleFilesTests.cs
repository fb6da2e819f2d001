using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using ChartFX.WinForms;
using Elsalix.PowerView.Analyzer;
using Elsalix.PowerView.Analyzer.Views;
using Elsalix.PowerView.Common;
using Elsalix.PowerView.Controls;
using Elsalix.PowerView.PQ;
using Elsalix.PowerView.Presentation;
using Xunit;

namespace PowerView.Tests.Analyzer
{
    /// <summary>
    /// Each shipped sample opens as the welcome page opens it, and with its channels, events and
    /// alarms checked, its record analyzer shows every view of its record kind with values. (The
    /// voltage quality charts draw through GuiThreadQueue, whose GUI context is the first test
    /// thread's, so they are not checked here.)
    /// </summary>
    public class SampleFilesTests : IDisposable
    {
        private readonly ViewOptions _options = SettingsHelper<ViewOptions>.Current;
        private readonly bool _fetchNews;

        public SampleFilesTests()
        {
            _fetchNews = _options.Environment.FetchRssFeedOnStartup;
            _options.Environment.FetchRssFeedOnStartup = false;
        }

        public void Dispose()
        {
            _options.Environment.FetchRssFeedOnStartup = _fetchNews;
            _options.Display.ShouldEnableFilteringForIntervalType = ViewOptions.DisplayViewOptions.NoIntervalTypeFiltering;
        }

        internal static string Sample(string name)
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Samples", name);
        }

        /// <summary>
        /// What a page shows: the series of its charts, the rows of its grids, the events of its
        /// curves.
        /// </summary>
        private static int Shown(TabPage page)
        {
            return DocumentParentTests.Find<Chart>(page).Sum(c => c.Data.Series) + DocumentParentTests.Find<DataGridView>(page).Sum(g => g.RowCount)
                + DocumentParentTests.Find<EventCurve>(page).Sum(c => c.PQEvents.Count());
        }

        [Theory]
        [InlineData("SampleData.pwv", "ViewNameChartLogging|ViewNameTabularData|ViewNameEvents|ViewNameAlarms|ViewNameChartCBEMACurve|ViewNameChartITICCurve|ViewNameChartIEC61000Class2Curve|ViewNameChartIEC61000Class3Curve")]
        [InlineData("SampleData2.pwv", "ViewNameChartLogging|ViewNameEvents|ViewNameAlarms")]
        [InlineData("SampleData3.pwv", "ViewNameRmsValues")]
        [InlineData("SampleData4.pwv", "ViewNameChartInrush")]
        [InlineData("SampleData5.pwv", "ViewNameLongWaveform|detail LongWaveformChartDetailView|detail ViewNameRmsValues|detail ViewNameTabularData")]
        [InlineData("SampleData6.pwv", "ViewNameTransient|detail LongWaveformChartDetailView|detail ViewNameRmsValues|detail ViewNameTabularData")]
        public void SampleOpensWithTheViewsOfItsRecord(string file, string views)
        {
            using (var main = new MDIParentForm())
            {
                main.Show();
                IGuiController controller = main;
                controller.OpenFile(Sample(file));
                DocumentParentTests.Wait();
                Assert.False(controller.GetActiveDocument().FileChanged, file + " opens marked changed");
                RecordAnalyzer analyzer = controller.GetActiveDocument().GetActiveAnalyzer();
                // The single harmonics stay unchecked, as a user leaves them; the charts show them
                // through their own views.
                foreach (DataNode node in analyzer.RecordDataNode.GetAllChildren())
                {
                    var channel = node.ActualData as PQChannel;
                    if (channel == null || channel.QuantityInfo.HarmonicNumber <= 1 || node.DataNodeType != DataNodeType.LoggingData)
                        node.CheckState = ChkState.Checked;
                }
                DocumentParentTests.Wait();

                TabControl tabs = DocumentParentTests.Find<TabControl>(analyzer).First();
                var shown = new Dictionary<string, int>();
                foreach (TabPage page in tabs.TabPages)
                {
                    tabs.SelectedTab = page;
                    DocumentParentTests.Wait();
                    shown[page.Text] = Math.Max(Shown(page), shown.ContainsKey(page.Text) ? shown[page.Text] : 0);
                    // A triggered record's master chart selects a window that its detail views show.
                    foreach (MasterDetailChart masterDetail in DocumentParentTests.Find<MasterDetailChart>(page))
                        foreach (TabPage detail in masterDetail.DetailView.TabPages)
                        {
                            masterDetail.DetailView.SelectedTab = detail;
                            DocumentParentTests.Wait();
                            shown["detail " + detail.Text] = Shown(detail);
                        }
                }
                foreach (string view in views.Split('|'))
                {
                    string key = view.Replace("detail ", "");
                    string text = (view.StartsWith("detail ") ? "detail " : "") + (key == "ViewNameChartVoltageQualityHarmonicsPercent"
                        ? Localization.GetAndFormat(key, 95) : Localization.GetString(key));
                    Assert.True(shown.ContainsKey(text), text + " not among " + string.Join(", ", shown.Keys));
                    Assert.True(shown[text] > 0, text + " shows nothing");
                }
            }
        }

        /// <summary>
        /// Resting the mouse on the charted curve of the waveform snapshot sample (whose time axis
        /// holds no times) shows the point's time and its offset from the snapshot's start.
        /// </summary>
        [Fact]
        public void SnapshotChartTipShowsTheTimeAndOffset()
        {
            using (var main = new MDIParentForm())
            {
                main.Show();
                IGuiController controller = main;
                controller.OpenFile(Sample("SampleData3.pwv"));
                DocumentParentTests.Wait();
                RecordAnalyzer analyzer = controller.GetActiveDocument().GetActiveAnalyzer();
                analyzer.RecordDataNode.GetAllChildren().First(n => n.Text == "U1").CheckState = ChkState.Checked;
                DocumentParentTests.Wait();
                Chart chart = Assert.IsType<ChartWaveformView>(analyzer.ActiveView).ChartData.Chart;
                // The chart asks for the tip of the point under the mouse.
                var tip = new GetTipEventArgs(HitType.SeriesPoint, 0, 100, "");
                ((GetTipEventHandler)typeof(Chart).GetField("GetTip", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(chart))(chart, tip);

                var record = (PQDataSingleRecord)analyzer.RecordDataNode.ActualData;
                double offset = tip.Point * record.PQTimeAxis.SnapshotLengthMs / record.PQTimeAxis.NumberOfSamples;
                Assert.Contains(Localization.GetLongDateTimeWithMs(record.PQRecordProperties.ActualStartTime.AddMilliseconds(offset)), tip.Text);
                Assert.Contains(offset + " " + Localization.GetUnit(Unit.Seconds, UnitPrefix.Milli), tip.Text);
            }
        }

        /// <summary>
        /// The RMS table of a long waveform's window is computed from each channel's window, which
        /// carries the channel's quantity: it lists the phase voltages and currents.
        /// </summary>
        [Fact]
        public void LongWaveformWindowRmsTableListsVoltagesAndCurrents()
        {
            var model = new PresentationModel(new PQDataFileSerializer().XmlDeserialize(Sample("SampleData5.pwv")).PQData);
            var window = new LongWaveformDataNodeView(model.GetAllRecordNodes().Single().DataNodeView);

            List<ScalarValue> scalars = window.GetScalars(false).ToList();

            Assert.Equal(new[] { 1, 2, 3 }, scalars.Where(s => s.QuantityInfo.QuantityType == QuantityType.Voltage).Select(s => s.QuantityInfo.PhaseNumber).OrderBy(p => p));
            Assert.Equal(new[] { 1, 2, 3 }, scalars.Where(s => s.QuantityInfo.QuantityType == QuantityType.Current).Select(s => s.QuantityInfo.PhaseNumber).OrderBy(p => p));
        }

        /// <summary>
        /// A channel left with its max series alone (min turned off) draws it: the max is not
        /// dropped from the other series unless the min is there to pair it in a band.
        /// </summary>
        [Fact]
        public void LoneMaxSeriesIsDrawnAmongTheOtherSeries()
        {
            var channel = new PQChannel(new QuantityInfo(QuantityType.Voltage, PhaseType.Phase, 1),
                new PQMeasurement(IntervalType.RmsMax, Unit.Volts, new float[] { 231, 233 }));
            var axis = new ChannelAxis(SameAxisMultipleIntervals.GetListOfSameAxisMultipleIntervals(new MultipleIntervals(channel)).Single(), System.Drawing.Color.Red);

            Assert.False(axis.IsMinMaxRange);
            Assert.Equal(IntervalType.RmsMax, axis.Intervals.OtherIntervals.Single().IntervalType);
        }

        /// <summary>
        /// The user alarm of the voltage quality sample is a user alarm (no type, as the
        /// instrument's parser leaves it), with its quantity and threshold.
        /// </summary>
        [Fact]
        public void VoltageQualitySampleHoldsItsUserAlarm()
        {
            PQDataSingleRecord record = new PQDataFileSerializer().XmlDeserialize(Sample("SampleData.pwv")).PQData.PQDataRecords.Single();

            PQAlarm alarm = record.PQRecord.PQAlarms.Single(a => !a.IsSystemAlarm);
            Assert.Equal(QuantityType.Current, alarm.QuantityInfo.QuantityType);
            Assert.Equal(100, alarm.ThresholdValue);
        }

        /// <summary>
        /// After the TDD calculation settings change, the open record's TDD node shows the
        /// recomputed values, not those it read before.
        /// </summary>
        [Fact]
        public void OpenTddNodeShowsTheValuesOfNewCalculationSettings()
        {
            using (var main = new MDIParentForm())
            {
                main.Show();
                IGuiController controller = main;
                controller.OpenFile(Sample("SampleData.pwv"));
                DocumentParentTests.Wait();
                RecordAnalyzer analyzer = controller.GetActiveDocument().GetActiveAnalyzer();
                DataNode tdd = analyzer.RecordDataNode.GetAllChildren().First(n => n.ActualData is PQChannel && ((PQChannel)n.ActualData).QuantityInfo.QuantityType == QuantityType.CurrentTDD);
                tdd.CheckState = ChkState.Checked;
                DocumentParentTests.Wait();
                double before = tdd.DataNodeView.MultipleIntervalsCache.GetAnyInterval().Max;

                PQDataSingleRecord record = (PQDataSingleRecord)analyzer.RecordDataNode.ActualData;
                record.PQRecordProperties.UserSpecifiedTDDCurrent = true;
                record.PQRecordProperties.TDDAverageCurrent = 20;
                PQDataManager.AddTDDChannel(record, false);
                _options.Display.NotifyViews(ChangedDataImpact.RecreateNodesAndRefreshTreeView | ChangedDataImpact.DontRecalculateMeasurements);
                DocumentParentTests.Wait();

                double after = tdd.DataNodeView.MultipleIntervalsCache.GetAnyInterval().Max;
                Assert.NotEqual(before, after, 3);
                Assert.Equal(((PQChannel)tdd.ActualData).PQMeasurements[0].Max, after, 3);
            }
        }

        /// <summary>
        /// File > Exit with several documents, the first one shown: they all close. (The shown one,
        /// asked first, lets go of its data tree; closing the next one's record views must not
        /// rebuild the menus for it.)
        /// </summary>
        [Fact]
        public void ExitClosesEveryDocumentWithTheFirstShown()
        {
            using (var main = new MDIParentForm())
            {
                main.Show();
                IGuiController controller = main;
                controller.OpenFile(Sample("Sample.pwv"));
                controller.OpenFile(Sample("SampleData4.pwv"));
                DocumentParentTests.Wait();
                main.ActivateDocument(0);
                DocumentParentTests.Wait();

                main.Close();
                DocumentParentTests.Wait();

                Assert.True(main.IsDisposed);
            }
        }

        /// <summary>
        /// The TDD channels that the program derives from the current distortion and demand of the
        /// voltage quality sample are in its data tree and offer their calculation settings.
        /// </summary>
        [Fact]
        public void TddChannelsOfTheVoltageQualitySampleOfferTheirCalculationSettings()
        {
            var model = new PresentationModel(new PQDataFileSerializer().XmlDeserialize(Sample("SampleData.pwv")).PQData);
            var explorer = new DataExplorer(model);
            List<DataNode> tdd = model.GetAllRecordNodes().Single().GetAllChildren()
                .Where(n => n.ActualData is PQChannel && ((PQChannel)n.ActualData).QuantityInfo.QuantityType == QuantityType.CurrentTDD).ToList();

            Assert.Equal(new[] { 1, 2, 3 }, tdd.Select(n => ((PQChannel)n.ActualData).QuantityInfo.PhaseNumber));
            Assert.All(tdd, n => Assert.True(((PQChannel)n.ActualData).PQMeasurements[0].AsArray.All(v => v > 0 && v < 100)));
            Assert.True(new ChangeDemandCurrentMenuItem(explorer).SupportsNode(tdd[0]));
        }
    }
}
