/*
 * Defines immutable result and event-argument types that pass download outcomes, versions, status
 * text, exceptions and byte counts between the update manager, BackgroundUpdate and its
 * subscribers.
 */
using System;
using System.ComponentModel;

namespace Elsalix.Updater
{
	public class DownloadResult
	{
		/// <summary>
		/// A single shared instance, created once in the static constructor, with null Info.
		/// </summary>
		private static readonly DownloadResult _interrupt;

		private readonly DownloadResultType _type;
		/// <summary>
		/// Untyped payload. BackgroundUpdate reads it as the saved file path and treats anything
		/// that is not a string as a failure.
		/// </summary>
		private readonly object _info;

		static DownloadResult()
		{
			_interrupt = new DownloadResult(DownloadResultType.UserInterrupt);
		}

		public static DownloadResult UserInterrupt
		{
			get { return _interrupt; }
		}

		public DownloadResultType Type
		{
			get { return _type; }
		}

		public object Info
		{
			get { return _info; }
		}

		public DownloadResult(DownloadResultType type, object info)
		{
			_info = info;
			_type = type;
		}

		public DownloadResult(DownloadResultType type)
			: this(type, null)
		{
		}
	}

	public class StatusEventArgs : EventArgs
	{
		private readonly string _message;

		public string Message
		{
			get { return _message; }
		}

		public StatusEventArgs(string message)
		{
			_message = message;
		}
	}

	public class AppVersionEventArgs : EventArgs
	{
		private readonly IVersionInfo _version;
		private readonly IVersionInfo _previousVersion;
		private readonly ChangeImpact _impact;
		private readonly string _description;
		private readonly string _changes;

		public enum ChangeImpact
		{
			Undefined, Minor, Major
		}

		#region Properties
		public IVersionInfo Version
		{
			get { return _version; }
		}

		public IVersionInfo PreviousVersion
		{
			get { return _previousVersion; }
		}

		public ChangeImpact Impact
		{
			get { return _impact; }
		}

		public string Description
		{
			get { return _description; }
		}

		public string Changes
		{
			get { return _changes; }
		}

		#endregion

		/// <summary>
		/// Impact defaults to Undefined, and description and changes default to empty strings.
		/// </summary>
		public AppVersionEventArgs(IVersionInfo version, IVersionInfo oldVersion)
			: this(version, oldVersion, ChangeImpact.Undefined, "", "")
		{
		}

		public AppVersionEventArgs(IVersionInfo version, IVersionInfo oldVersion, ChangeImpact impact, string desciption, string changes)
		{
			_version = version;
			_previousVersion = oldVersion;
			_description = desciption;
			_changes = changes;
			_impact = impact;
		}
	}

	public class ExceptionEventArgs : EventArgs
	{
		readonly Exception exception;

		/// <summary>
		/// DebuggerStepThrough makes the debugger step over these trivial members.
		/// </summary>
		[System.Diagnostics.DebuggerStepThrough()]
		public ExceptionEventArgs(Exception exception)
		{
			this.exception = exception;
		}

		/// <summary>
		/// The Description attribute supplies design-time help text for the property.
		/// </summary>
		[Description("Indicates the exception.")]
		public Exception Exception
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get { return this.exception; }
		}
	}

	public class DownloadEventArgs : EventArgs
	{
		readonly string fileName;

		[System.Diagnostics.DebuggerStepThrough()]
		public DownloadEventArgs(string fileName)
		{
			this.fileName = fileName;
		}

		[Description("Indicates the target file.")]
		public string FileName
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get { return this.fileName; }
		}
	}

	public class ProgressEventArgs : EventArgs
	{
		readonly long bytesDownloaded;
		readonly long bytesTotal;

		/// <summary>
		/// Both counts are stored as given, with no check that downloaded is at most total.
		/// </summary>
		[System.Diagnostics.DebuggerStepThrough()]
		public ProgressEventArgs(long bytesDownloaded, long bytesTotal)
		{
			this.bytesDownloaded = bytesDownloaded;
			this.bytesTotal = bytesTotal;
		}

		[Description("Indicates the number of bytes downloaded.")]
		public long BytesDownloaded
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get { return this.bytesDownloaded; }
		}

		[Description("Indicates the total number of bytes.")]
		public long BytesTotal
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get { return this.bytesTotal; }
		}
	}
}
