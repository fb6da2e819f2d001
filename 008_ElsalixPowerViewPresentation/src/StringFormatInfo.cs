/*
 * Turns a column's cell values into text using an optional composite format. A format taken from
 * column info is wrapped as "{0:...}". A custom format that already starts with "{" is used as it
 * is. With no format, GetString falls back to ToString, or to an empty string for null.
 */
namespace Elsalix.PowerView.Presentation
{
    using System;
    using System.Collections.Generic;

    using Elsalix.PowerView.Common;

    public class StringFormatInfo
    {
        private readonly string _format;
        private readonly IDataColumnInfo _info;

        public string Format { get { return _format; } }
        public IDataColumnInfo Info { get { return _info; } }

        public StringFormatInfo(IDataColumnInfo info)
        {
            _info = info;
            // Example: TextFormat "0.00" becomes "{0:0.00}", so 3.14159 is shown as "3.14".
            _format = info.TextFormat != null ? "{0:" + info.TextFormat + "}" : null;
        }

        public StringFormatInfo(IDataColumnInfo info, string customFormat)
        {
            _info = info;
            _format = customFormat != null
                          ? ( customFormat.StartsWith("{") ? customFormat : "{0:" + customFormat + "}" )
                          : null;
        }

        public String GetString(object value)
        {
            if (_format != null)
            {
                return String.Format(_format, value);
            }
            return value != null ? value.ToString() : String.Empty;
        }

        public static List<StringFormatInfo> GetListOfFormats(IEnumerable<IExportColumn> columns)
        {
            // Makes one formatter per column, in column order. DelimitedExport indexes the result
            // by column position.
            return new ListProjection<IExportColumn, StringFormatInfo>( columns, col => new StringFormatInfo(col.Info));
        }
    }
}
