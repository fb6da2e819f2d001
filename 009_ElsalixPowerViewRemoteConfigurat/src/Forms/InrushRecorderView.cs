/*
 * Shows and edits the inrush recorder's settings. The constructor builds a table of labelled
 * controls. CreateBindings then fills the interval and direction combos from what the recorder
 * supports and returns three binding sources: one for the single-value settings and one each for
 * the recorded and trigger channel boxes. Both combos map their setting to an item index, so the
 * items must be in place before those bindings are used.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Elsalix.PowerView.Common;
using Elsalix.PowerView.RemoteConfiguration.Data;
using Elsalix.PowerView.RemoteConfiguration.Data.Recorders;

namespace Elsalix.PowerView.RemoteConfiguration.Forms
{
    /// <summary>
    /// Settings of the inrush recorder: interval, trigger and the recorded and triggering channels.
    /// </summary>
    public class InrushRecorderView : RemoteRecorderView
    {
        private ComboBox cmbInterval;
        private NumericUpDown tbTriggerMode;
        private NumericUpDown tbTriggerLevel;
        private ComboBox cmbTriggerDirection;
        private CheckBox[] cbRecorded;
        private CheckBox[] cbTrigger;
        private NumericUpDown tbBufferLength;
        private NumericUpDown tbPretriggerLength;

        public override RecorderType RecorderType
        {
            get { return RecorderType.Inrush; }
        }

        public InrushRecorderView()
        {
            // Creates the controls that CreateBindings binds, so it must run before any binding is
            // made.
            InitializeComponent();
        }

        protected override List<BindingDataSource> CreateBindings()
        {
            InrushRecorder inrush = RemoteData.Recorders.Inrush;

            // IntervalTime is the index into the supported interval times, as on the wire.
            cmbInterval.Items.Clear();
            // Item order follows SupportedIntervalTimes. For example, times 10 and 20 give "10 ms"
            // and "20 ms", and IntervalTime 1 selects "20 ms".
            cmbInterval.Items.AddRange(inrush.SupportedIntervalTimes.Select(t => (object)(t + " ms")).ToArray());

            // TriggerDirection holds the int value of the direction; the combo lists the
            // supported directions in their order.
            List<int> directions = inrush.SupportedDirections.Select(d => (int)d).ToList();
            // Clearing first keeps a repeated call from listing every item twice.
            cmbTriggerDirection.Items.Clear();
            cmbTriggerDirection.Items.AddRange(inrush.SupportedDirections.Select(d => (object)d.ToString()).ToArray());

            // The direction binding maps through the captured list both ways. With directions [1,
            // 4], a stored 4 shows item 1 and picking item 0 stores 1, while a stored value
            // missing from the list gives index -1.
            return new List<BindingDataSource>
            {
                BindingHelper.Bind(inrush)
                    .To(cmbInterval)
                    .Using(new ComboBindingInfo<int>("IntervalTime"))
                    .To(tbTriggerMode)
                    .Using(new BindingInfo<int, decimal>("TriggerMode", "Value"))
                    .To(tbTriggerLevel)
                    .Using(new BindingInfo<float, decimal>("TriggerLevelPercent", "Value", f => (decimal)f, d => (float)d))
                    .To(cmbTriggerDirection)
                    .Using(new ComboBindingInfo<int>("TriggerDirection", v => directions.IndexOf(v), i => directions[i]))
                    .To(tbBufferLength)
                    .Using(new BindingInfo<int, decimal>("BufferLengthIp", "Value"))
                    .To(tbPretriggerLength)
                    .Using(new BindingInfo<int, decimal>("PretriggerLengthIp", "Value")),
                ChannelBindings.Bind(inrush.RecordedChannels, cbRecorded),
                ChannelBindings.Bind(inrush.TriggerChannels, cbTrigger)
            };
        }

        /// <summary>
        /// SuspendLayout and ResumeLayout(false) batch the layout work while the rows are added,
        /// top to bottom in call order.
        /// </summary>
        private void InitializeComponent()
        {
            SuspendLayout();
            TableLayoutPanel table = RecorderViewLayout.CreateTable();
            cmbInterval = RecorderViewLayout.CreateCombo();
            tbTriggerMode = RecorderViewLayout.CreateNumber(9, 0);
            tbTriggerLevel = RecorderViewLayout.CreateNumber(999.9m, 1);
            cmbTriggerDirection = RecorderViewLayout.CreateCombo();
            tbBufferLength = RecorderViewLayout.CreateNumber(0xFFFF, 0);
            tbPretriggerLength = RecorderViewLayout.CreateNumber(0xFFFF, 0);

            RecorderViewLayout.AddRow(table, "Interval", cmbInterval);
            RecorderViewLayout.AddRow(table, "Trigger mode", tbTriggerMode);
            RecorderViewLayout.AddRow(table, "Trigger level [%]", tbTriggerLevel);
            RecorderViewLayout.AddRow(table, "Trigger direction", cmbTriggerDirection);
            RecorderViewLayout.AddRow(table, "Recorded channels", RecorderViewLayout.CreateChannels(out cbRecorded));
            RecorderViewLayout.AddRow(table, "Trigger channels", RecorderViewLayout.CreateChannels(out cbTrigger));
            RecorderViewLayout.AddRow(table, "Buffer length", tbBufferLength);
            RecorderViewLayout.AddRow(table, "Pretrigger length", tbPretriggerLength);

            Controls.Add(table);
            Name = "InrushRecorderView";
            ResumeLayout(false);
        }
    }
}
