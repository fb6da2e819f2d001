/*
 * Defines the shape of data handed to exporters: an IExportData holds named tables, each table is
 * a list of columns, and each column is an array of values paired with the IDataColumnInfo that
 * describes it. Formatter interfaces turn time axes and value measurements into string arrays, and
 * name the group, channel and measurement levels of hierarchical column headers.
 */
using System.Collections.Generic;
using Elsalix.PowerView.PQ;
using Elsalix.PowerView.Common;

namespace Elsalix.PowerView.Presentation
{
    #region //[ General Section ]...................................

    /// <summary>
    /// None is the zero value, so a default ExportType selects no format.
    /// </summary>
    public enum ExportType
    {
        None,
        ExcelXml,
        Csv,
        TabDelimited
    }

    #region [ Error cleanup ]

    public interface IErrorCleanup
    {
        void DoCleanup();
    }

    #endregion [ErrorCleanup]


    #region [ Export presentation structures ]

    public interface IExportColumn
    {
        /// <summary>
        /// One column's cell values, read together with the column description in Info.
        /// </summary>
        object[] Values { get; }
        IDataColumnInfo Info { get; }
    }

    public interface IExportData
    {
        string Name { get; }
        string Description { get; }
        IEnumerable<IExportTable> Tables { get; }
    }

    public interface IExportTable
    {
        string Name { get; }
        IList<IExportColumn> Columns { get; }
    }

    #endregion [Export presentation structures]


    #region [ Measurement conversion ]

    public interface IExportTableFormatter
    {
        string[] GetTimeValues(TimeMeasurement timeAxis);
        string[] GetMeasurementValues(ValueMeasurement measurement);
    }

    #endregion [Measurement conversion]

    #region [ Hierarchical columns ]

    public interface IHierarchicalColumnTableFormatter
    {
        string GetGroupName(QuantityInfo quantityInfo);
        string GetChannelName(QuantityInfo quantityInfo);
        string GetMeasurementName(IPQMeasurementInfo valueMeasurement);
    }

    public interface IHierarchicalHeadersFormatter
    {
        List<string> GetColumnHeadersAsOneString(IHierarchicalTable table);
    }

    #endregion [Hierarchical columns]

    #endregion
}
