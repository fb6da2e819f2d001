// Stand-in for the RicherTextBox control (a rich text editor): a tool strip (bold, italic, underline,
// text size, save) over the framework's RichTextBox, which tracks unsaved changes.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace RicherTextBox
{
    public class RicherTextBox : UserControl
    {
        private readonly RichTextBox _richTextBox;
        private readonly ToolStrip _toolStrip;
        private readonly ContextMenuStrip _contextMenu;
        private bool _settingText;

        public RicherTextBox()
        {
            _richTextBox = new RichTextBox();
            _richTextBox.Dock = DockStyle.Fill;
            _richTextBox.TextChanged += RichTextBox_TextChanged;

            _contextMenu = new ContextMenuStrip();
            _contextMenu.Opening += ContextMenu_Opening;
            _richTextBox.ContextMenuStrip = _contextMenu;

            _toolStrip = new ToolStrip();
            _toolStrip.Dock = DockStyle.Top;
            _toolStrip.Items.Add(CreateStyleButton("B", FontStyle.Bold));
            _toolStrip.Items.Add(CreateStyleButton("I", FontStyle.Italic));
            _toolStrip.Items.Add(CreateStyleButton("U", FontStyle.Underline));
            _toolStrip.Items.Add(new ToolStripSeparator());
            _toolStrip.Items.Add(new ToolStripButton("A+", null, delegate { ChangeSelectionSize(2f); }));
            _toolStrip.Items.Add(new ToolStripButton("A-", null, delegate { ChangeSelectionSize(-2f); }));
            _toolStrip.Items.Add(new ToolStripSeparator());
            _toolStrip.Items.Add(new ToolStripButton("Save", null, delegate { SaveCurrentDocument(); }));

            Controls.Add(_richTextBox);
            Controls.Add(_toolStrip);
        }

        /// <summary>The editor inside the control.</summary>
        public RichTextBox RichTextBox
        {
            get { return _richTextBox; }
        }

        /// <summary>Setting the document leaves it unchanged (not dirty).</summary>
        public string Rtf
        {
            get { return _richTextBox.Rtf; }
            set
            {
                _settingText = true;
                try
                {
                    _richTextBox.Rtf = value;
                }
                finally
                {
                    _settingText = false;
                }
                Dirty = false;
            }
        }

        public bool WordWrap
        {
            get { return _richTextBox.WordWrap; }
            set { _richTextBox.WordWrap = value; }
        }

        /// <summary>True when the text has changed since it was set or saved.</summary>
        public bool Dirty { get; private set; }

        /// <summary>
        /// Asks for a file and saves the document there as RTF. False when the user cancels or the
        /// file cannot be written.
        /// </summary>
        public bool SaveCurrentDocument()
        {
            using (SaveFileDialog dialog = new SaveFileDialog())
            {
                dialog.Filter = "Rich text (*.rtf)|*.rtf|All files (*.*)|*.*";
                dialog.DefaultExt = "rtf";
                if (dialog.ShowDialog(this) != DialogResult.OK)
                    return false;
                try
                {
                    _richTextBox.SaveFile(dialog.FileName, RichTextBoxStreamType.RichText);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(this, ex.Message, dialog.FileName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
                Dirty = false;
                return true;
            }
        }

        /// <summary>Fills the editor's context menu each time it opens; empty here.</summary>
        protected virtual void OnContextMenuItemsRequired(ToolStripItemCollection items)
        {
        }

        private ToolStripButton CreateStyleButton(string text, FontStyle style)
        {
            ToolStripButton button = new ToolStripButton(text, null, delegate { ToggleSelectionStyle(style); });
            button.Font = new Font(button.Font, style);
            return button;
        }

        private void ToggleSelectionStyle(FontStyle style)
        {
            Font font = _richTextBox.SelectionFont ?? _richTextBox.Font;
            _richTextBox.SelectionFont = new Font(font, font.Style ^ style);
        }

        private void ChangeSelectionSize(float delta)
        {
            Font font = _richTextBox.SelectionFont ?? _richTextBox.Font;
            _richTextBox.SelectionFont = new Font(font.FontFamily, Math.Max(4f, font.Size + delta), font.Style);
        }

        private void RichTextBox_TextChanged(object sender, EventArgs e)
        {
            if (!_settingText)
                Dirty = true;
        }

        private void ContextMenu_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            _contextMenu.Items.Clear();
            OnContextMenuItemsRequired(_contextMenu.Items);
            e.Cancel = _contextMenu.Items.Count == 0;
        }
    }
}
