namespace Elsalix.PowerView.Common
{
    /// <summary>
    /// One page of a table partitioned by <see cref="HierarchicalTablePageManager"/>.
    /// </summary>
    public interface IHierarchicalTablePage
    {
        int PageNumber { get; }
        IHierarchicalTable PartialTable { get; }
        IHierarchicalTable OriginalTable { get; }
        PageTableInfo PageTableInfo { get; }
        float GetColumnWidth(int columnNo);
        float GetHeaderCellWidth(int level, int columnNo);
    }
}
