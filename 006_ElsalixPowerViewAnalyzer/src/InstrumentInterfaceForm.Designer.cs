namespace Elsalix.PowerView.Analyzer
{
	partial class InstrumentInterfaceForm
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InstrumentInterfaceForm));
			this.flowLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
			this.btnRetry = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.chkSelectAll = new System.Windows.Forms.CheckBox();
			this.btnDownload = new System.Windows.Forms.Button();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			this.SuspendLayout();
			// 
			// flowLayoutPanel
			// 
			resources.ApplyResources(this.flowLayoutPanel, "flowLayoutPanel");
			this.flowLayoutPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.flowLayoutPanel.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
			this.flowLayoutPanel.Name = "flowLayoutPanel";
			// 
			// btnRetry
			// 
			resources.ApplyResources(this.btnRetry, "btnRetry");
			this.btnRetry.Name = "btnRetry";
			this.btnRetry.UseVisualStyleBackColor = true;
			this.btnRetry.Click += new System.EventHandler(this.btnRetry_Click);
			// 
			// btnCancel
			// 
			resources.ApplyResources(this.btnCancel, "btnCancel");
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			this.btnCancel.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Download_KeyDown);
			// 
			// chkSelectAll
			// 
			resources.ApplyResources(this.chkSelectAll, "chkSelectAll");
			this.chkSelectAll.AutoCheck = false;
			this.chkSelectAll.Name = "chkSelectAll";
			this.chkSelectAll.ThreeState = true;
			this.chkSelectAll.UseVisualStyleBackColor = true;
			this.chkSelectAll.Click += new System.EventHandler(this.chkSelectAll_Click);
			this.chkSelectAll.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Download_KeyDown);
			// 
			// btnDownload
			// 
			resources.ApplyResources(this.btnDownload, "btnDownload");
			this.btnDownload.Image = global::Elsalix.PowerView.Analyzer.Properties.Resources.WelcomeDownload;
			this.btnDownload.Name = "btnDownload";
			this.btnDownload.UseVisualStyleBackColor = true;
			this.btnDownload.Click += new System.EventHandler(this.btnDownload_Click);
			this.btnDownload.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Download_KeyDown);
			// 
			// pictureBox1
			// 
			this.pictureBox1.Image = global::Elsalix.PowerView.Analyzer.Properties.Resources.WelcomeDownload;
			resources.ApplyResources(this.pictureBox1, "pictureBox1");
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.TabStop = false;
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// InstrumentInterfaceForm
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.label1);
			this.Controls.Add(this.pictureBox1);
			this.Controls.Add(this.btnDownload);
			this.Controls.Add(this.chkSelectAll);
			this.Controls.Add(this.flowLayoutPanel);
			this.Controls.Add(this.btnRetry);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.label2);
			this.DoubleBuffered = true;
			this.Name = "InstrumentInterfaceForm";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Download_FormClosing);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Download_KeyDown);
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel;
		private System.Windows.Forms.Button btnRetry;
		private System.Windows.Forms.CheckBox chkSelectAll;
		private System.Windows.Forms.Button btnDownload;
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
	}
}
