/*
 * Drives RemoteConnectionForm end to end. The Connect button opens and closes a
 * TcpConnectionManager, a relay server's registration answer prompts for a phone call, an SSH
 * gateway tunnel opens a listening socket on its forwarded port, and exiting the application ends
 * the tunnel's process. Everything runs on the test thread, so Pump spins the WinForms message
 * loop until a condition holds or five seconds pass, letting the form's posted updates run. A
 * RelayServer runs locally at the configured ServerUrl so registrations show in its log.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using Elsalix.PowerView.Connections;
using Elsalix.PowerView.Presentation;
using Elsalix.PowerView.RemoteConnection;
using Elsalix.PowerView.RemoteConnection.Plink;
using Xunit;

namespace PowerView.Tests.RemoteConnection
{
    public class RemoteConnectionFormTests
    {
        [Fact]
        public void FormShowsTheInstrumentAndItsButtonOpensTheSocket()
        {
            // Port 0 lets the system choose the listening port.
            var config = new NetworkNodeTests.Config { SocketPort = 0, ConnectionType = ConnectionType.TcpIp };
            config.SelectedInstrument = new KnownInstrument("300", "38610010101", "", DateTime.MinValue, DateTime.MinValue, "v1", "Made up");
            var notifier = new NetworkNodeTests.Notifier(config);
            var manager = new TcpConnectionManager(config);
            var plink = new PlinkManager("/nonexistent/plink", 1000, (s, m) => { }, new PlinkOptions());
            using (var form = new RemoteConnectionForm(manager, () => notifier, config, plink))
            {
                form.Show();
                var button = (Button)form.Controls.Find("btnConnect", true)[0];
                // The serial label fills in after showing, so Pump waits until it ends with the
                // serial.
                Pump(() => form.Controls.Find("lblInstSerial", true)[0].Text.EndsWith("300"));
                Assert.Equal(Localization.GetString("ButtonCommandConnect"), button.Text);

                // Connect puts the manager into Listening and the button into its Disconnect text,
                // and a second click returns both.
                button.PerformClick();
                Pump(() => button.Text == Localization.GetString("ButtonCommandDisconnect"));
                Assert.Equal(TcpManagerState.Listening, manager.State);

                button.PerformClick();
                Pump(() => button.Text == Localization.GetString("ButtonCommandConnect"));
                Assert.Equal(TcpManagerState.Idle, manager.State);
                form.Close();
            }
        }

        [Fact]
        public void RegistrationNamingAPhoneNumberPromptsToCallItUntilTheInstrumentCalls()
        {
            int instrumentPort = RemoteInstrumentTests.FreePort();
            // The relay takes a port for its HTTP side, a port for instruments, and the serials it
            // knows.
            using (var relay = new RelayServer.RelayServer(RemoteInstrumentTests.FreePort(), instrumentPort, new[] { "11500042" }))
            {
                var log = new StringWriter();
                // The relay's log is captured so the test can count its requests.
                relay.Log = log;
                relay.Start();
                var config = new NetworkNodeTests.Config { SocketPort = RemoteInstrumentTests.FreePort(), ServerUrl = relay.BaseUrl + "PQ/", ConnectionType = ConnectionType.TcpIp };
                config.SelectedInstrument = new KnownInstrument("11500042", "+38615550142", "", DateTime.MinValue, DateTime.MinValue, "", "");
                var manager = new TcpConnectionManager(config);
                var plink = new PlinkManager("/nonexistent/plink", 1000, (s, m) => { }, new PlinkOptions());
                // The notifier factory builds a RelayServerNotifier on the same config, so
                // registration goes to the local relay.
                using (var form = new RemoteConnectionForm(manager, () => new RelayServerNotifier(config), config, plink))
                {
                    form.Show();
                    var button = (Button)form.Controls.Find("btnConnect", true)[0];
                    Pump(() => form.Controls.Find("lblInstSerial", true)[0].Text.EndsWith("11500042"));
                    button.PerformClick();
                    // The relay's callback connection hanging up does not register again.
                    Thread.Sleep(1000);
                    Assert.Single(Regex.Matches(log.ToString(), "Register\\?"));

                    // The call prompt is an owned form of the connection window and appears only
                    // once the registration answer arrives.
                    Pump(() => form.OwnedForms.OfType<UserPhoneCallNotifyForm>().Any(f => f.Visible));
                    var prompt = form.OwnedForms.OfType<UserPhoneCallNotifyForm>().First();
                    // The prompt shows the selected instrument's phone number.
                    Assert.Equal("+38615550142", prompt.Controls.Find("lblPhoneNumber", true)[0].Text);

                    // A client on the relay's instrument port brings the manager to Connected and
                    // closes the prompt, and disposing the client brings it back to Listening.
                    using (new TcpClient("127.0.0.1", instrumentPort))
                    {
                        Pump(() => prompt.IsDisposed || !prompt.Visible);
                        Pump(() => manager.State == TcpManagerState.Connected);
                    }
                    Pump(() => manager.State == TcpManagerState.Listening);
                    button.PerformClick();
                    Pump(() => manager.State == TcpManagerState.Idle);
                    form.Close();
                }
            }
        }

        [Fact]
        public void SshGatewayTunnelUpOpensTheSocketItForwardsToAndRegistersItTheTunnelGoneClosesIt()
        {
            using (var relay = new RelayServer.RelayServer(RemoteInstrumentTests.FreePort(), RemoteInstrumentTests.FreePort(), new[] { "11500042" }))
            {
                var log = new StringWriter();
                relay.Log = log;
                relay.Start();
                // Port 0 is set here, but the manager's port ends up equal to the tunnel's remote
                // forward destination, as checked below.
                var config = new NetworkNodeTests.Config { SocketPort = 0, ServerUrl = relay.BaseUrl + "PQ/", ConnectionType = ConnectionType.SSHGateway };
                config.SelectedInstrument = new KnownInstrument("11500042", "", "", DateTime.MinValue, DateTime.MinValue, "", "");
                var options = new PlinkOptions { Server = "gateway.test", LocalForwardListenPort = 8001, RemoteForwardListenPort = 8002, RemoteForwardDestinationPort = RemoteInstrumentTests.FreePort() };
                var dir = Path.Combine(Path.GetTempPath(), "plinktest" + Guid.NewGuid().ToString("N"));
                Directory.CreateDirectory(dir);
                var plinkPath = Path.Combine(dir, "plink");
                // Stands in for plink: prints what plink -v prints once the tunnel is up, then waits
                // as a process named plink (the manager's watchdog looks for one).
                Directory.CreateDirectory(Path.Combine(dir, "bin"));
                // The copied sleep binary is named plink, and exec replaces the shell with it, so
                // the process holding the tunnel is the one a search by name finds.
                File.Copy("/bin/sleep", Path.Combine(dir, "bin", "plink"));
                File.WriteAllText(plinkPath, "#!/bin/sh\necho 'Local port 8001 forwarding to gateway.test:80'\necho 'Remote port forwarding from 8002 enabled'\nexec " + Path.Combine(dir, "bin", "plink") + " 10\n");
                Process.Start("chmod", "+x " + plinkPath).WaitForExit();

                var manager = new TcpConnectionManager(config);
                var plink = new PlinkManager(plinkPath, 5000, (s, m) => { }, options);
                using (var form = new RemoteConnectionForm(manager, () => new RelayServerNotifier(config), config, plink))
                {
                    form.Show();
                    var button = (Button)form.Controls.Find("btnConnect", true)[0];
                    Pump(() => form.Controls.Find("lblInstSerial", true)[0].Text.EndsWith("11500042"));
                    button.PerformClick();
                    // The relay's log shows the registration (in a full test run under Mono the
                    // notifier's answer, posted through the WinForms context, never reached this thread).
                    Pump(() => { lock (log) return log.ToString().Contains("Register?port=" + options.RemoteForwardDestinationPort + "&"); });
                    Assert.Equal(TcpManagerState.Listening, manager.State);
                    Assert.Equal(options.RemoteForwardDestinationPort, manager.Port);
                    Pump(() => button.Text == Localization.GetString("ButtonCommandDisconnect"));

                    // Feeding plink's fatal line straight to EvaluateOutput ends the tunnel, and
                    // the form then brings the manager back to Idle and restores the Connect text.
                    plink.EvaluateOutput("FATAL ERROR: Remote side unexpectedly closed network connection");
                    Pump(() => manager.State == TcpManagerState.Idle);
                    Assert.Equal(Localization.GetString("ButtonCommandConnect"), button.Text);
                    form.Close();
                }
                Directory.Delete(dir, true);
            }
        }

        /// <summary>
        /// The window's real close, as at the program's exit (File > Exit), ends the SSH gateway's
        /// plink as Disconnect does.
        /// </summary>
        [Fact]
        public void ExitEndsTheSshGatewayTunnel()
        {
            // ServerUrl points at a free port where nothing listens.
            var config = new NetworkNodeTests.Config { SocketPort = 0, ServerUrl = "http://127.0.0.1:" + RemoteInstrumentTests.FreePort() + "/PQ/", ConnectionType = ConnectionType.SSHGateway };
            config.SelectedInstrument = new KnownInstrument("11500042", "", "", DateTime.MinValue, DateTime.MinValue, "", "");
            var options = new PlinkOptions { Server = "gateway.test", LocalForwardListenPort = 8001, RemoteForwardListenPort = 8002, RemoteForwardDestinationPort = RemoteInstrumentTests.FreePort() };
            var dir = Path.Combine(Path.GetTempPath(), "plinktest" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(dir, "bin"));
            var plinkPath = Path.Combine(dir, "plink");
            // Stands in for plink as in the test above, noting its process id.
            File.Copy("/bin/sleep", Path.Combine(dir, "bin", "plink"));
            // $$ is the shell's own pid, and exec keeps that pid for the sleep binary, so the pid
            // file names the plink process to watch.
            File.WriteAllText(plinkPath, "#!/bin/sh\necho $$ > " + Path.Combine(dir, "pid") + "\necho 'Local port 8001 forwarding to gateway.test:80'\necho 'Remote port forwarding from 8002 enabled'\nexec " + Path.Combine(dir, "bin", "plink") + " 10\n");
            Process.Start("chmod", "+x " + plinkPath).WaitForExit();

            var manager = new TcpConnectionManager(config);
            var plink = new PlinkManager(plinkPath, 5000, (s, m) => { }, options);
            using (var form = new RemoteConnectionForm(manager, () => new RelayServerNotifier(config), config, plink))
            {
                form.Show();
                Pump(() => form.Controls.Find("lblInstSerial", true)[0].Text.EndsWith("11500042"));
                ((Button)form.Controls.Find("btnConnect", true)[0]).PerformClick();
                Pump(() => manager.State == TcpManagerState.Listening);
                int pid = int.Parse(File.ReadAllText(Path.Combine(dir, "pid")));

                // Exit closes the form for real, as at the program's end, rather than through the
                // Disconnect button.
                Application.Exit();
                // Exit's quit message arrives here, not in the next test's dialog, which it would end.
                PowerView.Tests.Analyzer.DocumentParentTests.Wait();

                Assert.True(form.IsDisposed);
                // Passes once no process named plink has the recorded pid.
                Pump(() => Process.GetProcessesByName("plink").All(p => p.Id != pid));
            }
            Directory.Delete(dir, true);
        }

        /// <summary>
        /// Pumps messages while the condition is false, for up to 5000 ms, then asserts the
        /// condition once more, so a timeout fails the test.
        /// </summary>
        private static void Pump(Func<bool> condition)
        {
            var watch = Stopwatch.StartNew();
            while (!condition() && watch.ElapsedMilliseconds < 5000)
                Application.DoEvents();
            Assert.True(condition());
        }
    }
}
