using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading;

namespace Elsalix.PowerView.Common
{
    /// <summary>
    /// Low level logging (tracing messages). Every line goes to the <see cref="Trace"/>
    /// listeners, stamped with the time, the thread and the sender; debug lines only while
    /// <see cref="DebuggingEnabled"/> is on.
    /// </summary>
    public static class Log
    {
        private static bool debuggingEnabled = false;

        public static bool DebuggingEnabled
        {
            get { return debuggingEnabled; }
            set
            {
                debuggingEnabled = value;
                PropertyChanged("Common.Log", "DebuggingEnabled", debuggingEnabled);
            }
        }

        /// <summary>
        /// When on, every structure read is dumped by its reader.
        /// </summary>
        public static bool LogAllStructs { get; set; }

        /// <summary>
        /// The file that the first file trace listener writes to, or null when none does.
        /// </summary>
        public static string LogFileName
        {
            get
            {
                foreach (TraceListener listener in Trace.Listeners)
                {
                    var textListener = listener as TextWriterTraceListener;
                    var writer = textListener != null ? textListener.Writer as StreamWriter : null;
                    var file = writer != null ? writer.BaseStream as FileStream : null;
                    if (file != null)
                    {
                        return file.Name;
                    }
                }
                return null;
            }
        }

        public static bool FORCE_TRUE(object sender)
        {
            WriteLine(sender, "WARNING! Forced TRUE");
            return true;
        }

        /// <summary>
        /// Removes the namespace prefixes of our own classes from the sender name.
        /// </summary>
        private static string cleanSenderName(string originalName)
        {
            originalName = originalName.Replace("Elsalix.", "");
            originalName = originalName.Replace("PowerView.", "");
            return originalName;
        }

        public static void WriteLine(params string[] messages)
        {
            WriteLine(string.Empty, messages);
        }

        /// <summary>
        /// First parameter is 'sender', name of-usually the object-class
        /// Next parameters are the message parts
        /// </summary>
        public static void WriteLine(object sender, params string[] messages)
        {
            var sb = new StringBuilder();
            sb.AppendFormat("{0:yyyy-MM-dd HH:mm:ss.fff} [{1}] {2}: ", DateTime.Now,
                Thread.CurrentThread.ManagedThreadId, cleanSenderName(sender == null ? "NULL" : sender.ToString()));
            foreach (string message in messages)
            {
                sb.Append(message);
            }
            Trace.WriteLine(sb.ToString());
        }

        /// <summary>
        /// A header line with its stamp followed by text without one.
        /// </summary>
        private static void WriteMultiLine(object sender, string prefix, string message)
        {
            WriteLine(sender, prefix);
            Trace.Write(message);
        }

        public static void NewLine()
        {
            WriteLine(string.Empty);
        }

        /// <summary>
        /// log debug item if debugging is enabled
        /// </summary>
        public static void DebugWriteLine(object sender, params string[] messages)
        {
            if (debuggingEnabled)
            {
                WriteLine(sender, messages);
            }
        }

        public static void WriteException(object sender, Exception ex)
        {
            WriteLine(sender, "\nException:", "\n-- Message: ", ex.Message, "\n-- Stack trace:\n", ex.StackTrace);
        }

        public static void WriteException(object sender, string p, Exception ex)
        {
            WriteLine(sender, "\nException:\n", p, "\n-- Message: ", ex.Message, "\n-- Stack trace:\n", ex.StackTrace);
        }

        public static void InitSuccess(object sender)
        {
            WriteLine(sender, "InitSuccess");
        }

        public static void InitSuccess(object sender, bool success)
        {
            WriteLine(sender, success ? "InitSuccess" : "InitFailed");
        }

        /// <summary>
        /// To be called on each property change; written only when debugging is enabled.
        /// </summary>
        public static void PropertyChanged(object sender, string property, object value)
        {
            if (debuggingEnabled)
            {
                WriteLine(sender, "'", property, "' property changed to ", value == null ? "null" : value.ToString());
            }
        }

        public static void ConstructorStarted(object sender)
        {
            WriteLine(sender, "New instance created");
        }

        public static void DestructorStarted(object sender)
        {
            if (debuggingEnabled)
            {
                WriteLine(sender, "Started disposing");
            }
        }

        public static void ObjectDisposed(object sender)
        {
            if (debuggingEnabled)
            {
                WriteLine(sender, "Object Disposed");
            }
        }

        public static void GetStackTrace(object sender, string p)
        {
            WriteLine(sender, "Stack trace request with message: '", p, "'\n", new StackTrace().ToString());
        }

        /// <summary>
        /// Sixteen bytes a line: the offset in hex, the bytes as ASCII (control characters as
        /// '.'), then the bytes in hex.
        /// </summary>
        public static void FlushHexData(object sender, byte[] buffer, int len, string prefixMessage)
        {
            var sbLines = new StringBuilder();
            for (int line = 0; line < len; line += 16)
            {
                var ascii = new StringBuilder();
                var hex = new StringBuilder();
                for (int i = line; i < line + 16; i++)
                {
                    if (i < len)
                    {
                        ascii.Append(buffer[i] > 31 && buffer[i] < 127 ? (char)buffer[i] : '.');
                        hex.AppendFormat(" {0:X2}", buffer[i]);
                    }
                    else
                    {
                        ascii.Append(' ');
                    }
                }
                sbLines.AppendFormat("  {0:X8}   {1}    {2}", line, ascii, hex).AppendLine();
            }
            WriteMultiLine(sender, prefixMessage, sbLines.ToString());
        }

        public static void FlushHexCommand(object sender, ushort MainCommand, ushort ExtendedCommand1, ushort ExtendedCommand2)
        {
            String cmd = String.Format("{0:x4}{1:x4}{2:x4}", MainCommand, ExtendedCommand1, ExtendedCommand2);
            WriteLine(sender, "Command:Tx", "[", cmd, "]");
        }

        /// <summary>
        /// Ten items a line, each line labelled with the index of its first item.
        /// </summary>
        public static void FlushArray<ArrayType>(object sender, ArrayType[] array, string prefixMessage)
        {
            var sbLines = new StringBuilder();
            for (int line = 0; line < array.Length; line += 10)
            {
                sbLines.AppendFormat(" array[{0:d4}]       ", line);
                for (int i = line; i < line + 10 && i < array.Length; i++)
                {
                    sbLines.AppendFormat("{0} ", array[i]);
                }
                sbLines.AppendLine();
            }
            WriteMultiLine(sender, prefixMessage, sbLines.ToString());
        }

        /// <summary>
        /// Writes the public instance fields, then the public properties of the instance. Field
        /// names containing cookie, type, flags or crc are shown as 4-digit hex.
        /// </summary>
        public static void LogStruct(object sender, Type typeToLog, object myInstance)
        {
            try
            {
                var sb = new StringBuilder();
                sb.AppendLine(" {");
                foreach (FieldInfo field in typeToLog.GetFields(BindingFlags.Instance | BindingFlags.Public))
                {
                    string name = field.Name.ToLower();
                    string fieldString = (name.Contains("cookie") || name.Contains("type") || name.Contains("flags") || name.Contains("crc"))
                        ? "    [ {0} = 0x{1:X4} ]" : "    [ {0} = {1} ]";
                    sb.AppendFormat(fieldString, field.Name, field.GetValue(myInstance)).AppendLine();
                }
                foreach (PropertyInfo property in typeToLog.GetProperties(BindingFlags.Instance | BindingFlags.Public))
                {
                    if (property.GetIndexParameters().Length > 0)
                    {
                        continue;
                    }
                    object value = property.GetValue(myInstance, null);
                    Array array = value as Array;
                    if (array != null)
                    {
                        int i = 0;
                        foreach (object obj in array)
                        {
                            sb.AppendFormat("    [ {0}[{1}] = {2} ]", property.Name, i++, obj).AppendLine();
                        }
                    }
                    else
                    {
                        sb.AppendFormat("    [ {0} = {1} ]", property.Name, value).AppendLine();
                    }
                }
                sb.AppendLine(" }");
                WriteMultiLine(sender, "Type: '" + typeToLog + "'", sb.ToString());
            }
            catch (Exception e)
            {
                WriteException("Log.LogStruct", e);
            }
        }

        public static void DisplayHexAndBits(object sender, string prefix, ushort[] rms)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < rms.Length; i++)
            {
                sb.AppendFormat("{0}[{1:00}]: 0x{2:X4} [{3}]", prefix, i, rms[i], Convert.ToString(rms[i], 2)).AppendLine();
            }
            WriteMultiLine(sender, "Dumping bits for " + prefix + " length = " + rms.Length + " x UInt16", sb.ToString());
        }
    }
}
