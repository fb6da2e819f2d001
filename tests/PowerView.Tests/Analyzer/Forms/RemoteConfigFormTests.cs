using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Elsalix.PowerView.Analyzer.RemoteConfiguration;
using Elsalix.PowerView.Connections;
using Elsalix.PowerView.Instrument;
using Elsalix.PowerView.Presentation;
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

        /// <summary>
        /// Shows the window on the in-memory instrument, in place of the port the connection
        /// settings give, and clicks the button (Read, unless another is given).
        /// </summary>
        private static PQRemoteConfigForm ReadFrom(FakeInstrumentPort instrument, PQRemoteConfigForm form = null, string button = "btnRead")
        {
            form = form ?? new PQRemoteConfigForm();
            form.Show();
            typeof(BaseRemoteConfigForm<RemoteData>).GetField("_port", BindingFlags.NonPublic | BindingFlags.Instance)
                .SetValue(form, instrument);
            Click(form, button);
            return form;
        }

        private static Control Find(Form form, string name)
        {
            return form.Controls.Find(name, true).Single();
        }

        private static void Click(Form form, string button)
        {
            ((Button)Find(form, button)).PerformClick();
            WaitUntil(() => !((PQRemoteConfigForm)form).Working && !((PQRemoteConfigForm)form).LostSyncWithDevice);
        }

        private static void NewFile(Form form)
        {
            form.MainMenuStrip.Items.Cast<ToolStripMenuItem>().Single().DropDownItems["newToolStripMenuItem"].PerformClick();
        }

        /// <summary>
        /// Before any Read the window shows the values its data holds, also where they equal the
        /// controls' own (the views are bound before their controls have handles).
        /// </summary>
        [Fact]
        public void TheWindowShowsItsDataBeforeAnyRead()
        {
            using (var form = new PQRemoteConfigForm())
            {
                form.Show();
                Application.DoEvents();
                const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;
                object view = typeof(PQRemoteConfigForm).GetField("remoteSetupView", Private).GetValue(form);
                Func<string, decimal> shown = name => ((NumericUpDown)view.GetType().GetField(name, Private).GetValue(view)).Value;
                Assert.Equal(230m, shown("tbNominalVoltage"));
                Assert.Equal(form.CurrentData.Settings.Signaling.Freq1, (float)shown("tbFreq1"));
                Assert.False(form.FormDirty);
            }
        }

        /// <summary>
        /// The Debug button (shown when the settings allow it) opens the debug box beside the
        /// window's buttons and closes it again; the buttons stay inside the window.
        /// </summary>
        [Fact]
        public void TheDebugBoxOpensBesideTheButtons()
        {
            using (var form = new PQRemoteConfigForm())
            {
                form.Show();
                var debug = Find(form, "debugTextBox");
                var toggle = (Button)Find(form, "btnToggleDebug");
                Func<Control, bool> inside = c => c.Right <= form.ClientSize.Width && c.Bottom <= form.ClientSize.Height;
                Assert.False(debug.Visible);
                Assert.True(inside(toggle) && inside(Find(form, "btnRead")));

                toggle.Visible = true;
                toggle.PerformClick();
                Assert.True(debug.Visible && inside(debug) && debug.Left > toggle.Right && debug.Height > 10 * debug.Font.Height);
                Assert.True(inside(toggle));

                toggle.PerformClick();
                Assert.False(debug.Visible);
                Assert.True(inside(toggle));
            }
        }

        [Fact]
        public void ReadFillsTheFormAndWriteSendsTheEditBack()
        {
            var instrument = new FakeInstrumentPort { Answer = Answer };
            using (var form = ReadFrom(instrument))
            {
                Assert.Equal(230f, form.CurrentData.Settings.Events.NominalVoltage);
                ((TabControl)Find(form, "tabsContainer")).SelectedIndex = 1;
                var recorders = (ComboBox)Find(form, "cmbRecorder");
                Assert.Equal(4, recorders.Items.Count);
                recorders.SelectedIndex = 3;
                Assert.Equal(RecorderType.Waveform, form.CurrentData.Recorders.CurrentRecorder);
                Assert.False(form.LostSyncWithDevice);

                form.CurrentData.Settings.Events.NominalVoltage = 240;
                Assert.True(form.LostSyncWithDevice);
                Assert.True(Find(form, "btnWrite").Enabled);
                Click(form, "btnWrite");

                Assert.Contains(instrument.Commands, c => Encoding.ASCII.GetString(c).StartsWith("VE24000,"));
            }
        }

        /// <summary>
        /// Read turns Signaling 1 on at the instrument's 316.7 Hz and its box shows the frequency,
        /// also where the window catches up with its queued work between the frequency's change
        /// and the flag's, as it may while the read goes on.
        /// </summary>
        [Fact]
        public void ReadShowsTheSignalingFrequency()
        {
            var form = new PQRemoteConfigForm();
            form.CurrentData.Settings.Signaling.PropertyChanged += (s, e) =>
            {
                if (e.PropertyName == "Freq1") form.Invoke(new MethodInvoker(() => { }));
            };
            using (ReadFrom(new FakeInstrumentPort { Answer = Answer }, form))
            {
                Assert.True(form.CurrentData.Settings.Signaling.Freq1Enabled);
                object view = typeof(PQRemoteConfigForm).GetField("remoteSetupView", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
                Assert.Equal(316.7m, ((NumericUpDown)view.GetType().GetField("tbFreq1", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(view)).Value);
            }
        }

        /// <summary>
        /// File > New, then Read: Signaling 1 stays on at the instrument's 316.7 Hz, and Write sends
        /// it back unchanged (the bindings of the data that New replaced no longer write into it).
        /// </summary>
        [Fact]
        public void ReadAfterFileNewKeepsTheSignalingFrequency()
        {
            var instrument = new FakeInstrumentPort { Answer = Answer };
            var form = new PQRemoteConfigForm();
            form.Show();
            NewFile(form);
            using (ReadFrom(instrument, form))
            {
                Assert.Equal(316.7f, form.CurrentData.Settings.Signaling.Freq1);
                // Another edit, so that Click waits for the Write to bring the window in sync.
                form.CurrentData.Settings.Events.NominalVoltage = 240;
                Click(form, "btnWrite");
                lock (instrument.Commands)
                    Assert.Contains(instrument.Commands, c => Encoding.ASCII.GetString(c) == "SI03167,00000");
            }
        }

        /// <summary>
        /// Read with the general recorder showing, then Write: the interharmonic ranges go back as
        /// read (the view's From/To limiter leaves the bound range data alone).
        /// </summary>
        [Fact]
        public void WriteSendsTheInterharmonicRangesAsRead()
        {
            var instrument = new FakeInstrumentPort { Answer = Answer };
            var form = new PQRemoteConfigForm();
            form.Show();
            ((TabControl)Find(form, "tabsContainer")).SelectedIndex = 1;
            using (ReadFrom(instrument, form))
            {
                form.CurrentData.Settings.Events.NominalVoltage = 240;
                Click(form, "btnWrite");
                lock (instrument.Commands)
                    Assert.Contains(",A0150,O0225,", instrument.Commands.Select(Encoding.ASCII.GetString).Last(c => c.StartsWith("RE")));
            }
        }

        /// <summary>
        /// File > New, then Write: the waveform recorder's line goes without the read-only
        /// MaxBufferLength, whose default has five hex digits, and without a comma at its end.
        /// </summary>
        [Fact]
        public void WriteAfterFileNewSendsTheWaveformRecorderWithoutItsMaximum()
        {
            var instrument = new FakeInstrumentPort { Answer = Answer };
            var form = new PQRemoteConfigForm();
            form.Show();
            NewFile(form);
            using (ReadFrom(instrument, form, "btnWrite"))
            {
                lock (instrument.Commands)
                    Assert.Equal("WF07,0,0,000A,0002", instrument.Commands.Select(Encoding.ASCII.GetString).Single(c => c.StartsWith("WF")));
            }
        }

        /// <summary>
        /// File > New before the recorder tab was shown: the data holds the recorder that the
        /// combo shows, the one Start starts.
        /// </summary>
        [Fact]
        public void FileNewGivesTheDataTheRecorderTheComboShows()
        {
            using (var form = new PQRemoteConfigForm())
            {
                form.Show();
                NewFile(form);
                Assert.Equal(RecorderType.General, form.CurrentData.Recorders.CurrentRecorder);
                Assert.Equal(Localization.GetString("RecorderGeneral"), Find(form, "cmbRecorder").Text);
            }
        }

        /// <summary>
        /// File > New after a file was opened: the window no longer names that file, so Save asks
        /// for a name instead of writing the new data over the opened file.
        /// </summary>
        [Fact]
        public void FileNewAfterOpenLeavesTheWindowWithoutAFileName()
        {
            string file = Path.GetTempFileName();
            try
            {
                using (var form = new PQRemoteConfigForm())
                {
                    form.Show();
                    XmlHelper<RemoteData>.Serialize(form.CurrentData, file);
                    typeof(BaseRemoteConfigForm<RemoteData>).GetMethod("Open", BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof(string) }, null)
                        .Invoke(form, new object[] { file });
                    Assert.Contains(Path.GetFileName(file), form.Text);

                    NewFile(form);
                    Assert.Contains(Localization.GetString("RemConfUnsavedFilename"), form.Text);
                }
            }
            finally
            {
                File.Delete(file);
            }
        }

        /// <summary>
        /// The recorder status box shows its text in the program's text rendering (Main turns the
        /// compatible rendering off), not only its colour.
        /// </summary>
        [Fact]
        public void TheRecorderStatusBoxShowsItsText()
        {
            Application.SetCompatibleTextRenderingDefault(false);
            try
            {
                using (var form = new PQRemoteConfigForm())
                {
                    form.Show();
                    Control status = Find(form, "lblRecStatus");
                    Assert.Equal(Localization.GetString("RecorderStatusWaiting"), status.Text);
                    using (var shown = new Bitmap(status.Width, status.Height))
                    {
                        status.DrawToBitmap(shown, new Rectangle(Point.Empty, status.Size));
                        // Dark pixels of the text inside the border.
                        Assert.Contains(Enumerable.Range(2, status.Width - 4), x => Enumerable.Range(2, status.Height - 4)
                            .Any(y => shown.GetPixel(x, y).GetBrightness() < 0.4));
                    }
                }
            }
            finally
            {
                Application.SetCompatibleTextRenderingDefault(true);
            }
        }

        private class PortThatWillNotOpen : FakeInstrumentPort
        {
            public bool Refuse;
            public int RefusedOpens;

            protected override bool OpenDevice(CommunicationParameters commParameters)
            {
                if (Refuse)
                {
                    RefusedOpens++;
                    throw new System.IO.IOException("The port is in use.");
                }
                return base.OpenDevice(commParameters);
            }
        }

        /// <summary>
        /// A port that cannot be opened ends the read: the window is no longer working.
        /// </summary>
        [Fact]
        public void AReadOnAPortThatWillNotOpenEnds()
        {
            var port = new PortThatWillNotOpen { Refuse = true };
            using (var form = new PQRemoteConfigForm())
            {
                form.Show();
                typeof(BaseRemoteConfigForm<RemoteData>).GetField("_port", BindingFlags.NonPublic | BindingFlags.Instance)
                    .SetValue(form, port);
                ((Button)Find(form, "btnRead")).PerformClick();

                WaitUntil(() => port.RefusedOpens > 0 && !form.Working);
            }
        }

        /// <summary>
        /// A busy reply is not an answer: the command is sent again and the read goes on.
        /// </summary>
        [Fact]
        public void ABusyInstrumentIsAskedAgain()
        {
            int statusQueries = 0;
            var instrument = new FakeInstrumentPort
            {
                Answer = command => command[0] == 'R' && command[1] == 'S' && ++statusQueries == 1
                    ? Encoding.ASCII.GetBytes("\r\nB:00 00 00  0000")
                    : Answer(command)
            };
            using (var form = ReadFrom(instrument))
            {
                Assert.Equal(2, statusQueries);
                Assert.False(form.CommError);
                Assert.Equal(230f, form.CurrentData.Settings.Events.NominalVoltage);
            }
        }
    }
}
