namespace Elsalix.Updater
{
    /// <summary>
    /// An entry waiting in LogU's queue; the writer thread turns it into one line of the log.
    /// </summary>
    public interface ILogItem
    {
        string GetLogEntry();
    }
}
