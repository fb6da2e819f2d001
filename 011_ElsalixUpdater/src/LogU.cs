/*
 * Queues log entries from any thread and writes them to a file from one low-priority background
 * thread. Callers enqueue items under _queuedItemLock and set _writerLoopNotify. LogWriterLoop
 * then wakes, drains the queue into a shared StringBuilder in batches, and writes each batch
 * through a synchronized TextWriter while holding ExclusiveAccessLock. Nothing is queued until
 * SetLogFileName opens the file and turns tracing on, and DebuggingEnabled can only become true
 * while tracing is on. Helper methods format hex dumps, arrays, reflected fields and properties,
 * exceptions and memory figures into that same queue.
 */
using System;
using System.Text;
using System.Threading;
using System.IO;
using System.Diagnostics;
using System.Reflection;
using System.Collections.Generic;

using Elsalix.PowerView.Common;

namespace Elsalix.Updater
{
	/// <summary>
	/// This class is used for lowlevel logging (tracing messages)
	/// 
    /// Syncronized rewrite
    /// 2009-09-28
    /// 
    /// Warning! This object is by default disabled!
    /// 
	/// </summary>
	public class LogU
	{
        /// <summary>
        /// Set by the finalizer to make LogWriterLoop return; the loop checks it before and after
        /// each wait and again once it holds the write lock.
        /// </summary>
        private static bool _ending = false;

        /// <summary>
        /// Guards every access to _queuedItems, which producers on any thread and the writer thread
        /// share.
        /// </summary>
        private static object _queuedItemLock = new object();
        private static Queue<ILogItem> _queuedItems = new Queue<ILogItem>();

		/// <summary>
		/// Every enqueuing method checks this flag first, so while it is false entries are dropped
		/// without taking a lock.
		/// </summary>
		private static bool tracingEnabled = false;
		private static bool debuggingEnabled = false;

		/// <summary>
		/// Batch buffer used only by LogWriterLoop: cleared at the start of each pass, filled from
		/// the queue, then written in one call.
		/// </summary>
		private static StringBuilder sb = new StringBuilder(250);

		private static TextWriter textWriterNotSync;
		/// <summary>
		/// Synchronized wrapper around textWriterNotSync; LogWriterLoop writes through it and the
		/// finalizer closes it.
		/// </summary>
		private static TextWriter textWriter;

		private static readonly string[] ShouldNotTrace = 
        { 
            "ParserQueue", 
            "PQ100Parser", 
            "Connection",
        };

		private static readonly string[] ShouldNotLogStruct =
		{ 	
		};

		/// <summary>
		/// Our known cookie list
		/// 
		/// NOTE: Do not make 'public'!
		/// </summary>
		private static readonly ushort[] CookieList =
		{
			53466,
			47793,
			44510,
			61374,
			65226,
			44238,
			64161,
			47806
		};

        #region Allow logging to file

        /// <summary>
        /// Held while a batch is written to the file, while the finalizer closes it, and while
        /// DisplayHexAndBits queues its lines; every taker waits at most 2000 ms.
        /// </summary>
        private static object ExclusiveAccessLock = new object();

        private static string logFileName = null;

        // backround thread
        private static int guiThreadId = -1;
        /// <summary>
        /// Manual-reset event that producers set to wake the writer thread; the loop resets it
        /// itself right after waking.
        /// </summary>
        private static ManualResetEvent _writerLoopNotify = new ManualResetEvent(false);

        #endregion Allow logging to file



		/// <summary>
		/// Starts the single writer thread once per process; as a background thread it does not
		/// keep the process alive, and at lowest priority it yields to other work.
		/// </summary>
		static LogU()
		{

			tracingEnabled = false;


            Thread loopThread = new Thread(LogWriterLoop);
            loopThread.IsBackground = true;
            loopThread.Priority = ThreadPriority.Lowest;
            loopThread.Start();
		}

		/// <summary>
		/// Shutdown order matters: tracing is switched off first so no new items arrive, then the
		/// loop is told to exit, then the file is closed under the write lock so a batch in
		/// progress finishes first; if the lock is not free within 2 seconds the writer is left
		/// open.
		/// </summary>
		~LogU()
		{
		    if (textWriter != null)
			{
                tracingEnabled = false;
                _ending = true;
                _writerLoopNotify.Set();

                // Ignore possible write error...
                if (Monitor.TryEnter(ExclusiveAccessLock, 2000))
                {
                    try
                    {
                        // Close everything
                        textWriter.Close();
                        textWriter = null;
                    }
                    finally
                    {
                        Monitor.Exit(ExclusiveAccessLock);
                    }
                }
			}
		}

        /// <summary>
        /// Tracing can be turned on here with no file open; entries are then drained by the writer
        /// but not written anywhere, since the write is skipped while textWriter is null.
        /// </summary>
        public static bool TracingEnabled
        {
            get { return LogU.tracingEnabled; }
            set
            {
                LogU.tracingEnabled = value;
            }
        }

        public static bool LogAllStructs
        {
            get { return false; }
        }

        /// <summary>
        /// Setting true while tracing is off stores false. The change is reported through
        /// PropertyChanged, which only logs while debugging is on, so switching debugging on is
        /// logged and switching it off is not.
        /// </summary>
        public static bool DebuggingEnabled
        {
            get { return LogU.debuggingEnabled; }
            set
            {
                if (!tracingEnabled)
                {
                    // not allowed
                    debuggingEnabled = false;
                }
                else
                {
                    debuggingEnabled = value;
                }

                PropertyChanged("LogU", "DebuggingEnabled", debuggingEnabled);
            }
        }

		/// <summary>
		/// Logs a warning and returns true; FORCE_FALSE below logs the warning with the current
		/// stack trace and returns false.
		/// </summary>
		public static bool FORCE_TRUE(object sender)
		{
			LogU.WriteLine(sender, "WARNING! Forced TRUE");
			return true;
		}

		public static bool FORCE_FALSE(object sender)
		{
            StackTrace st = new StackTrace();
            LogU.WriteLine(sender, "WARNING! Forced FALSE at position: ", st.ToString());
			return false;
		}


		/// <summary>
		/// This method will not produce an error if 'sender' is 'null'. 
		///             
		/// If some exception happens, but error will be displayed in Debug.Log 
		/// and exception is eaten (you can't see it)
		/// </summary>
		/// <param name="sender"></param>
		/// <returns></returns>
		public static string GetStringOrNull(object sender)
		{
			// Returns the literal text "NULL" for a null sender, and turns a throwing ToString
			// into text holding the exception message and stack, so the caller never sees an
			// exception.
			if (sender == null)
				return "NULL";

			try
			{
				return sender.ToString();
			}
			catch (Exception ex)
			{
				return "ToString FAILED " + ex.Message + " " + ex.StackTrace;
			}
		}

        /// <summary>
        /// This method will add a new listener to the global Trace.Listeners collection
        /// 
        /// Usually used by LogForm
        /// </summary>
        /// <param name="newTraceListener"></param>
        public static void AddListener(TraceListener newTraceListener)
        {
            // The listeners collection is process-wide, so this affects all Trace output, not this
            // class's file queue.
            Trace.Listeners.Add(newTraceListener);
        }

        /// <summary>
        /// Remove a trace listener
        /// </summary>
        /// <param name="newTraceListener"></param>
        public static void RemoveListener(TraceListener newTraceListener)
        {
            Trace.Listeners.Remove(newTraceListener);
        }

        public static string LogFileName
        {
            get { return logFileName; }
        }

        public static int GuiThreadId
        {
            get { return LogU.guiThreadId; }
            set { LogU.guiThreadId = value; }
        }

        /// <summary>
        /// Allow writing to this specified file
        /// </summary>
        /// <param name="logFilePath"></param>
        /// <param name="fileName">without extension </param>
        /// <param name="extension"></param>
        /// <param name="renameExistingFiles"></param>
        public static void SetLogFileName(string logFilePath, string fileName, string extension, bool renameExistingFiles)
        {
            // Any exception from the path lookup, the rename or opening the file lands in the
            // catch below and leaves tracing off.
            try
            {
                // ensure it has extension
                if (!extension.StartsWith("."))
                    extension = "." + extension;

                // The extension is normalised first, so "log" and ".log" both give fileName +
                // ".log".
                LogU.logFileName = UserFolders.GetExistingFilePath(logFilePath, fileName + extension);

                string initMessage = null;
                if (renameExistingFiles)
                {
                    FileInfo fi = new FileInfo(logFileName);
                    if (fi.Exists)
                    {
                        // The renamed copy keeps the base name plus a timestamp down to
                        // milliseconds, e.g. "update" with ".log" becomes
                        // update_yyyyMMdd-HHmmss-fff.log, and is moved to the path
                        // UserFolders.GetTemporaryLogFilePath returns.
                        string newOldFilePath = string.Format(fileName + "_{0:yyyyMMdd-HHmmss-fff}" + extension, DateTime.Now);
                        initMessage = string.Format("Existing {0} file was renamed to {1}", logFileName, newOldFilePath);

                        fi.MoveTo(UserFolders.GetTemporaryLogFilePath(newOldFilePath));
                    }
                }

                // Append mode: without renaming, new entries go after the existing content.
                textWriterNotSync = new StreamWriter(LogU.logFileName, true); // append
                textWriter = TextWriter.Synchronized(textWriterNotSync);

                // Tracing is switched on before the rename notice is written, because WriteLine
                // drops entries while tracing is off.
                tracingEnabled = true;

                if (initMessage != null)
                {
                    LogU.WriteLine("Common.LogU", initMessage);
                }
            }
            catch
            {
                tracingEnabled = false;
            }
        }

        public static void ApplicationClosing()
        {
            WriteLine("Application Closing");
        }

		/// <summary>
		/// Garbage collect, test only
		/// </summary>
		private static void DoCollect(object stateInfo)
		{
			LogU.WriteLine("=================== GARBAGE COLLECT FORCED REQUEST (debugging!!!) ===================");
			GC.Collect();
		}  


        /// <summary>
        /// Enqueues raw text with no timestamp or sender and does not set _writerLoopNotify, so the
        /// text is written only when a later signal wakes the writer.
        /// </summary>
        private static void TraceWithoutDateTime(string message)
        {
            if (!tracingEnabled)
                return;

            lock (_queuedItemLock)
            {
                _queuedItems.Enqueue(new StringItem(message));
            }
        }

        /// <summary>
        /// Body of the writer thread. Each pass waits for the event, drains the queue into sb, and
        /// writes sb to the file in one call. Items are dequeued one at a time under the lock so
        /// producers are held up only briefly. Once sb passes 16384 characters with items still
        /// queued, the pass stops, sets the event again and writes, so the next pass starts at once
        /// with the rest.
        /// </summary>
        private static void LogWriterLoop()
        {
            while (!_ending)
            {
                if (!_ending)
                {
                    // Waits without timeout; the Reset right after means only a later Set wakes
                    // another pass.
                    _writerLoopNotify.WaitOne(-1, false);
                    _writerLoopNotify.Reset();
                }

                if (_ending)
                    return;

                sb.Length = 0;

                try
                {
                    // get pointer 
                    int count;
                    lock (_queuedItemLock)
                    {
                        // This snapshot only decides whether to enter the drain loop; the count is
                        // re-read under the lock after each dequeue.
                        count = _queuedItems.Count;
                    }

                    while (count > 0)
                    {
                        // exclusive access
                        lock (_queuedItemLock)
                        {
                            if (_queuedItems.Count > 0)
                            {
                                sb.AppendLine(_queuedItems.Dequeue().GetLogEntry());
                                count = _queuedItems.Count;
                            }
                        }

                        if (count > 0)
                        {
                            // more items waiting to be dequeue, sort of force trigger
                            if (sb.Length > 16384)
                            {
                                // i already have enough data, if so, write it, if not..
                                _writerLoopNotify.Set();
                                break;
                            }
                        }

                        // Yields the time slice between items so producers waiting for the queue
                        // lock can get in.
                        Thread.Sleep(0);

                    } // while queue not empty

                    // If the lock is not taken within 2 seconds this batch is not written, and sb
                    // is cleared at the start of the next pass. _ending is re-checked once the
                    // lock is held, because the finalizer may have closed the writer while this
                    // thread waited.
                    if (Monitor.TryEnter(ExclusiveAccessLock, 2000))
                    {
                        // can be killed before writing or can we continue
                        if (_ending)
                            break; // while

                        try
                        {
                            if (LogU.textWriter != null)
                            {
                                LogU.textWriter.Write(sb.ToString());
                                LogU.textWriter.Flush();
                            }
                        }
                        finally
                        {
                            Monitor.Exit(ExclusiveAccessLock);
                        }
                    }
                }
                catch (Exception e)
                {
                    try
                    {
                        // Exception text goes straight to the writer, bypassing the queue; an
                        // error from that write is swallowed so the loop keeps running.
                        LogU.textWriter.Write("Exception in LogWriterLoop: " + e.Message + "\n" + e.StackTrace);
                    }
                    catch { }
                }
            } // while '_ending'
        }


		/// <summary>
		/// Called from 'LogForm'
		/// </summary>
		public static void TryTracing()
		{
            try
            {
                WriteLine("======================== Tracing Started ========================");
            }
            catch
            {
                // disable tracing, because there is a big write error
                LogU.tracingEnabled = false;
            }
		}


		/// <summary>
		/// This method should be our protection FILTER, when we filter out 'bad' logs.
		/// 
		/// We try to filter at the last second, but ... there are a lot of updates, 
		/// they should not be generated at all...
		/// </summary>
		/// <param name="sender"></param>
		/// <returns></returns>
		private static bool ShouldTraceSender(object sender)
		{
			// Accepts every sender; no filtering happens here.
			return true;
		}

		/// <summary>
		/// Allow getting rid of some classes which are part of our internal, but not so important stuff
		/// </summary>
		/// <param name="originalName"></param>
		/// <returns></returns>
		private static string cleanSenderName(string originalName)
		{
			// Removes both fixed prefixes wherever they occur in the name, not only at the start.
			originalName = originalName.Replace("Elsalix.", "");
			originalName = originalName.Replace("PowerView.", "");

			return originalName;
		}

        public static void WriteLine(params string[] messages)
        {
            // Uses the empty string as sender, so entries from this overload carry no sender name.
            LogU.WriteLine(string.Empty, messages);
        }

        /// <summary>
        /// First parameter is 'sender', name of-usually the object-class
        /// Second parameter is the message
        /// </summary>
        /// <param name="messages"></param>
        public static void WriteLine(object sender, params string[] messages)
        {
            // Lock-free if disabled
            if (tracingEnabled)
            {
                lock (_queuedItemLock)
                {
                    // Time and thread id are taken here on the calling thread, so entries show
                    // when and where they were logged, not when they were written.
                    _queuedItems.Enqueue(new LogItem(sender.ToString(), DateTime.Now, Thread.CurrentThread.ManagedThreadId, messages));
                }

                // new log write required
                _writerLoopNotify.Set();
            }
        }

        /// <summary>
        /// Queues a caller-built item as is; its GetLogEntry text is produced later on the writer
        /// thread.
        /// </summary>
        public static void WriteLine(ILogItem iLogItem)
        {
            // Lock-free if disabled
            if (tracingEnabled)
            {
                lock (_queuedItemLock)
                {
                    _queuedItems.Enqueue(iLogItem);
                }

                // new log write required
                _writerLoopNotify.Set();
            }
        }


		/// <summary>
		/// The prefix becomes a normal timestamped entry, and the message body follows it as raw
		/// text.
		/// </summary>
		public static void WriteMultiLine(object sender, string prefix, string message)
		{
			if (tracingEnabled)
			{
				WriteLine(sender, prefix);
				TraceWithoutDateTime(message);
			}
		}

		public static void InitFailed(object sender)
		{
			WriteLine(sender, "InitFailed");
		}

		public static void InitSuccess(object sender)
		{
			WriteLine(sender, "InitSuccess");
		}

		public static void InitSuccess(object sender, bool success)
		{
			if (success)
			{
				InitSuccess(sender);
			}
			else
			{
				InitFailed(sender);
			}
		}

		/// <summary>
		/// Generic implementation, to be called on each property change (only enabled when debugging is enabled)
		/// </summary>
		/// <param name="sender">Always pssed with 'this'</param>
		/// <param name="property">As simple string constant, "sensortype"</param>
		/// <param name="value">As an object, to be displayed as string</param>
		public static void PropertyChanged(object sender, string property, object value)
		{
			// Logs only while debugging is on; the value is converted with its own ToString.
			if (debuggingEnabled)
			{
				WriteLine(sender, "'",
					property, "' property changed to ",
					value.ToString());
			}
		}

		public static void ObjectDisposed(object sender)
		{
			if (DebuggingEnabled)
			{
				try
				{
					LogU.WriteLine(sender, "Object Disposed");
				}
				catch { }
			}
		}

		/// <summary>
		/// Builds a printable view of len bytes from start: bytes 0–31 and 127 become '.', and the
		/// rest go through ASCIIEncoding, which gives '?' for bytes above 127.
		/// </summary>
		private static string getAscii(byte[] buffer, int start, int len)
		{
			string ret = "";
			ASCIIEncoding ascii = new ASCIIEncoding();

			for (int i = start; i < start + len; i++)
			{
				if ((buffer[i] > (byte)31) && (buffer[i] != (byte)127))
				{
					ret += ascii.GetString(buffer, i, 1);
				}
				else
				{
					ret += ".";
				}
			}
			return ret;
		}

		/// <summary>
		/// Formats the first len bytes as dump lines of 16: an 8-digit hex offset, a 16-character
		/// printable column, then the bytes in two-digit hex. A byte pair matching CookieList is
		/// bracketed, e.g. bytes AA BB CC with AA BB matching read "[AA BB]CC"; when the pair ends
		/// at column 15 the bracket follows the byte as " BB]".
		/// </summary>
		public static void FlushHexData(object sender, byte[] buffer, int len, string prefixMessage)
		{
			if (tracingEnabled)
			{
				StringBuilder sbCookied = new StringBuilder();
                StringBuilder sbAsciiCook = new StringBuilder();
                StringBuilder sbLines = new StringBuilder();

				for (int i = 0; i < len; i++)
				{
					sbAsciiCook.Append(getAscii(buffer, i, 1));

					// The i + 1 < len test keeps FoundCookie from reading past the data at the
					// last byte.
					if (((i + 1) < len) && FoundCookie(buffer, i))
					{
						// we found beginning of the cookie, but not the end
                        sbCookied.Append(String.Format("[{0:X2}", buffer[i]));
					}
					else
						if ((i > 0) && ((i % 16) == 15) && FoundCookie(buffer, i - 1))
						{
							// this is the second part of the cookie...
                            sbCookied.Append(String.Format(" {0:X2}]", buffer[i]));
						}
						else
							if ((i > 1) && ((i % 16) != 0) && FoundCookie(buffer, i - 2))
							{
								// this is the second part of the cookie...
                                sbCookied.Append(String.Format("]{0:X2}", buffer[i]));
							}
							else
							{
								// normal output characters
                                sbCookied.Append(String.Format(" {0:X2}", buffer[i]));
							}


					// Every 16th byte completes a line, labelled with the index of its first byte,
					// e.g. i = 31 gives 00000010.
					if ((i % 16) == 15)
					{
						sbLines.Append(String.Format("  {0:X8}   ", i - 15));
                        sbLines.Append(sbAsciiCook.ToString());
						sbLines.Append("    ");
						sbLines.AppendLine(sbCookied.ToString());

						sbCookied.Length = 0;
                        sbAsciiCook.Length = 0;
					}
				}

				// last unprocessed data...
				if ((len % 16) != 0)
				{
					// Pads the printable column to 16 characters so the last line's hex column
					// lines up; e.g. len = 20 gives 12 spaces and offset 00000010.
					for (int i = 0; i < (16 - (len % 16)); i++)
					{
                        sbAsciiCook.Append(" ");
					}

					sbLines.Append(String.Format("  {0:X8}   ", (len / 16) * 16));
                    sbLines.Append(sbAsciiCook);
					sbLines.Append("    ");

					sbLines.AppendLine(sbCookied.ToString());
				}

				// Only the header line gets a timestamp; the whole dump follows it as raw text.
				WriteMultiLine(sender, prefixMessage, sbLines.ToString());
			}
		}

		private static bool FoundCookie(byte[] buffer, int p)
		{
			// Reads the bytes at p and p + 1 as one big-endian 16-bit value, so p + 1 must lie
			// inside the buffer.
			ushort c = (ushort)((buffer[p] * 256) + buffer[p + 1]);

			foreach (ushort pc in CookieList)
			{
				if (c == pc)
					return true;
			}

			return false;
		}

		public static void FlushHexCommand(object sender, ushort MainCommand, ushort ExtendedCommand1, ushort ExtendedCommand2)
		{
			// Three 4-digit lowercase hex groups joined, e.g. 0x12, 0xAB and 0x1 give
			// "001200ab0001".
			String cmd = String.Format("{0:x4}{1:x4}{2:x4}", MainCommand, ExtendedCommand1, ExtendedCommand2);
            LogU.WriteLine(sender, "Command:Tx", "[", cmd, "]");
		}

		/// <summary>
		/// Lists elements ten per line, each line labelled with the index of its first element;
		/// e.g. 23 elements give array[0000], array[0010] and a short array[0020] line with three
		/// values.
		/// </summary>
		public static void FlushArray<ArrayType>(object sender, ArrayType[] array, string prefixMessage)
		{
			if (tracingEnabled)
			{
				int len = array.Length;

				StringBuilder su = new StringBuilder();
                StringBuilder sbLines = new StringBuilder();

				for (int i = 0; i < len; i++)
				{
					su.Append(String.Format("{0} ", array[i].ToString()));

					if ((i % 10) == 9)
					{
						sbLines.Append(String.Format(" array[{0:d4}]   ", i - 9));
						sbLines.Append("    ");
						sbLines.AppendLine(su.ToString());

						su.Length = 0;
					}
				}

				// last unprocessed data...
				if ((len % 10) != 0)
				{
                    sbLines.Append(String.Format(" array[{0:d4}]   ", (len / 10) * 10));
                    sbLines.Append("    ");

                    sbLines.AppendLine(su.ToString());
				}

				WriteMultiLine(sender, prefixMessage, sbLines.ToString());
			}
		}

        /// <summary>
        /// Logs only while debugging is on, under the fixed sender text "(static sender)".
        /// </summary>
        public static void FlushArray<ArrayType>(ArrayType[] sortedDeltas, string p)
        {
            if (LogU.DebuggingEnabled)
            {
                FlushArray<ArrayType>("(static sender)", sortedDeltas, p);
            }
        }

		/// <summary>
		/// Dumps the public instance fields and properties of myInstance, read through typeToLog,
		/// as raw lines between braces after one timestamped header. A type whose name contains an
		/// entry of ShouldNotLogStruct is skipped, and any exception from reflection or formatting
		/// goes to WriteException instead of the caller.
		/// </summary>
		public static void LogStruct(object sender, Type typeToLog, object myInstance)
		{
			try
			{
                string typeAsString = typeToLog.ToString();
                foreach (string shouldNotLog in ShouldNotLogStruct)
				{
                    if (typeAsString.Contains(shouldNotLog))
                        return;
				}

                LogU.WriteLine(sender, "Type: '{0}'", typeAsString);
                TraceWithoutDateTime(" {");

                foreach (FieldInfo field in typeToLog.GetFields(BindingFlags.Instance | BindingFlags.Public))
				{
                    string fieldString;

					string name = field.Name.ToLower();

                    // Fields whose lower-cased name contains cookie, type, flags or crc are shown
                    // in hex with at least four digits; a uint field with time in its name also
                    // shows its UnixTime.ConvertToDateTime result.
                    if (name.Contains("cookie") || name.Contains("type") || name.Contains("flags") || name.Contains("crc"))
					{
                        fieldString = "    [ {0} = 0x{1:X4} ]";
					}
					else
						if (name.Contains("time") && (field.FieldType == typeof(uint)))
						{
							fieldString = "    [ {0} = Time_T({1}) = " +  UnixTime.ConvertToDateTime((uint)field.GetValue(myInstance),0)   + " ]";
						}
						else
						{
                            fieldString = "    [ {0} = {1} ]";
						}

					TraceWithoutDateTime(String.Format(fieldString, field.Name, field.GetValue(myInstance)));
				}

				// Go trough properties
				foreach (PropertyInfo property in typeToLog.GetProperties(BindingFlags.Instance | BindingFlags.Public))
				{
					// Array properties are expanded one element per line with its index, e.g.
					// Values[0], Values[1].
					if (property.PropertyType.IsArray)
					{
						Array ar = (Array)property.GetValue(myInstance, null);
						int i = 0;
						foreach (object obj in ar)
						{
							TraceWithoutDateTime("    [ " + string.Format(property.Name) + '[' + i++ + "] = "
									+ obj.ToString() + " ]");
						}
					}
					else
					{
						TraceWithoutDateTime("    [ " + string.Format(property.Name) + " = "
								+ property.GetValue(myInstance, null) + " ]");
					}
				}

                TraceWithoutDateTime(" }");
			}
			catch (Exception e)
			{
				WriteException("LogU.LogStruct", e);
			}
		}

		/// <summary>
		/// log debug item if debugging is enabled
		/// </summary>
		/// <param name="message"></param>
		public static void DebugWriteLine(object sender, params string[] messages)
		{
			// Both flags are required, although DebuggingEnabled alone can only be true while
			// tracing is on.
			if (!tracingEnabled || !debuggingEnabled)
				return;

            WriteLine(sender, messages);
		}

		/// <summary>
		/// Puts the message and stack trace on separate lines of one entry; the overload below adds
		/// the caller's text p before them.
		/// </summary>
		public static void WriteException(object sender, Exception ex)
		{
			LogU.WriteLine(sender,
				"\nException:",
				"\n-- Message: ",
				ex.Message,
				"\n-- Stack trace:\n",
				ex.StackTrace);
		}
        public static void WriteException(object sender, string p, Exception ex)
        {
            LogU.WriteLine(sender,
                "\nException:\n",
                p,
                "\n-- Message: ",
                ex.Message,
                "\n-- Stack trace:\n",
                ex.StackTrace);
        }

		#region Extensions


		public static void ConstructorStarted(object sender)
		{
            try
            {
                LogU.WriteLine(sender, "New instance created");
            }
            catch (Exception e)
            {
                LogU.WriteException("LogU.ConstructorStarted", e);
            }
		}

		public static void NewLine()
		{
			LogU.WriteLine(string.Empty);
		}

		public static void GetStackTrace(object sender, string p)
		{
			LogU.WriteLine(sender, "Stack trace request with message: '", p, "'\n",
				new StackTrace().ToString());
		}

		/// <summary>
		/// Collects and waits for finalizers; GetTotalMemory(true) may collect again before
		/// measuring, and the format groups the digits in thousands.
		/// </summary>
		public static void CollectAndLogMemory(object sender)
		{
			GC.Collect();
			GC.WaitForPendingFinalizers();

			LogU.WriteLine(sender, "Forced garbage collection, memory status: ",
					GC.GetTotalMemory(true).ToString("##,###,###"),
				" bytes alloc"
			);

		}

		/// <summary>
		/// Logs only while debugging is on; any failure while logging is swallowed.
		/// </summary>
		public static void DestructorStarted(object sender)
		{
            if (!DebuggingEnabled)
                return;

			try
			{
                LogU.WriteLine(sender, "Started disposing");
			}
			catch { }
		}

		/// <summary>
		/// Logs a header, then one raw line per value with prefix, two-digit index, four-digit hex
		/// and the result of Utility.DecimalToBase with 2. The lines are queued while holding
		/// ExclusiveAccessLock, which also keeps the writer from writing a batch meanwhile; if the
		/// lock is not free within 2 seconds only the header is logged.
		/// </summary>
		public static void DisplayHexAndBits(object sender, string prefix, ushort[] rms)
		{
			LogU.WriteLine(sender, "Dumping bits for ", prefix,
					" length = ", rms.Length.ToString(), " x UInt16");

			if (Monitor.TryEnter(ExclusiveAccessLock, 2000))
			{
				try
				{
					for (int i = 0; i < rms.Length; i++)
					{
						TraceWithoutDateTime(String.Format("{0}[{1:00}]: 0x{2:X4} [{3}]",
							prefix,
							i,
							rms[i],
							Utility.DecimalToBase(rms[i], 2)));
					}
				}
				finally
				{
					Monitor.Exit(ExclusiveAccessLock);
				}
			}

		}


		/// <summary>
		/// This is only called when DEBUG mode is defined
		/// 
		/// Contidional ([Conditional("DEBUG")]) is used for this method. This causes calls from this method to be included only if DEBUG 
		/// has been defined, and excluded if it has not.
		/// </summary>
		[Conditional("DEBUG")]
		public static void DebugOnly(object sender, params string[] messages)
		{
			// Checked at run time as well, so even in a DEBUG build nothing is logged unless
			// debugging is on.
			if (LogU.DebuggingEnabled)
			{
				LogU.WriteLine(sender, messages);
			}
		}

		/// <summary>
		/// [Conditional("DEBUG")]
		/// </summary>
		/// <param name="condition"></param>
		[Conditional("DEBUG")]
		public static void Assert(bool condition)
		{
		}

		#endregion Extensions



	}
}
