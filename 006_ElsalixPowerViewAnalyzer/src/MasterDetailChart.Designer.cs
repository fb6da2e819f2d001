namespace Elsalix.PowerView.Analyzer
{
	partial class MasterDetailChart
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		private System.Windows.Forms.SplitContainer _splitter;
		private ChartPanel _chartMaster;
		private System.Windows.Forms.TabControl _tabsContainer;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this._splitter = new System.Windows.Forms.SplitContainer();
			this._chartMaster = new Elsalix.PowerView.Analyzer.ChartPanel();
			this._tabsContainer = new System.Windows.Forms.TabControl();
			this._splitter.Panel1.SuspendLayout();
			this._splitter.Panel2.SuspendLayout();
			this._splitter.SuspendLayout();
			this.SuspendLayout();
			// 
			// _splitter
			// 
			this._splitter.Dock = System.Windows.Forms.DockStyle.Fill;
			this._splitter.Location = new System.Drawing.Point(0, 0);
			this._splitter.Name = "_splitter";
			this._splitter.Orientation = System.Windows.Forms.Orientation.Horizontal;

			// 
			// splitter.Panel1
			// 
			this._splitter.Panel1.Controls.Add(this._chartMaster);
			// 
			// splitter.Panel2
			// 
			this._splitter.Panel2.Controls.Add(this._tabsContainer);

			this._splitter.Size = new System.Drawing.Size(924, 709);
			this._splitter.SplitterDistance = 323;
			this._splitter.TabIndex = 0;
			// 
			// chartMaster
			// 
			this._chartMaster.Dock = System.Windows.Forms.DockStyle.Fill;
			this._chartMaster.Location = new System.Drawing.Point(0, 0);
			this._chartMaster.Name = "_chartMaster";
			this._chartMaster.Size = new System.Drawing.Size(924, 323);
			this._chartMaster.TabIndex = 0;
            // 
            // tabControl1
            // 
            this._tabsContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tabsContainer.Location = new System.Drawing.Point(0, 0);
            this._tabsContainer.Name = "tabControl1";
            this._tabsContainer.SelectedIndex = 0;
            this._tabsContainer.Size = new System.Drawing.Size(924, 382);
            this._tabsContainer.TabIndex = 0;
			// 
			// MasterDetailChart
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this._splitter);
			this.Name = "MasterDetailChart";
			this.Size = new System.Drawing.Size(924, 709);
			this._splitter.Panel1.ResumeLayout(false);
			this._splitter.Panel2.ResumeLayout(false);
			this._splitter.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		#endregion
	}
}
