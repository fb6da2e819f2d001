using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Elsalix.PowerView.Common;
using Elsalix.PowerView.PQ;
using Elsalix.PowerView.Presentation;
using Elsalix.PowerView.Analyzer.RemoteConfiguration;

namespace Elsalix.PowerView.Analyzer
{
    /// <summary>
    /// The main window's instrument commands: downloading records into a new document window,
    /// the remote configuration and the instrument dumps.
    /// </summary>
    public partial class MDIParentForm
    {
        partial void InitializeInstruments()
        {
            InsertMenuItems(_toolsMenu, new ToolStripItem[] {
                new ToolStripMenuItem("&Download...", Properties.Resources.WDownload, new EventHandler(downloadMenuItem_Click)),
                new ToolStripMenuItem("Remote &configuration...", Properties.Resources.Config, new EventHandler(remoteConfigurationMenuItem_Click)),
                new ToolStripMenuItem("D&iagnostics", null,
                    new ToolStripMenuItem("&Memory dump...", null, new EventHandler(memoryDumpMenuItem_Click)),
                    new ToolStripMenuItem("&Test sequence dump...", null, new EventHandler(testSequenceDumpMenuItem_Click))),
                new ToolStripSeparator() });
        }

        /// <summary>
        /// The downloaded records go to a new site in a new document window.
        /// </summary>
        partial void DownloadRecords()
        {
            PQData downloaded = null;
            using (Download download = new Download())
            {
                download.ListOfSites = new List<ISiteNodeInfo> { DocumentSite.Empty };
                download.RecordsDownloaded += delegate(object sender, PQDataEventArgs e) { downloaded = e.PQData; };
                download.ShowDialog(this);
            }
            if (downloaded != null)
            {
                OpenNewWindow(new PresentationModel(downloaded));
            }
        }

        private void downloadMenuItem_Click(object sender, EventArgs e)
        {
            DownloadRecords();
        }

        /// <summary>
        /// The remote configuration offers its debug terminal when the settings allow it.
        /// </summary>
        private void remoteConfigurationMenuItem_Click(object sender, EventArgs e)
        {
            new PQRemoteConfigForm(SettingsHelper<ViewOptions>.Current.Debug.AllowRemoteConfigDebugTerminal).Show(this);
        }

        private void memoryDumpMenuItem_Click(object sender, EventArgs e)
        {
            using (MemoryDumpForm memoryDump = new MemoryDumpForm())
            {
                memoryDump.ShowDialog(this);
            }
        }

        private void testSequenceDumpMenuItem_Click(object sender, EventArgs e)
        {
            using (TestSequenceDumpForm testSequenceDump = new TestSequenceDumpForm())
            {
                testSequenceDump.ShowDialog(this);
            }
        }
    }
}
