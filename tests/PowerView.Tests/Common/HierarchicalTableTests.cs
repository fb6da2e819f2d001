/*
 * Tests the paging of tables. A calculator, given a renderer and a graphics context for measuring
 * text, splits a table into page arrangements of row and column ranges. The table continues on
 * further pages by rows when the page is short and by column bands when it is narrow. A page
 * manager wraps this into numbered pages, each with a partial table. A DataGridView adapter is
 * checked for its row header column.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Elsalix.PowerView.Common;
using Xunit;

namespace PowerView.Tests.Common
{
    public class HierarchicalTableTests
    {
        /// <summary>
        /// A plain table: one header level, cells "r{row}c{col}".
        /// </summary>
        private class GridTable : IHierarchicalTable
        {
            private readonly int _cols, _rows;
            public GridTable(int cols, int rows) { _cols = cols; _rows = rows; }
            public int NumberOfDataColumns { get { return _cols; } }
            public int NumberOfRows { get { return _rows; } }
            public int NumberOfColumnHeaderLevels { get { return 1; } }
            public int NumberOfLeftmostColumnsToUseAsRowHeaders { get { return 0; } }
            public int GetColumnHeaderColumnSpan(int level, int col) { return 1; }
            public int GetColumnHeaderRowSpan(int level, int col) { return 1; }
            public string GetColumnHeaderText(int level, int col) { return "H" + col; }
            public string GetTableValue(int col, int row) { return "r" + row + "c" + col; }
            public bool ShouldRenderCellAsHeader(int col, int row) { return false; }
            public List<TitleRow> GetTitleRows() { return null; }
            public List<TitleRow> GetHeaderTitleRows() { return null; }
        }

        /// <summary>
        /// Collects every arrangement the calculator gives for one page size, asking again while
        /// the last one says the table continues; the cap of 100 pages keeps a calculator that
        /// never finishes from looping the test forever.
        /// </summary>
        private static List<PageTableInfo> Arrange(IHierarchicalTable table, RectangleF page)
        {
            var pages = new List<PageTableInfo>();
            // A 1x1 bitmap only supplies a Graphics object for text measurement; nothing is drawn
            // on it.
            using (var bitmap = new Bitmap(1, 1))
            using (var g = Graphics.FromImage(bitmap))
            {
                var calculator = new HierarchicalTableCalculator(table, new SimpleHierarchicalTableRenderer());
                // Initialize is called once, before the first GetTableArrangement, in every test
                // that uses the calculator.
                calculator.Initialize(g);
                PageTableInfo info;
                do
                {
                    info = calculator.GetTableArrangement(g, page);
                    pages.Add(info);
                } while (info.TableWillContinueOnNextPage && pages.Count < 100);
            }
            return pages;
        }

        [Fact]
        public void CalculatorContinuesRowsOnFollowingPages()
        {
            // A very wide page only 150 units tall holds both columns but not all 40 rows, so the
            // rows spill onto later pages.
            var pages = Arrange(new GridTable(2, 40), new RectangleF(0, 0, 10000, 150));
            Assert.True(pages.Count > 1);
            Assert.Equal(0, pages[0].StartRow);
            for (int i = 1; i < pages.Count; i++)
            {
                // Each page starts at the row after the previous page's last row, so no row is
                // skipped or repeated.
                Assert.Equal(pages[i - 1].EndRow + 1, pages[i].StartRow);
            }
            Assert.Equal(39, pages.Last().EndRow);
            // EndCol is inclusive: 1 is the last of the two columns, and it is on every page.
            Assert.All(pages, p => Assert.Equal(1, p.EndCol));
        }

        [Fact]
        public void CalculatorPlacesOnlyTheRowsThatFitBelowTheHeader()
        {
            var renderer = new SimpleHierarchicalTableRenderer();
            using (var bitmap = new Bitmap(1, 1))
            using (var g = Graphics.FromImage(bitmap))
            {
                // The header and data cells are measured with the same renderer the calculator
                // uses, so the page height is exact.
                float header = renderer.MeasureHeaderCell(g, "H0").Height;
                float row = renderer.MeasureDataCell(g, "r0c0").Height;
                // Room for six and a half rows below the header.
                var page = new RectangleF(0, 0, 10000, header + 6.5f * row);
                var calculator = new HierarchicalTableCalculator(new GridTable(2, 40), renderer);
                calculator.Initialize(g);
                PageTableInfo info = calculator.GetTableArrangement(g, page);
                // Six and a half rows of room hold only whole rows, 0 to 5, so EndRow is 5.
                Assert.Equal(5, info.EndRow);
            }
        }

        [Fact]
        public void CalculatorMovesToNextColumnBandWhenPageIsNarrow()
        {
            // A page 60 units wide cannot hold all six columns, so later pages take the next
            // columns, each starting again at row 0.
            var pages = Arrange(new GridTable(6, 2), new RectangleF(0, 0, 60, 10000));
            Assert.True(pages.Count > 1);
            Assert.Equal(0, pages[0].StartCol);
            for (int i = 1; i < pages.Count; i++)
            {
                Assert.Equal(pages[i - 1].EndCol + 1, pages[i].StartCol);
                Assert.Equal(0, pages[i].StartRow);
            }
            Assert.Equal(5, pages.Last().EndCol);
        }

        [Fact]
        public void CalculatorGivesOneEmptyPageForEmptyTable()
        {
            // A table with no columns and no rows still gives one arrangement, and that
            // arrangement does not continue.
            var pages = Arrange(new GridTable(0, 0), new RectangleF(0, 0, 100, 100));
            Assert.Single(pages);
            Assert.False(pages[0].TableWillContinueOnNextPage);
        }

        [Fact]
        public void PageManagerNumbersPagesAndShowsEachPagesRows()
        {
            var table = new GridTable(2, 40);
            var pages = new HierarchicalTablePageManager(table, new SimpleHierarchicalTableRenderer())
                .GetPages(new RectangleF(0, 0, 10000, 150)).ToList();
            Assert.True(pages.Count > 1);
            // Page numbers start at 1 and rise by one per page.
            Assert.Equal(Enumerable.Range(1, pages.Count), pages.Select(p => p.PageNumber));
            var second = pages[1];
            Assert.Same(table, second.OriginalTable);
            // The partial table holds only this page's rows, counted with both ends included.
            Assert.Equal(second.PageTableInfo.EndRow - second.PageTableInfo.StartRow + 1, second.PartialTable.NumberOfRows);
            // Row 0 of the partial table is the page's StartRow in the original table, so the cell
            // reads r{StartRow}c1.
            Assert.Equal("r" + second.PageTableInfo.StartRow + "c1", second.PartialTable.GetTableValue(1, 0));
            Assert.True(second.GetColumnWidth(0) > 0);
        }

        [Fact]
        public void GridWithATopLeftHeaderGivesItsRowHeadersAsFirstColumn()
        {
            using (var grid = new System.Windows.Forms.DataGridView())
            {
                grid.Columns.Add("U1", "U1");
                grid.Rows.Add("230");
                // With a top-left header set, the row headers become a leftmost column: its header
                // text is the top-left value, and its cells are the row header values.
                grid.TopLeftHeaderCell.Value = "UTC";
                grid.Rows[0].HeaderCell.Value = "00:00";

                var table = new DataGridViewHierarchicalTable(grid);

                Assert.Equal(1, table.NumberOfLeftmostColumnsToUseAsRowHeaders);
                Assert.Equal("UTC", table.GetColumnHeaderText(0, 0));
                Assert.Equal("00:00", table.GetTableValue(0, 0));
            }
        }
    }
}
