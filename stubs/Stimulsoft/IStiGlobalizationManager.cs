// Stand-in for the Stimulsoft Reports globalization interfaces: what a report asks of the
// program to turn the names of its texts into localized texts.
namespace Stimulsoft.Report
{
    /// <summary>
    /// Gives the localized text or object for a name, or null when it has none.
    /// </summary>
    public interface IStiGlobalizationManager
    {
        string GetString(string name);

        object GetObject(string name);
    }

    /// <summary>
    /// Lists the names that a globalization manager can localize.
    /// </summary>
    public interface IStiGlobalizationManagerList
    {
        string[] GetTextGlobalizedNames();

        string[] GetImageGlobalizedNames();
    }
}
