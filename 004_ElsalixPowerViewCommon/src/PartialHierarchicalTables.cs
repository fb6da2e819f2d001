/*
 * Presents a window of another hierarchical table as a table of its own, renumbering cells from 0.
 * PartialHierarchicalTable maps both rows and columns, and it always keeps the original's leftmost
 * row-header columns in view in front of the selected columns. PartialRowsHierarchicalTable maps
 * only rows and passes column calls through unchanged. Both compute their sizes and copy the title
 * rows that fall inside the range once, in the constructor, and then read the original table on
 * every call.
 */
using System.Collections.Generic;

namespace Elsalix.PowerView.Common
{
    /// <summary>
    /// Represents a partial view into another <see cref="IHierarchicalTable"/>.
    /// </summary>
    public class PartialHierarchicalTable : IHierarchicalTable
    {
        public PartialHierarchicalTable(IHierarchicalTable originalTable, IPartialTableRange range)
        {
            _table = originalTable;
            _range = range;

            // The view's width is the range's width plus any row-header columns that are added in
            // front of it below.
            _numberColumns = _range.EndCol - _range.StartCol + 1;

            if (_table.NumberOfLeftmostColumnsToUseAsRowHeaders > 0)
            {
                if (_range.StartCol >= _table.NumberOfLeftmostColumnsToUseAsRowHeaders)
                {
                    // Worked example: with 2 row-header columns and a range over columns 5 to 8,
                    // the view has 4 + 2 = 6 columns and an offset of 5 - 2 = 3. View columns 0
                    // and 1 stay 0 and 1, and view columns 2 to 5 map to original columns 5 to 8.
                    _numberColumns += _table.NumberOfLeftmostColumnsToUseAsRowHeaders;
                    _colOffset = _range.StartCol - _table.NumberOfLeftmostColumnsToUseAsRowHeaders;
                }
                else
                {
                    // The range already starts inside the header columns, so the view runs from
                    // original column 0 to EndCol with no gap. For example, StartCol 1 and EndCol
                    // 4 with 2 header columns give 4 + 1 = 5 columns at offset 0.
                    _numberColumns += _range.StartCol;
                    _colOffset = 0;
                }
            }
            else
            {
                _colOffset = _range.StartCol;
            }
            _numberRows = _range.EndRow - _range.StartRow + 1;

            // Title rows are filtered by their original row index and kept as the same objects, so
            // their Row values stay in the original table's numbering.
            var oldTitleRows = _table.GetTitleRows();
            if (oldTitleRows != null)
                foreach (var tr in oldTitleRows)
                {
                    if (PartialTableRange.ContainsRow(_range, tr.Row))
                    {
                        _titleRows.Add(tr);
                    }
                }

            var oldHeaderRows = _table.GetHeaderTitleRows();
            if (oldHeaderRows != null)
                foreach (var tr in oldHeaderRows)
                {
                    if (PartialTableRange.ContainsRow(_range, tr.Row))
                    {
                        _headerTitleRows.Add(tr);
                    }
                }
        }

        private readonly IHierarchicalTable _table;
        private readonly IPartialTableRange _range;
        private readonly int _colOffset;
        private readonly int _numberColumns;
        private readonly int _numberRows;
        private readonly List<TitleRow> _titleRows = new List<TitleRow>();
        private readonly List<TitleRow> _headerTitleRows = new List<TitleRow>();

        /// <summary>
        /// Maps a view column to an original column. Numbers below the header-column count pass
        /// through unchanged, and all others are shifted by the offset set in the constructor.
        /// </summary>
        public int TransformColumnNumber(int originalNumber)
        {
            if (_table.NumberOfLeftmostColumnsToUseAsRowHeaders > 0)
            {
                if (originalNumber < _table.NumberOfLeftmostColumnsToUseAsRowHeaders)
                    return originalNumber;
                else
                    return originalNumber + _colOffset;
            }
            else
            {
                return originalNumber + _colOffset;
            }
        }

        public int TransformRowNumber(int originalNumber)
        {
            // View row 0 is the range's StartRow, so view row r reads original row StartRow + r.
            return originalNumber + _range.StartRow;
        }

        public int NumberOfDataColumns
        {
            get { return _numberColumns; }
        }

        public int NumberOfRows
        {
            get { return _numberRows; }
        }

        public int NumberOfColumnHeaderLevels
        {
            get { return _table.NumberOfColumnHeaderLevels; }
        }

        public int NumberOfLeftmostColumnsToUseAsRowHeaders
        {
            get
            {
                return _table.NumberOfLeftmostColumnsToUseAsRowHeaders;
            }
        }

        public int GetColumnHeaderColumnSpan(int level, int dataColumnNumber)
        {
            int transformedCol = TransformColumnNumber(dataColumnNumber);

            int span = _table.GetColumnHeaderColumnSpan(level, transformedCol);
            // Clamps a header span that would run past the view's last column. For example, with 6
            // columns in the view, a span of 3 starting at column 4 is cut to 6 - 4 = 2.
            if (dataColumnNumber + span >= this.NumberOfDataColumns)
                return NumberOfDataColumns - dataColumnNumber;
            return span;
        }

        public int GetColumnHeaderRowSpan(int level, int dataColumnNumber)
        {
            return _table.GetColumnHeaderRowSpan(level, TransformColumnNumber(dataColumnNumber));
        }

        public string GetColumnHeaderText(int level, int dataColumnNumber)
        {
            return _table.GetColumnHeaderText(level, TransformColumnNumber(dataColumnNumber));
        }

        public string GetTableValue(int dataColumnNumber, int row)
        {
            return _table.GetTableValue(TransformColumnNumber(dataColumnNumber), TransformRowNumber(row));
        }

        public bool ShouldRenderCellAsHeader(int dataColumnNumber, int row)
        {
            return _table.ShouldRenderCellAsHeader(TransformColumnNumber(dataColumnNumber), TransformRowNumber(row));
        }

        public List<TitleRow> GetTitleRows()
        {
            return _titleRows;
        }

        public List<TitleRow> GetHeaderTitleRows()
        {
            return _headerTitleRows;
        }
    }

    /// <summary>
    /// Represents a partial view into another <see cref="IHierarchicalTable"/> (on rows).
    /// </summary>
    public class PartialRowsHierarchicalTable : IHierarchicalTable
    {
        /// <summary>
        /// Keeps every column of the original and only shifts rows, so the header and column calls
        /// below need no translation.
        /// </summary>
        public PartialRowsHierarchicalTable(IHierarchicalTable originalTable, IPartialTableRange range)
        {
            _table = originalTable;
            _range = range;

            // Row count follows the inclusive range; for StartRow 10 and EndRow 19, the view has
            // 10 rows.
            _numberRows = _range.EndRow - _range.StartRow + 1;

            var oldTitleRows = _table.GetTitleRows();
            if (oldTitleRows != null)
                foreach (var tr in oldTitleRows)
                {
                    if (PartialTableRange.ContainsRow(_range, tr.Row))
                    {
                        _titleRows.Add(tr);
                    }
                }

            var oldHeaderRows = _table.GetHeaderTitleRows();
            if (oldHeaderRows != null)
                foreach (var tr in oldHeaderRows)
                {
                    if (PartialTableRange.ContainsRow(_range, tr.Row))
                    {
                        _headerTitleRows.Add(tr);
                    }
                }
        }

        private readonly IHierarchicalTable _table;
        private readonly IPartialTableRange _range;
        private readonly int _numberRows;
        private readonly List<TitleRow> _titleRows = new List<TitleRow>();
        private readonly List<TitleRow> _headerTitleRows = new List<TitleRow>();

        private int TransformRowNumber(int originalNumber)
        {
            return originalNumber + _range.StartRow;
        }

        public int NumberOfDataColumns
        {
            get { return _table.NumberOfDataColumns; }
        }

        public int NumberOfRows
        {
            get { return _numberRows; }
        }

        public int NumberOfColumnHeaderLevels
        {
            get { return _table.NumberOfColumnHeaderLevels; }
        }

        public int NumberOfLeftmostColumnsToUseAsRowHeaders
        {
            get
            {
                return _table.NumberOfLeftmostColumnsToUseAsRowHeaders;
            }
        }

        public int GetColumnHeaderColumnSpan(int level, int dataColumnNumber)
        {
            return _table.GetColumnHeaderColumnSpan(level, dataColumnNumber);
        }

        public int GetColumnHeaderRowSpan(int level, int dataColumnNumber)
        {
            return _table.GetColumnHeaderRowSpan(level, dataColumnNumber);
        }

        public string GetColumnHeaderText(int level, int dataColumnNumber)
        {
            return _table.GetColumnHeaderText(level, dataColumnNumber);
        }

        public string GetTableValue(int dataColumnNumber, int row)
        {
            return _table.GetTableValue(dataColumnNumber, TransformRowNumber(row));
        }

        public bool ShouldRenderCellAsHeader(int dataColumnNumber, int row)
        {
            return _table.ShouldRenderCellAsHeader(dataColumnNumber, TransformRowNumber(row));
        }

        /// <summary>
        /// Returns the list that was built in the constructor itself, not a copy, so any change a
        /// caller makes to it shows in later calls.
        /// </summary>
        public List<TitleRow> GetTitleRows()
        {
            return _titleRows;
        }

        public List<TitleRow> GetHeaderTitleRows()
        {
            return _headerTitleRows;
        }
    }
}
