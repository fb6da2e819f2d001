using System.Collections.Generic;

namespace Elsalix.PowerView.Analyzer
{
    /// <summary>
    /// Rows of a diagnostic log, each row a set of text cells.
    /// </summary>
    public class LogCollection : List<string[]>
    {
    }
}
