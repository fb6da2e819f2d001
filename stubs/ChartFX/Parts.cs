// Stands in for ChartFX (commercial chart renderer): the small parts a chart and its axes hold.
using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace ChartFX.WinForms
{
    /// <summary>Text drawn with an axis or above a pane.</summary>
    public class Title
    {
        public string Text { get; set; }
    }

    /// <summary>Grid lines drawn across the plot at each label step of an axis.</summary>
    public class GridLine
    {
        public Color Color { get; set; }
        public bool Visible { get; set; }
    }

    /// <summary>Major grid lines sit on the labels, minor ones half way between.</summary>
    public class Grids
    {
        public Grids()
        {
            Major = new GridLine { Color = Color.FromArgb(220, 220, 220), Visible = true };
            Minor = new GridLine { Color = Color.FromArgb(240, 240, 240), Visible = false };
        }

        public GridLine Major { get; private set; }
        public GridLine Minor { get; private set; }
    }

    /// <summary>
    /// Turns axis values into text: DateTime reads the value as an OLE date, Number uses
    /// CustomFormat or else Decimals, None leaves the value as it is.
    /// </summary>
    public class ValueFormat
    {
        public AxisFormat Format { get; set; }
        public string CustomFormat { get; set; }
        public int Decimals { get; set; }

        internal string ToText(double value)
        {
            switch (Format)
            {
                case AxisFormat.DateTime:
                    if (value < -657434 || value > 2958465)
                        return string.Empty;
                    return DateTime.FromOADate(value).ToString(string.IsNullOrEmpty(CustomFormat) ? "g" : CustomFormat);
                case AxisFormat.Number:
                    return value.ToString(string.IsNullOrEmpty(CustomFormat) ? "F" + Decimals : CustomFormat);
                default:
                    return Math.Round(value, 10).ToString("G6");
            }
        }
    }

    /// <summary>A band of an axis shaded across the plot, from From to To.</summary>
    public class AxisSection
    {
        public AxisSection()
        {
        }

        public AxisSection(double from, double to, Color backColor)
        {
            From = from;
            To = to;
            BackColor = backColor;
        }

        public double From { get; set; }
        public double To { get; set; }
        public Color BackColor { get; set; }
        public string Text { get; set; }
    }

    public class AxisSectionCollection : Collection<AxisSection>
    {
    }

    /// <summary>A line drawn across the plot at one value of an axis, with its text.</summary>
    public class CustomGridLine
    {
        public CustomGridLine()
        {
            Color = Color.Black;
            Width = 1;
        }

        public double Value { get; set; }
        public Color Color { get; set; }
        public string Text { get; set; }
        /// <summary>Where the text sits along the line (Far: at the end).</summary>
        public StringAlignment Alignment { get; set; }
        /// <summary>Which side of the line the text sits on (Far: above a horizontal line).</summary>
        public StringAlignment LineAlignment { get; set; }
        public int Width { get; set; }
        public DashStyle Style { get; set; }
    }

    public class CustomGridLineCollection : Collection<CustomGridLine>
    {
    }

    /// <summary>How a series line or an annotation border is stroked.</summary>
    public class Line
    {
        public Line()
        {
            Color = Color.Black;
            Width = 1;
        }

        public Color Color { get; set; }
        public int Width { get; set; }
        public DashStyle Style { get; set; }
        public LineCap StartCap { get; set; }
        public LineCap EndCap { get; set; }

        internal Pen CreatePen(Color color)
        {
            var pen = new Pen(color, Math.Max(1, Width));
            pen.DashStyle = Style;
            pen.StartCap = StartCap;
            pen.EndCap = EndCap;
            return pen;
        }
    }

    /// <summary>Base of the chart's switchable parts: showing or hiding one repaints the chart.</summary>
    public abstract class ChartPart
    {
        private readonly Chart _chart;
        private bool _visible;

        internal ChartPart(Chart chart, bool visible)
        {
            _chart = chart;
            _visible = visible;
        }

        public bool Visible
        {
            get { return _visible; }
            set
            {
                if (_visible == value)
                    return;
                _visible = value;
                OnVisibleChanged();
                _chart.Invalidate();
            }
        }

        protected virtual void OnVisibleChanged()
        {
        }
    }

    /// <summary>The list of series names and colours at the right of the plot.</summary>
    public class LegendBox : ChartPart
    {
        internal LegendBox(Chart chart) : base(chart, true)
        {
        }
    }

    /// <summary>The table of the values in view, under the plot.</summary>
    public class DataGrid : ChartPart
    {
        internal DataGrid(Chart chart) : base(chart, false)
        {
        }

        public event EventHandler VisibleChanged;

        protected override void OnVisibleChanged()
        {
            var handler = VisibleChanged;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }
    }

    /// <summary>The chart's own command bar; this chart has no commands of its own to show on it.</summary>
    public class ToolBar : ChartPart
    {
        internal ToolBar(Chart chart) : base(chart, false)
        {
        }
    }

    /// <summary>Depth settings; the chart draws flat and keeps these for the program to read.</summary>
    public class View3D
    {
        public bool Enabled { get; set; }
        public bool Cluster { get; set; }
        public bool Rotated { get; set; }
    }

    /// <summary>How fast hovered series are highlighted; kept for the program to read.</summary>
    public class Highlight
    {
        public HighlightSpeed Speed { get; set; }
    }
}
