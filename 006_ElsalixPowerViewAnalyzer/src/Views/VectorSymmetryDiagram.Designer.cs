namespace Elsalix.PowerView.Analyzer.Views
{
    partial class VectorSymmetryDiagram
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.symmetryTable = new System.Windows.Forms.DataGridView();
            this.phaseTable = new System.Windows.Forms.DataGridView();
            this.symmetryDiagram = new Elsalix.PowerView.Controls.VectorDiagram();
            this.phaseDiagram = new Elsalix.PowerView.Controls.VectorDiagram();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.symmetryTable)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.phaseTable)).BeginInit();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.symmetryTable);
            this.splitContainer1.Panel1.Controls.Add(this.symmetryDiagram);
            this.splitContainer1.Panel1MinSize = 0;
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.phaseTable);
            this.splitContainer1.Panel2.Controls.Add(this.phaseDiagram);
            this.splitContainer1.Panel2MinSize = 0;
            this.splitContainer1.Size = new System.Drawing.Size(754, 634);
            this.splitContainer1.SplitterDistance = 372;
            this.splitContainer1.TabIndex = 0;
            // 
            // symmetryTable
            // 
            this.symmetryTable.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.symmetryTable.BackgroundColor = System.Drawing.Color.White;
            this.symmetryTable.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.symmetryTable.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.symmetryTable.Location = new System.Drawing.Point(0, 512);
            this.symmetryTable.Name = "symmetryTable";
            this.symmetryTable.Size = new System.Drawing.Size(372, 120);
            this.symmetryTable.TabIndex = 3;
            // 
            // phaseTable
            // 
            this.phaseTable.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.phaseTable.BackgroundColor = System.Drawing.Color.White;
            this.phaseTable.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.phaseTable.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.phaseTable.Location = new System.Drawing.Point(0, 512);
            this.phaseTable.Name = "phaseTable";
            this.phaseTable.Size = new System.Drawing.Size(378, 120);
            this.phaseTable.TabIndex = 2;
            // 
            // symmetryDiagram
            // 
            this.symmetryDiagram.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.symmetryDiagram.AxisTextColor = System.Drawing.Color.DarkGray;
            this.symmetryDiagram.Location = new System.Drawing.Point(0, 0);
            this.symmetryDiagram.MajorGridlinesColor = System.Drawing.Color.DarkGray;
            this.symmetryDiagram.MinorGridlinesColor = System.Drawing.Color.LightGray;
            this.symmetryDiagram.Name = "symmetryDiagram";
            this.symmetryDiagram.Size = new System.Drawing.Size(372, 506);
            this.symmetryDiagram.TabIndex = 0;
            // 
            // phaseDiagram
            // 
            this.phaseDiagram.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.phaseDiagram.AxisTextColor = System.Drawing.Color.DarkGray;
            this.phaseDiagram.Location = new System.Drawing.Point(0, 0);
            this.phaseDiagram.MajorGridlinesColor = System.Drawing.Color.DarkGray;
            this.phaseDiagram.MinorGridlinesColor = System.Drawing.Color.LightGray;
            this.phaseDiagram.Name = "phaseDiagram";
            this.phaseDiagram.Size = new System.Drawing.Size(378, 506);
            this.phaseDiagram.TabIndex = 1;
            // 
            // VectorSymmetryDiagram
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer1);
            this.Name = "VectorSymmetryDiagram";
            this.Size = new System.Drawing.Size(754, 634);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.symmetryTable)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.phaseTable)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.SplitContainer splitContainer1;
        private Elsalix.PowerView.Controls.VectorDiagram symmetryDiagram;
        private Elsalix.PowerView.Controls.VectorDiagram phaseDiagram;
        private System.Windows.Forms.DataGridView symmetryTable;
        private System.Windows.Forms.DataGridView phaseTable;
    }
}
