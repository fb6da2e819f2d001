using System;
using System.Collections.Generic;
using Elsalix.PowerView.Common;

namespace Elsalix.PowerView.Presentation
{
    /// <summary>
    /// Predstavlja tabelo uvoza, ki je definirana s strani IExportTable, pri 
    /// čemer je adapter na IHierarhicalTable, ki je uporabljen pri listanju hierarhičnega pogleda
    /// </summary>
    public class HierarchicalTableExportTable : IExportTable
    {
        private readonly string _name;
        /// <summary>
        /// Tabela, ki predstavlja tudi seznam vseh columnov uvoza
        /// </summary>
        private readonly List<IExportColumn> _columns;

        /// <summary>
        /// Copies every cell into memory when the object is built, so later changes to the source
        /// table are not seen. Each column becomes a left-aligned string column named after its
        /// header.
        /// </summary>
        public HierarchicalTableExportTable(IHierarchicalTable table, IHierarchicalHeadersFormatter formatter, string name)
        {
            //inicializiram ime tabele
            _name = name;
            //inicializiram tabelo columnov
            
            _columns = new List<IExportColumn>();
            // The formatter must return at least NumberOfDataColumns headers, because they are
            // read by column index below.
            List<string> columnStrings = formatter.GetColumnHeadersAsOneString(table);
            int nColumns = table.NumberOfDataColumns;
            int nRows = table.NumberOfRows;
            //prebira se vsak column, ga predstavi kot IExportColumn, tako da prebira vse vrstice.
            for (int i = 0; i < nColumns; i++)
            {
                object[] values = new object[nRows];
                for (int j = 0; j < nRows; j++)
                {
                    // GetTableValue takes the column first and the row second.
                    values[j] = table.GetTableValue(i, j);
                }
                _columns.Add(new ExportColumn(new SimpleDataColumnInfo(columnStrings[i], FieldAlignment.Left, System.TypeCode.String), values));
            }
        }

        public HierarchicalTableExportTable(IHierarchicalTable table, string name) : this(table, new DefaultHierarchicalHeadersFormatter(), name)
        {
        }

        public string Name { get { return _name; } }
        public IList<IExportColumn> Columns { get { return _columns; } }
    }
}
