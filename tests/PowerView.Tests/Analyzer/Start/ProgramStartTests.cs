/*
 * Starts the Analyzer through Program.Start and drives its main window the way a user would: the
 * status bar, the toolbar groups, File > Exit with a remote connection or an unsaved remote
 * configuration open, and the chart menu items. Settings reached through
 * SettingsHelper<...>.Current are shared by every test in the process. So each test that changes
 * them keeps the earlier values and restores them in a finally block, or, for the proxy, restores
 * the file and reloads it.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Elsalix.PowerView.Analyzer;
using Elsalix.PowerView.Analyzer.RemoteConfiguration;
using Elsalix.PowerView.Analyzer.Views;
using Elsalix.PowerView.Common;
using Elsalix.PowerView.Connections;
using Elsalix.PowerView.Presentation;
using Elsalix.PowerView.RemoteConnection;
using PowerView.Tests.RemoteConnection;
using Xunit;

namespace PowerView.Tests.Analyzer
{
    public class ProgramStartTests
    {
        [Fact]
        public void StartCreatesTheMainWindowWithoutShowingIt()
        {
            // A fresh Guid in the instance name keeps this start from meeting another run's or
            // another test's single-instance claim.
            using (var spi = new SingleProgramInstance("PowerView.Tests." + Guid.NewGuid()))
            using (MDIParentForm form = Program.Start(spi))
            {
                Assert.NotNull(form);
                Assert.False(form.Visible);
                Assert.Same(form, MDIParentForm.MainForm);
                Assert.NotNull(form.CommandManager);
                Assert.False(form.StartedDisposing);

                // These static calls reach the window through MainForm, which Start set. Item 0 of
                // the status strip takes the text and item 1 takes the progress value.
                MDIParentForm.SetStatusText("Updating");
                MDIParentForm.SetStatusProgress(true, 40);
                StatusStrip status = form.Controls.OfType<StatusStrip>().Single();
                Assert.Equal("Updating", status.Items[0].Text);
                Assert.Equal(40, ((ToolStripProgressBar)status.Items[1]).Value);
            }
        }

        /// <summary>
        /// The proxy that Tools > Settings > Proxy saved is what the started program holds, so the
        /// settings page shows it and its next OK keeps it.
        /// </summary>
        [Fact]
        public void StartLoadsTheSavedProxySettings()
        {
            ProxySettings proxy = SettingsHelper<ProxySettings>.Current;
            string file = proxy.DefaultFileName;
            // Null marks that no file existed, so the finally block deletes the one this test
            // writes instead of restoring it.
            byte[] kept = File.Exists(file) ? File.ReadAllBytes(file) : null;
            try
            {
                proxy.ProxyType = ProxyType.Custom;
                proxy.ProxyHost = "proxy.test";
                proxy.ProxyPort = "3128";
                SettingsHelper<ProxySettings>.Save();
                // Only the in-memory value is reset. Custom can come back only if Start reloads
                // the saved file.
                proxy.ProxyType = ProxyType.None;

                using (var spi = new SingleProgramInstance("PowerView.Tests." + Guid.NewGuid()))
                using (Program.Start(spi))
                {
                    Assert.Equal(ProxyType.Custom, SettingsHelper<ProxySettings>.Current.ProxyType);
                    Assert.Equal("proxy.test", SettingsHelper<ProxySettings>.Current.ProxyHost);
                }
            }
            finally
            {
                if (kept == null) File.Delete(file);
                else File.WriteAllBytes(file, kept);
                // Reloading brings the in-memory settings in line with the restored file for later
                // tests.
                SettingsHelper<ProxySettings>.Load();
            }
        }

        [Fact]
        public void MainWindowShowsTheDocumentsToolbarItemsAndHidesAnEmptyGroup()
        {
            using (var form = new MDIParentForm())
            {
                // The Action group holds one button and the Edit group none. After Update, exactly
                // one strip should carry Zoom and exactly one should be empty.
                var action = new ToolStrip();
                action.Items.Add(new ToolStripButton("Zoom"));
                var groups = new MenuGroupList();
                groups.Add(MenuGroupType.Action, action);
                groups.Add(MenuGroupType.Edit, new ToolStrip());

                form.Update(groups);

                // StatusStrip derives from ToolStrip, so it is filtered out before the toolbars
                // are counted.
                ToolStrip[] strips = form.Controls.OfType<ToolStrip>().Where(t => !(t is StatusStrip)).ToArray();
                Assert.Single(strips, t => t.Items.Count == 1 && t.Items[0].Text == "Zoom");
                Assert.Single(strips, t => t.Items.Count == 0);

                var menu = new ToolStripMenuItem();
                // The first entry that PrepareMainMenuItems adds for the Edit group is expected to
                // come out disabled.
                form.PrepareMainMenuItems(MenuGroupType.Edit, menu.DropDownItems);
                Assert.False(menu.DropDownItems[0].Enabled);
            }
        }

        /// <summary>
        /// File > Exit closes the remote connection window that holds the socket open, as the
        /// program's exit does: the socket closes with it.
        /// </summary>
        [Fact]
        public void ExitClosesTheRemoteConnectionWindowAndItsSocket()
        {
            // The server URL and connection type are kept here and put back in the finally block.
            ViewOptions.ConnectionOptions connection = SettingsHelper<ViewOptions>.Current.Connection;
            string serverUrl = connection.ServerUrl;
            ConnectionType type = connection.ConnectionType;
            try
            {
                // Loopback on a free port lets the listener start without clashing with another
                // program.
                connection.ServerUrl = "http://127.0.0.1:" + RemoteInstrumentTests.FreePort() + "/PQ/";
                connection.ConnectionType = ConnectionType.TcpIp;
                using (var form = new MDIParentForm())
                {
                    form.Show();
                    Func<string, ToolStripMenuItem> menu = text => form.MainMenuStrip.Items.OfType<ToolStripMenuItem>().Single(i => i.Text == text);
                    menu("&Tools").DropDownItems.OfType<ToolStripMenuItem>().Single(i => i.Text == "Remote co&nnection...").PerformClick();
                    RemoteConnectionForm remote = Application.OpenForms.OfType<RemoteConnectionForm>().Single();
                    ((Button)remote.Controls.Find("btnConnect", true)[0]).PerformClick();
                    // Polls up to 100 times at 50 ms, about five seconds, pumping messages so the
                    // connect click can finish.
                    for (int i = 0; i < 100 && connection.TcpManager.State != TcpManagerState.Listening; i++)
                    {
                        Application.DoEvents();
                        Thread.Sleep(50);
                    }
                    Assert.Equal(TcpManagerState.Listening, connection.TcpManager.State);

                    menu("&File").DropDownItems.OfType<ToolStripMenuItem>().Single(i => i.Text == "E&xit").PerformClick();
                    // Exit's quit message arrives here, not in the next test's dialog, which it would end.
                    DocumentParentTests.Wait();

                    // Exit has to dispose the remote connection window and bring the TCP manager
                    // back to Idle, which closes the socket.
                    Assert.True(remote.IsDisposed);
                    Assert.Equal(TcpManagerState.Idle, connection.TcpManager.State);
                }
            }
            finally
            {
                connection.ServerUrl = serverUrl;
                connection.ConnectionType = type;
            }
        }

        /// <summary>
        /// File > Exit with a remote configuration holding unsaved changes asks about them while
        /// the windows are still there; No closes the configuration and the program.
        /// </summary>
        [Fact]
        public void ExitAsksAboutTheRemoteConfigurationsUnsavedChanges()
        {
            using (var form = new MDIParentForm())
            {
                form.Show();
                Func<string, ToolStripMenuItem> menu = text => form.MainMenuStrip.Items.OfType<ToolStripMenuItem>().Single(i => i.Text == text);
                menu("&Tools").DropDownItems.OfType<ToolStripMenuItem>().Single(i => i.Text == "Remote &configuration...").PerformClick();
                PQRemoteConfigForm config = Application.OpenForms.OfType<PQRemoteConfigForm>().Single();
                // Marking the form dirty makes Exit ask about unsaved changes.
                config.FormDirty = true;

                // Under the program's message loop the main window's close ends a question asked
                // after it, so the question comes while the main window is still open.
                bool askedWithTheMainWindowOpen = false;
                // The timer ticks on the UI thread inside the modal question's own message loop.
                // Each tick answers No to every modal form and records whether the main window
                // still existed when the question was open.
                using (var timer = new System.Windows.Forms.Timer { Interval = 200, Enabled = true })
                {
                    timer.Tick += (s, e) => Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList()
                        .ForEach(f => { askedWithTheMainWindowOpen = !form.IsDisposed; f.DialogResult = DialogResult.No; });
                    menu("&File").DropDownItems.OfType<ToolStripMenuItem>().Single(i => i.Text == "E&xit").PerformClick();
                }
                DocumentParentTests.Wait();

                // A false value here means the question came only after the main window was gone.
                Assert.True(askedWithTheMainWindowOpen);
                Assert.True(config.IsDisposed);
                Assert.True(form.IsDisposed);
            }
        }

        [Fact]
        public void ChartOptionsAreEnabledWhileAChartIsActiveAndToggleTheDisplayOption()
        {
            var display = SettingsHelper<ViewOptions>.Current.Display;
            bool legend = display.ChartShowLegend;
            try
            {
                // Hiding the chart options first means the Legend item should start disabled.
                display.ChartOptionsVisible = false;
                using (var form = new MDIParentForm())
                {
                    ToolStripMenuItem view = form.MainMenuStrip.Items.OfType<ToolStripMenuItem>().Single(i => i.Text == "&View");
                    ToolStripMenuItem item = view.DropDownItems.OfType<ToolStripMenuItem>().Single(i => i.Text == "&Legend");
                    Assert.False(item.Enabled);

                    // The item follows the setting at once, with no message pumping in between.
                    display.ChartOptionsVisible = true;
                    Assert.True(item.Enabled);
                    item.PerformClick();
                    // One click flips both the stored legend option and the item's check mark.
                    Assert.Equal(!legend, display.ChartShowLegend);
                    Assert.Equal(!legend, item.Checked);
                }
            }
            finally
            {
                display.ChartShowLegend = legend;
                // The visibility is left off rather than restored to its earlier value.
                display.ChartOptionsVisible = false;
            }
        }
    }
}
