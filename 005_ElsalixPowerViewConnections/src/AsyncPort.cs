/*
 * Runs a port on a repeating loop body that sends at most one queued command per pass and then
 * polls once for input, raising DataReceived, CommunicationError and Timeout for callers. Write
 * only enqueues bytes; MainLoopBody dequeues them under commandQueueLock and hands them to the
 * subclass's WriteToPort, and each non-empty ReadInputBytes result becomes a DataReceived event.
 * Bytes sent, received or purged are also appended to a temporary binary file, with a bracketed
 * marker written whenever the direction changes. BinaryLogWrapper replays such a file as a device,
 * matching each write against the recorded sends and returning the recorded replies that follow.
 * Open must run before Write, since Write drops buffers while the port is closed.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Threading;
using System.Collections.Generic;
using Elsalix.PowerView.Common;

namespace Elsalix.PowerView.Connections
{
	/// <summary>
	/// This class represents one async. port instance running
	/// read and write in one thread. It adds buffered writes
	/// and pause and continue.
	/// It is a wrapper around platform-dependent ports
	/// </summary>
	public abstract class PortWrapper : AsyncProcessor
	{
		/// <summary>
		/// Shared zero-length array passed to LogBinaryData for purge events, where an empty buffer
		/// writes only the direction marker.
		/// </summary>
		public static readonly byte[] EmptyBuffer = new byte[0];
		private FileStream fileStream;
		private BinaryWriter binaryWriter;
		private object commandQueueLock = new object();
		private readonly object binaryWriterLock = new object();
		/// <summary>
		/// Pending commands in send order; Write, Open, ClearBuffersSafe and MainLoopBody all touch
		/// it, always under commandQueueLock.
		/// </summary>
		private Queue<byte[]> commandQueue = new Queue<byte[]>();
		
		private bool _safeMode;
		protected enum WriteDirection {Undefined, Reading, Writing, Purging};
		protected abstract byte[] ReadInputBytes();
		protected abstract void ClosePort();
		protected abstract bool IsOpen{ get; }
		protected abstract void ClearBuffers();
		protected abstract bool WriteToPort(byte[] buffer);

		protected abstract bool OpenDevice(CommunicationParameters commParameters);

		/// <summary>
		/// Only lengthens sleeps: 150 ms more per pass of WaitUntilReceiveBufferEmpty, and 500 ms
		/// in DelaySendingIfSafeModeActive.
		/// </summary>
		public bool SafeMode
		{
			get { return this._safeMode; }
			set { this._safeMode = value; }
		}
		/// <summary>
		/// Logs a purge marker, drops pending commands, then clears the device buffers; any
		/// exception closes the port and raises PortFailedToOpen, and the false result makes Open
		/// stop the processor instead of starting it.
		/// </summary>
		public bool ClearBuffersSafe()
		{
			try
			{
				LogBinaryData(EmptyBuffer, WriteDirection.Purging);
				lock (commandQueueLock)
					commandQueue.Clear();
				ClearBuffers();
				return true;
			}
			catch (Exception e)
			{
				Log.WriteException(this, e);
				ClosePort();
				OnCommunicationError(new InstrumentCommErrorEventArgs(InstrumentCommErrorEventArgs.ErrorType.PortFailedToOpen));
				return false;
			}
		}

		public PortWrapper() : base("CommPort")
		{
			this.DisableWatchdogTimer = ConnectionSettings.GlobalSettings.DisableWatchdogTimeouts;
		}

		/// <summary>
		/// Direction of the last marker written to the binary log; it starts at Undefined, so the
		/// first logged event always gets a marker.
		/// </summary>
		private WriteDirection bwDirection;

		/// <summary>
		/// A pass does nothing while the port is closed. A failed write closes the port and raises
		/// CouldNotSendCommand, while a failed read, including an exception thrown by a
		/// DataReceived handler, only raises CouldNotReadData and leaves the port open.
		/// </summary>
		protected override void MainLoopBody()
		{
			if (IsOpen)
			{
				// BUGBUG: Bad style to lock variables multiple times, locking should be as background as possible!
				int commandQueueLength = 0;
				lock (commandQueueLock)
				{
					commandQueueLength = commandQueue.Count;
				}
				if (commandQueueLength > 0)
				{
					// Write this command to the port
					byte[] buffer = null;
					lock (commandQueueLock)
					{
						buffer = this.commandQueue.Dequeue();
					}
					if (buffer != null)
					{
						try
						{
							// Write buffer, will not fail if it is empty
							LogBinaryData(buffer, WriteDirection.Writing);
							WriteToPort(buffer);
						}
						catch (Exception problem)
						{
							this.Close();
							Log.WriteException(this, "Write to port failed after the port was opened! (Usually problem when connecting Usb)", problem);
							OnCommunicationError(new InstrumentCommErrorEventArgs(InstrumentCommErrorEventArgs.ErrorType.CouldNotSendCommand));
						}
					}
					// LoopDelayInMs is 0 after a send, 5 after data arrived and 20 when nothing
					// came in.
					this.LoopDelayInMs = 0;
					this.ResetWatchdogTimer();
				}

				// TcpIp issue: huge performance stutter while connected, don't insert debug statements inside this try catch block...
				try
				{
					byte[] buffer =this.ReadInputBytes();
					if (buffer.Length > 0)
					{
						this.ResetWatchdogTimer(); // We just received data, this is considered a valid "ping"

						Log.DebugWriteLine(this, "AsyncPort Received ", buffer.Length.ToString(), " bytes from instrument");

						LogBinaryData(buffer, WriteDirection.Reading);

						// Data read during an early stop is still written to the binary log, but
						// no DataReceived event is raised for it.
						if (this.runState != RunState.EarlyStopRequested)   // If we are stopping here, then it takes about 2 s for application to close
						{
							OnNewDataReceived(new DataReceivedEventArgs(buffer));
						}
						this.LoopDelayInMs = 5;
					}
					else
					{
					
						this.LoopDelayInMs = 20;
					}
				}
				catch (Exception exception)
				{
					Log.WriteException(this, exception);
					OnCommunicationError(new InstrumentCommErrorEventArgs(InstrumentCommErrorEventArgs.ErrorType.CouldNotReadData));
				}
			}
		}


		/// <summary>
		/// Reads and discards input, clearing buffers between reads, until a read returns nothing,
		/// the port closes or 15 passes have run; each pass sleeps 250 ms, or 400 ms in SafeMode,
		/// so the wait is bounded by about 3.75 s or 6 s.
		/// </summary>
		private void WaitUntilReceiveBufferEmpty()
		{
			int i = 0;

			while (this.IsOpen && this.ReadInputBytes().Length > 0 && i++ < 15)
			{
				Log.DebugWriteLine(this, "AsyncPort WRITE Loop, must wait until port is idle...");
				this.ResetWatchdogTimer();
				ClearBuffersSafe();
				Thread.Sleep(250);
				if (this.SafeMode)
				{
					//If safe mode, let more time to go by
					Thread.Sleep(150);
				}
			}
		}

		// Fix-up delays when "Safe mode" active
		private void DelaySendingIfSafeModeActive()
		{
			if (this.SafeMode)
			{
				Thread.Sleep(500);
			}
		}

		/// <summary>
		/// Clears buffers only while open, then always tries ClosePort; a ClosePort exception is
		/// logged and not rethrown.
		/// </summary>
		protected override void FinalCleanup()
		{
			Log.DebugWriteLine(this, "FinalCleanup");
			if (this.IsOpen)
			{
				ClearBuffersSafe();
			}

			try
			{
				ClosePort();
			}
			catch (Exception exception)
			{
				Log.WriteException(this, "Final async port cleanup", exception);
			}
		}

		protected override bool ShouldStopRunning
		{
			get { return false; }
		}

		/// <summary>
		/// Raises Timeout with null event args, so handlers must not read the args.
		/// </summary>
		protected override void OnWatchdogTimeout()
		{
			Log.WriteLine(this, "Connection timeout (all data received?)");
			OnTimeout(null);
			this.LoopDelayInMs = 500;           // Give enough time for the timeout attempts before each connection...
		}   // OnWatchdogTimeout

		/// <summary>
		/// common logging function
		/// </summary>
		/// <param name="StringCommand"></param>
		/// <param name="dir"></param>
		protected void LogBinaryData(String StringCommand, WriteDirection dir )
		{
			// ASCIIEncoding turns characters outside ASCII into '?' bytes, so the logged bytes can
			// differ from the string's content.
			ASCIIEncoding encoding = new ASCIIEncoding();
			byte[] buffer = encoding.GetBytes(StringCommand);
			LogBinaryData(buffer, dir);

		}

		/// <summary>
		/// common logging function
		/// </summary>
		/// <param name="data"></param>
		/// <param name="dir"></param>
		protected void LogBinaryData(byte[] data, WriteDirection dir)
		{
			// Writes nothing before Open has created the writer or after Dispose has cleared it. A
			// marker precedes data only on a change of direction: writing "AB", writing "C", then
			// reading "x" yields [SENDING]ABC[RECEIVING]x in the file, the layout BinaryLogWrapper
			// parses back.
			lock (binaryWriterLock)
			{
				if (binaryWriter != null)
				{

					if (dir != bwDirection)
					{
						switch (dir)
						{
							case WriteDirection.Reading:
								binaryWriter.Write(ASCIIEncoding.ASCII.GetBytes("[RECEIVING]"));
								Log.WriteLine(this, "RECEIVING: = = = = = = = = = = = = = = ");
								break;
							case WriteDirection.Writing:
								binaryWriter.Write(ASCIIEncoding.ASCII.GetBytes("[SENDING]"));
								// Sent bytes go to Log.FlushHexData only on the call that switches
								// the direction to Writing, not on later consecutive sends.
								Log.FlushHexData(this, data, data.Length, "SENDING: = = = = = = = = = = = = = = ");
								break;
							case WriteDirection.Purging:
								binaryWriter.Write(ASCIIEncoding.ASCII.GetBytes("[CLEARING]"));
								Log.WriteLine(this, "CLEARING: = = = = = = = = = = = = = = ");
								break;
						}

						bwDirection = dir;
					}

					//if we are clearing the buffer, there is no real data received, just the event
					if (data.Length > 0)
					{
						binaryWriter.Write(data);

					}
				}
			}
		}

		#region " Public EVENTS and methods"

		/// <summary>
		/// Fired when new chunk of data arrives on port
		/// </summary>
		public event System.EventHandler<DataReceivedEventArgs> DataReceived;

		/// <summary>
		/// Handler exceptions are not caught here; when raised from MainLoopBody they land in the
		/// read catch and are reported as CouldNotReadData.
		/// </summary>
		protected void OnNewDataReceived(DataReceivedEventArgs e)
		{
			if (this.DataReceived != null) this.DataReceived(this, e);
		}

		// fire communication error
		public event EventHandler<InstrumentCommErrorEventArgs> CommunicationError;

		/// <summary>
		/// Exceptions thrown by handlers are logged and swallowed, so the loop, Open or Close
		/// carries on after a failing handler.
		/// </summary>
		protected void OnCommunicationError(InstrumentCommErrorEventArgs e)
		{
			if (this.CommunicationError == null) return;
			try
			{
				this.CommunicationError(this, e);
			}
			catch (Exception exc)
			{
				Log.WriteException(this, "Exception while handling OnCommunicationError", exc);
			}
		}//fire communication error

		public event EventHandler Timeout;

		protected void OnTimeout(EventArgs e)
		{
			if (this.Timeout != null) this.Timeout(this, e);
		}


		CommunicationParameters _commParameters;

		public CommunicationParameters CommunicationParameters
		{
			get { return _commParameters; }
			set { _commParameters = value; }
		}

		/// <summary>
		/// Empties the queue, stores the parameters, starts a new binary log file and opens the
		/// device; the loop is started only if IsOpen then reports true and the first buffer clear
		/// succeeds, whatever OpenDevice returned.
		/// </summary>
		public void Open(CommunicationParameters commParameters)
		{
			lock (commandQueueLock)
				commandQueue.Clear();

            _commParameters = commParameters;
            CreateBinaryWriter(commParameters);
            OpenDevice(commParameters);

            if (this.IsOpen)
            {
                Log.WriteLine(this, "Port opened");
                if (this.ClearBuffersSafe())
                {
                    this.Start();
                }
                else
                {
                    this.Stop();
                }
            }
        }

		/// <summary>
		/// Each call creates a new file at the path from GetTemporaryBinFilePath;
		/// FileMode.CreateNew throws IOException if that path already exists, which aborts Open
		/// before the device is opened.
		/// </summary>
		private void CreateBinaryWriter(CommunicationParameters commParams)
		{
			{
				string fileName = UserFolders.GetTemporaryBinFilePath("PowerView");
				fileStream = new FileStream(fileName, FileMode.CreateNew);
				lock (binaryWriterLock)
					binaryWriter = new BinaryWriter(fileStream);
				Log.WriteLine(this, "InstrumentConnection raw data will be serialized as BINARY to '", fileName, "'");
				Log.DebugWriteLine(this, "NOTE: Temporary files are removed after ", 14.ToString(), " days");
			}
		}
		
		/// <summary>
		/// Reopens with the parameters last given to Open or set through CommunicationParameters;
		/// throws InvalidOperationException if none were set.
		/// </summary>
		public void Open()
		{
			if (this._commParameters == null) throw new InvalidOperationException("Communication parameters not defined");
			Open(this._commParameters);
		}

		/// <summary>
		/// Polls IsOpen every 10 ms up to 500 times, so Close can block about 5 s before logging
		/// that the port is still open.
		/// </summary>
		public void Close()
		{
			if (this.IsOpen)
			{
				this.ClearBuffersSafe();
			}
			this.Stop();
			Log.WriteLine(this, "Port closed");
			// We need to sit here a little while, Close is joined with Open when changing COM port connections
			int i = 0;
			const int MaxIters = 500;
			try
			{
				while (this.IsOpen && i++ < MaxIters) Thread.Sleep(10);
				if (this.IsOpen) Log.WriteLine(this, "AsyncPort Port still open!");
				else Log.DebugWriteLine(this, "AsyncPort Port closed");
			}
			catch (Exception exception)
			{
				Log.WriteLine(this, "Could not check Port.IsOpen");
				Log.WriteException(this, exception);
			}
		}

		/// <summary>
		/// BinaryWriter.Close also closes the FileStream under it, ending the binary log file.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing) this.Stop();

			if (binaryWriter != null)
			{
				binaryWriter.Close();
				binaryWriter = null;
			}
			Log.DebugWriteLine(this, "Binary writer closed");
			base.Dispose(disposing);
		}


		/// <summary>
		/// Buffers are dropped without notice unless the port is open and StandbyOrRunning is true;
		/// ReadyToSendReceive makes the same test, so callers can check it first.
		/// </summary>
		public void Write(byte[] buffer)
		{
			if (this.IsOpen && this.StandbyOrRunning)
			{
                Log.DebugWriteLine(this, "Write request.. Port is open, adding to command queue.");
				lock (commandQueueLock)
				{
					commandQueue.Enqueue(buffer);
				}
				this.Start();
			}
		}

		public bool ReadyToSendReceive
		{
			get
			{
				return (this.IsOpen && this.StandbyOrRunning);
			}
		}

		#endregion
	}// ends the PortWrapper class

	/// <summary>
	/// Replays a binary log written by PortWrapper.LogBinaryData in place of a device: OpenDevice
	/// loads the whole file into _queue, WriteToPort moves forward to the next recorded send that
	/// begins with the written bytes, and ReadInputBytes returns the recorded reply when the queue
	/// sits on a [RECEIVING] marker.
	/// </summary>
	public class BinaryLogWrapper : PortWrapper
	{
		private readonly BinaryQueue _queue = new BinaryQueue();
		private readonly Object _lock = new Object();
		private string _filename;
		private bool _open;
		private bool _voltscannerDetectionDone = false;
		/// <summary>
		/// Markers that end a received chunk; recorded payload that happens to contain one of these
		/// strings is cut short there.
		/// </summary>
		private readonly string[] Tokens = new[]{"[SENDING]", "[RECEIVING]", "[CLEARING]"};

		/// <summary>
		/// Returns empty unless the replay position sits right at a [RECEIVING] marker, so replies
		/// flow only once writes have advanced past the matching send.
		/// </summary>
		protected override byte[] ReadInputBytes()
		{
			lock(_lock)
			{
				if (!_queue.StartsWith("[RECEIVING]")) return new byte[0];
				_queue.Skip("[RECEIVING]".Length);
				return ReadUntilNextToken();
			}
		}

		protected override void ClosePort()
		{
			_queue.Clear();
			_open = false;
		}

		protected override bool IsOpen
		{
			get { return _open; }
		}

		/// <summary>
		/// Skips past the next recorded [CLEARING] marker to keep the replay in step with purges.
		/// </summary>
		protected override void ClearBuffers()
		{
			lock(_lock) AdvanceAfter("[CLEARING]");
		}

		/// <summary>
		/// With the queue at [SENDING]AB[RECEIVING]xyz, writing AB advances past [SENDING], finds
		/// AB at the front, consumes it and leaves [RECEIVING]xyz for the next read; sends that do
		/// not start with the buffer are skipped whole.
		/// </summary>
		protected override bool WriteToPort(byte[] buffer)
		{
			lock(_lock)
			{
				// A one-byte 'W' write consumes a run of recorded W bytes once; after
				// _voltscannerDetectionDone is set, or while a reply is pending, later W writes
				// consume nothing.
				if (buffer.Length == 1 && buffer[0] == 'W')
				{
					// Voltscanner sends a 1 byte 'W' to detect drive
					if (_queue.StartsWith("[SENDING]W"))
					{
						AdvanceAfter("[SENDING]");
						while (_queue.StartsWith("W")) _queue.Skip(1);
						_voltscannerDetectionDone = true;
					}
					if (_voltscannerDetectionDone
						|| _queue.StartsWith("[RECEIVING]")  // We are receiving i.e. already logged in, must be a high-available reconnect
						)
					{
						return true;
					}
					// Skip until sending again
					while (_queue.Length > 0 && !_queue.StartsWith("W")) AdvanceAfter("[SENDING]");
					// Skip until end of send packet
					while (_queue.StartsWith("W")) _queue.Skip(1);
					_voltscannerDetectionDone = true;
					return true;
				}

				AdvanceAfter("[SENDING]");
				while (_queue.Length > 0 && !_queue.StartsWith(buffer)) { AdvanceAfter("[SENDING]"); }
				_queue.SkipIfStartsWith(buffer);
				return true;
			}
		}

		private void AdvanceAfter(string buffer)
		{
			AdvanceAfter(ASCIIEncoding.ASCII.GetBytes(buffer));
		}

		private void AdvanceAfter(byte[] buffer)
		{
			_queue.SkipUntil(buffer);
			// Skips the token itself only when at least its length remains after SkipUntil.
			if (_queue.Length >= buffer.Length) _queue.Skip(buffer.Length);
		}

		/// <summary>
		/// Copies one byte at a time until the queue empties or a marker starts, giving an empty
		/// array when a marker follows at once.
		/// </summary>
		private byte[] ReadUntilNextToken()
		{
			var list = new List<byte>();
			while (true)
			{
				if (_queue.Length == 0 || QueueStartsWithToken())
				{
					return list.ToArray();
				}
				list.AddRange(_queue.Dequeue(1));
			}
		}

		private bool QueueStartsWithToken()
		{
			foreach (var token in Tokens)
			{
				if (_queue.StartsWith(token)) return true;
			}
			return false;
		}

		/// <summary>
		/// Throws InvalidCastException for any parameters other than
		/// SimulatedCommunicationParameters; the file's bytes are appended to whatever _queue
		/// already holds.
		/// </summary>
		protected override bool OpenDevice(CommunicationParameters commParameters)
		{
			SimulatedCommunicationParameters simParms = (SimulatedCommunicationParameters)commParameters;
			_filename = simParms.FileName;
			_open = true;
			_queue.Enqueue(System.IO.File.ReadAllBytes(_filename));
			return _open;
		}

		public override int WatchdogTime
		{
			get
			{
				// 5 * 60 * 1000 = 300000.
				return 5 * 60 * 1000;
			}
		}
	}

}
