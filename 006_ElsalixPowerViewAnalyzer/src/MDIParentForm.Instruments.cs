using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Elsalix.PowerView.Common;
using Elsalix.PowerView.PQ;
using Elsalix.PowerView.Presentation;
using Elsalix.PowerView.Analyzer.RemoteConfiguration;
using Elsalix.PowerView.Connections;
using Elsalix.PowerView.RemoteConnection;
using Elsalix.PowerView.RemoteConnection.Plink;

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
                new ToolStripMenuItem("Remote co&nnection...", null, new EventHandler(remoteConnectionMenuItem_Click)),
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

        #region Remote connection

        private RemoteConnectionForm _remoteConnection;

        /// <summary>
        /// The remote connection window opens the socket that remote instruments reach (through the
        /// relay server at the settings' ServerUrl) and registers it there; closed while the socket
        /// is open it stays in the notification area, and the menu shows it again. For the SSH gateway
        /// PlinkReconnector brings plink's tunnel up (three tries) on forward ports it picks.
        /// </summary>
        private void remoteConnectionMenuItem_Click(object sender, EventArgs e)
        {
            if (_remoteConnection == null || _remoteConnection.IsDisposed)
            {
                ViewOptions.ConnectionOptions connection = SettingsHelper<ViewOptions>.Current.Connection;
                string plinkPath = FindPlink();
                if (connection.ConnectionType == ConnectionType.SSHGateway && !File.Exists(plinkPath))
                {
                    MessageBox.Show(this, "The SSH gateway runs PuTTY's plink, which is not installed (looked for " + plinkPath
                                    + " and plink on the PATH; on Debian it comes with putty-tools).",
                                    "Remote connection", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                _remoteConnection = new RemoteConnectionForm(connection.TcpManager, () => new RelayServerNotifier(connection), connection,
                                                             new PlinkReconnector(new PlinkManager(plinkPath, 20000, Log.WriteLine, connection.Plink), 3));
            }
            _remoteConnection.ShowForm();
        }

        /// <summary>
        /// PuTTY's plink beside the program, else on the PATH; the path beside the program when
        /// there is none.
        /// </summary>
        private static string FindPlink()
        {
            string beside = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "plink.exe");
            if (File.Exists(beside))
            {
                return beside;
            }
            foreach (string folder in (Environment.GetEnvironmentVariable("PATH") ?? "").Split(Path.PathSeparator))
            {
                foreach (string name in new[] { "plink", "plink.exe" })
                {
                    if (folder.Length > 0 && File.Exists(Path.Combine(folder, name)))
                    {
                        return Path.Combine(folder, name);
                    }
                }
            }
            return beside;
        }

        #endregion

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
