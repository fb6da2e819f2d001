/*
 * Binds the five transient recorder fields of RemoteData.Recorders.Transient to number boxes laid
 * out by RecorderViewLayout. The RecorderType override marks the page as the transient recorder's.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Elsalix.PowerView.Common;
using Elsalix.PowerView.RemoteConfiguration.Data;
using Elsalix.PowerView.RemoteConfiguration.Data.Recorders;

namespace Elsalix.PowerView.RemoteConfiguration.Forms
{
    /// <summary>
    /// Settings of the transient recorder: trigger source, mode and value, and buffer lengths.
    /// </summary>
    public class TransientRecorderView : RemoteRecorderView
    {
        private NumericUpDown tbTriggerSource;
        private NumericUpDown tbTriggerMode;
        private NumericUpDown tbTriggerValue;
        private NumericUpDown tbBufferLength;
        private NumericUpDown tbPretriggerLength;

        public override RecorderType RecorderType
        {
            get { return RecorderType.Transient; }
        }

        public TransientRecorderView()
        {
            InitializeComponent();
        }

        protected override List<BindingDataSource> CreateBindings()
        {
            // The int fields map straight to the decimal Value. The float trigger value is cast to
            // decimal for the box and back to float when it is edited.
            return new List<BindingDataSource>
            {
                BindingHelper.Bind(RemoteData.Recorders.Transient)
                    .To(tbTriggerSource)
                    .Using(new BindingInfo<int, decimal>("TriggerSource", "Value"))
                    .To(tbTriggerMode)
                    .Using(new BindingInfo<int, decimal>("TriggerMode", "Value"))
                    .To(tbTriggerValue)
                    .Using(new BindingInfo<float, decimal>("TriggerValueDV", "Value", f => (decimal)f, d => (float)d))
                    .To(tbBufferLength)
                    .Using(new BindingInfo<int, decimal>("StoreBufferLen", "Value"))
                    .To(tbPretriggerLength)
                    .Using(new BindingInfo<int, decimal>("PretriggerLen", "Value"))
            };
        }

        /// <summary>
        /// Trigger source and mode take 0 to 9, the trigger value up to 9999.9 shown with two
        /// decimals, and both lengths 0 to 0xFFFF, which is 65535.
        /// </summary>
        private void InitializeComponent()
        {
            SuspendLayout();
            TableLayoutPanel table = RecorderViewLayout.CreateTable();
            tbTriggerSource = RecorderViewLayout.CreateNumber(9, 0);
            tbTriggerMode = RecorderViewLayout.CreateNumber(9, 0);
            tbTriggerValue = RecorderViewLayout.CreateNumber(9999.9m, 2);
            tbBufferLength = RecorderViewLayout.CreateNumber(0xFFFF, 0);
            tbPretriggerLength = RecorderViewLayout.CreateNumber(0xFFFF, 0);

            RecorderViewLayout.AddRow(table, "Trigger source", tbTriggerSource);
            RecorderViewLayout.AddRow(table, "Trigger mode", tbTriggerMode);
            RecorderViewLayout.AddRow(table, "Trigger value [V]", tbTriggerValue);
            RecorderViewLayout.AddRow(table, "Buffer length", tbBufferLength);
            RecorderViewLayout.AddRow(table, "Pretrigger length", tbPretriggerLength);

            Controls.Add(table);
            Name = "TransientRecorderView";
            ResumeLayout(false);
        }
    }
}
