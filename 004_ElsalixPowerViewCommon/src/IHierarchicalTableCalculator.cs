using System.Collections.Generic;
using System.Drawing;

namespace Elsalix.PowerView.Common
{
    /// <summary>
    /// Splits an <see cref="IHierarchicalTable"/> into pages and places its cells on a page.
    /// </summary>
    public interface IHierarchicalTableCalculator
    {
        void Initialize(Graphics g);
        PageTableInfo LastPageTableInfo { get; }
        void SetStartingCell(int startCol, int startRow);
        PageTableInfo GetTableArrangement(Graphics g, RectangleF pageBounds);
        List<CellInfo> GetHeaderCells(RectangleF bounds);
        List<CellInfo> GetDataCells(RectangleF bounds);
    }
}
