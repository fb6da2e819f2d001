using System;
using System.Collections.Generic;
using System.Drawing;

namespace Elsalix.PowerView.Common
{
    /// <summary>
    /// Manages partitioning a hierarchical table into multiple pages.
    /// </summary>
    public class HierarchicalTablePageManager
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="HierarchicalTablePageManager"/> class.
        /// </summary>
        /// <param name="table">The table that will be partitioned into pages.</param>
        /// <param name="renderer">The renderer that will be used to render the table.</param>
        public HierarchicalTablePageManager(IHierarchicalTable table, IHierarchicalTableRenderer renderer)
        {
            _table = table;
            _renderer = renderer;
        }

        private readonly IHierarchicalTable _table;
        private readonly IHierarchicalTableRenderer _renderer;

        /// <summary>
        /// Gets the pages into which the table will be partitioned, when each page has the given dimensions.
        /// </summary>
        /// <param name="pageDimensions">The dimensions of each page (in inches).</param>
        /// <returns></returns>
        public IEnumerable<IHierarchicalTablePage> GetPages(RectangleF pageDimensions)
        {
            // The fixed rectangle is wrapped in a delegate so every page is measured against the
            // same size.
            return GetPages(() => pageDimensions);
        }
        /// <summary>
        /// Gets the pages into which the table will be partitioned, when each page has the given dimensions.
        /// </summary>
        /// <param name="getPageDimensions">The <see cref="Func{T}"/> that gets the page dimensions (in inches).</param>
        /// <returns></returns>
        public IEnumerable<IHierarchicalTablePage> GetPages(Func<RectangleF> getPageDimensions)
        {
            // Pages are produced lazily; the calculator, bitmap and Graphics live only while the
            // caller keeps enumerating, and stopping early disposes them.
            var tableCalculator = new HierarchicalTableCalculator(_table, _renderer);

            // A 1x1 bitmap exists only to supply a Graphics for text measurement; nothing is drawn
            // on it.
            using (var bitmap = new Bitmap(1, 1))
            {
                using (var g = Graphics.FromImage(bitmap))
                {
                    tableCalculator.Initialize(g);

                    int pageNo = 1;
                    PageTableInfo info;
                    do
                    {
                        // Each call advances the calculator to the next slice, so the page-size
                        // delegate is invoked once per page and may return a different size each
                        // time.
                        info = tableCalculator.GetTableArrangement(g, getPageDimensions());
                        // The Graphics passed to the page is disposed once enumeration ends, so a
                        // page must do all its measuring in its constructor.
                        yield return new HierarchicalTablePage(this, g, pageNo, new PartialHierarchicalTable(_table, info), _table, info);
                        pageNo++;
                    } while (info.TableWillContinueOnNextPage);
                }
            }
        }

        /// <summary>
        /// Lays out only the slice for one page, so column and header widths reflect that page's
        /// content rather than the whole table.
        /// </summary>
        private class HierarchicalTablePage : IHierarchicalTablePage
        {
            public HierarchicalTablePage(HierarchicalTablePageManager parent, Graphics g, int pageNo, IHierarchicalTable partialTable, IHierarchicalTable originalTable, PageTableInfo info)
            {
                _calculator = new HierarchicalTableCalculator(partialTable, parent._renderer);
                _partialTable = partialTable;
                _originalTable = originalTable;
                _pageNumber = pageNo;
                _pageTableInfo = info;

                _calculator.Initialize(g);
                // The rectangle is the slice's required size plus two units on each axis, so the
                // whole partial table fits on one layout and the widths are final.
                _calculator.GetTableArrangement(g, new RectangleF(0, 0, _pageTableInfo.RequiredSize.Width + 2, _pageTableInfo.RequiredSize.Height + 2));
            }

            private readonly HierarchicalTableCalculator _calculator;
            private readonly int _pageNumber;
            private readonly IHierarchicalTable _partialTable;
            private readonly IHierarchicalTable _originalTable;
            private readonly PageTableInfo _pageTableInfo;


            public int PageNumber { get { return _pageNumber; } }
            public IHierarchicalTable PartialTable { get { return _partialTable; } }

            public IHierarchicalTable OriginalTable { get { return _originalTable; } }

            public PageTableInfo PageTableInfo { get { return _pageTableInfo; } }

            public float GetColumnWidth(int columnNo)
            {
                return _calculator.GetColumnWidth(columnNo);
            }

            public float GetHeaderCellWidth(int level, int columnNo)
            {
                return _calculator.GetHeaderCellWidth(level, columnNo);
            }
        }
    }
}
