using System;
using System.Diagnostics;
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
            var config = new NetworkNodeTests.Config { SocketPort = 0, ConnectionType = ConnectionType.TcpIp };
            config.SelectedInstrument = new KnownInstrument("300", "38610010101", "", DateTime.MinValue, DateTime.MinValue, "v1", "Made up");
            var notifier = new NetworkNodeTests.Notifier(config);
            var manager = new TcpConnectionManager(config);
            var plink = new PlinkManager("/nonexistent/plink", 1000, (s, m) => { }, new PlinkOptions());
            using (var form = new RemoteConnectionForm(manager, () => notifier, config, plink))
            {
                form.Show();
                var button = (Button)form.Controls.Find("btnConnect", true)[0];
                Pump(() => form.Controls.Find("lblInstSerial", true)[0].Text.EndsWith("300"));
                Assert.Equal(Localization.GetString("ButtonCommandConnect"), button.Text);

                button.PerformClick();
                Pump(() => button.Text == Localization.GetString("ButtonCommandDisconnect"));
                Assert.Equal(TcpManagerState.Listening, manager.State);

                button.PerformClick();
                Pump(() => button.Text == Localization.GetString("ButtonCommandConnect"));
                Assert.Equal(TcpManagerState.Idle, manager.State);
                form.Close();
            }
        }

        private static void Pump(Func<bool> condition)
        {
            var watch = Stopwatch.StartNew();
            while (!condition() && watch.ElapsedMilliseconds < 5000)
                Application.DoEvents();
            Assert.True(condition());
        }
    }
}
