/*
 * Declares how a table renderer measures header and data cell text, draws each cell into its
 * bounds, and draws continue arrows around a table.
 */
using System.Collections.Generic;
using System.Drawing;

namespace Elsalix.PowerView.Common
{
    /// <summary>
    /// Measures and draws the cells of an <see cref="IHierarchicalTable"/>.
    /// </summary>
    public interface IHierarchicalTableRenderer
    {
        void DrawDataCell(Graphics g, string text, int row, int col, RectangleF cellBounds);
        void DrawHeaderCell(Graphics g, string text, int level, int col, RectangleF cellBounds);
        SizeF MeasureHeaderCell(Graphics g, string text);
        SizeF MeasureDataCell(Graphics g, string text);
        void DrawContinueArrows(Graphics g, RectangleF bounds, IEnumerable<ContinueArrowType> arrows);
        /// <summary>
        /// Returns the page bounds with margins adjusted so the continue arrows fit.
        /// </summary>
        RectangleF AdjustTableBoundsMarginsToFitContinueArrows(RectangleF pageBounds);
    }
}
