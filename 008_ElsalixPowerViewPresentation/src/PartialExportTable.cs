/*
 * Creates a copy of an export table limited to a column range and a row range, and can keep column
 * 0 even when it lies outside the column range. Column info objects are reused, and row values are
 * copied only when rows are cut. The name is always taken from the source table.
 */
namespace Elsalix.PowerView.Presentation
{
    using System;
    using System.Collections.Generic;

    using Elsalix.PowerView.Common;
    using PQ;

    public class PartialExportTable : IExportTable
    {
        private readonly string _name;
        private readonly List<IExportColumn> _columns;

        public PartialExportTable(IExportTable exportTable, IPartialTableRange range, bool includeFirstColumn)
        {
            _name = exportTable.Name;

            int first = range.StartCol;
            int last = range.EndCol;

            _columns = new List<IExportColumn>();

            // A source with no columns gives an empty table with the same name.
            if (exportTable.Columns.Count == 0)
            {
                return;
            }

            int totalRows = exportTable.Columns[0].Values.Length;

            // optimization
            if (totalRows == 0)
            {
                _columns = new List<IExportColumn>(exportTable.Columns);
                return;
            }

            // EndRow is inclusive. Example: StartRow 10 and EndRow 19 give 10 rows.
            int outputRows = range.EndRow - range.StartRow + 1;

            int col = 0;

            foreach (IExportColumn column in exportTable.Columns)
            {
                // Keeps column indexes StartCol to EndCol inclusive, plus column 0 when
                // includeFirstColumn is true. Example: range 3 to 4 gives columns 0, 3 and 4.
                if ((first <= col && col <= last) || (col == 0 && includeFirstColumn != false))
                {
                    Object[] outputColumn = column.Values;

                    // The source array is shared only when StartRow is 0 and EndRow is not below
                    // totalRows. Otherwise the selected rows are copied.
                    if (range.StartRow > 0 || range.EndRow < totalRows)
                    {
                        outputColumn = new Object[outputRows];
                        Array.Copy(column.Values, range.StartRow, outputColumn, 0, outputRows);
                    }

                    _columns.Add(new ExportColumn(column.Info, outputColumn));

                }
                col++;
            }
        }

        /// <summary>
        /// This overload always keeps the first column.
        /// </summary>
        public PartialExportTable(IExportTable exportTable, IPartialTableRange range)
            : this(exportTable, range, true)
        { }

        public string Name
        {
            get { return _name; }
        }

        public IList<IExportColumn> Columns
        {
            get { return _columns; }
        }
    }
}
