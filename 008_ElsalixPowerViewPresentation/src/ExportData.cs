/*
 * Holds a named export: a name, a description and the tables that the exporters enumerate. The
 * single-table constructors wrap one table through EnumerableHelper.FromSingleItem. The
 * one-argument constructor and From use empty strings for the name and description.
 */
namespace Elsalix.PowerView.Presentation
{
    using System;
    using System.Collections.Generic;

    public class ExportData : IExportData
    {
        private readonly String _name;
        private readonly String _description;
        /// <summary>
        /// Stored as passed in. Each exporter enumerates whatever sequence this is when it reads
        /// Tables.
        /// </summary>
        private readonly IEnumerable<IExportTable> _tables;

        public String Name
        {
            get { return _name; }
        }

        public String Description
        {
            get { return _description; }
        }

        public IEnumerable<IExportTable> Tables
        {
            get { return _tables; }
        }

        public ExportData(String name, String description, IEnumerable<IExportTable> tables)
        {
            _name = name;
            _description = description;
            _tables = tables;
        }

        public ExportData(String name, String description, IExportTable singleTable)
            : this(name, description, EnumerableHelper.FromSingleItem(singleTable))
        {
        }

        /// <summary>
        /// The empty name still ends up in ExcelExport's workbook title, after the application
        /// name.
        /// </summary>
        public ExportData(IExportTable singleTable)
            :this("", "", singleTable)
        {
        }

        public static ExportData From(IExportTable exportTable)
        {
            return new ExportData(exportTable);
        }
    }
}
