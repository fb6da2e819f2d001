// Stands in for ChartFX (commercial chart renderer): chart axes, their scale, zoom and scrolling.
using System;
using System.Drawing;
using System.Linq;
using ChartFX.WinForms.Data;

namespace ChartFX.WinForms
{
    /// <summary>
    /// One axis: its range (Min..Max, from the data unless set), the part of it in view when
    /// zoomed, its label step, and the pixels it spans after the chart's last layout. Scrolling
    /// counts in steps: ScrollPosition 0 shows the view at Min, ScrollSize puts it at Max.
    /// </summary>
    public abstract class Axis
    {
        private double _min = double.NaN, _max = double.NaN;
        private double _viewMin = double.NaN, _viewMax = double.NaN;
        private double _step;
        private int _rangeVersion = -1;
        private double _autoMin, _autoMax;

        protected Axis()
        {
            Title = new Title();
            Grids = new Grids();
            DataFormat = new ValueFormat();
            LabelsFormat = new ValueFormat();
            Sections = new AxisSectionCollection();
            CustomGridLines = new CustomGridLineCollection();
            Visible = true;
            AutoScale = true;
            ScaleUnit = 1;
            Font = SystemFonts.DefaultFont;
        }

        internal abstract Chart Chart { get; }
        internal abstract bool IsX { get; }

        /// <summary>Pixel of the view's low end (left, or bottom) and high end, from the layout.</summary>
        internal int PixelStart, PixelEnd;
        internal bool LaidOut;

        public Title Title { get; private set; }
        public Grids Grids { get; private set; }
        /// <summary>Format of the values in tips and in the data grid.</summary>
        public ValueFormat DataFormat { get; private set; }
        /// <summary>Format of the axis labels.</summary>
        public ValueFormat LabelsFormat { get; private set; }
        public AxisSectionCollection Sections { get; private set; }
        public CustomGridLineCollection CustomGridLines { get; private set; }
        public bool Visible { get; set; }
        public AxisPosition Position { get; set; }
        /// <summary>Min and Max follow the data while they are not set.</summary>
        public bool AutoScale { get; set; }
        /// <summary>The automatic range always takes in zero.</summary>
        public bool ForceZero { get; set; }
        /// <summary>Labels show values divided by this.</summary>
        public double ScaleUnit { get; set; }
        /// <summary>Extra pixels kept between this axis and the next one on the same side.</summary>
        public int Separation { get; set; }
        public Font Font { get; set; }

        public double Min
        {
            get { return double.IsNaN(_min) ? AutoRange(true) : _min; }
            set { _min = value; RangeChanged(); }
        }

        public double Max
        {
            get { return double.IsNaN(_max) ? AutoRange(false) : _max; }
            set { _max = value; RangeChanged(); }
        }

        /// <summary>Distance between labels (and one scroll unit); chosen from the view when not set.</summary>
        public double Step
        {
            get { return _step > 0 ? _step : AutoStep(); }
            set { _step = value; Repaint(); }
        }

        public double PixelsPerUnit
        {
            get
            {
                double min, max;
                GetScrollView(out min, out max);
                EnsureLayout();
                return max > min ? Math.Abs(PixelEnd - PixelStart) / (max - min) : 0;
            }
        }

        private bool Zoomed
        {
            get { return !double.IsNaN(_viewMin); }
        }

        public int ScrollSize
        {
            get
            {
                if (!Zoomed)
                    return 0;
                return Math.Max(0, (int)Math.Ceiling(((Max - Min) - (_viewMax - _viewMin)) / Step - 1e-9));
            }
        }

        public int ScrollPosition
        {
            get { return Zoomed ? (int)Math.Round((_viewMin - Min) / Step) : 0; }
            set
            {
                if (!Zoomed)
                    return;
                double width = _viewMax - _viewMin;
                double from = Math.Max(Min, Math.Min(Max - width, Min + value * Step));
                _viewMin = from;
                _viewMax = from + width;
                Repaint();
            }
        }

        /// <summary>The part of the axis in view: Min..Max unless zoomed.</summary>
        public void GetScrollView(out double min, out double max)
        {
            if (Zoomed)
            {
                min = _viewMin;
                max = _viewMax;
            }
            else
            {
                min = Min;
                max = Max;
            }
        }

        public void SetScrollView(double min, double max)
        {
            Zoom(min, max);
        }

        /// <summary>Shows min..max (kept within Min..Max); the whole range means no zoom.</summary>
        public void Zoom(double min, double max)
        {
            if (min > max)
            {
                double t = min;
                min = max;
                max = t;
            }
            double lo = Min, hi = Max;
            min = Math.Max(min, lo);
            max = Math.Min(max, hi);
            if (max <= min || (min <= lo && max >= hi))
            {
                ZoomOff();
                return;
            }
            _viewMin = min;
            _viewMax = max;
            Repaint();
        }

        public void ZoomOff()
        {
            _viewMin = _viewMax = double.NaN;
            Repaint();
        }

        /// <summary>Drops any Min and Max set before, so the range follows the data again.</summary>
        public void AdjustScale()
        {
            _min = _max = double.NaN;
            RangeChanged();
        }

        public double PixelToValue(int pixel)
        {
            double min, max;
            GetScrollView(out min, out max);
            EnsureLayout();
            if (PixelEnd == PixelStart)
                return min;
            return min + (pixel - PixelStart) * (max - min) / (PixelEnd - PixelStart);
        }

        public int ValueToPixel(double value)
        {
            double min, max;
            GetScrollView(out min, out max);
            EnsureLayout();
            double pixel = max > min ? PixelStart + (value - min) * (PixelEnd - PixelStart) / (max - min) : PixelStart;
            return (int)Math.Round(Math.Max(-1e6, Math.Min(1e6, pixel)));
        }

        /// <summary>The label text for a value (the point label on a labelled X axis).</summary>
        internal string LabelText(double value)
        {
            var labels = IsX && Chart != null ? Chart.Data.Labels : null;
            if (labels != null && LabelsFormat.Format == AxisFormat.None)
            {
                int index = (int)Math.Round(value);
                return Math.Abs(value - index) < 1e-6 && index >= 0 && index < labels.Length ? labels[index] : string.Empty;
            }
            return LabelsFormat.ToText(LabelsFormat.Format == AxisFormat.DateTime ? value : value / ScaleUnit);
        }

        private void EnsureLayout()
        {
            if (Chart != null)
                Chart.EnsureLayout();
        }

        private void RangeChanged()
        {
            if (Zoomed)
                Zoom(_viewMin, _viewMax);
            Repaint();
        }

        private void Repaint()
        {
            if (Chart != null)
                Chart.Invalidate();
        }

        /// <summary>Range of the data drawn against this axis, cached until the data changes.</summary>
        private double AutoRange(bool min)
        {
            var chart = Chart;
            int version = chart != null ? chart.DataVersion : 0;
            if (version != _rangeVersion || chart == null)
            {
                _rangeVersion = version;
                if (IsX)
                    AutoRangeX(chart);
                else
                    AutoRangeY(chart);
            }
            return min ? _autoMin : _autoMax;
        }

        private void AutoRangeX(Chart chart)
        {
            var data = chart != null ? chart.Data : null;
            int points = data != null ? data.Points : 0;
            if (data != null && data.XValues != null && data.XValues.Any(DataValues.IsShown))
            {
                var shown = data.XValues.Where(DataValues.IsShown).ToList();
                _autoMin = shown.Min();
                _autoMax = shown.Max();
                if (_autoMax == _autoMin)
                    _autoMax = _autoMin + 1;
            }
            else if (points > 0 && (data.Labels != null || chart.Series.Any(s => s.Gallery == Gallery.Bar) || points == 1))
            {
                _autoMin = -0.5;
                _autoMax = points - 0.5;
            }
            else
            {
                _autoMin = 0;
                _autoMax = Math.Max(1, points - 1);
            }
        }

        private void AutoRangeY(Chart chart)
        {
            double lo = double.MaxValue, hi = double.MinValue;
            if (ForceZero)
                lo = hi = 0;
            if (chart != null)
            {
                foreach (var series in chart.Series.Where(s => s.AxisY == this))
                {
                    if (series.Gallery == Gallery.Bar)
                    {
                        lo = Math.Min(lo, 0);
                        hi = Math.Max(hi, 0);
                    }
                    for (int p = 0; p < chart.Data.Points; p++)
                    {
                        foreach (double v in new[] { chart.Data.Value(series.Index, p), chart.Data.FromValue(series.Index, p) })
                        {
                            if (DataValues.IsShown(v))
                            {
                                lo = Math.Min(lo, v);
                                hi = Math.Max(hi, v);
                            }
                        }
                    }
                }
            }
            if (lo > hi)
            {
                lo = 0;
                hi = 1;
            }
            else if (lo == hi)
            {
                lo -= 1;
                hi += 1;
            }
            double step = NiceStep((hi - lo) / 5);
            _autoMin = Math.Floor(lo / step) * step;
            _autoMax = Math.Ceiling(hi / step) * step;
        }

        private double AutoStep()
        {
            double min, max;
            GetScrollView(out min, out max);
            int length = LaidOut ? Math.Abs(PixelEnd - PixelStart) : (IsX ? 500 : 300);
            double count = Math.Max(2, length / (IsX ? 90.0 : 40.0));
            double raw = (max - min) / count;
            if (IsX && LabelsFormat.Format == AxisFormat.DateTime)
                return TimeStep(raw);
            double step = NiceStep(raw);
            if (IsX && Chart != null && Chart.Data.Labels != null)
                step = Math.Max(1, Math.Ceiling(step));
            return step;
        }

        /// <summary>The smallest of 1, 2, 5 times a power of ten that is at least raw.</summary>
        internal static double NiceStep(double raw)
        {
            if (!(raw > 0) || double.IsInfinity(raw))
                return 1;
            double power = Math.Pow(10, Math.Floor(Math.Log10(raw)));
            foreach (double m in new[] { 1.0, 2.0, 5.0, 10.0 })
            {
                if (m * power >= raw)
                    return m * power;
            }
            return 10 * power;
        }

        /// <summary>A step in days that falls on whole seconds, minutes, hours or days.</summary>
        private static double TimeStep(double rawDays)
        {
            double[] seconds = { 1, 2, 5, 10, 15, 30, 60, 120, 300, 600, 900, 1800, 3600, 7200, 10800, 21600, 43200, 86400, 172800, 604800 };
            foreach (double s in seconds)
            {
                if (s / 86400 >= rawDays)
                    return s / 86400;
            }
            return Math.Ceiling(rawDays / 7) * 7;
        }
    }

    /// <summary>The chart's horizontal axis, shared by all panes.</summary>
    public class AxisX : Axis
    {
        private readonly Chart _chart;

        internal AxisX(Chart chart)
        {
            _chart = chart;
        }

        internal override Chart Chart
        {
            get { return _chart; }
        }

        internal override bool IsX
        {
            get { return true; }
        }
    }

    /// <summary>A vertical axis; it belongs to the pane it was added to.</summary>
    public class AxisY : Axis
    {
        internal Pane Pane;

        internal override Chart Chart
        {
            get { return Pane != null ? Pane.Chart : null; }
        }

        internal override bool IsX
        {
            get { return false; }
        }
    }
}
