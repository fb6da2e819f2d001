using System.Collections;

namespace Elsalix.PowerView.Analyzer
{
    /// <summary>
    /// Values that a chart axis shows, one a point.
    /// </summary>
    public interface IDataToDisplay
    {
        IList DataToDisplay { get; }
    }
}
