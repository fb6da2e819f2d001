/*
 * Tests the PlinkOptions command line, along with PlinkManager and PlinkReconnector run against
 * shell scripts named plink that print plink -v's tunnel lines or fail. The manager starts the
 * process and reads its output through EvaluateOutput. It counts as connected only once both the
 * local and the remote forward have reported, while a missing executable or a refused forward
 * raises DisconnectedEvent. The scripts need /bin/sh and chmod, so these tests need a Unix-like
 * system.
 */
using System;
using System.IO;
using System.Threading;
using Elsalix.PowerView.RemoteConnection;
using Elsalix.PowerView.RemoteConnection.Plink;
using Xunit;

namespace PowerView.Tests.RemoteConnection
{
    public class PlinkTests
    {
        /// <summary>
        /// Every port differs, so each can be seen where it lands in the command line.
        /// </summary>
        private static PlinkOptions Options()
        {
            return new PlinkOptions
            {
                Server = "relay.test", SshPort = 2222, UserName = "pq", Password = "secret",
                LocalForwardListenPort = 8001, LocalForwardDestinationPort = 80,
                RemoteForwardListenPort = 8002, RemoteForwardDestinationPort = 8003
            };
        }

        [Fact]
        public void CommandLineHoldsBothForwardsAndTheLogin()
        {
            Assert.Equal("-ssh -v -N -P 2222 -l pq -pw secret -L 8001:relay.test:80 -R 8002:127.0.0.1:8003 relay.test",
                         Options().GetParameters());
            // No login set: -l and -pw are left out.
            Assert.Equal("-ssh -v -N -P 22 -L 7780:relay.test:80 -R 7781:127.0.0.1:7781 relay.test",
                         new PlinkOptions { Server = "relay.test" }.GetParameters());
            Assert.Equal("http://127.0.0.1:8001/PQ/", Options().InjectHost("http://gprs.example/PQ/"));
        }

        [Fact]
        public void ManagerRunsPlinkWithTheOptionsAndIsConnectedOnceBothForwardsReport()
        {
            var dir = Path.Combine(Path.GetTempPath(), "plinktest" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            var argsFile = Path.Combine(dir, "args");
            var plink = Path.Combine(dir, "plink");
            // Stands in for plink: notes its arguments and prints what plink -v prints once the tunnel is up.
            File.WriteAllText(plink, "#!/bin/sh\necho \"$@\" > " + argsFile +
                "\necho 'Local port 8001 forwarding to relay.test:80'\necho 'Remote port forwarding from 8002 enabled'\nsleep 5\n");
            System.Diagnostics.Process.Start("chmod", "+x " + plink).WaitForExit();

            var connected = new ManualResetEventSlim();
            // 5000 is the manager's connect timeout in milliseconds, and the log callback discards
            // messages.
            var manager = new PlinkManager(plink, 5000, (s, m) => { }, Options());
            manager.ConnectedEvent += (s, e) => connected.Set();
            manager.Start();

            // Waits up to 5 seconds for both forward lines to be evaluated.
            Assert.True(connected.Wait(5000));
            Assert.True(manager.IsConnected);
            // The script received exactly what GetParameters builds.
            Assert.Equal(Options().GetParameters(), File.ReadAllText(argsFile).Trim());
            manager.TryKillPlink();
            // Killing the process ends the connected state.
            Assert.False(manager.IsConnected);
            Directory.Delete(dir, true);
        }

        /// <summary>
        /// Once the reconnector has given up (three tries), the manager's connect timeout does not
        /// start plink again.
        /// </summary>
        [Fact]
        public void ReconnectorThatGaveUpStartsPlinkNoMore()
        {
            var dir = Path.Combine(Path.GetTempPath(), "plinktest" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            var runsFile = Path.Combine(dir, "runs");
            var plink = Path.Combine(dir, "plink");
            // Stands in for plink with the gateway down: notes each run and fails as plink does.
            File.WriteAllText(plink, "#!/bin/sh\necho run >> " + runsFile + "\necho 'FATAL ERROR: Connection refused' >&2\n");
            System.Diagnostics.Process.Start("chmod", "+x " + plink).WaitForExit();

            var gaveUp = new ManualResetEventSlim();
            // Three tries, each with a 1000 ms connect timeout.
            var reconnector = new PlinkReconnector(new PlinkManager(plink, 1000, (s, m) => { }, Options()), 3);
            reconnector.DisconnectedEvent += (s, e) => gaveUp.Set();
            reconnector.Start();

            Assert.True(gaveUp.Wait(5000));
            // Two more seconds give the one-second timeout room to fire again; a run count still
            // at 3 shows plink was not started.
            Thread.Sleep(2000);
            Assert.Equal(3, File.ReadAllLines(runsFile).Length);
            Directory.Delete(dir, true);
        }

        [Fact]
        public void MissingPlinkOrARefusedForwardDisconnects()
        {
            var disconnects = 0;
            // The path does not exist, so starting the process fails.
            var manager = new PlinkManager("/nonexistent/plink", 5000, (s, m) => { }, Options());
            manager.DisconnectedEvent += (s, e) => disconnects++;

            manager.Start();
            // Start raises DisconnectedEvent before returning when the executable is missing.
            Assert.Equal(1, disconnects);

            // The local forward reports success but the remote one is refused, which raises the
            // second disconnect and leaves the manager not connected.
            manager.EvaluateOutput("Local port 8001 forwarding to relay.test:80");
            manager.EvaluateOutput("Remote port forwarding from 8002 refused");
            Assert.Equal(2, disconnects);
            Assert.False(manager.IsConnected);
        }
    }
}
