using System.Collections.Generic;

namespace Elsalix.PowerView.Common
{
    /// <summary>
    /// A table with several levels of column headers (a header may span columns and rows), and
    /// optionally leftmost columns that act as row headers.
    /// </summary>
    public interface IHierarchicalTable
    {
        int NumberOfDataColumns { get; }
        int NumberOfRows { get; }
        int NumberOfColumnHeaderLevels { get; }
        int NumberOfLeftmostColumnsToUseAsRowHeaders { get; }
        int GetColumnHeaderColumnSpan(int level, int dataColumnNumber);
        int GetColumnHeaderRowSpan(int level, int dataColumnNumber);
        string GetColumnHeaderText(int level, int dataColumnNumber);
        string GetTableValue(int dataColumnNumber, int row);
        bool ShouldRenderCellAsHeader(int dataColumnNumber, int row);
        List<TitleRow> GetTitleRows();
        List<TitleRow> GetHeaderTitleRows();
    }
}
