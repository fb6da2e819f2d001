// Stands in for ChartFX (commercial chart renderer): how data source fields map onto the chart.
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace ChartFX.WinForms
{
    /// <summary>Gives the named data source field its use (X values, labels, series values...).</summary>
    public class FieldMap
    {
        public FieldMap(string name, FieldUsage usage)
        {
            Name = name;
            Usage = usage;
        }

        internal string Name { get; private set; }
        internal FieldUsage Usage { get; private set; }
    }

    public class FieldMapCollection : Collection<FieldMap>
    {
        public void AddRange(IEnumerable<FieldMap> maps)
        {
            foreach (var map in maps)
                Add(map);
        }
    }

    /// <summary>The field maps read when a data source is bound; none means every field is a series.</summary>
    public class DataSourceSettings
    {
        private readonly FieldMapCollection _fields = new FieldMapCollection();

        public FieldMapCollection Fields
        {
            get { return _fields; }
        }
    }
}
