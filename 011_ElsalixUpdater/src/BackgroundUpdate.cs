/*
 * Runs the updater's phases one step at a time on a below-normal-priority background thread:
 * checking for a newer version, downloading the release, and extracting it. Each outcome is
 * reported through events. A public call stores the requested step in _currentStep and starts
 * ThreadLoop, which performs the step through IUpdateManager and picks one result callback. When
 * the step ends, ThreadLoop raises Done on the worker thread and then posts that callback through
 * the AsyncOperation captured by the constructor. Stop sets ForceStop, which the login and
 * download steps check so that their results are dropped.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading;
using ICSharpCode.SharpZipLib.Zip;
using Elsalix.PowerView.Presentation;

namespace Elsalix.Updater
{
	public class BackgroundUpdate : IBackgroundUpdate
	{
		private Thread _bgThread;
		private IVersionInfo _installedVersion;
		private IUpdateManager _updateManager;
		/// <summary>
		/// Created in the constructor, so result callbacks are posted to the synchronization
		/// context of the constructing thread. StatusChanged, ProgressChanged and Done are raised
		/// on the worker thread instead.
		/// </summary>
		private AsyncOperation _asyncOperation;
		/// <summary>
		/// Set by a Download step and read by the following Unzip step. It is empty after a
		/// download whose result carried no string path.
		/// </summary>
		private string _pathToRelease;
		/// <summary>
		/// Idle lets DoWork start a step. ForceStop marks a stop or an error and makes a running
		/// step discard its result.
		/// </summary>
		private Step _currentStep;

		public BackgroundUpdate(IUpdateManager updateManager, IVersionInfo installedVersion)
		{
			_installedVersion = installedVersion;
			_updateManager = updateManager;
			_updateManager.ExceptionThrown += _updateManager_ExceptionThrown;
			_asyncOperation = AsyncOperationManager.CreateOperation(null);
		}

		/// <summary>
		/// Errors the manager reports through its event bypass ThreadLoop's catch blocks and go
		/// straight to OnError, which sets ForceStop.
		/// </summary>
		private void _updateManager_ExceptionThrown(object sender, ExceptionEventArgs e)
		{
			OnError(e.Exception.ToString() + ": " + e.Exception.Message);
		}

		#region Public methods
		public void Stop()
		{
			LogU.WriteLine(this, "Stopping");
			// When the object is idle or already stopping, Done is raised here directly. Otherwise
			// the worker sees ForceStop, and ThreadLoop raises Done when the step returns.
			if (_currentStep == Step.Idle || _currentStep == Step.ForceStop)
			{
				OnDone();
			}
			else
			{
				_currentStep = Step.ForceStop;
				_updateManager.StopCurrentOperation();
			}
		}

		public void CheckForUpdates()
		{
			DoWork(Step.Login);
		}

		public void DownloadNewVersion()
		{
			DoWork(Step.Download);
		}

		public void Unzip()
		{
			DoWork(Step.Unzip);
		}
		#endregion

		#region Background work
		private void DoWork(Step step)
		{
			// Only one step runs at a time. A call made while a step is active, or while ForceStop
			// is still set, is logged and dropped.
			if (_currentStep != Step.Idle)
			{
				LogU.WriteLine("Error! Current step is not Idle!");
				return;
			}
			_currentStep = step;
			// IsBackground keeps this thread from holding the process open at exit.
			_bgThread = new Thread(ThreadLoop);
			_bgThread.IsBackground = true;
			_bgThread.Priority = ThreadPriority.BelowNormal;
			_bgThread.Start();
		}

		private void ThreadLoop()
		{
			LogU.WriteLine(this, "Step before: ", _currentStep.ToString());

			var nextEvent = new NextEvent();
			switch (_currentStep)
			{
				case Step.Login:
					try
					{
						OnStatusChanged(Localization.GetString("UpdaterConnecting"));
						_updateManager.Login();

						// Stop may have switched the step to ForceStop during the blocking call.
						// Breaking here leaves nextEvent empty, so no result is posted.
						if (_currentStep != Step.Login) break;
						OnStatusChanged(Localization.GetString("UpdaterDownloadingVersion"));
						IVersionInfo version = _updateManager.GetNewVersionNumber();

						if (_currentStep != Step.Login) break;
						OnStatusChanged(Localization.GetString("UpdaterDone"));

						// The new version is compared with the one given to the constructor. The
						// chosen callback is only queued here and is posted after Done.
						if (version.IsNewerThan(_installedVersion))
							nextEvent = new NextEvent(OnNewVersionAvailable, version);
						else
							nextEvent = new NextEvent(OnLatestVersionAlreadyInstalled, version);
					}
					catch (Exception ex)
					{
						_currentStep = Step.ForceStop;
						LogU.WriteException(this, ex);
						nextEvent = new NextEvent(OnError, Localization.GetString("UpdaterConnectingError"));
					}
					break;

				case Step.Download:
					try
					{
						try
						{
							OnStatusChanged(Localization.GetString("UpdaterDownloading"));
							// Manager progress is forwarded on the worker thread during the
							// download. The finally block removes the handler so that repeated
							// downloads do not subscribe it twice.
							_updateManager.ProgressChanged += _updateManager_ProgressChanged;
							var result = _updateManager.SaveReleaseToLocalFolder();
							// A null or non-string Info becomes an empty path, which counts as
							// failure below.
							_pathToRelease = result.Info as string ?? "";
							if (result.Type == DownloadResultType.Success && _pathToRelease != "" && _currentStep == Step.Download)
							{
								OnStatusChanged(Localization.GetString("UpdaterDownloadingFinished"));
								nextEvent = new NextEvent(OnDataDownloaded, _pathToRelease);
							}
							else
							{
								// The status key is built from the result type, so UserInterrupt
								// gives UpdaterDownloadingUserInterrupt. This branch posts no
								// result event, only Done.
								OnStatusChanged(Localization.ErrorFollowing + Localization.GetString("UpdaterDownloading" + result.Type));
								if (_pathToRelease != "")
								{
									try
									{
										LogU.WriteLine(this, "Trying to delete file: ", _pathToRelease);
										// A partial file is removed. A failure to delete is logged
										// and otherwise ignored.
										File.Delete(_pathToRelease);
									}
									catch (Exception ex)
									{
										LogU.WriteException(this, ex);
									}
								}
							}
						}
						catch (Exception ex)
						{
							_currentStep = Step.ForceStop;
							LogU.WriteException(this, ex);
							nextEvent = new NextEvent(OnError, Localization.GetString("UpdaterDownloadingError") + ": " + ex.Message);
						}
					}
					finally
					{
						_updateManager.ProgressChanged -= _updateManager_ProgressChanged;
					}
					break;

				case Step.Unzip:
					// Extraction targets a folder beside the downloaded archive, so this step
					// relies on _pathToRelease from an earlier Download.
					var extractDirectory = GetExtractTargetPath(Path.GetDirectoryName(_pathToRelease));
					try
					{
						var _fastZip = new FastZip();
						_fastZip.ExtractZip(_pathToRelease, extractDirectory, null);
						nextEvent = new NextEvent(OnZipExtracted, extractDirectory);
					}
					catch (Exception ex)
					{
						_currentStep = Step.ForceStop;
						LogU.WriteException(this, ex);
						nextEvent = new NextEvent(OnError, string.Format(Localization.GetString("UpdaterExtractingError"), ex.Message, extractDirectory));
					}
					break;

				// Reached when the thread starts while the step is Idle or ForceStop, for example
				// after Stop. It returns without raising Done.
				default:
					return;
			}

			LogU.WriteLine(this, "Step after: ", _currentStep.ToString());
			// ForceStop is kept so that a stopped or failed run is not reset to Idle. Done is
			// raised before the result callback is posted.
			if (_currentStep != Step.ForceStop) _currentStep = Step.Idle;
			OnDone();
			nextEvent.Invoke(_asyncOperation);
		}

		protected virtual string GetExtractTargetPath(string zipDirectory)
		{
			// Appends a Setup subfolder with a backslash, so Downloads becomes Downloads\Setup.
			// Derived classes can return another target.
			return zipDirectory + "\\Setup";
		}

		private void _updateManager_ProgressChanged(object sender, ProgressEventArgs e)
		{
			OnProgressChanged(e);
		}

		private enum Step
		{
			Idle,
			ForceStop,
			Login,
			Download,
			Unzip
		}

		/// <summary>
		/// Holds the single result callback chosen by ThreadLoop. The parameterless instance posts
		/// nothing.
		/// </summary>
		private class NextEvent
		{
			private readonly SendOrPostCallback _callback;
			private readonly object _param;

			public NextEvent() : this(null, null)
			{
			}

			public NextEvent(SendOrPostCallback callback, object param)
			{
				_callback = callback;
				_param = param;
			}

			public void Invoke(AsyncOperation asyncOperation)
			{
				if (_callback != null)
				{
					LogU.WriteLine(this, "Async invoke: ", _callback.Method.Name.ToString(), "(\"", _param == null ? "null" : _param.ToString(), "\")");
					// Post runs the callback on the AsyncOperation's captured context rather than
					// on the worker thread.
					asyncOperation.Post(_callback, _param);
				}
			}
		}
		#endregion

		#region Callbacks
		public event EventHandler<AppVersionEventArgs> LatestVersionAlreadyInstalled;

		/// <summary>
		/// SendOrPostCallback takes an object, so these overloads unwrap the parameter. A
		/// non-IVersionInfo argument arrives as null.
		/// </summary>
		private void OnLatestVersionAlreadyInstalled(object version)
		{
			OnLatestVersionAlreadyInstalled(version as IVersionInfo);
		}

		private void OnLatestVersionAlreadyInstalled(IVersionInfo version)
		{
			// Result callbacks reset the step to Idle on the posting context, which lets the next
			// DoWork call start.
			_currentStep = Step.Idle;
			var handler = LatestVersionAlreadyInstalled;
			if (handler != null)
				handler(this, new AppVersionEventArgs(version, _installedVersion));
		}

		public event EventHandler<AppVersionEventArgs> NewVersionAvailable;

		private void OnNewVersionAvailable(object version)
		{
			OnNewVersionAvailable(version as IVersionInfo);
		}

		protected void OnNewVersionAvailable(IVersionInfo version)
		{
			_currentStep = Step.Idle;
			var handler = NewVersionAvailable;
			if (handler != null)
				handler(this, new AppVersionEventArgs(version, _installedVersion));
		}

		public event EventHandler<StatusEventArgs> ExceptionThrown;

		protected void OnError(object ex)
		{
			// Any non-string argument gives a null Message.
			_currentStep = Step.ForceStop;
			LogU.WriteLine(this, "OnError: ", ex as string);
			var handler = ExceptionThrown;
			if (handler != null) handler(this, new StatusEventArgs(ex as string));
		}

		public event EventHandler<DownloadEventArgs> DataDownloaded;

		protected void OnDataDownloaded(object filename)
		{
			_currentStep = Step.Idle;
			var handler = DataDownloaded;
			if (handler != null) handler(this, new DownloadEventArgs(filename as string));
		}

		public event EventHandler<DownloadEventArgs> ZipExtracted;

		protected void OnZipExtracted(object filename)
		{
			_currentStep = Step.Idle;
			var handler = ZipExtracted;
			if (handler != null) handler(this, new DownloadEventArgs(filename as string));
		}

		public event EventHandler<ProgressEventArgs> ProgressChanged;

		protected void OnProgressChanged(long bytesDownloaded, long bytesTotal)
		{
			var handler = ProgressChanged;
			if (handler != null)
				handler(this, new ProgressEventArgs(bytesDownloaded, bytesTotal));
		}

		protected void OnProgressChanged(ProgressEventArgs e)
		{
			var handler = ProgressChanged;
			if (handler != null) handler(this, e);
		}

		public event EventHandler<StatusEventArgs> StatusChanged;

		protected void OnStatusChanged(object status)
		{
			var handler = StatusChanged;
			if (handler != null) handler(this, new StatusEventArgs(status as string));
		}

		public event EventHandler Done;

		protected void OnDone()
		{
			var handler = Done;
			if (handler != null) handler(this, EventArgs.Empty);
		}
		#endregion
	}
}
