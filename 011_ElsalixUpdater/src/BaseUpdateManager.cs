/*
 * Abstract base for update managers. Derived classes supply login, version lookup, download and
 * stop, and they call the protected helpers to raise progress, exception and status events.
 */
using System;

namespace Elsalix.Updater
{
	abstract class BaseUpdateManager : IUpdateManager
	{
		#region Public methods
		public abstract bool Login();
		public abstract IVersionInfo GetNewVersionNumber();
		public abstract DownloadResult SaveReleaseToLocalFolder();
		public abstract void StopCurrentOperation();
		#endregion

		#region Events
		public event EventHandler<ProgressEventArgs> ProgressChanged;

		protected void OnProgressChanged(long bytesDownloaded, long bytesTotal)
		{
			// The handler is copied to a local first, so a subscriber leaving between the null
			// check and the call cannot cause a null invocation.
			var handler = ProgressChanged;
			if (handler != null) handler(this, new ProgressEventArgs(bytesDownloaded, bytesTotal));
		}

		public event EventHandler<ExceptionEventArgs> ExceptionThrown;

		protected void OnExceptionThrown(Exception exception)
		{
			var handler = ExceptionThrown;
			if (handler != null) handler(this, new ExceptionEventArgs(exception));
		}

		public event EventHandler<StatusEventArgs> StatusChanged;

		protected void OnStatusChanged(string status)
		{
			var handler = StatusChanged;
			if (handler != null) handler(this, new StatusEventArgs(status));
		}
		#endregion
	}
}
