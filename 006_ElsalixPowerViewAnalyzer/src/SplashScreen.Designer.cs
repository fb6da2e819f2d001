using System;
using System.Drawing;
using System.Windows.Forms;

namespace Elsalix.PowerView.Analyzer
{
	public partial class SplashScreen
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Timer timerCloseMe;
		private System.Windows.Forms.Timer timerAnimate;
		private System.Windows.Forms.Label lblVersion;
		private System.Windows.Forms.Label lblWindows;
		private System.Windows.Forms.LinkLabel lblSupport;

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SplashScreen));
			this.timerCloseMe = new System.Windows.Forms.Timer(this.components);
			this.timerAnimate = new System.Windows.Forms.Timer(this.components);
			this.lblVersion = new System.Windows.Forms.Label();
			this.lblWindows = new System.Windows.Forms.Label();
			this.lblSupport = new System.Windows.Forms.LinkLabel();
			this.SuspendLayout();
			// 
			// timerCloseMe
			// 
			this.timerCloseMe.Enabled = true;
			this.timerCloseMe.Tick += new System.EventHandler(this.timerCloseMe_Tick);
			// 
			// timerAnimate
			// 
			this.timerAnimate.Enabled = true;
			this.timerAnimate.Interval = 50;
			this.timerAnimate.Tick += new System.EventHandler(this.timerAnimate_Tick);
			// 
			// lblVersion
			// 
			resources.ApplyResources(this.lblVersion, "lblVersion");
			this.lblVersion.BackColor = System.Drawing.Color.Transparent;
			this.lblVersion.ForeColor = System.Drawing.Color.SteelBlue;
			this.lblVersion.Name = "lblVersion";
			this.lblVersion.Click += new System.EventHandler(this.SplashScreen_Click);
			// 
			// lblWindows
			// 
			resources.ApplyResources(this.lblWindows, "lblWindows");
			this.lblWindows.BackColor = System.Drawing.Color.Transparent;
			this.lblWindows.ForeColor = System.Drawing.Color.SteelBlue;
			this.lblWindows.Name = "lblWindows";
			// 
			// lblSupport
			// 
			resources.ApplyResources(this.lblSupport, "lblSupport");
			this.lblSupport.ActiveLinkColor = System.Drawing.Color.White;
			this.lblSupport.BackColor = System.Drawing.Color.Transparent;
			this.lblSupport.ForeColor = System.Drawing.Color.SteelBlue;
			this.lblSupport.LinkColor = System.Drawing.Color.SteelBlue;
			this.lblSupport.Name = "lblSupport";
			this.lblSupport.TabStop = true;
			this.lblSupport.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lblSupport_LinkClicked);
			// 
			// SplashScreen
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.BackColor = System.Drawing.Color.White;
			this.BackgroundImage = Properties.VendorImages.SplashBitmap;
			this.ControlBox = false;
			this.Controls.Add(this.lblSupport);
			this.Controls.Add(this.lblWindows);
			this.Controls.Add(this.lblVersion);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "SplashScreen";
			this.Opacity = 0D;
			this.ShowIcon = false;
			this.TopMost = true;
			this.Load += new System.EventHandler(this.SplashScreen_Load);
			this.Click += new System.EventHandler(this.SplashScreen_Click);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
