// Stand-in for the PSTaskDialog library (task dialogs): the dialog window, a heading, a text, one
// button a command (title and description) and the common buttons below.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace PSTaskDialog
{
    /// <summary>
    /// Builds an auto-sized dialog window that stacks, top to bottom, an icon, a bold heading, the
    /// content, one button for each '|'-separated command entry (48 pixels high when the entry
    /// holds a description line, else 28), an optional footer, and the common buttons aligned
    /// right. Pressing a command button stores that button's index in CommandButtonResult and
    /// closes the dialog with OK. A common button closes it with its own DialogResult and leaves
    /// the index at -1.
    /// </summary>
    public class TaskDialogForm : Form
    {
        private const int DialogWidth = 460;

        public TaskDialogForm(string title, string mainInstruction, string content, string footer, string commandButtons,
            eTaskDialogButtons buttons, eSysIcons mainIcon, Icon customIcon)
        {
            CommandButtonResult = -1;
            Text = title;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            if (customIcon != null)
                Icon = customIcon;

            var panel = new FlowLayoutPanel();
            panel.FlowDirection = FlowDirection.TopDown;
            panel.WrapContents = false;
            panel.AutoSize = true;
            panel.Padding = new Padding(12);
            panel.Location = Point.Empty;

            PictureBox picture = new PictureBox();
            picture.Size = new Size(32, 32);
            picture.Image = customIcon != null ? customIcon.ToBitmap() : GetSystemIcon(mainIcon).ToBitmap();
            panel.Controls.Add(picture);

            Label heading = CreateLabel(mainInstruction);
            heading.Font = new Font(Font.FontFamily, Font.Size * 1.3f, FontStyle.Bold);
            panel.Controls.Add(heading);
            panel.Controls.Add(CreateLabel(content));

            string[] commands = VistaOptionsInputAdapter.SplitCommandButtons(commandButtons);
            for (int i = 0; i < commands.Length; i++)
            {
                Button command = new Button();
                command.Text = commands[i];
                command.TextAlign = ContentAlignment.MiddleLeft;
                command.Width = DialogWidth - 24;
                command.Height = commands[i].Contains("\n") ? 48 : 28;
                command.Tag = i;
                command.Click += Command_Click;
                panel.Controls.Add(command);
            }

            if (!string.IsNullOrEmpty(footer))
                panel.Controls.Add(CreateLabel(footer));

            var buttonPanel = new FlowLayoutPanel();
            buttonPanel.FlowDirection = FlowDirection.RightToLeft;
            buttonPanel.Width = DialogWidth - 24;
            buttonPanel.AutoSize = true;
            AddCommonButtons(buttonPanel, buttons);
            panel.Controls.Add(buttonPanel);

            Controls.Add(panel);
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
        }

        /// <summary>Index of the command button pressed; -1 when none was.</summary>
        public int CommandButtonResult { get; private set; }

        private static Label CreateLabel(string text)
        {
            Label label = new Label();
            label.Text = text ?? string.Empty;
            label.MaximumSize = new Size(DialogWidth - 24, 0);
            label.AutoSize = true;
            return label;
        }

        private static Icon GetSystemIcon(eSysIcons icon)
        {
            switch (icon)
            {
                case eSysIcons.Information: return SystemIcons.Information;
                case eSysIcons.Warning: return SystemIcons.Warning;
                case eSysIcons.Error: return SystemIcons.Error;
                default: return SystemIcons.Question;
            }
        }

        private void AddCommonButtons(Control container, eTaskDialogButtons buttons)
        {
            switch (buttons)
            {
                case eTaskDialogButtons.OK:
                    AcceptButton = AddButton(container, "OK", DialogResult.OK);
                    break;
                case eTaskDialogButtons.OKCancel:
                    CancelButton = AddButton(container, "Cancel", DialogResult.Cancel);
                    AcceptButton = AddButton(container, "OK", DialogResult.OK);
                    break;
                case eTaskDialogButtons.YesNo:
                    AddButton(container, "No", DialogResult.No);
                    AddButton(container, "Yes", DialogResult.Yes);
                    break;
                case eTaskDialogButtons.YesNoCancel:
                    CancelButton = AddButton(container, "Cancel", DialogResult.Cancel);
                    AddButton(container, "No", DialogResult.No);
                    AddButton(container, "Yes", DialogResult.Yes);
                    break;
                case eTaskDialogButtons.Cancel:
                    CancelButton = AddButton(container, "Cancel", DialogResult.Cancel);
                    break;
                case eTaskDialogButtons.Close:
                    CancelButton = AddButton(container, "Close", DialogResult.Cancel);
                    break;
            }
        }

        private static Button AddButton(Control container, string text, DialogResult result)
        {
            Button button = new Button();
            button.Text = text;
            button.DialogResult = result;
            container.Controls.Add(button);
            return button;
        }

        private void Command_Click(object sender, EventArgs e)
        {
            CommandButtonResult = (int)((Button)sender).Tag;
            DialogResult = DialogResult.OK;
        }
    }
}
