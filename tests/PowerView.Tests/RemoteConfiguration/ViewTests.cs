/*
 * Drives the remote-configuration views and window through WinForms. Each test shows a form before
 * binding a RemoteData to its views, then checks three paths: values flowing from the data into
 * controls and back, a query response reaching a view's checkboxes, and a configuration file saved
 * and reopened. Controls and non-public members are reached by name through Controls.Find and
 * reflection, so renaming a control, a private field or a base-form method breaks these tests.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Elsalix.PowerView.Analyzer.RemoteConfiguration;
using Elsalix.PowerView.RemoteConfiguration.Data;
using Elsalix.PowerView.RemoteConfiguration.Forms;
using Elsalix.PowerView.RemoteConfiguration.Rules;
using Xunit;

namespace PowerView.Tests.RemoteConfiguration
{
    public class ViewTests
    {
        [Fact]
        public void ViewsShowTheRemoteDataAndWriteEditsBack()
        {
            var data = new RemoteData();
            // Set before binding, so the test checks that the view picks up a value already in the
            // data and not just a default.
            data.Recorders.General.DurationDays = 3;
            var general = new GeneralRecorderView();
            var views = new PQRemoteDataView[]
            {
                general, new RemoteSetupView(), new InrushRecorderView(), new WaveformRecorderView(), new TransientRecorderView()
            };

            using (var form = new Form())
            {
                form.Controls.AddRange(views);
                form.Show();
                foreach (PQRemoteDataView view in views)
                {
                    // All five views share this one RemoteData object, so an edit in any of them
                    // lands in data.
                    view.RemoteData = data;
                }

                // Layout comes from the view's resources.
                NumericUpDown days = general.Controls.Find("tbDurDays", true).OfType<NumericUpDown>().Single();
                // 120 is the Left offset the view's resources give this control; changing that
                // layout changes the expected value.
                Assert.Equal(120, days.Left);
                // The int DurationDays of 3 shows in the NumericUpDown as the decimal 3m.
                Assert.Equal(3m, days.Value);

                // Setting the control's Value writes back through the binding; the next assertion
                // reads the data object, not the control.
                days.Value = 5;
                Assert.Equal(5, data.Recorders.General.DurationDays);
            }
        }

        /// <summary>
        /// A Read fills the data that the views are bound to, so they show what it read.
        /// </summary>
        [Fact]
        public void ChannelsReadFromTheInstrumentAreShown()
        {
            var data = new RemoteData();
            var waveform = new WaveformRecorderView();
            using (var form = new Form())
            {
                form.Controls.Add(waveform);
                form.Show();
                waveform.RemoteData = data;

                // The query protocol built for the same RemoteData parses this reply into it, and
                // the view sees the result only through its binding to that object.
                ProtocolPackageFactory.CreateFor(data).GetQueryProtocols().Single(p => p.Name == "WaveformRecorderQuery").SetResponse("WF90,1,0,0400,0100,2000");

                // cbRecorded is a private array field read by reflection; its index is the channel
                // position.
                var boxes = (CheckBox[])typeof(WaveformRecorderView).GetField("cbRecorded", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(waveform);
                // After this reply, box 7 is checked and box 0 is not.
                Assert.True(boxes[7].Checked);
                Assert.False(boxes[0].Checked);
            }
        }

        /// <summary>
        /// File > Save as... and File > Open... of the remote configuration window: the file saved
        /// with the window's data opens back into it, and File > New still works after it.
        /// </summary>
        [Fact]
        public void TheRemoteConfigurationOpensTheFileItSaved()
        {
            // A fixed file name in the temp folder, so each run overwrites the previous run's
            // file.
            string file = Path.Combine(Path.GetTempPath(), "ViewTests.pqcfg");
            // Save, Open and New are non-public instance methods of the generic base form, matched
            // by name and exact parameter types. A signature change makes GetMethod return null,
            // and the Invoke that follows then throws.
            Func<string, Type[], MethodInfo> method = (name, args) => typeof(BaseRemoteConfigForm<RemoteData>)
                .GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance, null, args, null);
            using (var form = new PQRemoteConfigForm())
            {
                form.Show();
                form.CurrentData.Settings.Events.NominalVoltage = 240;
                // Save reports success as a bool, which must be true for the open below to mean
                // anything.
                Assert.True((bool)method("Save", new[] { typeof(string) }).Invoke(form, new object[] { file }));

                // Closes the error box a failed open waits in.
                bool errorShown = false;
                // The WinForms timer ticks on the UI thread even while a modal dialog runs its own
                // message loop inside Open, so each 200 ms tick can find and close that dialog and
                // let Open return.
                using (var timer = new Timer { Interval = 200, Enabled = true })
                {
                    timer.Tick += (s, e) => Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList()
                        .ForEach(f => { errorShown = true; f.Close(); });
                    method("Open", new[] { typeof(string) }).Invoke(form, new object[] { file });
                }
                // errorShown stays false only if no modal form appeared while Open ran.
                Assert.False(errorShown);
                Assert.Equal(240f, form.CurrentData.Settings.Events.NominalVoltage);

                // New resets the data to defaults, and the default of 230 differs from the saved
                // 240, so the check shows the opened data was replaced.
                method("New", Type.EmptyTypes).Invoke(form, null);
                Assert.Equal(230f, form.CurrentData.Settings.Events.NominalVoltage);
            }
        }
    }
}
