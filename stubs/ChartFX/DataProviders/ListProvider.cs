// Stands in for ChartFX (commercial chart renderer): a data source made of columns.
using System.Collections;

namespace ChartFX.WinForms.DataProviders
{
    /// <summary>
    /// Hands the chart a list of columns: each item of List is one column (any IList of numbers,
    /// dates or strings), named "Field1", "Field2", ... in list order for the field maps.
    /// </summary>
    public class ListProvider
    {
        public IList List { get; set; }
    }
}
