/*
 * Tests the welcome page, the sample files it lists and the recent-files list. The constructor
 * saves the shared view options that the tests change, copies every shipped .pwv sample into the
 * common application data Samples folder and gives the options fresh config settings. Dispose then
 * puts back the saved recent files and welcome setting. The tests build the main window or a
 * presentation model straight from a shipped sample file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Elsalix.PowerView.Analyzer;
using Elsalix.PowerView.Common;
using Elsalix.PowerView.Controls;
using Elsalix.PowerView.Presentation;
using Xunit;

namespace PowerView.Tests.Analyzer
{
    /// <summary>
    /// The sample file ships in the Analyzer's Samples folder; the program lists the samples
    /// installed in the common application data folder.
    /// </summary>
    public class WelcomePageTests : IDisposable
    {
        private static readonly string ShippedSample = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Samples", "Sample.pwv");

        private readonly ViewOptions _options = SettingsHelper<ViewOptions>.Current;
        private readonly List<string> _recentFiles;
        private readonly bool _showWelcome;

        public WelcomePageTests()
        {
            // A copy rather than the live list, because Dispose clears the live list before adding
            // these entries back.
            _recentFiles = new List<string>(_options.Environment.RecentFiles);
            _showWelcome = _options.Display.ShowWelcomeScreenOnStartup;
            string samples = UserFolders.GetCommonAppDataPath() + "Samples";
            Directory.CreateDirectory(samples);
            // Overwriting is on, so a folder left by an earlier run does not make the copy throw.
            foreach (string sample in Directory.GetFiles(Path.GetDirectoryName(ShippedSample), "*.pwv"))
                File.Copy(sample, Path.Combine(samples, Path.GetFileName(sample)), true);
            _options.Config = new ViewOptions.ConfigOptions();
        }

        public void Dispose()
        {
            // Cleared and refilled in place, so the same list object in the shared options keeps
            // the saved entries.
            _options.Environment.RecentFiles.Clear();
            _options.Environment.RecentFiles.AddRange(_recentFiles);
            _options.Display.ShowWelcomeScreenOnStartup = _showWelcome;
            // A main window disposed with its document open leaves its analyzer's interval filter.
            _options.Display.ShouldEnableFilteringForIntervalType = ViewOptions.DisplayViewOptions.NoIntervalTypeFiltering;
        }

        private static int ListCount(DataWelcome page, string listName)
        {
            // The search takes in nested controls, and Single throws if no control or more than
            // one has this name.
            return ((MruListView)page.Controls.Find(listName, true).Single()).Count;
        }

        [Fact]
        public void FirstDocumentIsTheWelcomePageListingTheSamplesAndRecentFiles()
        {
            _options.Environment.RecentFiles.Clear();
            _options.Environment.RecentFiles.AddRange(new[] { "/data/a.pwv", "/data/b.pwv" });
            _options.Display.ShowWelcomeScreenOnStartup = true;
            using (var form = new MDIParentForm())
            {
                DataWelcome page = Assert.IsType<DataWelcome>(form.DockPanel.Documents.Single());
                Assert.Contains(_options.Config.SampleFiles.GetFileList(), f => Path.GetFileName(f) == "Sample.pwv");
                Assert.Contains(_options.Config.SampleFiles.GetFileList(), f => Path.GetFileName(f) == "SampleData6.pwv");
                // The sample list shows one entry for each file the config reports, which includes
                // the copied samples.
                Assert.Equal(_options.Config.SampleFiles.GetFileList().Count(), ListCount(page, "sampleFilesList"));
                // Two, matching the two paths set above; the files need not exist to be listed.
                Assert.Equal(2, ListCount(page, "recentFilesList"));
            }

            // The welcome setting is read when the main window is built, so with it off a new
            // window starts with no documents.
            _options.Display.ShowWelcomeScreenOnStartup = false;
            using (var form = new MDIParentForm())
            {
                Assert.Empty(form.DockPanel.Documents);
            }
        }

        /// <summary>
        /// The sample opens as a downloaded file does: nothing to save after loading, and the
        /// record's information (settings, voltage ratio, instrument) is complete.
        /// </summary>
        [Fact]
        public void ShippedSampleOpensUnchangedWithItsSiteRecordAndRecordInfo()
        {
            PQDataFile file = new PQDataFileSerializer().XmlDeserialize(ShippedSample);
            var model = new PresentationModel(file.PQData);

            // A file that has just been loaded has nothing to save.
            Assert.False(model.FileShouldBeSaved);
            Assert.Equal("Sample site", model.GetSiteNodes().Single().Text);
            Assert.Equal("Sample record", model.GetAllRecordNodes().Single().Text);
            Assert.NotNull(RecordInfo.From(file.PQData.PQDataRecords.Single()));
        }

        /// <summary>
        /// Opened as the program opens a file, the sample gives a document whose data tree holds
        /// its site and record, with the record's analyzer open beside it.
        /// </summary>
        [Fact]
        public void SampleOpenedThroughTheGuiControllerGivesADocumentWithItsDataTree()
        {
            using (var main = new MDIParentForm())
            {
                main.Show();
                IGuiController controller = main;
                controller.OpenFile(ShippedSample);
                // Pending window messages are handled here, before the active document is read.
                Application.DoEvents();

                DocumentParent document = controller.GetActiveDocument();
                TreeNodeAdv site = document.DataExplorer.TreeView.Root.Children.Single();
                Assert.Equal("Sample site", site.DataNode.Text);
                DataNode record = site.DataNode.DataNodes.Single();
                Assert.Equal("Sample record", record.Text);
                // The analyzer works on the same node instance as the data tree, not on a copy of
                // it.
                Assert.Same(record, document.GetActiveAnalyzer().RecordDataNode);
            }
        }

        [Fact]
        public void RecentFilesKeepEachFileOnceNewestFirstAndTheLastTen()
        {
            _options.Environment.RecentFiles.Clear();
            for (int i = 0; i < 12; i++)
            {
                MDIParentForm.AddRecentFile("/data/" + i + ".pwv");
            }
            // After the twelve adds the list holds 11 down to 2, newest first. Adding
            // "/DATA/5.pwv" matches "/data/5.pwv" regardless of case, so the old entry is removed
            // and the new one goes on top. That gives /DATA/5, 11, 10, 9, 8, 7, 6, 4, 3, 2, still
            // ten entries, with 0 and 1 already dropped by the cap.
            MDIParentForm.AddRecentFile("/DATA/5.pwv");

            List<string> recent = _options.Environment.RecentFiles;
            Assert.Equal(10, recent.Count);
            Assert.Equal(new[] { "/DATA/5.pwv", "/data/11.pwv", "/data/10.pwv" }, recent.Take(3));
            Assert.Single(recent, f => f.EndsWith("5.pwv", StringComparison.OrdinalIgnoreCase));
            Assert.DoesNotContain("/data/1.pwv", recent);
        }
    }
}
