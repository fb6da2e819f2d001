using System.Windows.Forms;
using Elsalix.PowerView.Common;
using Elsalix.PowerView.Connections;
using Elsalix.PowerView.Controls;
using Elsalix.PowerView.Instrument;
using Elsalix.PowerView.PQ;
using Elsalix.PowerView.Presentation;

namespace Elsalix.PowerView.Analyzer
{
	partial class FirmwareUpdater
	{
		private System.ComponentModel.IContainer components = null;

		private ComboBox uxConnType;
		private ComboBox uxPorts;
		private Button startButton;
		private ComboBox uxBaudRates;
		private Label statusLabel;
		private ProgressBar progressBar;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if ( disposing && ( components != null ) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FirmwareUpdater));
			this.uxConnType = new ComboBox();
			this.uxPorts = new ComboBox();
			this.startButton = new Button();
			this.uxBaudRates = new ComboBox();
			this.statusLabel = new Label();
			this.progressBar = new ProgressBar();
			this.SuspendLayout();
			// 
			// uxConnType
			// 
			this.uxConnType.AccessibleDescription = null;
			this.uxConnType.AccessibleName = null;
			resources.ApplyResources(this.uxConnType, "uxConnType");
			this.uxConnType.BackgroundImage = null;
			this.uxConnType.DropDownStyle = ComboBoxStyle.DropDownList;
			this.uxConnType.Font = null;
			this.uxConnType.FormattingEnabled = true;
			this.uxConnType.Name = "uxConnType";
			// 
			// uxPorts
			// 
			this.uxPorts.AccessibleDescription = null;
			this.uxPorts.AccessibleName = null;
			resources.ApplyResources(this.uxPorts, "uxPorts");
			this.uxPorts.BackgroundImage = null;
			this.uxPorts.DropDownStyle = ComboBoxStyle.DropDownList;
			this.uxPorts.Font = null;
			this.uxPorts.FormattingEnabled = true;
			this.uxPorts.Name = "uxPorts";
			// 
			// startButton
			// 
			this.startButton.AccessibleDescription = null;
			this.startButton.AccessibleName = null;
			resources.ApplyResources(this.startButton, "startButton");
			this.startButton.BackgroundImage = null;
			this.startButton.ForeColor = System.Drawing.Color.Green;
			this.startButton.Name = "startButton";
			this.startButton.UseVisualStyleBackColor = true;
			this.startButton.Click += new System.EventHandler(this.startButton_Click);
			// 
			// uxBaudRates
			// 
			this.uxBaudRates.AccessibleDescription = null;
			this.uxBaudRates.AccessibleName = null;
			resources.ApplyResources(this.uxBaudRates, "uxBaudRates");
			this.uxBaudRates.BackgroundImage = null;
			this.uxBaudRates.DropDownStyle = ComboBoxStyle.DropDownList;
			this.uxBaudRates.Font = null;
			this.uxBaudRates.FormattingEnabled = true;
			this.uxBaudRates.Name = "uxBaudRates";
			// 
			// statusLabel
			// 
			this.statusLabel.AccessibleDescription = null;
			this.statusLabel.AccessibleName = null;
			resources.ApplyResources(this.statusLabel, "statusLabel");
			this.statusLabel.BackColor = System.Drawing.Color.Transparent;
			this.statusLabel.ForeColor = System.Drawing.Color.FromArgb(0, 80, 130);
			this.statusLabel.Name = "statusLabel";
			// 
			// progressBar
			// 
			this.progressBar.AccessibleDescription = null;
			this.progressBar.AccessibleName = null;
			resources.ApplyResources(this.progressBar, "progressBar");
			this.progressBar.BackgroundImage = null;
			this.progressBar.Font = null;
			this.progressBar.Name = "progressBar";
			// 
			// FirmwareUpdater
			// 
			this.AccessibleDescription = null;
			this.AccessibleName = null;
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			resources.ApplyResources(this, "$this");
			this.BackgroundImage = null;
			this.Controls.Add(this.progressBar);
			this.Controls.Add(this.statusLabel);
			this.Controls.Add(this.uxConnType);
			this.Controls.Add(this.uxBaudRates);
			this.Controls.Add(this.uxPorts);
			this.Controls.Add(this.startButton);
			this.Font = null;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = null;
			this.MaximizeBox = false;
			this.Name = "FirmwareUpdater";
			this.ResumeLayout(false);
		}

		#endregion
	}
}
