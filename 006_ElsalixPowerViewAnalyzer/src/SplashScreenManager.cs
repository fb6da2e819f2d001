/*
 * Owns one splash form: it creates the form, shows it on request, and when its support link is
 * clicked opens the vendor web page with Process.Start. When the form closes, the handlers are
 * detached and the reference is set to null, so later ShowSplashScreen calls do nothing and
 * Dispose skips the form.
 */
using System;
using System.Diagnostics;

using Elsalix.PowerView.Common;
using Elsalix.PowerView.Presentation;

namespace Elsalix.PowerView.Analyzer
{
	internal class SplashScreenManager : IDisposable
	{
		private SplashScreen _splashScreen;

		public SplashScreenManager()
		{
			_splashScreen = new SplashScreen();
			// attach handlers
			AttachHandlers();
		}

		private void AttachHandlers()
		{
			if (_splashScreen != null)
			{
				_splashScreen.FormClosed += new System.Windows.Forms.FormClosedEventHandler(splashScreen_FormClosed);
				// With this handler attached, the form sees a subscriber and does not fall back to
				// starting the page itself.
				_splashScreen.SupportLinkClicked += new EventHandler(splashScreen_SupportLinkClicked);
			}
		}

		private void DetachHandlers()
		{
			if (_splashScreen != null)
			{
				_splashScreen.FormClosed -= new System.Windows.Forms.FormClosedEventHandler(splashScreen_FormClosed);
				_splashScreen.SupportLinkClicked -= new EventHandler(splashScreen_SupportLinkClicked);
			}
		}

		private void splashScreen_FormClosed(object sender, System.Windows.Forms.FormClosedEventArgs e)
		{
			// detach handlers
			DetachHandlers();
			// clean member
			_splashScreen = null;
		}

		private void splashScreen_SupportLinkClicked(object sender, EventArgs e)
		{
			// An exception from Process.Start is logged here rather than passed back to the form's
			// link handler.
			try
			{
				System.Diagnostics.Process.Start(Localization.ApplicationVendorWebPage);
			}
			catch(Exception ex)
			{
				Log.WriteException(this, ex);
			}
		}

		public void ShowSplashScreen()
		{
			if (_splashScreen != null)
			{
				_splashScreen.Show();
			}
		}

		public void Dispose()
		{
			Log.DestructorStarted(this);
			// detach handlers
			DetachHandlers();
			// The field is already null if the form closed earlier, so only a form that is still
			// open gets disposed here.
			if (_splashScreen != null)
			{
				_splashScreen.Dispose();
			}

			Log.ObjectDisposed(this);
		}
	}
}
