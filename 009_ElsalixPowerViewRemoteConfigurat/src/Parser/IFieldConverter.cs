namespace Elsalix.PowerView.RemoteConfiguration.Parser
{
    /// <summary>
    /// Converts a property value to its field text and back.
    /// </summary>
    public interface IFieldConverter
    {
        string ToString(object prop);

        object FromString(string str);
    }
}
