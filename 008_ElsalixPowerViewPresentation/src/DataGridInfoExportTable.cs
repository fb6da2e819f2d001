using System.Collections.Generic;
using System.ComponentModel;
using Elsalix.PowerView.Common;

namespace Elsalix.PowerView.Presentation
{
    /// <summary>
    /// Predstavlja tabelo, ki je definirana s strani IExportTable, bi se jo uporabilo za uvoz podatkov,
    /// pri tem pa so column-i predstavljeni v obliki deklarativnih IDataColumnInfo elementov. Tabela je to
    /// ekstenzija oziroma adapter za IHierarchicalTable, saj dopusča export columnov, ki so še nepoznani
    /// </summary>
    public class DataGridInfoExportTable<T> : HierarchicalTableExportTable
        where T : ISupportDataGridInfo, new()

    {
        public DataGridInfoExportTable(IList<T> listOfRows, string name) 
            : base(new DataGridInfoHierarchicalTable<T>(listOfRows), name)
        {
        }
    }

    /// <summary>
    /// Vrne DataGridInfoHierarchicalTable, ki vsebuje Columne z DataGridInfo, ki vrne ime columnov (one string)
    /// </summary>
    public class DataGridInfoHierarchicalTable<T> : IHierarchicalTable
        where T : ISupportDataGridInfo, new()
    {
        #region private fields

        private readonly IList<T> _listOrRows;
        private ISupportDataGridInfo _dataGridInfo;

        #endregion

        #region consturctors

        /// <summary>
        /// The column layout comes from the first row. When the list is empty, a new T() supplies
        /// it, so the export still gets its headers with zero rows.
        /// </summary>
        public DataGridInfoHierarchicalTable(IList<T> listOfRows)
        {
            _listOrRows = listOfRows;
            _dataGridInfo = _listOrRows.Count > 0 ? _listOrRows[0] : new T();
        }

        #endregion

        #region IHierarchicalTable Members

        /// <summary>
        /// Number of columns with data, not headers
        /// </summary>
        public int NumberOfDataColumns
        {
            // Every row is assumed to share the first row's layout. Per-row layouts that differ
            // are not taken into account.
            get { return _dataGridInfo.DataGridInfo.Count; }
        }

        /// <summary>
        /// Returns number of rows to be rendered, not including header rows
        /// </summary>
        public int NumberOfRows
        {
            get { return _listOrRows.Count; }
        }

        /// <summary>
        /// For complex tables we can have more than one column name for each column
        /// </summary>
        public int NumberOfColumnHeaderLevels { 
            get { return 1; }
        }

        /// <summary>
        /// When rendering table, it is often assumed to use some of the leftmost columns for describing rows (for example dates).
        /// This property tells renderer how many colums on the left it should use for rendering as headers (row headers).
        /// </summary>
        public int NumberOfLeftmostColumnsToUseAsRowHeaders
        {
            get { return 0; }
        }

        public int GetColumnHeaderColumnSpan(int level, int dataColumnNumber)
        {
            return 1;
        }

        public int GetColumnHeaderRowSpan(int level, int dataColumnNumber)
        {
            return 1;
        }

        /// <summary>
        /// Gets the column header text formatted as colspan:column name, for example "4:Phase1" is
        /// Spanning phase 1 over 4 columns, and "1:total" is single column Total
        /// </summary>
        public string GetColumnHeaderText(int level, int dataColumnNumber)
        {
            // The level is ignored, because this table has only one header level.
            return _dataGridInfo.DataGridInfo[dataColumnNumber].ColumnName;
        }

        /// <summary>
        /// Get table value should return value for each column and row, given.
        /// We can also ignore the row number and return column header or
        /// validate row number and throw excpetion if it is wrong.
        /// </summary>
        public string GetTableValue(int dataColumnNumber, int row)
        {
            IDataColumnInfo columnInfo = _dataGridInfo.DataGridInfo[dataColumnNumber];
            // Reads the property by name, so a column whose PropertyName does not match a property
            // on T cannot produce a value.
            object value = PropertyAccessorCache.GetValue(_listOrRows[row], columnInfo.PropertyName);
            // A text format takes priority over a type converter. Because DataColumnInfo gives
            // DateTime, Single and Double columns a default format, a converter on those columns
            // is never used here.
            if (columnInfo.TextFormat != null)
            {
                // Builds a composite format. For example, a Double of 1234.5 with "#,##0.00"
                // becomes "1,234.50".
                return string.Format("{0:" + columnInfo.TextFormat + "}", value);
            }
            else if (columnInfo.TypeConverter != null)
            {
                return columnInfo.TypeConverter.ConvertToString(value);
            }
            else if (value is string)
            {
                return (string)value;
            }
            else
            {
                // Null values become an empty cell. This happens only when there is neither a
                // format nor a converter.
                if (value == null)
                {
                    return string.Empty;
                }

                return value.ToString();
            }
        }

        /// <summary>
        /// Decide if a specific cell should be rendered as header - return bold for example
        /// </summary>
        public bool ShouldRenderCellAsHeader(int dataColumnNumber, int row)
        {
            return false;
        }

        public List<TitleRow> GetTitleRows()
        {
            return null;
        }

        public List<TitleRow> GetHeaderTitleRows()
        {
            return null;
        }
        #endregion
    }
}
