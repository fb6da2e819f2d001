// Stands in for ChartFX (commercial chart renderer): the values the chart draws.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace ChartFX.WinForms.Data
{
    /// <summary>
    /// The chart's data: per series its Y values (and the lower edge of a band), shared X values
    /// or point labels. NaN and Chart.Hidden mark points that are not drawn.
    /// </summary>
    public class DataValues
    {
        private readonly Chart _chart;
        private readonly List<double[]> _values = new List<double[]>();
        private readonly List<double[]> _fromValues = new List<double[]>();

        internal DataValues(Chart chart)
        {
            _chart = chart;
        }

        /// <summary>X value of each point, or null when points are placed at 0, 1, 2...</summary>
        internal double[] XValues { get; private set; }

        /// <summary>Label of each point, or null.</summary>
        internal string[] Labels { get; private set; }

        /// <summary>Number of points of the longest series (or of the X values or labels).</summary>
        internal int Points { get; private set; }

        /// <summary>Number of series; series attributes follow this count.</summary>
        public int Series
        {
            get { return _chart.Series.Count; }
            set
            {
                _chart.Series.Resize(value);
                while (_values.Count > value)
                {
                    _values.RemoveAt(_values.Count - 1);
                    _fromValues.RemoveAt(_fromValues.Count - 1);
                }
                while (_values.Count < value)
                {
                    _values.Add(new double[0]);
                    _fromValues.Add(null);
                }
                Changed();
            }
        }

        /// <summary>Drops all values and series.</summary>
        public void Clear()
        {
            XValues = null;
            Labels = null;
            Series = 0;
        }

        internal double Value(int series, int point)
        {
            var values = _values[series];
            return point < values.Length ? values[point] : double.NaN;
        }

        internal double FromValue(int series, int point)
        {
            var values = _fromValues[series];
            return values != null && point < values.Length ? values[point] : double.NaN;
        }

        internal bool IsBand(int series)
        {
            return _fromValues[series] != null;
        }

        internal double X(int point)
        {
            return XValues != null && point < XValues.Length ? XValues[point] : point;
        }

        internal static bool IsShown(double value)
        {
            return !double.IsNaN(value) && !double.IsInfinity(value) && value != Chart.Hidden;
        }

        /// <summary>
        /// Reads the columns through the field maps: XValue and Label columns give the points'
        /// place and text, each Value column a series (banded by a FromValue column before it).
        /// Without maps every column is a series.
        /// </summary>
        internal void Load(IList columns, IList<FieldMap> maps)
        {
            XValues = null;
            Labels = null;
            var series = new List<double[]>();
            var from = new List<double[]>();
            if (columns != null)
            {
                if (maps.Count == 0)
                    maps = Enumerable.Range(1, columns.Count).Select(i => new FieldMap("Field" + i, FieldUsage.Value)).ToList();
                double[] pendingFrom = null;
                foreach (var map in maps)
                {
                    var column = Column(columns, map.Name);
                    if (column == null)
                        continue;
                    switch (map.Usage)
                    {
                        case FieldUsage.XValue:
                            XValues = ToDoubles(column);
                            break;
                        case FieldUsage.Label:
                            Labels = column.Cast<object>().Select(o => o == null ? string.Empty : o.ToString()).ToArray();
                            break;
                        case FieldUsage.FromValue:
                            pendingFrom = ToDoubles(column);
                            break;
                        default:
                            series.Add(ToDoubles(column));
                            from.Add(pendingFrom);
                            pendingFrom = null;
                            break;
                    }
                }
            }
            Series = series.Count;
            for (int s = 0; s < series.Count; s++)
            {
                _values[s] = series[s];
                _fromValues[s] = from[s];
            }
            Changed();
        }

        private void Changed()
        {
            int points = _values.Count == 0 ? 0 : _values.Max(v => v.Length);
            if (XValues != null)
                points = Math.Max(points, XValues.Length);
            if (Labels != null)
                points = Math.Max(points, Labels.Length);
            Points = points;
            _chart.DataChanged();
        }

        private static IList Column(IList columns, string name)
        {
            int index;
            if (name == null || !name.StartsWith("Field", StringComparison.OrdinalIgnoreCase) || !int.TryParse(name.Substring(5), out index))
                return null;
            return index >= 1 && index <= columns.Count ? columns[index - 1] as IList : null;
        }

        private static double[] ToDoubles(IList column)
        {
            var result = new double[column.Count];
            for (int i = 0; i < result.Length; i++)
            {
                object o = column[i];
                if (o is DateTime)
                    result[i] = ((DateTime)o).ToOADate();
                else if (o is IConvertible && !(o is string))
                    result[i] = Convert.ToDouble(o);
                else
                {
                    double d;
                    result[i] = o != null && double.TryParse(o.ToString(), out d) ? d : double.NaN;
                }
            }
            return result;
        }
    }
}
