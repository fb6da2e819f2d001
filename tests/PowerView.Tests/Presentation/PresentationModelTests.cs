/*
 * Tests the presentation layer against a small generated data set whose site, sub-site and voltage
 * ratio the constructor sets up. xUnit builds a new instance for each test, so each test gets its
 * own data, model, command manager and temporary folder, and Dispose deletes that folder
 * afterwards. Commands run through the one CommandManager, and DoUndoRedo checks the state after
 * executing, undoing and redoing. Tests that need other record types or more records build them
 * with PQRecordFactory, and a gated calculator lets one test decide when background calculations
 * finish.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Elsalix.PowerView.Common;
using Elsalix.PowerView.Presentation;
using Elsalix.PowerView.Presentation.Commands;
using Elsalix.PowerView.Presentation.ModelCommands;
using Elsalix.PowerView.Presentation.RtfReport;
using Elsalix.PowerView.PQ;
using DW.RtfWriter;
using OfficeOpenXml;
using PowerView.Tests.PQ;
using Xunit;

namespace PowerView.Tests.Presentation
{
    public class PresentationModelTests : IDisposable
    {
        /// <summary>
        /// A unique folder per test instance, so files written by one test never meet another's.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "pv008-" + Guid.NewGuid().ToString("N"));
        private readonly PQData _data;
        private readonly PQDataSingleRecord _record;
        private readonly PresentationModel _model;
        /// <summary>
        /// Every command in a test goes through this manager, so Undo and Redo act on the last
        /// command it executed.
        /// </summary>
        private readonly CommandManager _commands = new CommandManager();

        public PresentationModelTests()
        {
            Directory.CreateDirectory(_folder);
            // Three samples per channel, valued 230 + phase + i, so values differ by channel and
            // sample; the export test looks for 234 among them.
            _record = PQRecordFactory.CreateRecord(new DateTime(2024, 3, 1), 3, QuantityType.Voltage, Unit.Volts, (phase, i) => 230 + phase + i);
            _data = PQRecordFactory.CreateData(_record);
            PQSite site = _data.PQSites[0];
            site.Name = "Plant";
            var subSite = new PQSubSite { Name = "Feeder 1" };
            site.PQSubSites.Add(subSite);
            // The record is tied to the new sub-site as well as the sub-site being added to the
            // site.
            _record.PQRecordProperties.ActualSubSiteUsed = subSite;
            // The single voltage ratio entry that the inrush info theory relies on.
            _record.PQRecordProperties.ActualSettingsUsed.VoltageRatios.Add(new PQChannelRatio(1, 230, 1));
            _model = new PresentationModel(_data);
        }

        /// <summary>
        /// Runs after each test, removing the folder together with every file saved or exported
        /// into it.
        /// </summary>
        public void Dispose()
        {
            Directory.Delete(_folder, true);
        }

        private DataNode RecordNode
        {
            // Looked up again on each use, so it follows the model's current nodes.
            get { return _model.GetAllRecordNodes().First(); }
        }

        /// <summary>
        /// Runs the command, then undoes and redoes it, checking the state after each step; done is
        /// checked twice, so the redo must restore exactly the executed state.
        /// </summary>
        private void DoUndoRedo(ICommand command, Action done, Action undone)
        {
            _commands.Execute(command);
            done();
            _commands.Undo();
            undone();
            _commands.Redo();
            done();
        }

        [Fact]
        public void PwvFileRoundTripKeepsSitesAndRecords()
        {
            string file = Path.Combine(_folder, "data.pwv");
            // Saving also stores the path in _data.FileName, which the first assertion checks.
            new PQFileManager(_data).SaveToFile(file);

            PQData read = new PQDataFileSerializer().XmlDeserialize(file).PQData;

            Assert.Equal(file, _data.FileName);
            Assert.Equal("Plant", read.PQSites.Single().Name);
            Assert.Equal("Feeder 1", read.PQSites[0].PQSubSites.Single().Name);
            PQChannel channel = read.PQDataRecords.Single().PQRecord.PQChannels[0];
            // Compares the first channel's first measurement element by element with the source
            // record's.
            Assert.Equal(_record.PQRecord.PQChannels[0].PQMeasurements[0].AsArray, channel.PQMeasurements[0].AsArray);
        }

        [Fact]
        public void AddSiteIsDoneUndoneAndRedone()
        {
            int sites = _data.PQSites.Count;
            DoUndoRedo(new SiteAddCommand(_model),
                () => Assert.Equal(sites + 1, _data.PQSites.Count),
                () => Assert.Equal(sites, _data.PQSites.Count));
        }

        [Fact]
        public void RenameIsDoneUndoneAndRedone()
        {
            DataNode siteNode = _model.GetSiteNodes().First();
            // Renames the site node's Text from Plant to Mill; undo must bring back the name set
            // in the constructor.
            DoUndoRedo(new RenameCommand(siteNode, "Text", "Mill"),
                () => Assert.Equal("Mill", _data.PQSites[0].Name),
                () => Assert.Equal("Plant", _data.PQSites[0].Name));
        }

        [Fact]
        public void DeleteIsDoneUndoneAndRedone()
        {
            // With the only record deleted the list is empty; undo puts it back as the single
            // record.
            DoUndoRedo(new NodeDeleteCommand(RecordNode),
                () => Assert.Empty(_data.PQDataRecords),
                () => Assert.Single(_data.PQDataRecords));
        }

        [Fact]
        public void GroupDeletedWithOneOfItsChannelsIsRestoredOnce()
        {
            // After grouping by phase the test takes the record's first child as a group.
            _model.Group(GroupCriteria.Phase);
            DataNode group = RecordNode.DataNodes[0];
            DataNode channel = group.GetAllChildren().First(n => n.ActualData is PQChannel);
            int channels = _record.PQRecord.PQChannels.Count;

            // The list names a group and a channel inside it, so that channel is covered twice;
            // one channel goes, and undo must restore it once, giving back the original count
            // rather than one more.
            _commands.Execute(new NodeDeleteCommand(new List<DataNode> { group, channel }));
            Assert.Equal(channels - 1, _record.PQRecord.PQChannels.Count);
            _commands.Undo();
            Assert.Equal(channels, _record.PQRecord.PQChannels.Count);
        }

        [Fact]
        public void CopyAndMoveToAnotherSiteAreDoneUndoneAndRedone()
        {
            // The target site is added directly through the data manager, not as a command, so no
            // undo removes it.
            PQSite other = _model.PQDataManager.AddSite("Depot");
            DataNode otherNode = _model.GetSiteNodes().Single(n => n.ActualData == other);

            DoUndoRedo(new NodeCopyCommand(_model, otherNode, new[] { RecordNode }),
                () => Assert.Single(other.GetRecords()),
                () => Assert.Empty(other.GetRecords()));
            // After DoUndoRedo the copy stands redone; this undo removes it, so the move starts
            // with the record only at Plant.
            _commands.Undo();

            DoUndoRedo(new NodeMoveCommand(_model, otherNode, new[] { RecordNode }),
                () => Assert.Same(other, _record.PQRecordProperties.ActualSiteUsed),
                () => Assert.Equal("Plant", _record.PQRecordProperties.ActualSiteUsed.Name));
        }

        [Fact]
        public void CopiedRecordIsNoLongerOfferedForPasteOnceItsDocumentIsClosed()
        {
            // A second, separate model over its own data set.
            var other = new PresentationModel(PQRecordFactory.CreateData(PQRecordFactory.CreateRecord(new DateTime(2024, 4, 1), 3, QuantityType.Voltage, Unit.Volts, (phase, i) => 230)));
            _model.ClipboardCopy(new List<DataNode> { RecordNode }, CopyMode.Copy);
            Assert.True(other.ClipboardContainsData);

            // Disposing the source model must withdraw its copied record from the other model.
            _model.Dispose();

            Assert.False(other.ClipboardContainsData);
        }

        [Fact]
        public void MergeIsUndoneUnderItsName()
        {
            PQDataSingleRecord next = PQRecordFactory.CreateRecord(new DateTime(2024, 3, 2), 3, QuantityType.Voltage, Unit.Volts, (phase, i) => 230);
            // The second record gets the first's settings object and site, so the two records
            // share both.
            next.PQRecordProperties.ActualSettingsUsed = _record.PQRecordProperties.ActualSettingsUsed;
            next.PQRecordProperties.ActualSiteUsed = _data.PQSites[0];
            _data.PQDataRecords.Add(next);
            var model = new PresentationModel(_data);

            model.MergeNodes(_commands, model.GetAllRecordNodes().ToList());

            // GetUndoText with an empty name gives the bare undo text; the undo name must differ
            // from it, so the merge step carries a name of its own.
            Assert.NotEqual(Localization.GetUndoText("").Trim(), _commands.UndoCommandName);
        }

        [Fact]
        public void RecordIsExportedAsDelimitedTextAndExcel()
        {
            string csv = Path.Combine(_folder, "record.csv");
            string xlsx = Path.Combine(_folder, "record.xlsx");

            Assert.True(PresentationModel.Export(RecordNode, new ExportTarget(ExportType.Csv, csv)));
            Assert.True(PresentationModel.Export(RecordNode, new ExportTarget(ExportType.ExcelXml, xlsx)));

            // One file is written for each table of the record, named after the table.
            string text = string.Concat(Directory.GetFiles(_folder, "record.*.csv").Select(File.ReadAllText));
            // The expected text uses the same pattern in the current culture: 234f with 0.## gives
            // 234 with no decimals.
            Assert.Contains(string.Format("{0:0.##}", 234f), text);
            using (var package = new ExcelPackage(new FileInfo(xlsx)))
            {
                var cells = package.Workbook.Worksheets.SelectMany(w => w.Cells).Select(c => c.Value).ToList();
                // Numeric cells are read as double, hence the type test before comparing with 234.
                Assert.Contains(cells, v => v is double && (double)v == 234);
            }
        }

        [Fact]
        public void FileDialogFiltersPairEachDescriptionWithItsPattern()
        {
            // The open, save, export and settings dialogs' filters, as their callers join them.
            string[] filters =
            {
                Localization.PowerViewFilesExtensionFilters, Localization.ExcelFilesExtensionFilters + Localization.AndAlsoAllFilesExtensionFilters,
                Localization.CsvFilesExtensionFilters + Localization.AndAlsoAllFilesExtensionFilters,
                Localization.TabDelimitedExtensionFilters + Localization.AndAlsoAllFilesExtensionFilters,
                Localization.BinaryFilesExtensionFilters + Localization.AndAlsoAllFilesExtensionFilters
            };
            // SaveFileDialog throws ArgumentException when a filter's descriptions and patterns do
            // not pair up, so setting each filter in turn checks its shape.
            using (var dialog = new System.Windows.Forms.SaveFileDialog())
            {
                foreach (string filter in filters)
                {
                    dialog.Filter = filter;
                }
            }
            Assert.Equal("Excel files (*.xlsx)|*.xlsx|All files (*.*)|*.*", filters[1]);
            // The PowerView filter carries its own XML and all-files entries at its end.
            Assert.EndsWith("|XML Files (*.xml)|*.xml|All files (*.*)|*.*", filters[0]);
        }

        [Fact]
        public void RecordInfoIsWrittenAsRtfTable()
        {
            // Builds the record's info table and wraps it as a named hierarchical table for the
            // renderer.
            var table = new NamedHierarchicalTable(new RecordInfoTable(RecordInfo.From(_record)), "Record");
            var document = new RtfDocument();

            new RtfHierarchicalTableRenderer(table).AppendToDocument(document);

            string rtf = document.ToRtf();
            // An RTF document starts with the rtf1 header, and trowd opens a table row, so a table
            // was written.
            Assert.StartsWith(@"{\rtf1", rtf);
            Assert.Contains(@"\trowd", rtf);
            Assert.Contains(Localization.GetString("InfoItemRecPropStartTime"), rtf);
            // The start time must appear in the long format with milliseconds.
            Assert.Contains(Localization.GetLongDateTimeWithMs(_record.PQRecordProperties.ActualStartTime), rtf);
        }

        [Theory]
        [InlineData(QuantityType.Ur12345, PhaseType.Phase, 1)]
        [InlineData(QuantityType.Current, PhaseType.Phase, 1)]
        [InlineData(QuantityType.Current, PhaseType.Neutral, 0)]
        public void InrushInfoSheetIsBuiltWithOneVoltageRatioAndNoClampData(QuantityType source, PhaseType phaseType, int phase)
        {
            // The set-up gives one voltage ratio entry and no clamp data.
            _record.PQRecordProperties.SubType = RecordSubType.Inrush0510;
            // Each case adds one trigger source: Ur12345 on a phase, a phase current, or the
            // neutral current with phase 0.
            _record.PQRecordProperties.ActualSettingsUsed.InrushTriggerSources.Add(new QuantityInfo(source, phaseType, phase));

            // The inrush group must be built for every source despite the single ratio and the
            // absent clamp data.
            Assert.Contains(RecordInfo.From(_record).InfoGroups, g => g.Name == Localization.GetString("InfoGroupInrush"));
        }

        [Fact]
        public void EventListOfANodeOutsideAnyRecordIsNull()
        {
            // A site node belongs to no record, so it has no event list.
            Assert.Null(_model.GetSiteNodes().First().DataNodeView.GetEventList());
        }

        [Fact]
        public void AlarmListOfAChannelIsItsRecordsListEachTime()
        {
            _record.PQRecord.PQAlarms.Add(new PQAlarm());
            DataNodeView channel = RecordNode.GetAllChildren().First(n => n.ActualData is PQChannel).DataNodeView;

            // Asking twice must give one alarm both times, not a list that grows with each call.
            Assert.Single(channel.GetAlarmList());
            Assert.Single(channel.GetAlarmList());
        }

        /// <summary>A calculator whose calculation waits for the test to let it finish.</summary>
        private class GatedCalculator : IVoltageQualityCalculator
        {
            /// <summary>
            /// Held closed until the test sets it; CalculateResults blocks on it.
            /// </summary>
            public readonly ManualResetEvent Gate = new ManualResetEvent(false);
            /// <summary>
            /// Set by CalculateResults once the gate opens, so the test can wait for the
            /// calculation to end.
            /// </summary>
            public readonly ManualResetEvent Done = new ManualResetEvent(false);
            /// <summary>
            /// A fixed result object, so the test can tell by reference which calculator's results
            /// the view kept.
            /// </summary>
            public readonly IPQAnalysisResults Results = new PQAnalysisResults(new PQCriteriaResult[0], true);
            public IPQCriteriaProvider CriteriaProvider { get { return null; } }
            public IIntervalsProvider IntervalsProvider { get { return null; } }

            public IPQAnalysisResults CalculateResults()
            {
                Gate.WaitOne();
                Done.Set();
                return Results;
            }
        }

        [Fact]
        public void CalculationOvertakenByAClearAndANewRequestKeepsTheNewResults()
        {
            DataNodeView record = RecordNode.DataNodeView;
            GatedCalculator old = new GatedCalculator(), renewed = new GatedCalculator();
            // The first request starts the gated calculation and returns null while it waits.
            Assert.Null(record.GetVoltageQualityResults(old));
            // Clearing while the old calculation still runs, then asking with a new calculator,
            // starts a second calculation.
            record.ClearVoltageQualityResults();
            Assert.Null(record.GetVoltageQualityResults(renewed));

            // The old calculation finishes first, and the pause gives its results time to arrive
            // before the new one may end.
            old.Gate.Set();
            old.Done.WaitOne();
            Thread.Sleep(200);
            renewed.Gate.Set();
            renewed.Done.WaitOne();
            IPQAnalysisResults results = null;
            // Polls up to 100 times, sleeping 50 ms after each empty try, so about 5 seconds at
            // most.
            for (int i = 0; i < 100 && results == null; i++, Thread.Sleep(50))
                results = record.GetVoltageQualityResults(renewed);

            // The old calculation's late results must not replace the new ones.
            Assert.Same(renewed.Results, results);
        }

        /// <summary>A fast waveform record of 800 samples, less than one 1024-sample section.</summary>
        private static DataNode ShortTriggeredRecordNode()
        {
            // Samples alternate between 230 and -230 with each index.
            PQDataSingleRecord record = PQRecordFactory.CreateRecord(new DateTime(2024, 3, 1), 800, QuantityType.Voltage, Unit.Volts, (phase, i) => i % 2 == 0 ? 230 : -230);
            record.PQRecordProperties.MainType = RecordMainType.WaveformSnapshot;
            record.PQRecordProperties.SubType = RecordSubType.Triggered;
            record.PQRecordProperties.ActualInstrumentUsed = new PQInstrument { FirmwareVersionSimple = 115 };
            foreach (PQChannel channel in record.PQRecord.PQChannels)
                channel.AddMeasurement(new PQMeasurement(IntervalType.WfCycle, Unit.Volts, channel.PQMeasurements[0].AsArray));
            return new PresentationModel(PQRecordFactory.CreateData(record)).GetAllRecordNodes().First();
        }

        [Fact]
        public void ShortTriggeredRecordHasALongWaveformTimeAxis()
        {
            DataNode record = ShortTriggeredRecordNode();

            DateTime[] times = record.DataNodeView.LongWaveformRmsTimeMeasurement.ActualDateTime;

            // The axis starts at the time given to the factory and has two entries for this
            // 800-sample record.
            Assert.Equal(new DateTime(2024, 3, 1), times[0]);
            Assert.Equal(2, times.Length);
        }

        [Fact]
        public void ShortTriggeredRecordHasLongWaveformRmsAndAWindow()
        {
            DataNodeView channel = ShortTriggeredRecordNode().GetAllChildren().First(n => n.ActualData is PQChannel).DataNodeView;

            Assert.NotNull(channel.LongWaveformRms);
            // Window 0 exists even though the record is shorter than one 1024-sample section.
            Assert.NotNull(channel.GetSingleLongWaveformWindow(0));
        }

        [Fact]
        public void ValuesAreShownWithUnitPrefixes()
        {
            Assert.Equal(string.Format("{0:#,##0.00} V", 230.0), Localization.GetValueWithUnit(230, Unit.Volts));
            // Scaling picks a prefix: 1500 V becomes 1.5 kV, while the unscaled call above keeps
            // 230 V as it is.
            Assert.Equal(string.Format("{0:#,##0.00} kV", 1.5), Localization.GetValueWithUnitScaled(1500, Unit.Volts));
            // Likewise 0.02 s becomes 20 ms.
            Assert.Equal(string.Format("{0:#,##0.00} ms", 20.0), Localization.GetValueWithUnitScaled(0.02, Unit.Seconds));
        }
    }
}
