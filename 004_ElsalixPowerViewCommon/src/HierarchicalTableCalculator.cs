using System;
using System.Collections.Generic;
using System.Drawing;

namespace Elsalix.PowerView.Common
{
    /// <summary>
    /// Lays out one page at a time: Initialize measures everything once, then each
    /// GetTableArrangement call advances down the rows and, once all rows are used, across to the
    /// next column band.
    /// </summary>
    public class HierarchicalTableCalculator : IHierarchicalTableCalculator
    {
        Color _headerForeColor = SystemColors.ControlText;
        Color _headerBackColor = SystemColors.ControlText;
        #region Private variables
        private readonly IHierarchicalTable _table;
        private readonly IHierarchicalTableRenderer _renderer;
        private int _startRow;
        private int _startColumn;       // column in the data, not header
        private float _spaceAfterColumnHeaders;
        /// <summary>
        /// The Data column to end on when rendering.  Only set to +/- 1 if GetTableArrangement is called and no cells were able to fit.
        /// </summary>
        private int _endColumn;
        /// <summary>
        /// The Data row to end on when rendering.  Only set to startRow - 1 if GetTableArrangement is called and no cells were able to fit.
        /// </summary>
        private int _endRow;                // could be ahead of _startRow if _startColumn has not changed from its value
        /// <summary>
        /// Includes all the column-header rows in height.
        /// </summary>
        private float _columnHeadersHeight;
        private float _defaultTextHeight;
        private float _defaultHeaderHeight;
        private List<float> _rowsHeight;
        private List<float> _columnsWidth;
        /// <summary>
        /// Masimum required width of all column header cells; indexed by [level, the dataColNo].
        /// For columns that are not leftmost (i.e., dataColNo is not 0), not all headers will have an entry (levels above a specific row header will not get an entry).
        /// </summary>
        private float[,] _columnHeadersMinWidthByLevelAndColumnNo;  // indexed by [level, column number]
        private float[,] _columnHeadersBestWidthByLevelAndColumnNo;
        private float _tableWidth;
        private Font _tableTextFont;
        private Dictionary<int, string> _cellTitleRowsDictionary;
        private Dictionary<int, string> _headerTitleRowsDictionary;
        private PageTableInfo _pageTableInfo;
        private List<CellInfo> _headerCells, _dataCells;
        #endregion Private variables

        #region Constructors
        public HierarchicalTableCalculator(IHierarchicalTable table, IHierarchicalTableRenderer renderer)
        {
            _table = table;
            _renderer = renderer;
        }
        #endregion Constructors

        #region RequiredSize group
        /// <summary>
        /// Recursive. A range wider than one header at this level is split per header; a single
        /// header returns the larger of its own text width and the sum of its children or data
        /// columns. Each result is cached in _columnHeadersBestWidthByLevelAndColumnNo.
        /// </summary>
        private float GetMinimumRequiredHeadersWidth(Graphics g, int level, int startCol, int endCol)
        {
            // This method assumes _columnsWidth already has the minimum width for each data column, stored in it.
            if (level < 0 || level > _table.NumberOfColumnHeaderLevels || startCol < 0 ||
                startCol > _table.NumberOfDataColumns || endCol < 0 || endCol > _table.NumberOfDataColumns ||
                startCol > endCol) throw new ArgumentOutOfRangeException();

            float t_columnHeadersWidth = 0f;
            if (startCol + _table.GetColumnHeaderColumnSpan(level, startCol) <= endCol)
            {   // if we are not going into the leftmost header; run this method for the next columns that share th same level of header
                for (int j = startCol; j <= endCol; j += _table.GetColumnHeaderColumnSpan(level, j))     // run the width calculation for the column headers starting from 0 - headerRowSpan
                {
                    int endColLocalToLevel = j + _table.GetColumnHeaderColumnSpan(level, j) - 1;
                    if (endColLocalToLevel > endCol) endColLocalToLevel = endCol;
                    t_columnHeadersWidth += GetMinimumRequiredHeadersWidth(g, level, j, endColLocalToLevel);
                }
                return t_columnHeadersWidth;
            }

            if (_table.NumberOfColumnHeaderLevels > level + 1)      // if we are going into a lowed column header level, ...
            {
                t_columnHeadersWidth += GetMinimumRequiredHeadersWidth(g, level + 1, startCol, endCol); // ...run this method for each level of headers inside it
            }
            else
            {
                for (int j = startCol; j <= endCol; j++)
                {
                    // Relies on _columnsWidth already holding each column's widest measured cell
                    // from Initialize.
                    t_columnHeadersWidth += _columnsWidth[j];
                }
            }
            // For example, a header whose text needs 120 above two columns of 40 and 50 gets 120;
            // ArrangeColumnHeadersWidth later spreads the extra 30.
            float result = Math.Max(_renderer.MeasureHeaderCell(g, _table.GetColumnHeaderText(level, startCol)).Width, t_columnHeadersWidth);
            _columnHeadersBestWidthByLevelAndColumnNo[level, startCol] = result;        // store it for now
            return result;
        }
        /// <summary>
        /// Frozen columns are arranged separately so their widths are settled before the current
        /// band, which starts at _startColumn.
        /// </summary>
        private void ArrangeColumnHeaders()
        {
            if ((_table.NumberOfLeftmostColumnsToUseAsRowHeaders > 0) && (_startColumn >= _table.NumberOfLeftmostColumnsToUseAsRowHeaders))
                ArrangeColumnHeadersWidth(0, 0, _table.NumberOfLeftmostColumnsToUseAsRowHeaders - 1);

            ArrangeColumnHeadersWidth(0, _startColumn, _endColumn);
        }
        /// <summary>
        /// Pushes each header's best width down the levels; at the last level, any shortfall is
        /// split evenly across the data columns under the header and written into _columnsWidth.
        /// </summary>
        private void ArrangeColumnHeadersWidth(int level, int startCol, int endCol)
        {
            if (level == _table.NumberOfColumnHeaderLevels - 1) // last level
            {
                for (int j = startCol; j <= endCol; j += _table.GetColumnHeaderColumnSpan(level, j))
                {
                    int colSpan = _table.GetColumnHeaderColumnSpan(level, j);
                    int jPlusSpan = j + colSpan - 1;
                    if (jPlusSpan > endCol) jPlusSpan = endCol;

                    // calc the present width of this column (may be less than it minimum width)
                    float tWidth = 0;
                    for (int k = j; k <= jPlusSpan; k++)
                    {
                        tWidth += _columnsWidth[k];
                    }
                    if (tWidth < _columnHeadersBestWidthByLevelAndColumnNo[level, j])
                    {   // if minimum is greater than present
                        // expand width of columns under this header to be equal to minimum
                        float newWidth = (_columnHeadersBestWidthByLevelAndColumnNo[level, j] - tWidth) / (jPlusSpan - j + 1);
                        for (int k = j; k <= jPlusSpan; k++)
                        {
                            // This permanently widens _columnsWidth for later pages as well; a
                            // later pass finds tWidth already large enough and adds nothing more.
                            _columnsWidth[k] += newWidth;
                        }
                    }
                }
            }
            else
            {
                if (startCol + _table.GetColumnHeaderColumnSpan(level, startCol) <= endCol)
                {
                    for (int j = startCol; j <= endCol; j += _table.GetColumnHeaderColumnSpan(level, j))
                    {
                        int jcolSpan = _table.GetColumnHeaderColumnSpan(level, j);
                        int jPlusSpan = j + jcolSpan - 1;
                        if (jPlusSpan > endCol) jPlusSpan = endCol;
                        ArrangeColumnHeadersWidth(level, j, jPlusSpan);
                    }
                }
                else   // if he data column groups covered by columns of present level = 1, proceed to next level
                {
                    float tMaxColumnHeadersWidth = 0f;
                    int countAvailableCells = 0;
                    for (int j = startCol; j <= endCol; j += _table.GetColumnHeaderColumnSpan(level + 1, j))
                    {
                        countAvailableCells++;
                        tMaxColumnHeadersWidth = tMaxColumnHeadersWidth + _columnHeadersBestWidthByLevelAndColumnNo[level + 1, j];
                    }

                    // Extend _columnHeadersBestWidthByLevelAndColumnNo
                    float tCurrentColumnHeadersWidth = _columnHeadersBestWidthByLevelAndColumnNo[level, startCol];
                    // The excess of the parent over the sum of its children is shared equally; a
                    // negative excess is ignored, so children never shrink.
                    float tExtraWidth = (tCurrentColumnHeadersWidth - tMaxColumnHeadersWidth) / countAvailableCells;
                    for (int j = startCol; j <= endCol; j += _table.GetColumnHeaderColumnSpan(level + 1, j))
                    {
                        if (tExtraWidth > 0) _columnHeadersBestWidthByLevelAndColumnNo[level + 1, j] += tExtraWidth;
                        int jcolSpan = _table.GetColumnHeaderColumnSpan(level + 1, j);
                        int jPlusSpan = j + jcolSpan - 1;
                        if (jPlusSpan > endCol) jPlusSpan = endCol;
                        ArrangeColumnHeadersWidth(level + 1, j, jPlusSpan);
                    }
                }

            }
        }
        #endregion RequiredSize group
        #region Interface Implementation
        /// <summary>
        /// Must run before any page is arranged: it resets the cursor, takes the default row
        /// heights from the string "Anything", and measures every cell once.
        /// </summary>
        public void Initialize(Graphics g)
        {
            try
            {
                _startColumn = _table.NumberOfLeftmostColumnsToUseAsRowHeaders;
                _endColumn = _startColumn - 1;
                _rowsHeight = new List<float>();
                _columnsWidth = new List<float>();
                _tableTextFont = SystemFonts.MessageBoxFont;

                _startRow = 0;
                _endRow = -1;
                SizeF columnAndDepthHeaderSize = new SizeF(0, 0);
                _defaultHeaderHeight = _renderer.MeasureHeaderCell(g, "Anything").Height;
                _defaultTextHeight = _renderer.MeasureDataCell(g, "Anything").Height;
                // Tres importante - 3/10 of a mm
                _spaceAfterColumnHeaders = 0.03f * Utility.GetGraphicsUnitScale(g.PageUnit);
                // Assumes every header level is one default header height tall, whatever the row
                // spans.
                _columnHeadersHeight = _table.NumberOfColumnHeaderLevels * _defaultHeaderHeight + _spaceAfterColumnHeaders;
                _columnHeadersMinWidthByLevelAndColumnNo = new float[_table.NumberOfColumnHeaderLevels, _table.NumberOfDataColumns];
                _columnHeadersBestWidthByLevelAndColumnNo = new float[_table.NumberOfColumnHeaderLevels, _table.NumberOfDataColumns];

                _tableWidth = 0;
                for (int col = 0; col < _table.NumberOfDataColumns; col++)
                {
                    float maxColWidth = 0.0f;
                    for (int row = 0; row < _table.NumberOfRows; row++)
                    {
                        string cellText = _table.GetTableValue(col, row);

                        if (_table.ShouldRenderCellAsHeader(col, row))
                        {
                            columnAndDepthHeaderSize = _renderer.MeasureHeaderCell(g, cellText);
                        }
                        else
                        {
                            columnAndDepthHeaderSize = _renderer.MeasureDataCell(g, cellText);
                        }
                        if (columnAndDepthHeaderSize.Width > maxColWidth) maxColWidth = columnAndDepthHeaderSize.Width;
                    }
                    for (int levelNo = 0; levelNo < _table.NumberOfColumnHeaderLevels; levelNo++)
                    {
                        _columnHeadersBestWidthByLevelAndColumnNo[levelNo, col] = 0.0f;
                    }
                    _tableWidth += maxColWidth;
                    _columnsWidth.Add(maxColWidth);
                    // Rebuilt on every column pass with the same result; with zero columns the
                    // dictionaries stay null, and CreateCellInfos reads them.
                    _cellTitleRowsDictionary = CreateTitleRowsDictionary(_table.GetTitleRows());
                    _headerTitleRowsDictionary = CreateTitleRowsDictionary(_table.GetHeaderTitleRows());
                }
            }
            catch (Exception x)
            {
                Log.WriteException(this, x);
                throw;
            }
        }
        private Dictionary<int, string> CreateTitleRowsDictionary(List<TitleRow> list)
        {
            var dict = new Dictionary<int, string>();
            if (list != null)
            {
                foreach (var tr in list)
                {
                    // A duplicate row number in the list throws from Dictionary.Add.
                    dict.Add(tr.Row, tr.Text);
                }
            }
            return dict;
        }
        public virtual PageTableInfo LastPageTableInfo { get { return _pageTableInfo; } protected set { _pageTableInfo = value; } }
        /// <summary>
        /// Sets the end one before the start so the next GetTableArrangement begins exactly at
        /// startRow; it also keeps the current column band because _endRow stays below the last
        /// row.
        /// </summary>
        public virtual void SetStartingCell(int startCol, int startRow)
        {
            _startRow = startRow;
            _endRow = startRow - 1;
            _startColumn = startCol;
            _endColumn = startCol - 1;
        }
        public virtual PageTableInfo GetTableArrangement(Graphics g, RectangleF pageBounds)
        {
            if ((_table.NumberOfDataColumns == 0) || (_table.NumberOfRows == 0))
            {
                LastPageTableInfo = new PageTableInfo(0, 0, 0, 0, SizeF.Empty, false);
                return LastPageTableInfo;
            }
            if (_startColumn < _table.NumberOfLeftmostColumnsToUseAsRowHeaders)
            {
                _startColumn = _table.NumberOfLeftmostColumnsToUseAsRowHeaders;
            }
            // While rows remain, the next page continues down the same column band; once all rows
            // are used, it returns to row 0 and moves to the columns after the band.
            if (_endRow < _table.NumberOfRows - 1)
            {// if we have not reached the right hand side of table, so we are in one part, and there are some remaining rows
                _startRow = _endRow + 1;
                _endColumn = _startColumn;
            }
            else
            {
                _startRow = 0;
                _startColumn = _endColumn + 1;
            }

            _endRow = _startRow;
            _endColumn = _startColumn;

            // Calculate the minimum required width for the table

            // first calc the width of the headers rows
            float frozenWidth = 0f;
            if (_table.NumberOfLeftmostColumnsToUseAsRowHeaders > 0)
            {
                if (_table.NumberOfColumnHeaderLevels > 0)
                {
                    // Frozen columns are measured as one header range from column 0 and repeat on
                    // every page, so they take width from each page.
                    frozenWidth = GetMinimumRequiredHeadersWidth(g, 0, 0, _table.NumberOfLeftmostColumnsToUseAsRowHeaders - 1);     // 0 ~ _table.NumberOfLeftmostColumnsToUseAsRowHeaders included !
                }
                else
                {
                    //there are no column header levels
                    for (int i = 0; i < _table.NumberOfLeftmostColumnsToUseAsRowHeaders; i++)
                    {
                        frozenWidth += _columnsWidth[i];
                    }
                }
                frozenWidth += _spaceAfterColumnHeaders;        // Plus some space after the frozen columns
            }

            float widthOfCurrentRows = 0.0f;
            if (_table.NumberOfColumnHeaderLevels > 0)
            {
                // Adds columns one at a time while frozen plus band width stays under the page
                // width; the first column of the band is kept even if it does not fit.
                while (_endColumn < _table.NumberOfDataColumns - 1)
                {
                    float proposedNewWidth = GetMinimumRequiredHeadersWidth(g, 0, _startColumn, _endColumn + 1);
                    if (frozenWidth + proposedNewWidth < pageBounds.Width)
                    {
                        _endColumn++;
                    }
                    else
                    {
                        break;      // Stop this while loop as I cannot add another column without exceeding the width of the page.
                    }
                }
                widthOfCurrentRows = frozenWidth + GetMinimumRequiredHeadersWidth(g, 0, _startColumn, _endColumn);
                ArrangeColumnHeaders();
            }
            else
            {
                //there are no column header levels
                widthOfCurrentRows = frozenWidth;
                while (_endColumn < _table.NumberOfDataColumns)
                {
                    float nextColumnWidth = _columnsWidth[_endColumn];
                    if (widthOfCurrentRows + nextColumnWidth < pageBounds.Width)
                    {
                        _endColumn++;
                        widthOfCurrentRows += nextColumnWidth;
                    }
                    else
                    {
                        break;
                    }
                }
                if (_endColumn > 0)
                {
                    // Steps back one column, since the loop above exits one past the last column
                    // that fits; a band never drops below its first column.
                    if (_endColumn > _startColumn) _endColumn--; // Do not decrement if the mean column doesn't fit in the page.
                }
            }

            float heightOfCurrentRows = _columnHeadersHeight;
            // Row count assumes every row is the default text height, so header-styled rows and
            // gaps can push the real height past the page.
            int dataRowsCountThatFit = (int)Math.Floor((pageBounds.Height - _columnHeadersHeight) / _defaultTextHeight);
            // _endRow is inclusive, so one is taken off; at least one row is always placed.
            dataRowsCountThatFit = Math.Max(dataRowsCountThatFit, 1);
            _endRow = _startRow + dataRowsCountThatFit - 1;
            // if exceed the maximum rows count
            if (_endRow >= _table.NumberOfRows)
            {
                _endRow = _table.NumberOfRows - 1;
                dataRowsCountThatFit = _endRow - _startRow + 1; // we add 1 to include last index
            }
            heightOfCurrentRows += dataRowsCountThatFit * _defaultTextHeight;

            heightOfCurrentRows += _defaultHeaderHeight;
            // Tells the caller whether another page is needed, either below this band or to its
            // right.
            bool tableContinues = _endRow < _table.NumberOfRows - 1 || _endColumn < _table.NumberOfDataColumns - 1;
            LastPageTableInfo = new PageTableInfo(_startColumn, _endColumn, _startRow, _endRow, new SizeF(widthOfCurrentRows, heightOfCurrentRows), tableContinues);
            return LastPageTableInfo;
        }
        /// <summary>
        /// The cell lists are built once for both getters; each getter clears its own list, so the
        /// next page builds fresh lists only after both have been taken.
        /// </summary>
        public virtual List<CellInfo> GetHeaderCells(RectangleF bounds)
        {
            if (_headerCells == null) { CreateCellInfos(bounds); } // create cells if they are not created yet

            var result = _headerCells;
            _headerCells = null; // reset back to null
            return result;
        }
        public virtual List<CellInfo> GetDataCells(RectangleF bounds)
        {
            if (_dataCells == null) { CreateCellInfos(bounds); } // create cells if they are not created yet

            var result = _dataCells;
            _dataCells = null; // reset back to null
            return result;
        }
        private void CreateCellInfos(RectangleF bounds)
        {
            _headerCells = new List<CellInfo>();
            _dataCells = new List<CellInfo>();

            #region Header cells
            if (_table.NumberOfColumnHeaderLevels > 0)
            {
                // Assumes all columns headers are exactly 1 row tall and they are outside the first (topmost) row.
                float hTop = bounds.Top;
                // Sized up to _endColumn because only columns through the current band are
                // visited; this counts how many header levels each column has already filled
                // through row spans.
                int[] rowSpanCounters = new int[_endColumn + 1];    // remembers how many extra rows each column has when multiple rows are required and for which header level is being rendered.

                if (_startColumn < _table.NumberOfLeftmostColumnsToUseAsRowHeaders) _startColumn = _table.NumberOfLeftmostColumnsToUseAsRowHeaders;        // Got to render it, as this is inclusive of frozen columns
                /* PHASE 1 : Create Header Data Rows */
                for (int j = 0; j < _table.NumberOfColumnHeaderLevels; hTop += _defaultHeaderHeight, j++) // render as many row header rows as their are column header levels
                {
                    int currentDataColumn;
                    if (_table.NumberOfLeftmostColumnsToUseAsRowHeaders > 0)                    // i.e. if we have frozen columns ...
                    {                                                                           // ... then in order to justify it, we need to handle it at the beginning
                        currentDataColumn = 0;
                    }
                    else
                    {
                        currentDataColumn = _startColumn;                                     // ... means we id not have frozen columns (otherwise it would be us in first hand
                    }

                    float hLeft = bounds.Left;
                    String thisText = null;
                    // A header title row fills the whole level across the page width in place of
                    // that level's column headers.
                    if (_headerTitleRowsDictionary.TryGetValue(j, out thisText))
                    {
                        RectangleF titleCellBounds = new RectangleF(bounds.Left, hTop, LastPageTableInfo.RequiredSize.Width, _defaultHeaderHeight);
                        _headerCells.Add(new CellInfo(thisText, titleCellBounds, j, 0, j)); continue;
                    }
                    while (currentDataColumn <= _endColumn)
                    {
                        float cWidth = _columnHeadersBestWidthByLevelAndColumnNo[j, currentDataColumn];
                        int nextRowSpan = _table.GetColumnHeaderRowSpan(j, currentDataColumn);
                        // Skips a cell whose column is still covered by a row-spanning header from
                        // a level above, but still moves the x position past it.
                        if (rowSpanCounters[currentDataColumn] <= j)
                        {
                            string thisColumnHeaderText = _table.GetColumnHeaderText(j, currentDataColumn);
                            float cHeight = _defaultHeaderHeight * nextRowSpan;
                            RectangleF cellBounds = new RectangleF(hLeft, hTop, cWidth, cHeight);
                            // Create Column Header Cell
                            _headerCells.Add(new CellInfo(thisColumnHeaderText, cellBounds, j, currentDataColumn, j));
                            rowSpanCounters[currentDataColumn] = rowSpanCounters[currentDataColumn] + nextRowSpan;
                        }
                        hLeft += cWidth;            // always incerement this to increment size of the remainder of the table to render after the current cell
                        currentDataColumn += _table.GetColumnHeaderColumnSpan(j, currentDataColumn);

                        // After the last frozen column, jumps to the start of the band and adds
                        // the gap, so hidden columns between the two are skipped.
                        if (currentDataColumn >= _table.NumberOfLeftmostColumnsToUseAsRowHeaders && currentDataColumn <= _startColumn &&
                            _table.NumberOfLeftmostColumnsToUseAsRowHeaders > 0)
                        {
                            currentDataColumn = _startColumn;
                            hLeft += _spaceAfterColumnHeaders;      // Plus some space after the frozen columns
                        }
                    }
                }
            }
            #endregion Header cells

            #region Data cells
            /* As a branch coming out of the row "Phase 1", now if no headers or L frozen columns, */
            /* we are in "Phase2" being the header only ( for each data row ) */
            // Create data cells
            // from left to right do:
            //     from top to bottom do:
            //         create cell with data[j,y] and bounds = hLeft,hTop
            // Now, considering row_headers, the data to start from is the index left by the row header rather than otherwise.
            float dlLocation = bounds.Left;
            int tableDataColCount;
            if (_table.NumberOfLeftmostColumnsToUseAsRowHeaders > 0)
                tableDataColCount = 0;
            else
                tableDataColCount = _startColumn;
            int firstDataColumn = tableDataColCount;
            // Maps a row to the first column after a header-styled cell that spans columns, so the
            // columns it covers are not drawn again.
            Dictionary<int, int> cellLocationDict = new Dictionary<int, int>();
            while (tableDataColCount <= _endColumn)
            {  // if we have not finished all data cols
                float dlTop = bounds.Top + _columnHeadersHeight;
                float cellWidth = _columnsWidth[tableDataColCount];
                for (int i = _startRow; i <= _endRow; i++)
                {
                    // Rows that render as headers or title rows use the header height, so row
                    // positions can differ from the uniform height assumed when counting rows.
                    bool isCurrHeader = _table.ShouldRenderCellAsHeader(tableDataColCount, i) || _cellTitleRowsDictionary.ContainsKey(i);
                    bool isNextHeader = i < _endRow && (_table.ShouldRenderCellAsHeader(tableDataColCount, i + 1) || _cellTitleRowsDictionary.ContainsKey(i + 1));
                    float cellHeight = 0f;
                    if (isCurrHeader)
                    {
                        cellHeight = _defaultHeaderHeight;
                    }
                    else
                    {
                        cellHeight = _defaultTextHeight;
                    }
                    string tempText = null; // a string to add as a cell text
                    if (_cellTitleRowsDictionary.TryGetValue(i, out tempText)) // if it is title row
                    {
                        // If it is the first column then generate title, else proceed to the next column cells
                        if (tableDataColCount == firstDataColumn)
                        {
                            // A title row is emitted only once, in the first visited column, and
                            // spans the full page width.
                            RectangleF titleCellBounds = new RectangleF(bounds.Left, dlTop, LastPageTableInfo.RequiredSize.Width, _defaultHeaderHeight);
                            _headerCells.Add(new CellInfo(tempText, titleCellBounds, i, tableDataColCount, 0));
                        }
                    }
                    else
                    {
                        int nextI = 0;
                        if (cellLocationDict.TryGetValue(i, out nextI) && nextI > tableDataColCount)
                        {
                        }
                        else
                        {
                            if (isCurrHeader)
                            {
                                // a- Add column header cell
                                String header = _table.GetColumnHeaderText(i, tableDataColCount);
                                float headerWidth = 0;
                                int nextWidthCol = tableDataColCount + _table.GetColumnHeaderColumnSpan(i, tableDataColCount) - 1;
                                if (nextWidthCol > _endColumn) nextWidthCol = _endColumn;
                                for (int j = tableDataColCount; j <= nextWidthCol; j++)
                                {
                                    headerWidth += _columnsWidth[j];
                                }

                                if (cellLocationDict.ContainsKey(i))
                                {
                                    cellLocationDict[i] = nextWidthCol + 1;
                                }
                                else
                                {
                                    cellLocationDict.Add(i, nextWidthCol + 1);
                                }

                                RectangleF headerBounds = new RectangleF(dlLocation, dlTop, headerWidth, cellHeight);
                                _headerCells.Add(new CellInfo(header, headerBounds, 0, tableDataColCount, i));
                            }
                            else
                            {
                                // b- Add data cell
                                String cellData = _table.GetTableValue(tableDataColCount, i);
                                RectangleF cellBounds = new RectangleF(dlLocation, dlTop, cellWidth, cellHeight);
                                _dataCells.Add(new CellInfo(cellData, cellBounds, 0, tableDataColCount, i));
                            }
                        }
                    }

                    dlTop += cellHeight;
                    // The gap follows only the last of a run of header rows; a data row just
                    // before a header row gets an extra blank row height.
                    if (isCurrHeader && !isNextHeader && i < _endRow)
                    {
                        dlTop += _spaceAfterColumnHeaders;
                    }
                    else if (!isCurrHeader)
                    {
                        if (isNextHeader) dlTop += _defaultTextHeight;
                    }
                }
                dlLocation += cellWidth;            // always incerement this to increment size of the remainder of the table to render after the current cell
                tableDataColCount++;
                if (tableDataColCount >= _table.NumberOfLeftmostColumnsToUseAsRowHeaders && tableDataColCount <= _startColumn &&
                    _table.NumberOfLeftmostColumnsToUseAsRowHeaders > 0)
                {
                    tableDataColCount = _startColumn;
                    dlLocation += _spaceAfterColumnHeaders;      // Plus some space after the frozen columns
                }
            }
            #endregion Data cells
        }
        internal float GetColumnWidth(int columnNo)
        {
            return _columnsWidth[columnNo];
        }
        internal float GetHeaderCellWidth(int level, int columnNo)
        {
            return _columnHeadersBestWidthByLevelAndColumnNo[level, columnNo];
        }
        #endregion Interface Implementation
    }
}
