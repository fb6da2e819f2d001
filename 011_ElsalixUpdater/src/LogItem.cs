using System;

namespace Elsalix.Updater
{
    /// <summary>
    /// One log line: the time and thread of the call, the sender and the message parts.
    /// </summary>
    class LogItem : ILogItem
    {
        private readonly string _sender;
        private readonly DateTime _time;
        private readonly int _threadId;
        private readonly string[] _messages;

        public LogItem(string sender, DateTime time, int threadId, string[] messages)
        {
            _sender = sender;
            _time = time;
            _threadId = threadId;
            _messages = messages;
        }

        public string GetLogEntry()
        {
            string thread = _threadId == LogU.GuiThreadId ? "GUI" : _threadId.ToString();
            return string.Format("{0:yyyy-MM-dd HH:mm:ss.fff} [{1}] {2}: {3}",
                _time, thread, _sender, string.Concat(_messages ?? new string[0]));
        }
    }
}
