namespace Elsalix.Updater
{
    /// <summary>
    /// Raw text for the log, written as it is, without time or sender.
    /// </summary>
    class StringItem : ILogItem
    {
        private readonly string _text;

        public StringItem(string text)
        {
            _text = text;
        }

        public string GetLogEntry()
        {
            return _text;
        }
    }
}
