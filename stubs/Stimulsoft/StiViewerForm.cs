// Stand-in for the Stimulsoft Reports viewer window: lists a report's title, variables and data
// rows as plain text.
using System;
using System.Collections;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;

namespace Stimulsoft.Report
{
    internal class StiViewerForm : Form
    {
        private readonly ListView _list;

        public StiViewerForm(StiReport report)
        {
            Text = report.ReportName;
            Size = new Size(800, 600);
            StartPosition = FormStartPosition.CenterScreen;

            var title = new Label
            {
                Dock = DockStyle.Top,
                Height = 40,
                Text = report.ReportName,
                Font = new Font(Font.FontFamily, 14f, FontStyle.Bold),
                TextAlign = ContentAlignment.MiddleLeft
            };

            _list = new ListView
            {
                Dock = DockStyle.Fill,
                View = View.Details,
                FullRowSelect = true,
                HideSelection = false
            };
            _list.Columns.Add("Name", 220);
            _list.Columns.Add("Value", 540);

            AddSection("Variables");
            foreach (var variable in report.Dictionary.Variables)
                _list.Items.Add(new ListViewItem(new[] { variable.Name, variable.Value }));

            foreach (var data in report.DataStore)
            {
                AddSection(data.Key);
                var rows = data.Value as IEnumerable ?? new[] { data.Value };
                int rowNo = 1;
                foreach (var row in rows)
                    _list.Items.Add(new ListViewItem(new[] { rowNo++.ToString(), DescribeRow(row) }));
            }

            if (StiOptions.Viewer.Windows.ShowContextMenu)
            {
                var menu = new ContextMenuStrip();
                menu.Items.Add("Copy", null, (s, e) => CopySelection());
                _list.ContextMenuStrip = menu;
            }

            Controls.Add(_list);
            Controls.Add(title);
        }

        private void AddSection(string name)
        {
            var item = new ListViewItem(name) { BackColor = Color.Gainsboro };
            item.Font = new Font(_list.Font, FontStyle.Bold);
            _list.Items.Add(item);
        }

        /// <summary>
        /// A row reads as "Property: value; ..." over its public properties.
        /// </summary>
        private static string DescribeRow(object row)
        {
            if (row == null) return string.Empty;
            var props = row.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(p => p.GetIndexParameters().Length == 0);
            return string.Join("; ", props.Select(p => p.Name + ": " + p.GetValue(row, null)));
        }

        private void CopySelection()
        {
            var text = new StringBuilder();
            foreach (ListViewItem item in _list.SelectedItems)
                text.AppendLine(string.Join("\t", item.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text)));
            if (text.Length > 0)
                Clipboard.SetText(text.ToString());
        }
    }
}
