using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Elsalix.PowerView.Common
{
    /// <summary>
    /// Implements the IHierarchicalTable interface as a wrapper around a DataGridView.
    /// Left-most column in the data grid will be converted to Row Header (if there is one).
    /// </summary>
    public class DataGridViewHierarchicalTable : IHierarchicalTable
    {
        private readonly DataGridView _dataGridView;
        /// <summary>
        /// True if there is a non-null string in _dataGridView.TopLeftHeaderCell.Value and _dataGridView contains at least 1 row
        /// (the top-left cell's value is read as it is: Mono formats no cell outside the rows).
        /// This is used to determine whether to be using the left-most column as a row header.
        /// </summary>
        private readonly bool _rowHeadersVisible;

        /// <summary>
        /// Creates a new instance of the DataGridViewHierarchicalTable class, which allows a DataGridView to implement IHierarchicalTable.
        /// Only one header and data grid column are supported (all header rows must be 1 grid rows tall).
        /// This should be used when making PrintableHierachicalTable objects.
        /// </summary>
        /// <param name="dataGridView">The data grid view to wrap.  All columns must have unique names (which are used as the header values).</param>
        public DataGridViewHierarchicalTable(DataGridView dataGridView)
        {
            _dataGridView = dataGridView;
            // if TopLeftHeaderCell is not null, then the left-most column will be a row-header column instead of regular header column
            if (_dataGridView.RowCount > 0 && !String.IsNullOrEmpty(_dataGridView.TopLeftHeaderCell.Value as String))
            {
                _rowHeadersVisible = true;
            }
        }

        #region IHierarchicalTable Members
        public int NumberOfDataColumns
        {
            get
            {
                int result = _dataGridView.ColumnCount;
                // The extra column is the grid's row-header column, exposed here as data column 0;
                // every grid column then shifts one index to the right.
                if (_rowHeadersVisible) result++;   // take into account that the left-most column may be a row header column
                if (result <= 0) return 0;      // must return 0 if grid is empty
                return result;
            }
        }
        public int NumberOfRows
        {
            get { return _dataGridView.RowCount; }
        }
        /// <summary>
        /// Only supports 1 level of columns.
        /// </summary>
        public int NumberOfColumnHeaderLevels
        {
            get { return 1; }
        }
        /// <summary>
        /// Returns 1 for the very first column if there's row headers visible; otherwise returns 0 since no row-header columns.
        /// </summary>
        public int NumberOfLeftmostColumnsToUseAsRowHeaders
        {
            get { return _rowHeadersVisible ? 1 : 0; }
        }
        /// <summary>
        /// Returns 1.
        /// </summary>
        public int GetColumnHeaderColumnSpan(int level, int dataColumnNumber) { return 1; }
        /// <summary>
        /// Returns 1.
        /// </summary>
        public int GetColumnHeaderRowSpan(int level, int dataColumnNumber) { return 1; }
        /// <summary>
        /// The header text is the column Name, not its HeaderText, so names must be unique and
        /// readable.
        /// </summary>
        public string GetColumnHeaderText(int level, int dataColumnNumber)
        {
            if (_rowHeadersVisible)
            {
                if (dataColumnNumber == 0)         // if this is the very first column...
                {
                    return _dataGridView.TopLeftHeaderCell.Value as String;        // ...return TopLeftHeaderCell.  This will return null if the cell contains something other than string.
                }
                dataColumnNumber--;        // decrement dataColumnNumber because we just dealt with the row header column.
            }
            return _dataGridView.Columns[dataColumnNumber].Name;
        }
        public string GetTableValue(int dataColumnNumber, int row)
        {
            if (_rowHeadersVisible)
            {
                // A row header holding a non-string value comes back as null here, while ordinary
                // cells fall back to an empty string.
                if (dataColumnNumber == 0) return _dataGridView.Rows[row].HeaderCell.FormattedValue as String;
                dataColumnNumber--;        // decrement dataColumnNumber because we just dealt with the row header column.
            }
            String resultString = _dataGridView.Rows[row].Cells[dataColumnNumber].FormattedValue as String;
            return resultString ?? String.Empty;
        }
        /// <summary>
        /// Always returns false, which means the DataGridViewHierarchicalTable will never render any cells as headers.
        /// </summary>
        public bool ShouldRenderCellAsHeader(int dataColumnNumber, int row) { return false; }
        /// <summary>
        /// Always returns null, which means the DataGridViewHierarchicalTable will never render any titles.
        /// </summary>
        public List<TitleRow> GetTitleRows() { return null; }   // do not add title to DataGridViewHierarchicalTable
        /// <summary>
        /// Always returns null, which means the DataGridViewHierarchicalTable will never render any titles.
        /// </summary>
        public List<TitleRow> GetHeaderTitleRows() { return null; }   // do not add title to DataGridViewHierarchicalTable
        #endregion IHierarchicalTable Members
    }
}
