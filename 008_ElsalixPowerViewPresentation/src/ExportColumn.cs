/*
 * Pairs a column's descriptive info with its row values. Both are stored as given, and the values
 * array is kept by reference, not copied.
 */
namespace Elsalix.PowerView.Presentation
{
    public class ExportColumn : IExportColumn
    {
        private readonly object[] _values;
        private readonly IDataColumnInfo _info;

        public ExportColumn(IDataColumnInfo info, object[] values)
        {
            _values = values;
            _info = info;
        }

        public object[] Values { get { return _values; } }

        public IDataColumnInfo Info { get { return _info; } }
    }
}
