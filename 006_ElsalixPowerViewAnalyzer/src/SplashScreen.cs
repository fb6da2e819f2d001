using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;

using Elsalix.PowerView.Common;
using Elsalix.PowerView.Presentation;

namespace Elsalix.PowerView.Analyzer
{
	/// <summary>
	/// SplashScreen.
	/// </summary>
	public partial class SplashScreen : Form
	{
		#region Fields
		/// <summary>
		/// Set this flag when the form is closing.
		/// </summary>
		private bool closing = false;
		/// <summary>
		/// Event that holds web page user clicks on.
		/// </summary>
		private EventHandler linkClicked = null;

		#endregion

		public event EventHandler SupportLinkClicked
		{
			add { linkClicked += value; }
			remove { linkClicked -= value; }
		}

		/// <summary>
		/// Subscribers replace the default action: the vendor page opens here only when no handler
		/// is attached.
		/// </summary>
		protected void OnSupportLinkClicked()
		{
			if (linkClicked != null)
			{
				linkClicked(this, EventArgs.Empty);
			}
			else
			{
				// open default web page
				System.Diagnostics.Process.Start(Localization.ApplicationVendorWebPage);
			}
		}

		public SplashScreen()
		{
			Font = SystemFonts.MessageBoxFont;
			AutoScaleMode = AutoScaleMode.None;
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			lblVersion.Text = Localization.GetApplicationNameAndFullVersion();
			lblWindows.Text = Utility.CurrentWindowsVersionWithSP;
			// labels
			lblVersion.Font = new Font(lblVersion.Font, FontStyle.Bold);
			// link label
			lblSupport.Text = Localization.GetWebSupportText(Localization.ApplicationVendorWebPage);
			// The link covers only the web address inside the support text, not the surrounding
			// words.
			lblSupport.LinkArea = new LinkArea(lblSupport.Text.IndexOf(Localization.ApplicationVendorWebPage),
				Localization.ApplicationVendorWebPage.Length);
			// timer
			timerCloseMe.Interval = 10000;
		}
		
		#region Non Vistual Methods
		/// <summary>
		/// Start closing.
		/// </summary>
		private void StartClosing()
		{
			if (closing)
				return;
			// set closing flag and start the animation
			closing = true;
			// Fade-out ticks at half the fade-in interval: 25 ms from the designer's 50, so about
			// nine 0.1 steps take some 0.23 s.
			timerAnimate.Interval /= 2;
			timerAnimate.Enabled = true;
		}
		#endregion

		#region Event Handlers
		
		protected override CreateParams CreateParams
		{
			[System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.LinkDemand, UnmanagedCode=true)]
			get 
			{
				CreateParams myCP = base.CreateParams;
				if (Utility.IsXpOrLater)
				{
					// 0x02000000 is WS_EX_COMPOSITED, which double-buffers painting of the window
					// and its children.
					myCP.ExStyle = myCP.ExStyle | 0x02000000;
				}

				return myCP;
			}
		}
		/// <summary>
		/// Fires after 10 s (set in the constructor), so an unclicked splash fades out on its own.
		/// </summary>
		private void timerCloseMe_Tick(object sender, EventArgs e)
		{
			// if the form is just openning, then start closing
			StartClosing();
		}

		private void timerAnimate_Tick(object sender, EventArgs e)
		{
			// check the closing flag
			if (closing)
			{
				if (this.Opacity > 0.1)
				{
					// decrement form's opacity
					this.Opacity -= 0.1;
				}
				else
				{
					// close animation timer when done
					timerAnimate.Enabled = false;
					// close the form
					this.Close();
				}
			}
			// otherwise the form is showing
			else
			{
				// Stops just below 1.0 since repeated 0.1 steps drift; about ten 50 ms ticks fade
				// in over some 0.5 s.
				if (this.Opacity < 0.98)
				{
					// increment form's opacity
					this.Opacity = this.Opacity + 0.1;
				}
				else
				{
					// stop the animation timer
					timerAnimate.Enabled = false;
				}
			}
		}
		
		private void SplashScreen_Load(object sender, EventArgs e)
		{
			timerAnimate.Enabled = true;
		}

		private void SplashScreen_Click(object sender, EventArgs e)
		{
			// start closing
			StartClosing();
		}

		private void lblSupport_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			// The link click also starts the fade-out, after the handler or default page has run.
			OnSupportLinkClicked();
			StartClosing();
		}
		
		/// <summary>
		/// Cleanup.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if (timerCloseMe != null)
			{
				timerCloseMe.Tick -= new EventHandler(timerCloseMe_Tick);
				timerCloseMe.Dispose();
				timerCloseMe = null;
			}

			if (timerAnimate != null)
			{
				timerAnimate.Tick -= new EventHandler(timerCloseMe_Tick);
				timerAnimate.Dispose();
				timerAnimate = null;
			}

			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#endregion
	}
}
