/*
 * Draws a record's name, details line, custom description and grouped name/value items onto a
 * scrollable gradient background, and lets the user edit the name or description in place. OnPaint
 * lays the content out top to bottom with a running rectangle and records the title and
 * description hit areas, which MouseMove uses for hover colouring and MouseDown uses to open the
 * matching hidden text box. Leaving a box, clicking the panel or pressing Escape goes through the
 * commit methods, which hide the box and, except on Escape, execute a PropertyChangeCommand
 * through the main form's command manager. SetRecordInfo has to be called before the panel paints
 * at a non-zero size, since OnPaint reads the record without a null check.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using Elsalix.PowerView.Analyzer.Properties;
using Elsalix.PowerView.Presentation;
using Elsalix.PowerView.Common;
using Elsalix.PowerView.Presentation.Commands;
using Elsalix.PowerView.Controls.CommonCommands;

namespace Elsalix.PowerView.Analyzer
{
    public class RecordInfoPanel :UserControl
    {
        /// <summary>
        /// The record being shown and edited; OnPaint reads its name, details, description and
        /// groups on every paint.
        /// </summary>
        private IRecordInfo _recordInfo;
        /// <summary>
        /// Each access goes through the main MDI form, so commands executed here land in that
        /// form's command manager.
        /// </summary>
        protected ICommandManager CommandManager
        {
            get
            {
                return MDIParentForm.MainForm.CommandManager;
            }
        }
        /// <summary>
        /// Hit areas in scroll-independent content coordinates, rebuilt on each paint; until the
        /// first paint both are empty, so hover and clicks match neither.
        /// </summary>
        Rectangle titleRectangle, descRectangle;

        //for avoiding recursive calls from Leave and MouseDown events
        bool _commitTitleInProgress, _commitDescInProgress;

        private IContainer components;
        private TextBox tbDescription;
        private TextBox tbTitle;

        public RecordInfoPanel()
        {
            this.Font = SystemFonts.MessageBoxFont;
            // The control draws everything itself in OnPaint with double buffering, and
            // ResizeRedraw repaints on resize because the layout depends on the width.
            this.SetStyle(ControlStyles.UserPaint|ControlStyles.AllPaintingInWmPaint|ControlStyles.ResizeRedraw|ControlStyles.OptimizedDoubleBuffer, true);

            InitializeComponent();
            // Both boxes stay hidden until a click on the title or description area; while hidden,
            // OnPaint draws the text in their place.
            tbDescription.Visible = false;
            tbTitle.Visible = false;

            //needed for left border align
            tbTitle.Font = new Font(SystemFonts.MessageBoxFont.FontFamily, 12, FontStyle.Regular);
        }
        public void SetRecordInfo(IRecordInfo recordInfo)
        {
            // Only stores the reference; nothing is invalidated here, so the new record shows on
            // the next paint.
            _recordInfo = recordInfo;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            
            Rectangle r = this.ClientRectangle;

            // A zero-sized client area skips layout entirely, so the hit rectangles and
            // AutoScrollMinSize keep their previous values.
            if (r.Width == 0 || r.Height == 0)
            {
                return;
            }

            // Leaves a 10 px margin on each side, e.g. a 650 px wide panel gives 630 px for text,
            // boxes and group frames.
            int tbWidth = r.Width-20;

            // AutoScrollPosition is negative when scrolled, so this shifts all drawing up or left;
            // the TextRenderer calls pass PreserveGraphicsTranslateTransform so they honour the
            // shift.
            g.TranslateTransform(AutoScrollPosition.X, AutoScrollPosition.Y);

            
            // The background is stretched to at least the scrollable content size so the gradient
            // also covers the part scrolled into view.
            Rectangle bk = r;
            if (bk.Width < AutoScrollMinSize.Width)
            {
                bk.Width = AutoScrollMinSize.Width;
            }
            if (bk.Height < AutoScrollMinSize.Height)
            {
                bk.Height = AutoScrollMinSize.Height;
            }
            using (LinearGradientBrush brush = new LinearGradientBrush(bk, SystemColors.ControlLightLight,
                Utility.GetLighterColor(SystemColors.ControlLightLight, -40), LinearGradientMode.Vertical))
            {
                g.FillRectangle(brush, bk);
            }
           
            // Running layout rectangle starting at (10,10); each section moves it down by its own
            // height.
            Rectangle client = new Rectangle(10, 10, tbWidth, r.Height);
            titleRectangle.Y = client.Y;
            titleRectangle.X = client.X;

            //move text box (if visible) for title
            tbTitle.Top = client.Top - 2;
            tbTitle.Left = client.Left;
            tbTitle.Width = tbWidth;

            Color color;
            if (_titleRectHovered)
            {
                color = SystemColors.HotTrack;
            }
            else
            {
                color = SystemColors.ControlDarkDark;
            }
            // The painted title is skipped while the title box is open, because the box sits at
            // the same place.
            if (!tbTitle.Visible)
            {
                using (Font titleFont = new Font(SystemFonts.MessageBoxFont.FontFamily, 16))
                {
                    TextRenderer.DrawText(g, _recordInfo.Name, titleFont, client, color, TextFormatFlags.ExpandTabs | TextFormatFlags.PreserveGraphicsTranslateTransform | TextFormatFlags.NoPadding);
                    g.MeasureString(_recordInfo.Name, titleFont);
                }
            }
            // The title takes a fixed 26 px band, so the title hit area spans y 10 to 36.
            client.Offset(0, 26);

            titleRectangle.Width = client.Width;
            titleRectangle.Height = client.Y - titleRectangle.Y;
            // The details line is not clickable; after it the rectangle moves 22 px down, so the
            // description starts at y 58 unscrolled.
            using (Font subtitleFont = new Font(SystemFonts.MessageBoxFont.FontFamily, 12))
            {
                TextRenderer.DrawText(g, _recordInfo.Details, subtitleFont, client, SystemColors.ControlDarkDark, TextFormatFlags.PreserveGraphicsTranslateTransform | TextFormatFlags.NoPadding);
                client.Offset(0, 22);

                //move text box (if visible) for description
                tbDescription.Top = client.Top;
                tbDescription.Left = client.Left;
                tbDescription.Width = tbWidth;
            }

            descRectangle.Y = client.Y;
            descRectangle.X = client.X;
            if (!tbDescription.Visible)
            {
                if (_descRectHovered)
                {
                    color = SystemColors.HotTrack;
                }
                else
                {
                    color = SystemColors.ControlDarkDark;
                }
                string desc = _recordInfo.CustomDescription;
                Font descFont = null;
                Rectangle textRect = client;
                // An empty description shows a localised italic prompt with an arrow image, and
                // the text starts img.Width + 4 px to the right of the image.
                if (string.IsNullOrEmpty(desc))
                {
                    desc = Localization.GetString("ToolTipClickToChangeDescription");
                    descFont = new Font(SystemFonts.MessageBoxFont.FontFamily, 11, FontStyle.Italic);
                    var img = Resources.GreenArrow;
                    g.DrawImage(img, client.Left, client.Top + 3, img.Width, img.Height);

                    //move text behind image
                    textRect.X += img.Width + 4;
                    textRect.Width -= img.Width + 4;
                }
                else
                {
                    descFont = new Font(SystemFonts.MessageBoxFont.FontFamily, 11);
                }
                // Measures the height of the wrapped text at its drawn width so the groups start below its
                // last line.
                SizeF sz = TextRenderer.MeasureText(g, desc, descFont, new Size(textRect.Width, 15), TextFormatFlags.ExpandTabs | TextFormatFlags.WordBreak | TextFormatFlags.PreserveGraphicsTranslateTransform | TextFormatFlags.NoPadding);
                TextRenderer.DrawText(g, desc, descFont, textRect, color, TextFormatFlags.ExpandTabs | TextFormatFlags.WordBreak | TextFormatFlags.PreserveGraphicsTranslateTransform | TextFormatFlags.NoPadding);
                descFont.Dispose();
                // The next section starts 10 px below the measured text, e.g. a 30 px tall
                // description at y 58 moves the groups to y 98.
                client.Offset(0, (int)sz.Height + 10);
            }
            else
            {
                // While the description box is open, the layout continues 5 px below the box so
                // the groups don't draw under it.
                client.Y = tbDescription.Bottom + 5;
            }
            descRectangle.Width = client.Width;
            // The description hit area covers the text plus the gap below it, or the open box,
            // from y 58 down to where the groups begin.
            descRectangle.Height = client.Y - descRectangle.Y;
            // Each group gets a 5 px gap, a highlighted header band, its items indented by 5 px
            // one per line, and a frame drawn around header and items.
            foreach (IInfoGroup group in _recordInfo.InfoGroups)
            {
                client.Offset(0, 5);
                var groupRect = client;
                g.FillRectangle(SystemBrushes.Highlight, new Rectangle(client.X, client.Y, tbWidth, SystemFonts.MessageBoxFont.Height + 3));
                using (Font font = new Font(SystemFonts.MessageBoxFont.FontFamily, SystemFonts.MessageBoxFont.SizeInPoints + 1))
                {
                    TextRenderer.DrawText(g, group.Name, font, client, SystemColors.HighlightText, TextFormatFlags.PreserveGraphicsTranslateTransform);
                    client.Offset(5, font.Height + 4);
                }
                foreach (IInfoItem item in group.InfoItems)
                {
                    string toDisplay = item.Name;
                    // An item with a null Value shows only its name; otherwise it reads "Name:
                    // Value".
                    if (item.Value!=null)
                    {
                        toDisplay += ": "+item.Value;
                    }
                    TextRenderer.DrawText(g, toDisplay, SystemFonts.MessageBoxFont, client, SystemColors.ControlText, TextFormatFlags.PreserveGraphicsTranslateTransform);
                    client.Offset(0, SystemFonts.MessageBoxFont.Height + 2);
                }
                client.Offset(-5, 0);
                // The frame runs from the top of the header down to the line after the last item.
                g.DrawRectangle(SystemPens.Highlight, new Rectangle(groupRect.X, groupRect.Y, tbWidth, client.Y - groupRect.Y));
            }
            // The content height plus a 20 px bottom margin becomes the scroll size; it is only
            // assigned when it differs from the current one.
            Size newclientsize = new Size(tbWidth, client.Y - ClientRectangle.Y+20);
            if (newclientsize!=AutoScrollMinSize)
            {
                AutoScrollMinSize = newclientsize;
            }
        }

        /// <summary>
        /// Escape closes whichever box is open and discards the typed text.
        /// </summary>
        private void tb_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == 27)//escape
            {
                if (tbDescription.Visible)
                {
                    CommitDescriptionEdits(false);
                }
                if (tbTitle.Visible)
                {
                    CommitTitleEdits(false);
                }
            }
            // Enter only ends a title edit; clearing the active control takes focus off the box,
            // so its Leave handler commits the name. In the multiline description Enter still
            // inserts a line break.
            if (e.KeyChar == '\r' && sender == tbTitle)
            {
                ActiveControl = null;
            }
        }

        /// <summary>
        /// Repaints so the painted text reappears or is hidden when a box closes or opens.
        /// </summary>
        private void tb_VisibleChanged(object sender, EventArgs e)
        {
            Invalidate();
        }
        private void tbDescription_Leave(object sender, EventArgs e)
        {
            CommitDescriptionEdits(true);
        }
        private void tbTitle_Leave(object sender, EventArgs e)
        {
            CommitTitleEdits(true);
        }

        /// <summary>
        /// Any open edit is committed first, so clicking elsewhere on the panel saves it before a
        /// new hit test runs.
        /// </summary>
        private void RecordInfoPanel_MouseDown(object sender, MouseEventArgs e)
        {
            if (tbDescription.Visible)
            {

                CommitDescriptionEdits(true);
            }
            else if (tbTitle.Visible)
            {
                CommitTitleEdits(true);
            }

            var mousePos = PointToClient(Control.MousePosition);
            // Turns the client point into content coordinates: scrolled down by 50,
            // AutoScrollPosition.Y is -50, so a click at client y 20 tests content y 70.
            mousePos.Offset(-AutoScrollPosition.X, -AutoScrollPosition.Y);

            //opening new title/desription edit
            if (descRectangle.Contains(mousePos))
            {
                tbDescription.Text = _recordInfo.CustomDescription;
                tbDescription.Enabled = true;
                tbDescription.Visible = true;
                CommandManager.Execute(new TextBoxVisibleCommand(tbDescription));
                OnStartedEditing();
                //makes annying select all
                tbDescription.Focus();
            }
            else if (titleRectangle.Contains(mousePos))
            {
                // The title box opens filled with the current name with all of it selected.
                tbTitle.Text = _recordInfo.Name;
                tbTitle.Enabled = true;
                tbTitle.Visible = true;
                tbTitle.SelectionStart = 0;
                tbTitle.SelectionLength = tbTitle.Text.Length;
                CommandManager.Execute(new TextBoxVisibleCommand(tbTitle));
                OnStartedEditing();

                //makes annying select all
                tbTitle.Focus();
            }
        }

        /// <summary>
        /// Hiding the focused box and clearing the active control can raise the box's Leave event,
        /// which calls back in here; the flag makes that nested call return at once. The text is
        /// read before the box is hidden, a false argument drops it, and the finally block clears
        /// the flag even if the command throws.
        /// </summary>
        private void CommitTitleEdits(bool assignNewValue)
        {
            if (_commitTitleInProgress)
            {
                return;
            }

            try
            {
                _commitTitleInProgress = true;
                
                string sel = tbTitle.Text;
                tbTitle.Visible = false;
                tbTitle.Enabled = false;
                CommandManager.ValidateUndoStack();
                if (assignNewValue)
                {
                    CommandManager.Execute(new PropertyChangeCommand(_recordInfo, "Name", Localization.GetString("CommandChangeRecordName"), sel));
                }
                ActiveControl = null;
                OnStartedEditing();
            }
            finally
            {
                _commitTitleInProgress = false;

            }
        }

        /// <summary>
        /// Same steps as the title commit, writing CustomDescription with its own guard flag so the
        /// two commits don't block each other.
        /// </summary>
        private void CommitDescriptionEdits(bool assignNewValue)
        {
            if (_commitDescInProgress)
            {
                return;
            }
            try
            {
                _commitDescInProgress = true;
                string sel = tbDescription.Text;

                tbDescription.Visible = false;
                tbDescription.Enabled = false;
                CommandManager.ValidateUndoStack();
                if (assignNewValue)
                {
                    CommandManager.Execute(new PropertyChangeCommand(_recordInfo, "CustomDescription", Localization.GetString("CommandChangeDescription"), sel));
                }
                ActiveControl = null;
                OnStartedEditing();
            }
            finally
            {
                _commitDescInProgress = false;

            }
        }

        /// <summary>
        /// Hover states from the last mouse move; OnPaint reads them to pick the HotTrack colour.
        /// </summary>
        bool _descRectHovered, _titleRectHovered;
        public event EventHandler StartedEditing;
        protected void OnStartedEditing()
        {
            var evt = StartedEditing;
            if (evt != null)
            {
                evt(this, null);
            }
        }
        private void RecordInfoPanel_MouseMove(object sender, MouseEventArgs e)
        {
            var mousePos = PointToClient(Control.MousePosition);
            mousePos.Offset(-AutoScrollPosition.X, -AutoScrollPosition.Y);
            // Only an area whose hover state flipped is invalidated, shifted back into client
            // coordinates by adding AutoScrollPosition.
            bool titleHovered = titleRectangle.Contains(mousePos),  descHovered=descRectangle.Contains(mousePos);
            if (titleHovered != _titleRectHovered)
            {
                Rectangle invTitle = titleRectangle;
                invTitle.Offset(AutoScrollPosition);
                Invalidate(invTitle);
            }
            if (descHovered != _descRectHovered)
            {
                Rectangle invDesc = descRectangle;
                invDesc.Offset(AutoScrollPosition);
                Invalidate(invDesc);
            }
            _titleRectHovered = titleHovered;
            _descRectHovered = descHovered;
            if (_titleRectHovered || _descRectHovered)
            {
                Cursor = Cursors.Hand;
            }
            else
            {
                Cursor = Cursors.Default;
            }
        }

        private void RecordInfoPanel_MouseLeave(object sender, EventArgs e)
        {
            // MouseMove reads Control.MousePosition rather than its event arguments, so passing
            // null works and the hover states are recomputed for the pointer's current position.
            RecordInfoPanel_MouseMove(sender, null);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Both boxes share the KeyPress and VisibleChanged handlers, while each has its own Leave
        /// handler that commits its edit.
        /// </summary>
        private void InitializeComponent()
        {
            this.tbDescription = new System.Windows.Forms.TextBox();
            this.tbTitle = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // tbDescription
            // 
            this.tbDescription.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.tbDescription.Location = new System.Drawing.Point(14, 78);
            this.tbDescription.Multiline = true;
            this.tbDescription.Name = "tbDescription";
            this.tbDescription.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.tbDescription.Size = new System.Drawing.Size(622, 106);
            this.tbDescription.TabIndex = 0;
            this.tbDescription.VisibleChanged += new System.EventHandler(this.tb_VisibleChanged);
            this.tbDescription.Leave += new System.EventHandler(this.tbDescription_Leave);
            this.tbDescription.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tb_KeyPress);
            // 
            // tbTitle
            // 
            this.tbTitle.Location = new System.Drawing.Point(14, 29);
            this.tbTitle.Name = "tbTitle";
            this.tbTitle.Size = new System.Drawing.Size(622, 20);
            this.tbTitle.TabIndex = 1;
            this.tbTitle.VisibleChanged += new System.EventHandler(this.tb_VisibleChanged);
            this.tbTitle.Leave += new System.EventHandler(this.tbTitle_Leave);
            this.tbTitle.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tb_KeyPress);
            // 
            // RecordInfoPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tbTitle);
            this.Controls.Add(this.tbDescription);
            this.Name = "RecordInfoPanel";
            this.Size = new System.Drawing.Size(650, 495);
            this.MouseLeave += new System.EventHandler(this.RecordInfoPanel_MouseLeave);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.RecordInfoPanel_MouseMove);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.RecordInfoPanel_MouseDown);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
