/*
 * Static helpers build the two-column tables that the recorder and setup views fill. CreateTable
 * makes the table, and the Create methods make editing controls with their limits. AddRow puts a
 * caption and its control on the next free row. Rows are placed by the table's own RowCount, so
 * the order of the AddRow calls is the order shown on screen.
 */
using System.Windows.Forms;

namespace Elsalix.PowerView.RemoteConfiguration.Forms
{
    /// <summary>
    /// Lays the recorder and setup views out as a two-column table: a caption, then the control
    /// that edits the value.
    /// </summary>
    internal static class RecorderViewLayout
    {
        public static TableLayoutPanel CreateTable()
        {
            var table = new TableLayoutPanel();
            table.ColumnCount = 2;
            table.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            table.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            table.Dock = DockStyle.Fill;
            table.AutoScroll = true;
            return table;
        }

        public static void AddRow(TableLayoutPanel table, string caption, Control control)
        {
            var label = new Label();
            label.Text = caption;
            label.AutoSize = true;
            label.Anchor = AnchorStyles.Left;
            control.Anchor = AnchorStyles.Left;
            // Both controls go into row RowCount before it is raised, so the first call fills row
            // 0 and each later call fills the next row; raising it first would leave row 0 empty.
            table.Controls.Add(label, 0, table.RowCount);
            table.Controls.Add(control, 1, table.RowCount);
            table.RowCount++;
        }

        public static NumericUpDown CreateNumber(decimal maximum, int decimalPlaces)
        {
            var number = new NumericUpDown();
            // Only Maximum and DecimalPlaces are set, so the minimum stays at the control's
            // default of zero unless a caller changes it, as the setup view does for VT.
            number.Maximum = maximum;
            number.DecimalPlaces = decimalPlaces;
            return number;
        }

        public static ComboBox CreateCombo(params object[] items)
        {
            var combo = new ComboBox();
            // DropDownList lets the user only pick from the items, so typed text can never become
            // a value outside the list.
            combo.DropDownStyle = ComboBoxStyle.DropDownList;
            combo.Items.AddRange(items);
            return combo;
        }

        /// <summary>
        /// One check box per recorder channel, named after the ChannelSelection property it edits.
        /// </summary>
        public static FlowLayoutPanel CreateChannels(out CheckBox[] boxes)
        {
            var panel = new FlowLayoutPanel();
            panel.AutoSize = true;
            // The box array follows ChannelNames index for index, so box i edits channel
            // ChannelNames[i].
            boxes = new CheckBox[ChannelNames.Length];
            for (int i = 0; i < ChannelNames.Length; i++)
            {
                boxes[i] = new CheckBox();
                boxes[i].Text = ChannelNames[i];
                boxes[i].AutoSize = true;
                panel.Controls.Add(boxes[i]);
            }
            return panel;
        }

        public static readonly string[] ChannelNames = { "U1", "U2", "U3", "UN", "I1", "I2", "I3", "IN" };
    }
}
