// Stands in for ChartFX (commercial chart renderer): panes stacked in the plot and their Y axes.
using System.Collections;
using System.Collections.Generic;
using System.Drawing;

namespace ChartFX.WinForms
{
    /// <summary>
    /// A horizontal strip of the plot with its own Y axes; panes share the X axis and split the
    /// height by Proportion.
    /// </summary>
    public class Pane
    {
        public Pane()
        {
            Title = new Title();
            Proportion = 1;
            Axes = new AxisCollection(this);
        }

        internal Chart Chart;
        /// <summary>The pane's plot area and title line after the chart's last layout.</summary>
        internal Rectangle PlotArea, TitleArea;

        public Title Title { get; private set; }
        public double Proportion { get; set; }
        public AxisCollection Axes { get; private set; }

        /// <summary>The pane's first Y axis, which it always has.</summary>
        public AxisY AxisY
        {
            get { return Axes[0]; }
        }
    }

    /// <summary>The Y axes of a pane; the first one stays when the collection is cleared.</summary>
    public class AxisCollection : IEnumerable<AxisY>
    {
        private readonly Pane _pane;
        private readonly List<AxisY> _list = new List<AxisY>();

        internal AxisCollection(Pane pane)
        {
            _pane = pane;
            Add(new AxisY());
        }

        public AxisY this[int index]
        {
            get { return _list[index]; }
        }

        public int Count
        {
            get { return _list.Count; }
        }

        public void Add(AxisY axis)
        {
            axis.Pane = _pane;
            _list.Add(axis);
            Changed();
        }

        public void Clear()
        {
            for (int i = 1; i < _list.Count; i++)
                _list[i].Pane = null;
            _list.RemoveRange(1, _list.Count - 1);
            Changed();
        }

        private void Changed()
        {
            if (_pane.Chart != null)
                _pane.Chart.DataChanged();
        }

        public IEnumerator<AxisY> GetEnumerator()
        {
            return _list.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _list.GetEnumerator();
        }
    }

    /// <summary>The chart's panes; the first (main) pane stays when the collection is cleared.</summary>
    public class PaneCollection : IEnumerable<Pane>
    {
        private readonly Chart _chart;
        private readonly List<Pane> _list = new List<Pane>();

        internal PaneCollection(Chart chart)
        {
            _chart = chart;
            Add(new Pane());
        }

        public Pane this[int index]
        {
            get { return _list[index]; }
        }

        public int Count
        {
            get { return _list.Count; }
        }

        public void Add(Pane pane)
        {
            pane.Chart = _chart;
            _list.Add(pane);
            _chart.DataChanged();
        }

        public void Clear()
        {
            for (int i = 1; i < _list.Count; i++)
                _list[i].Chart = null;
            _list.RemoveRange(1, _list.Count - 1);
            _chart.DataChanged();
        }

        public IEnumerator<Pane> GetEnumerator()
        {
            return _list.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _list.GetEnumerator();
        }
    }
}
