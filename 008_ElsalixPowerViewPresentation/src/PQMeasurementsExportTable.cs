/*
 * Builds export tables whose first column is a time axis, followed by one column per value
 * measurement in the given order. The non-generic class takes a TimeMeasurement and picks a
 * DateTime format with more fractional-second digits for short sampling intervals. The generic
 * class accepts any sequence as the time axis and takes that column's TypeCode from T. Both throw
 * ArgumentNullException for a null axis or a null measurement list. Values are stored as object
 * arrays for consumers such as the delimited and Excel exporters.
 */
namespace Elsalix.PowerView.Presentation
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using PQ;

    using SysCollections = System.Collections.Generic;
    using SysLinq = System.Linq;

    public class PQMeasurementsExportTable : IExportTable
    {
        private readonly string _name;
        private readonly List<IExportColumn> _columns;

        public PQMeasurementsExportTable(TimeMeasurement timeAxis, SysCollections.IEnumerable<ValueMeasurement> measurements)
            : this(timeAxis, measurements, Localization.ExportTableMeasurements)
        {
        }

        public PQMeasurementsExportTable(TimeMeasurement timeAxis, SysCollections.IEnumerable<ValueMeasurement> measurements, string name)
        {
            if (timeAxis == null || measurements == null)
            {
                throw new ArgumentNullException();
            }

            _name = name;

            _columns = new List<IExportColumn>();

            // Starts from the localized long format with milliseconds. Only an "fff" inside it is
            // widened below.
            string format = Localization.LongDateTimeWithMs;

            // An empty axis keeps the default format. The median interval is read only when
            // samples exist.
            if (timeAxis.DefaultData.Length > 0)
            {
                // Below 0.001 the milliseconds widen to six digits, and below 0.005 to four.
                // Example: 0.002 gives four. If the format has no "fff", Replace changes nothing.
                if (timeAxis.MedianIntervalDuration < 0.001)
                {
                    format = format.Replace("fff", "ffffff");
                }
                else if (timeAxis.MedianIntervalDuration < 0.005)
                {
                    format = format.Replace("fff", "ffff");
                }
            }

            // The time column is named "UTCTime", aligned left and typed DateTime. ExcelExport
            // uses that type to pick its time style.
            _columns.Add(new ExportColumn(
                new DataColumnInfo("UTCTime", FieldAlignment.Left, format, TypeCode.DateTime, ColumnInfoOptions.None),
                timeAxis.DefaultData.ToObjectArray()));

            foreach(ValueMeasurement measurement in measurements)
            {
                // Each measurement becomes a right-aligned Double column named after the
                // measurement, with its DefaultData boxed into objects.
                _columns.Add(new ExportColumn(
                    new SimpleDataColumnInfo(measurement.Name, FieldAlignment.Right, TypeCode.Double),
                    measurement.DefaultData.ToObjectArray()));
            }
        }

        public string Name
        {
            get { return _name; }
        }

        public IList<IExportColumn> Columns
        {
            get { return _columns; }
        }
    }


    public class PQMeasurementsExportTable<T> : IExportTable
    {
        private readonly string _name;
        private readonly List<IExportColumn> _columns;

        public PQMeasurementsExportTable(
            SysCollections.IEnumerable<T> timeAxis, 
            SysCollections.IEnumerable<ValueMeasurement> measurements, 
            string timeAxisName, string tableName)
        {
            if (timeAxis == null || measurements == null)
            {
                throw new ArgumentNullException();
            }

            _name = tableName;

            _columns = new List<IExportColumn>();

            Type type = typeof(T);

            // Example: T = DateTime gives TypeCode.DateTime. A non-primitive T gives Object, which
            // the Excel exporter writes as plain text.
            TypeCode code = Type.GetTypeCode(type);

            // The header comes from Localization.GetUtcTimeAxisName.
            _columns.Add(new ExportColumn(
                new SimpleDataColumnInfo(Localization.GetUtcTimeAxisName(), FieldAlignment.Left, code),
                GetObjectArray(timeAxis)));

            foreach (ValueMeasurement measurement in measurements)
            {
                _columns.Add(new ExportColumn(
                    new SimpleDataColumnInfo(measurement.Name, FieldAlignment.Right, TypeCode.Double),
                    measurement.DefaultData.ToObjectArray()));
            }
        }

        private Object[] GetObjectArray(SysCollections.IEnumerable<T> timeAxis)
        {
            // Enumerates the axis exactly once. The 128 is only the starting capacity and does not
            // limit the length.
            var list = new List<object>(128);

            foreach(var item in timeAxis)
            {
                list.Add(item);
            }

            return list.ToArray();
        }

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
