/*
 * Panel that holds a single custom grid, handing it to the base class as the docked control and
 * exposing it publicly as DataGridView for callers to fill. The grid has no row headers and shades
 * alternating rows light gray.
 */
using System.Windows.Forms;

namespace Elsalix.PowerView.Analyzer
{
    public class Table : AdditionalInfoPanel
    {
        private System.ComponentModel.IContainer components;
        private Elsalix.PowerView.Controls.CustomGridView customGridView1;

        public Table()
            : base()
        {
            InitializeComponent();
        }
        /// <summary>
        /// The base AdditionalInfoPanel gets the grid through this override.
        /// </summary>
        protected override Control DockedControl
        {
            get
            {
                return this.customGridView1;
            }
        }

        public Controls.CustomGridView DataGridView
        {
            get
            {
                return customGridView1;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle alternatingRowStyle = new System.Windows.Forms.DataGridViewCellStyle();
            this.customGridView1 = new Elsalix.PowerView.Controls.CustomGridView();
            ((System.ComponentModel.ISupportInitialize)(this.customGridView1)).BeginInit();
            this.SuspendLayout();
            // 
            // customGridView1
            // 
            alternatingRowStyle.BackColor = System.Drawing.Color.LightGray;
            alternatingRowStyle.ForeColor = System.Drawing.Color.Black;
            this.customGridView1.AlternatingRowsDefaultCellStyle = alternatingRowStyle;
            this.customGridView1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.customGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.customGridView1.ColumnHeadersRowSpan = 0;
            this.customGridView1.Location = new System.Drawing.Point(0, 0);
            this.customGridView1.Name = "customGridView1";
            this.customGridView1.RowHeadersVisible = false;
            this.customGridView1.Size = new System.Drawing.Size(527, 466);
            this.customGridView1.TabIndex = 0;
            this.customGridView1.VirtualModeRowHeaders = false;
            // 
            // Table
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.customGridView1);
            this.Name = "Table";
            this.Size = new System.Drawing.Size(527, 466);
            ((System.ComponentModel.ISupportInitialize)(this.customGridView1)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
