// Stands in for the instrument flash programmer, which writes a firmware .hex file into the
// instrument over its connection. This build has no programmer: the wizard shows the firmware
// file that was handed to it and that it would program.
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace Elsalix.PowerView.Flash
{
    public class FlashWizard : Form
    {
        private readonly ProgrammerMode _mode;
        private readonly string _firmwarePath;

        public FlashWizard(ProgrammerMode mode, string firmwarePath)
        {
            _mode = mode;
            _firmwarePath = firmwarePath;

            Text = "Flash programmer";
            ClientSize = new Size(460, 170);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = false;
            MinimizeBox = false;

            var label = new Label
            {
                Location = new Point(12, 12),
                Size = new Size(436, 110),
                Text = Describe()
            };
            var close = new Button
            {
                Text = "Close",
                Location = new Point(373, 135),
                Size = new Size(75, 23),
                DialogResult = DialogResult.Cancel
            };
            Controls.Add(label);
            Controls.Add(close);
            CancelButton = close;
        }

        private string Describe()
        {
            string text = "Firmware file: " + _firmwarePath + Environment.NewLine +
                (File.Exists(_firmwarePath) ? "" : "(the file does not exist)" + Environment.NewLine) +
                Environment.NewLine +
                "The instrument flash programmer is not part of this build; the file is not programmed.";
            if ((_mode & ProgrammerMode.WarningMode) != 0)
            {
                text = "Warning: programming replaces the firmware of the connected instrument." +
                    Environment.NewLine + Environment.NewLine + text;
            }
            return text;
        }
    }
}
