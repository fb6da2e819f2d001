// Stands in for ChartFX (commercial chart renderer): how each series is drawn.
using System.Collections.Generic;
using System.Drawing;

namespace ChartFX.WinForms
{
    /// <summary>
    /// Drawing settings of one series. Gallery, Volume, FillMode and MarkerShape that a series
    /// leaves unset come from the chart's AllSeries; setting them on AllSeries resets every series.
    /// </summary>
    public class SeriesAttributes
    {
        private static readonly Color[] Palette =
        {
            Color.RoyalBlue, Color.IndianRed, Color.OliveDrab, Color.DarkCyan,
            Color.DarkOrange, Color.MediumPurple, Color.SaddleBrown, Color.DeepPink
        };

        private Chart _chart;
        private bool _isAll;
        private Gallery? _gallery;
        private short? _volume;
        private FillMode? _fillMode;
        private MarkerShape? _markerShape;
        private Color? _color;
        private AxisY _axisY;

        public SeriesAttributes()
        {
            Line = new Line { Width = 1 };
        }

        internal static SeriesAttributes CreateAll(Chart chart)
        {
            return new SeriesAttributes
            {
                _chart = chart,
                _isAll = true,
                _gallery = Gallery.Lines,
                _volume = 80,
                _fillMode = FillMode.Points,
                _markerShape = MarkerShape.None
            };
        }

        internal void AttachTo(Chart chart, int index)
        {
            _chart = chart;
            Index = index;
        }

        internal int Index { get; private set; }

        public string Text { get; set; }

        public Color Color
        {
            get { return _color ?? Palette[Index % Palette.Length]; }
            set { _color = value; Changed(); }
        }

        public Line Line { get; private set; }

        public Gallery Gallery
        {
            get { return _gallery ?? All(a => a.Gallery, Gallery.Lines); }
            set { Set(ref _gallery, value, s => s._gallery = null); }
        }

        /// <summary>Share of its slot a bar takes, in percent.</summary>
        public short Volume
        {
            get { return _volume ?? All(a => a.Volume, (short)80); }
            set { Set(ref _volume, value, s => s._volume = null); }
        }

        public FillMode FillMode
        {
            get { return _fillMode ?? All(a => a.FillMode, FillMode.Points); }
            set { Set(ref _fillMode, value, s => s._fillMode = null); }
        }

        public MarkerShape MarkerShape
        {
            get { return _markerShape ?? All(a => a.MarkerShape, MarkerShape.None); }
            set { Set(ref _markerShape, value, s => s._markerShape = null); }
        }

        /// <summary>The Y axis the series is drawn against; the chart's AxisY when unset.</summary>
        public AxisY AxisY
        {
            get { return _axisY ?? (_chart != null ? _chart.AxisY : null); }
            set { _axisY = value; Changed(); }
        }

        /// <summary>The pane the series is drawn in; the pane of its Y axis when unset.</summary>
        public Pane Pane { get; set; }

        private T All<T>(System.Func<SeriesAttributes, T> read, T fallback)
        {
            return _chart != null && !_isAll ? read(_chart.AllSeries) : fallback;
        }

        private void Set<T>(ref T? field, T value, System.Action<SeriesAttributes> resetSeries) where T : struct
        {
            field = value;
            if (_isAll && _chart != null)
            {
                foreach (var series in _chart.Series)
                    resetSeries(series);
            }
            Changed();
        }

        private void Changed()
        {
            if (_chart != null)
                _chart.DataChanged();
        }
    }

    /// <summary>The chart's series, as many as Data.Series.</summary>
    public class SeriesAttributesCollection : IEnumerable<SeriesAttributes>
    {
        private readonly Chart _chart;
        private readonly List<SeriesAttributes> _list = new List<SeriesAttributes>();

        internal SeriesAttributesCollection(Chart chart)
        {
            _chart = chart;
        }

        public SeriesAttributes this[int index]
        {
            get { return _list[index]; }
        }

        public int Count
        {
            get { return _list.Count; }
        }

        internal void Resize(int count)
        {
            if (count < _list.Count)
                _list.RemoveRange(count, _list.Count - count);
            while (_list.Count < count)
            {
                var series = new SeriesAttributes();
                series.AttachTo(_chart, _list.Count);
                _list.Add(series);
            }
        }

        public IEnumerator<SeriesAttributes> GetEnumerator()
        {
            return _list.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return _list.GetEnumerator();
        }
    }
}
