using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Elsalix.PowerView.Analyzer.RemoteConfiguration;
using Elsalix.PowerView.Connections;
using Elsalix.PowerView.Instrument;
using Elsalix.PowerView.RemoteConfiguration.Data;
using PowerView.Tests.Instrument;
using Xunit;

namespace PowerView.Tests.Analyzer
{
    /// <summary>
    /// The remote configuration window against a firmware 11.5 instrument held in memory: Read
    /// fills the form from the instrument's answers, and Write sends an edited setting back.
    /// </summary>
    public class RemoteConfigFormTests
    {
        /// <summary>
        /// The instrument's answer to each query, by command prefix.
        /// </summary>
        private static readonly Dictionary<string, string> Settings = new Dictionary<string, string>
        {
            { "II", "II010,115,00345,000F,5F5E1000" }, { "RS", "RS00,0010" }, { "AL", "AL0001" },
            { "CT", "CT0005,2,1C01,000A,1,Flex,30A,300A,3000A!" }, { "CN", "CN0001,0,0001,0001,0,N clamp,10A!" },
            { "CO", "CO11221" }, { "VE", "VE23000,100,100,050,0" }, { "CL", "CL0001" }, { "SI", "SI03167,00000" },
            { "VT", "VT0064" }, { "RE", "RE1,0,07,1,0:111122:O0240,N0115,A0150,O0225,5F5E1000,00000870,00B3,00094ED0" },
            { "IN", "IN1,0,17,0250,1,01,000F,000A,00002000" }, { "TR", "TR1,0,02300,0064,000A,2000" },
            { "WF", "WF90,1,0,0400,0100,2000" }
        };

        /// <summary>
        /// Detection gets the binary instrument data; a query gets the setting; an update is answered
        /// with what was sent, followed by the part that only the instrument reports.
        /// </summary>
        private static byte[] Answer(byte[] command)
        {
            if (command[0] == 'R' && command[1] == 'H')
            {
                return Records.Join(Records.Echo(command), DetectionTests.InstData(115),
                    Records.Bytes(new PQ100Native.INSTDATA_EXT { function = 1, buildNo = 345 }));
            }
            string sent = Encoding.ASCII.GetString(command);
            string setting = Settings[sent.Substring(0, 2)];
            return Encoding.ASCII.GetBytes(sent.EndsWith("????") ? setting : sent + setting.Substring(Math.Min(sent.Length, setting.Length)));
        }

        private static void WaitUntil(Func<bool> done)
        {
            DateTime end = DateTime.Now.AddSeconds(30);
            while (!done() && DateTime.Now < end)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            }
            Assert.True(done());
            // What the sequence queued for the window last, such as enabling the buttons.
            Application.DoEvents();
        }

        [Fact]
        public void ReadFillsTheFormAndWriteSendsTheEditBack()
        {
            var instrument = new FakeInstrumentPort { Answer = Answer };
            using (var form = new PQRemoteConfigForm())
            {
                form.Show();
                // The in-memory instrument takes the place of the port the connection settings give.
                typeof(BaseRemoteConfigForm<RemoteData>).GetField("_port", BindingFlags.NonPublic | BindingFlags.Instance)
                    .SetValue(form, instrument);
                Func<string, Control> find = name => form.Controls.Find(name, true).Single();

                ((Button)find("btnRead")).PerformClick();
                WaitUntil(() => !form.Working && !form.LostSyncWithDevice);

                Assert.Equal(230f, form.CurrentData.Settings.Events.NominalVoltage);
                ((TabControl)find("tabsContainer")).SelectedIndex = 1;
                var recorders = (ComboBox)find("cmbRecorder");
                Assert.Equal(4, recorders.Items.Count);
                recorders.SelectedIndex = 3;
                Assert.Equal(RecorderType.Waveform, form.CurrentData.Recorders.CurrentRecorder);
                Assert.False(form.LostSyncWithDevice);

                form.CurrentData.Settings.Events.NominalVoltage = 240;
                Assert.True(form.LostSyncWithDevice);
                var write = (Button)find("btnWrite");
                Assert.True(write.Enabled);
                write.PerformClick();
                WaitUntil(() => !form.Working && !form.LostSyncWithDevice);

                Assert.Contains(instrument.Commands, c => Encoding.ASCII.GetString(c).StartsWith("VE24000,"));
            }
        }
    }
}
