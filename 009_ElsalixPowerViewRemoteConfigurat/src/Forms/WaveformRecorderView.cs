/*
 * Binds the waveform recorder's trigger, trigger mode and buffer lengths to number boxes, and its
 * recorded channels to one check box per channel. CreateBindings returns two binding sources: one
 * for the number fields, and a ChannelBindings source for the check boxes.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Elsalix.PowerView.Common;
using Elsalix.PowerView.RemoteConfiguration.Data;
using Elsalix.PowerView.RemoteConfiguration.Data.Recorders;

namespace Elsalix.PowerView.RemoteConfiguration.Forms
{
    /// <summary>
    /// Settings of the waveform recorder: recorded channels, trigger and buffer lengths.
    /// </summary>
    public class WaveformRecorderView : RemoteRecorderView
    {
        private CheckBox[] cbRecorded;
        private NumericUpDown tbTrigger;
        private NumericUpDown tbTriggerMode;
        private NumericUpDown tbBufferLength;
        private NumericUpDown tbPretriggerLength;

        public override RecorderType RecorderType
        {
            get { return RecorderType.Waveform; }
        }

        public WaveformRecorderView()
        {
            InitializeComponent();
        }

        protected override List<BindingDataSource> CreateBindings()
        {
            WaveformRecorder waveform = RemoteData.Recorders.Waveform;

            // cbRecorded is filled in ChannelNames order by CreateChannels during
            // InitializeComponent, which the constructor calls, and ChannelBindings receives the
            // boxes in that order.
            return new List<BindingDataSource>
            {
                BindingHelper.Bind(waveform)
                    .To(tbTrigger)
                    .Using(new BindingInfo<int, decimal>("Trigger", "Value"))
                    .To(tbTriggerMode)
                    .Using(new BindingInfo<int, decimal>("TriggerMode", "Value"))
                    .To(tbBufferLength)
                    .Using(new BindingInfo<int, decimal>("StoreBufferLen", "Value"))
                    .To(tbPretriggerLength)
                    .Using(new BindingInfo<int, decimal>("PretriggerLen", "Value")),
                ChannelBindings.Bind(waveform.RecordedChannels, cbRecorded)
            };
        }

        /// <summary>
        /// Both buffer lengths are capped at 0xFFFF and the two trigger fields at 9, all with no
        /// decimals.
        /// </summary>
        private void InitializeComponent()
        {
            SuspendLayout();
            TableLayoutPanel table = RecorderViewLayout.CreateTable();
            tbTrigger = RecorderViewLayout.CreateNumber(9, 0);
            tbTriggerMode = RecorderViewLayout.CreateNumber(9, 0);
            tbBufferLength = RecorderViewLayout.CreateNumber(0xFFFF, 0);
            tbPretriggerLength = RecorderViewLayout.CreateNumber(0xFFFF, 0);

            RecorderViewLayout.AddRow(table, "Recorded channels", RecorderViewLayout.CreateChannels(out cbRecorded));
            RecorderViewLayout.AddRow(table, "Trigger", tbTrigger);
            RecorderViewLayout.AddRow(table, "Trigger mode", tbTriggerMode);
            RecorderViewLayout.AddRow(table, "Buffer length", tbBufferLength);
            RecorderViewLayout.AddRow(table, "Pretrigger length", tbPretriggerLength);

            Controls.Add(table);
            Name = "WaveformRecorderView";
            ResumeLayout(false);
        }
    }
}
