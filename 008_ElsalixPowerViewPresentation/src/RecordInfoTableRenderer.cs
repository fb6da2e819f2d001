/*
 * Renders record info tables through the shared hierarchical renderer, aligning both data cells
 * and header cells to the near edge.
 */
using System.Drawing;
using Elsalix.PowerView.Common;

namespace Elsalix.PowerView.Presentation
{
    public class RecordInfoTableRenderer : BaseHierarchicalTableRenderer
    {
        protected override StringAlignment GetHorizontalAlignment(int row, int col)
        {
            return StringAlignment.Near;
        }

        protected override StringAlignment GetHeaderHorizontalAlignment(int level, int col)
        {
            return StringAlignment.Near;
        }
    }
}
