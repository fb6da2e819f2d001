/*
 * Base user control that splits its area horizontally, with a warning strip in the top panel and a
 * subclass-supplied control filling the bottom panel. ShowInfoPanel fills in the warning title and
 * message and expands the top panel, and HideInfoPanel clears them and collapses it. On the first
 * Load, the subclass control is moved into the bottom panel, and then the handler unsubscribes
 * itself. Layout of this control and of the docked control is suspended around each change, so the
 * split and the docked control re-layout once rather than after every property set.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Elsalix.PowerView.Analyzer
{
    public abstract class AdditionalInfoPanel : UserControl
    {
        private FormWindowState _previousState;

        private IContainer components;
        private SplitContainer splitContainer1;
        private SimpleWarningPanel simpleWarningPanel1;

        /// <summary>
        /// Read from the constructor through HideInfoPanel, before a subclass constructor body has
        /// run, so it may return null there. HideInfoPanel guards against that; ShowInfoPanel does
        /// not.
        /// </summary>
        protected abstract Control DockedControl { get; }

        public AdditionalInfoPanel()
        {
            InitializeComponent();
            ResizeRedraw = true;
            // A new SplitContainer starts with Panel1 expanded, so this call does collapse the
            // warning strip at construction.
            HideInfoPanel();
            Load += AdditionalInfoPanel_Load;
        }

        private void AdditionalInfoPanel_Load(object sender, EventArgs e)
        {
            // Reparenting waits for Load because the subclass control may not exist yet while the
            // base constructor runs.
            DockedControl.Parent = ParentPanel;
            DockedControl.Dock = DockStyle.Fill;
            // ParentForm is read here, so the control must already be hosted on a form when it
            // loads.
            ParentForm.Resize += ParentForm_Resize;
            HideInfoPanel();
            // Unsubscribing keeps a repeated Load from reparenting again or adding a second Resize
            // subscription.
            Load -= AdditionalInfoPanel_Load;
        }

        private void ParentForm_Resize(object sender, EventArgs e)
        {
            
        }

        /// <summary>
        /// Bottom panel of the split; it hosts DockedControl and stays visible while the warning
        /// strip is collapsed.
        /// </summary>
        protected SplitterPanel ParentPanel
        {
            get { return splitContainer1.Panel2; }
        }

        /// <summary>
        /// There is no early return, so calling this while the strip is already shown simply
        /// replaces the title and hint. DockedControl must be non-null here.
        /// </summary>
        public void ShowInfoPanel(string message, string hint)
        {
            Control dockControl = DockedControl;
            try
            {
                SuspendLayout();
                dockControl.SuspendLayout();
                simpleWarningPanel1.Title = message;
                simpleWarningPanel1.Message = hint;
                simpleWarningPanel1.Visible = true;
                splitContainer1.Panel1Collapsed = false;
            }
            finally
            {
                dockControl.ResumeLayout();
                ResumeLayout();
            }
        }

        public void HideInfoPanel()
        {
            Control dockControl = DockedControl;
            // Returning when already collapsed makes repeated hides cheap, and it also skips the
            // text clearing below.
            if (splitContainer1.Panel1Collapsed)
                return;
            try
            {
                SuspendLayout();
                if (dockControl != null)
                    dockControl.SuspendLayout();
                simpleWarningPanel1.Visible = false;
                simpleWarningPanel1.Title = string.Empty;
                simpleWarningPanel1.Message = string.Empty;
                splitContainer1.Panel1Collapsed = true;
            }
            finally
            {
                if (dockControl != null)
                    dockControl.ResumeLayout();
                ResumeLayout();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
                if (ParentForm != null)
                    ParentForm.Resize -= ParentForm_Resize;
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.simpleWarningPanel1 = new SimpleWarningPanel();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer1.IsSplitterFixed = true;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.simpleWarningPanel1);
            this.splitContainer1.Panel1MinSize = 0;
            this.splitContainer1.Size = new System.Drawing.Size(593, 478);
            this.splitContainer1.SplitterDistance = 47;
            this.splitContainer1.TabIndex = 1;
            // 
            // simpleWarningPanel1
            // 
            this.simpleWarningPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.simpleWarningPanel1.Location = new System.Drawing.Point(0, 0);
            this.simpleWarningPanel1.Message = "";
            this.simpleWarningPanel1.Name = "simpleWarningPanel1";
            this.simpleWarningPanel1.Size = new System.Drawing.Size(593, 47);
            this.simpleWarningPanel1.TabIndex = 1;
            this.simpleWarningPanel1.Title = "";
            // 
            // AdditionalInfoPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer1);
            this.Name = "AdditionalInfoPanel";
            this.Size = new System.Drawing.Size(593, 478);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
