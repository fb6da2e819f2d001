using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Elsalix.PowerView.Presentation.Commands;

namespace Elsalix.PowerView.Controls.NodeControls
{
    /// <summary>
    /// Shows a text property of the node's data node, in bold for the tree's active data node,
    /// and lets the user edit it in a text box laid over the row. An accepted edit goes through
    /// the tree's command manager, so it can be undone.
    /// </summary>
    public class NodeTextBox : BindableControl
    {
        private TextBox _editor;
        private TreeNodeAdv _editNode;

        /// <summary>
        /// Raised before the editor is shown; setting Cancel keeps it hidden.
        /// </summary>
        public event CancelEventHandler EditorShown;

        /// <summary>
        /// Raised after the editor was closed, whether the edit was kept or not.
        /// </summary>
        public event EventHandler EditorHidden;

        /// <summary>
        /// The text box while an edit is open, otherwise null.
        /// </summary>
        public TextBox Editor
        {
            get { return _editor; }
        }

        public string GetText(TreeNodeAdv node)
        {
            object value = GetValue(node);
            return value == null ? String.Empty : value.ToString();
        }

        private Font GetFont(TreeNodeAdv node)
        {
            if (node.DataNode != null && node.DataNode == Parent.ActiveDataNode)
                return Parent.BoldFont;
            return Parent.Font;
        }

        public override Size MeasureSize(TreeNodeAdv node, Graphics g)
        {
            Size size = TextRenderer.MeasureText(g, GetText(node), GetFont(node), Size.Empty, TextFormatFlags.NoPrefix);
            return new Size(size.Width + 2, size.Height);
        }

        public override void Draw(TreeNodeAdv node, Graphics g, Rectangle bounds, bool selected)
        {
            Color color = selected ? SystemColors.HighlightText : SystemColors.ControlText;
            TextRenderer.DrawText(g, GetText(node), GetFont(node), bounds, color,
                TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.NoPrefix | TextFormatFlags.NoPadding);
        }

        /// <summary>
        /// Opens the editor over the given bounds of the node's row. Returns whether it opened.
        /// </summary>
        internal bool BeginEdit(TreeNodeAdv node, Rectangle bounds)
        {
            EndEdit(true);
            CancelEventArgs args = new CancelEventArgs();
            OnEditorShown(args);
            if (args.Cancel)
                return false;

            _editNode = node;
            _editor = new TextBox();
            _editor.Font = GetFont(node);
            _editor.Text = GetText(node);
            _editor.BorderStyle = BorderStyle.FixedSingle;
            bounds.Width = Math.Max(bounds.Width + 20, 80);
            _editor.Bounds = bounds;
            _editor.KeyDown += Editor_KeyDown;
            _editor.LostFocus += Editor_LostFocus;
            Parent.Controls.Add(_editor);
            _editor.Focus();
            _editor.SelectAll();
            return true;
        }

        /// <summary>
        /// Closes the editor, keeping the typed text when apply is set and the text changed.
        /// </summary>
        internal void EndEdit(bool apply)
        {
            TextBox editor = _editor;
            if (editor == null)
                return;
            TreeNodeAdv node = _editNode;
            // Cleared first, because removing the focused editor raises LostFocus again.
            _editor = null;
            _editNode = null;
            editor.KeyDown -= Editor_KeyDown;
            editor.LostFocus -= Editor_LostFocus;

            if (apply && editor.Text != GetText(node))
            {
                if (Parent.CommandManager != null)
                    Parent.CommandManager.Execute(new RenameCommand(node.DataNode, DataPropertyName, editor.Text));
                else
                    SetValue(node, editor.Text);
            }

            Parent.Controls.Remove(editor);
            editor.Dispose();
            Parent.Focus();
            Parent.Invalidate();
            OnEditorHidden();
        }

        private void Editor_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                e.Handled = e.SuppressKeyPress = true;
                EndEdit(true);
            }
            else if (e.KeyCode == Keys.Escape)
            {
                e.Handled = e.SuppressKeyPress = true;
                EndEdit(false);
            }
        }

        private void Editor_LostFocus(object sender, EventArgs e)
        {
            EndEdit(true);
        }

        protected virtual void OnEditorShown(CancelEventArgs args)
        {
            CancelEventHandler handler = EditorShown;
            if (handler != null)
                handler(this, args);
        }

        protected virtual void OnEditorHidden()
        {
            EventHandler handler = EditorHidden;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }
    }
}
