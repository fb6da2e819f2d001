// Stands in for ChartFX (commercial chart renderer): the chart's layout, hit testing and drawing.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using ChartFX.WinForms.Data;

namespace ChartFX.WinForms
{
    public partial class Chart
    {
        /// <summary>Maps the part of an axis in view onto its pixels.</summary>
        private struct Scale
        {
            private readonly double _min, _max;
            private readonly int _p0, _p1;

            public Scale(Axis axis)
            {
                axis.GetScrollView(out _min, out _max);
                _p0 = axis.PixelStart;
                _p1 = axis.PixelEnd;
            }

            public float ToPixel(double value)
            {
                double p = _max > _min ? _p0 + (value - _min) * (_p1 - _p0) / (_max - _min) : _p0;
                return (float)Math.Max(-1e5, Math.Min(1e5, p));
            }

            public bool InView(double value)
            {
                return value >= _min - 1e-9 * (_max - _min) && value <= _max + 1e-9 * (_max - _min);
            }
        }

        /// <summary>What lies under a pixel.</summary>
        private class Hit
        {
            public Hit(HitType type)
            {
                Type = type;
                Series = Point = -1;
            }

            public HitType Type;
            public int Series, Point;
            public Pane Pane;
            public Axis Axis;
            public Point Location;
        }

        private bool _layoutValid;
        private Size _layoutSize;
        private Rectangle _plotArea, _legendArea, _gridArea;
        private readonly Dictionary<Axis, Rectangle> _labelAreas = new Dictionary<Axis, Rectangle>();
        private readonly Dictionary<Axis, Rectangle> _titleAreas = new Dictionary<Axis, Rectangle>();

        internal void EnsureLayout()
        {
            if (!_layoutValid || _layoutSize != ClientSize)
                LayoutChart(ClientSize);
        }

        #region Layout

        private int LineHeight
        {
            get { return Font.Height; }
        }

        private static int TextWidth(string text, Font font)
        {
            return string.IsNullOrEmpty(text) ? 0 : text.Split('\n').Max(t => TextRenderer.MeasureText(t, font).Width);
        }

        private static bool HasText(string text)
        {
            return !string.IsNullOrWhiteSpace(text);
        }

        private string SeriesName(SeriesAttributes series)
        {
            return HasText(series.Text) ? series.Text : "Series " + (series.Index + 1);
        }

        private int YAxisWidth(AxisY axis)
        {
            int labels = Math.Max(TextWidth(axis.LabelText(axis.Min), axis.Font), TextWidth(axis.LabelText(axis.Max), axis.Font));
            return 10 + Math.Max(labels, 16) + (HasText(axis.Title.Text) ? LineHeight + 4 : 0) + axis.Separation;
        }

        private int XLabelLines()
        {
            var format = AxisX.LabelsFormat;
            return format.Format == AxisFormat.DateTime && format.CustomFormat != null ? format.CustomFormat.Split('\n').Length : 1;
        }

        /// <summary>Places legend, data grid, axes and panes in a surface of the given size.</summary>
        internal void LayoutChart(Size size)
        {
            _layoutValid = true;
            _layoutSize = size;
            _labelAreas.Clear();
            _titleAreas.Clear();
            int line = LineHeight;
            var area = new Rectangle(8, 8, Math.Max(40, size.Width - 16), Math.Max(40, size.Height - 16));

            _legendArea = Rectangle.Empty;
            if (LegendBox.Visible && Series.Count > 0)
            {
                int w = Math.Min(area.Width / 3, 30 + Series.Max(s => TextWidth(SeriesName(s), Font)));
                _legendArea = new Rectangle(area.Right - w, area.Top, w, Math.Min(area.Height, Series.Count * (line + 4) + 8));
                area.Width -= w + 8;
            }
            _gridArea = Rectangle.Empty;
            if (DataGrid.Visible && Series.Count > 0)
            {
                int h = Math.Min(area.Height / 2, (Series.Count + 1) * (line + 4) + 1);
                _gridArea = new Rectangle(area.Left, area.Bottom - h, area.Width, h);
                area.Height -= h + 8;
            }

            int xTitle = HasText(AxisX.Title.Text) ? line + 4 : 0;
            int xHeight = AxisX.Visible ? 8 + XLabelLines() * line + xTitle : 0;
            int left = Panes.Max(p => p.Axes.Where(a => a.Visible).Sum(a => YAxisWidth(a)));
            var plot = Rectangle.FromLTRB(area.Left + left, area.Top, Math.Max(area.Left + left + 10, area.Right - 12), Math.Max(area.Top + 10, area.Bottom - xHeight));
            _plotArea = plot;
            AxisX.PixelStart = plot.Left;
            AxisX.PixelEnd = plot.Right;
            AxisX.LaidOut = true;
            _labelAreas[AxisX] = new Rectangle(plot.Left - 20, plot.Bottom, plot.Width + 40, xHeight - xTitle);
            _titleAreas[AxisX] = new Rectangle(plot.Left, plot.Bottom + xHeight - xTitle, plot.Width, xTitle);

            const int gap = 8;
            double total = Panes.Sum(p => Math.Max(0.01, p.Proportion));
            int height = plot.Height - gap * (Panes.Count - 1) - Panes.Sum(p => HasText(p.Title.Text) ? line + 4 : 0);
            int top = plot.Top;
            for (int i = 0; i < Panes.Count; i++)
            {
                var pane = Panes[i];
                int titleHeight = HasText(pane.Title.Text) ? line + 4 : 0;
                int h = i == Panes.Count - 1 ? plot.Bottom - top - titleHeight : (int)(height * Math.Max(0.01, pane.Proportion) / total);
                pane.TitleArea = new Rectangle(plot.Left, top, plot.Width, titleHeight);
                pane.PlotArea = new Rectangle(plot.Left, top + titleHeight, plot.Width, Math.Max(1, h));
                int x = plot.Left;
                foreach (var axis in pane.Axes)
                {
                    axis.PixelStart = pane.PlotArea.Bottom;
                    axis.PixelEnd = pane.PlotArea.Top;
                    axis.LaidOut = true;
                    if (!axis.Visible)
                        continue;
                    int w = YAxisWidth(axis);
                    int titleWidth = HasText(axis.Title.Text) ? line + 4 : 0;
                    _titleAreas[axis] = new Rectangle(x - w, pane.PlotArea.Top, titleWidth, pane.PlotArea.Height);
                    _labelAreas[axis] = new Rectangle(x - w + titleWidth, pane.PlotArea.Top - line / 2, w - titleWidth, pane.PlotArea.Height + line);
                    x -= w;
                }
                top += titleHeight + h + gap;
            }
        }

        /// <summary>The label values of an axis in view, one step apart.</summary>
        private static IEnumerable<double> Ticks(Axis axis, double fraction)
        {
            double min, max;
            axis.GetScrollView(out min, out max);
            double step = axis.Step * fraction;
            if (!(step > 0) || (max - min) / step > 1000)
                yield break;
            double first = Math.Ceiling(min / step - 1e-9) * step;
            for (int i = 0; first + i * step <= max + 1e-9 * step; i++)
                yield return first + i * step;
        }

        #endregion

        #region Series geometry

        /// <summary>The axis a series is drawn against, the chart's AxisY if its own is gone.</summary>
        private AxisY SeriesAxis(SeriesAttributes series)
        {
            var axis = series.AxisY;
            return axis != null && axis.Chart == this ? axis : AxisY;
        }

        private Pane SeriesPane(SeriesAttributes series)
        {
            if (series.Pane != null && series.Pane.Chart == this)
                return series.Pane;
            return SeriesAxis(series).Pane;
        }

        /// <summary>Pixel width of one point slot along X.</summary>
        private float SlotWidth(Scale sx)
        {
            double unit = 1;
            var x = Data.XValues;
            if (x != null)
            {
                unit = double.MaxValue;
                for (int i = 1; i < x.Length; i++)
                {
                    double d = Math.Abs(x[i] - x[i - 1]);
                    if (d > 0 && d < unit)
                        unit = d;
                }
                if (unit == double.MaxValue)
                    unit = 1;
            }
            return Math.Abs(sx.ToPixel(unit) - sx.ToPixel(0));
        }

        /// <summary>The rectangle of a bar: bar series stand side by side within the point's slot.</summary>
        private RectangleF BarRect(SeriesAttributes series, int point, Scale sx, Scale sy, List<SeriesAttributes> bars, float slot)
        {
            double v = Data.Value(series.Index, point);
            if (!DataValues.IsShown(v))
                return RectangleF.Empty;
            float group = Math.Max(1, slot * Math.Max((short)1, Math.Min((short)100, series.Volume)) / 100f);
            float width = group / Math.Max(1, bars.Count);
            float left = sx.ToPixel(Data.X(point)) - group / 2 + bars.IndexOf(series) * width;
            float y = sy.ToPixel(v), zero = sy.ToPixel(0);
            return RectangleF.FromLTRB(left, Math.Min(y, zero), left + width, Math.Max(y, zero));
        }

        private List<SeriesAttributes> BarSeries(Pane pane)
        {
            return Series.Where(s => s.Gallery == Gallery.Bar && SeriesPane(s) == pane).ToList();
        }

        private Hit HitTest(Point p)
        {
            EnsureLayout();
            foreach (var area in _titleAreas.Where(a => a.Value.Contains(p)))
                return new Hit(HitType.AxisTitle) { Axis = area.Key, Location = p };
            foreach (var area in _labelAreas.Where(a => a.Value.Contains(p)))
            {
                var r = area.Value;
                bool nearLine = area.Key.IsX ? p.Y - r.Top <= 6 : r.Right - p.X <= 6;
                return new Hit(nearLine ? HitType.Axis : HitType.AxisLabel) { Axis = area.Key, Location = p };
            }
            var pane = Panes.FirstOrDefault(pn => pn.PlotArea.Contains(p));
            if (pane == null)
                return new Hit(HitType.None) { Location = p };
            var hit = new Hit(HitType.Between) { Pane = pane, Location = p };
            var sx = new Scale(AxisX);
            var bars = BarSeries(pane);
            float slot = SlotWidth(sx), best = 6;
            foreach (var series in Series.Where(s => SeriesPane(s) == pane))
            {
                var sy = new Scale(SeriesAxis(series));
                int s = series.Index;
                PointF previous = PointF.Empty;
                int previousIndex = -1;
                for (int i = 0; i < Data.Points; i++)
                {
                    double v = Data.Value(s, i);
                    if (series.Gallery == Gallery.Bar)
                    {
                        if (BarRect(series, i, sx, sy, bars, slot).Contains(p))
                            return new Hit(HitType.Point) { Series = s, Point = i, Pane = pane, Location = p };
                        continue;
                    }
                    if (!DataValues.IsShown(v))
                    {
                        previousIndex = -1;
                        continue;
                    }
                    var pt = new PointF(sx.ToPixel(Data.X(i)), sy.ToPixel(v));
                    float d = Distance(p, pt, pt);
                    if (d < best)
                    {
                        best = d;
                        hit = new Hit(HitType.Point) { Series = s, Point = i, Pane = pane, Location = p };
                    }
                    else if (hit.Type == HitType.Between && previousIndex >= 0 && series.Gallery != Gallery.Scatter && Distance(p, previous, pt) <= 4)
                        hit = new Hit(HitType.SeriesLine) { Series = s, Point = previousIndex, Pane = pane, Location = p };
                    previous = pt;
                    previousIndex = i;
                }
            }
            return hit;
        }

        /// <summary>Distance from p to the segment a-b.</summary>
        private static float Distance(Point p, PointF a, PointF b)
        {
            float dx = b.X - a.X, dy = b.Y - a.Y;
            float t = dx == 0 && dy == 0 ? 0 : Math.Max(0, Math.Min(1, ((p.X - a.X) * dx + (p.Y - a.Y) * dy) / (dx * dx + dy * dy)));
            float x = a.X + t * dx - p.X, y = a.Y + t * dy - p.Y;
            return (float)Math.Sqrt(x * x + y * y);
        }

        /// <summary>The text of the X or Y section under a point of the plot.</summary>
        private string SectionText(Hit hit)
        {
            double x = AxisX.PixelToValue(hit.Location.X);
            var section = AxisX.Sections.FirstOrDefault(sc => x >= Math.Min(sc.From, sc.To) && x <= Math.Max(sc.From, sc.To) && HasText(sc.Text));
            if (section == null && hit.Pane != null)
            {
                section = hit.Pane.Axes.SelectMany(a => a.Sections.Where(sc =>
                {
                    double y = a.PixelToValue(hit.Location.Y);
                    return y >= Math.Min(sc.From, sc.To) && y <= Math.Max(sc.From, sc.To) && HasText(sc.Text);
                })).FirstOrDefault();
            }
            return section != null ? section.Text : string.Empty;
        }

        #endregion

        #region Painting

        private void PaintChart(Graphics g, Size size)
        {
            LayoutChart(size);
            g.Clear(BackColor);
            g.SmoothingMode = Antialiasing ? SmoothingMode.AntiAlias : SmoothingMode.None;
            var sx = new Scale(AxisX);
            foreach (var pane in Panes)
            {
                g.FillRectangle(Brushes.White, pane.PlotArea);
                if (HasText(pane.Title.Text))
                {
                    using (var bold = new Font(Font, FontStyle.Bold))
                        TextRenderer.DrawText(g, pane.Title.Text, bold, pane.TitleArea, ForeColor, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
                }
                var state = g.Save();
                g.SetClip(pane.PlotArea);
                PaintSections(g, pane, sx);
                PaintGrids(g, pane, sx);
                var bars = BarSeries(pane);
                foreach (var series in Series.Where(s => SeriesPane(s) == pane))
                    PaintSeries(g, series, sx, new Scale(SeriesAxis(series)), bars);
                PaintCustomLines(g, pane, sx);
                g.Restore(state);
                using (var pen = new Pen(Color.Gray))
                    g.DrawRectangle(pen, pane.PlotArea);
                foreach (var axis in pane.Axes.Where(a => a.Visible))
                    PaintYAxis(g, axis);
            }
            if (AxisX.Visible)
                PaintXAxis(g, sx);
            PaintLegend(g);
            PaintDataGrid(g, sx);
            var plotState = g.Save();
            g.SetClip(_plotArea);
            foreach (var annotations in Extensions)
                annotations.Paint(g);
            g.Restore(plotState);
            if (_zoomPane != null)
            {
                var r = Rectangle.FromLTRB(Math.Min(_zoomStart.X, _zoomEnd.X), Math.Min(_zoomStart.Y, _zoomEnd.Y), Math.Max(_zoomStart.X, _zoomEnd.X), Math.Max(_zoomStart.Y, _zoomEnd.Y));
                using (var brush = new SolidBrush(Color.FromArgb(40, Color.SteelBlue)))
                    g.FillRectangle(brush, r);
                using (var pen = new Pen(Color.SteelBlue) { DashStyle = DashStyle.Dash })
                    g.DrawRectangle(pen, r);
            }
            if (Border != null)
                Border.Draw(g, new Rectangle(Point.Empty, size));
        }

        private void PaintSections(Graphics g, Pane pane, Scale sx)
        {
            var area = pane.PlotArea;
            foreach (var axis in pane.Axes)
            {
                var sy = new Scale(axis);
                foreach (var section in axis.Sections)
                {
                    float a = sy.ToPixel(section.From), b = sy.ToPixel(section.To);
                    using (var brush = new SolidBrush(section.BackColor))
                        g.FillRectangle(brush, area.Left, Math.Min(a, b), area.Width, Math.Abs(a - b));
                }
            }
            foreach (var section in AxisX.Sections)
            {
                float a = sx.ToPixel(section.From), b = sx.ToPixel(section.To);
                using (var brush = new SolidBrush(section.BackColor))
                    g.FillRectangle(brush, Math.Min(a, b), area.Top, Math.Max(1, Math.Abs(a - b)), area.Height);
            }
        }

        private void PaintGrids(Graphics g, Pane pane, Scale sx)
        {
            var area = pane.PlotArea;
            var y = pane.Axes.FirstOrDefault(a => a.Visible) ?? pane.AxisY;
            var sy = new Scale(y);
            foreach (var grid in new[] { new { Line = AxisX.Grids.Minor, Fraction = 0.5 }, new { Line = AxisX.Grids.Major, Fraction = 1.0 } }.Where(gr => gr.Line.Visible))
            {
                using (var pen = new Pen(grid.Line.Color))
                {
                    foreach (double v in Ticks(AxisX, grid.Fraction))
                        g.DrawLine(pen, sx.ToPixel(v), area.Top, sx.ToPixel(v), area.Bottom);
                }
            }
            foreach (var grid in new[] { new { Line = y.Grids.Minor, Fraction = 0.5 }, new { Line = y.Grids.Major, Fraction = 1.0 } }.Where(gr => gr.Line.Visible))
            {
                using (var pen = new Pen(grid.Line.Color))
                {
                    foreach (double v in Ticks(y, grid.Fraction))
                        g.DrawLine(pen, area.Left, sy.ToPixel(v), area.Right, sy.ToPixel(v));
                }
            }
        }

        private void PaintSeries(Graphics g, SeriesAttributes series, Scale sx, Scale sy, List<SeriesAttributes> bars)
        {
            int s = series.Index;
            if (series.Gallery == Gallery.Bar)
            {
                float slot = SlotWidth(sx);
                using (Brush brush = series.FillMode == FillMode.Pattern
                    ? (Brush)new HatchBrush(HatchStyle.WideUpwardDiagonal, series.Color, Color.FromArgb(60, series.Color))
                    : new SolidBrush(series.Color))
                using (var pen = new Pen(ControlPaint.Dark(series.Color)))
                {
                    for (int i = 0; i < Data.Points; i++)
                    {
                        var r = BarRect(series, i, sx, sy, bars, slot);
                        if (r.Width <= 0 && r.Height <= 0)
                            continue;
                        g.FillRectangle(brush, r);
                        g.DrawRectangle(pen, r.X, r.Y, r.Width, r.Height);
                    }
                }
                return;
            }
            bool band = Data.IsBand(s);
            using (var pen = series.Line.CreatePen(series.Color))
            {
                foreach (var run in Runs(s, band))
                {
                    var upper = run.Select(i => new PointF(sx.ToPixel(Data.X(i)), sy.ToPixel(Data.Value(s, i)))).ToList();
                    switch (series.Gallery)
                    {
                        case Gallery.Scatter:
                            using (var brush = new SolidBrush(series.Color))
                                upper.ForEach(p => g.FillRectangle(brush, p.X - 2, p.Y - 2, 4, 4));
                            continue;
                        case Gallery.Area:
                            float zero = sy.ToPixel(0);
                            var lower = band
                                ? run.Select(i => new PointF(sx.ToPixel(Data.X(i)), sy.ToPixel(Data.FromValue(s, i)))).ToList()
                                : upper.Select(p => new PointF(p.X, zero)).ToList();
                            using (var brush = new SolidBrush(series.Color))
                                g.FillPolygon(brush, upper.Concat(Enumerable.Reverse(lower)).ToArray());
                            if (upper.Count > 1)
                            {
                                g.DrawLines(pen, upper.ToArray());
                                if (band)
                                    g.DrawLines(pen, lower.ToArray());
                            }
                            break;
                        case Gallery.Step:
                            var steps = new List<PointF>();
                            for (int i = 0; i < upper.Count; i++)
                            {
                                if (i > 0)
                                    steps.Add(new PointF(upper[i].X, upper[i - 1].Y));
                                steps.Add(upper[i]);
                            }
                            if (steps.Count > 1)
                                g.DrawLines(pen, steps.ToArray());
                            break;
                        default:
                            if (upper.Count > 1)
                                g.DrawLines(pen, upper.ToArray());
                            else
                                g.DrawRectangle(pen, upper[0].X - 1, upper[0].Y - 1, 2, 2);
                            break;
                    }
                    if (series.MarkerShape == MarkerShape.Rect)
                    {
                        using (var brush = new SolidBrush(series.Color))
                            upper.ForEach(p => g.FillRectangle(brush, p.X - 2.5f, p.Y - 2.5f, 5, 5));
                    }
                }
            }
        }

        /// <summary>Runs of consecutive points that are shown (and whose band edge is, for a band).</summary>
        private IEnumerable<List<int>> Runs(int series, bool band)
        {
            var run = new List<int>();
            for (int i = 0; i < Data.Points; i++)
            {
                bool shown = DataValues.IsShown(Data.Value(series, i)) && DataValues.IsShown(Data.X(i)) && (!band || DataValues.IsShown(Data.FromValue(series, i)));
                if (shown)
                    run.Add(i);
                else if (run.Count > 0)
                {
                    yield return run;
                    run = new List<int>();
                }
            }
            if (run.Count > 0)
                yield return run;
        }

        private void PaintCustomLines(Graphics g, Pane pane, Scale sx)
        {
            var area = pane.PlotArea;
            foreach (var axis in pane.Axes)
            {
                var sy = new Scale(axis);
                foreach (var line in axis.CustomGridLines)
                {
                    float y = sy.ToPixel(line.Value);
                    using (var pen = new Pen(line.Color, Math.Max(1, line.Width)) { DashStyle = line.Style })
                        g.DrawLine(pen, area.Left, y, area.Right, y);
                    if (HasText(line.Text))
                    {
                        var size = TextRenderer.MeasureText(line.Text, Font);
                        float x = line.Alignment == StringAlignment.Near ? area.Left + 2 : line.Alignment == StringAlignment.Center ? area.Left + (area.Width - size.Width) / 2f : area.Right - size.Width - 2;
                        float top = line.LineAlignment == StringAlignment.Far ? y - size.Height : line.LineAlignment == StringAlignment.Center ? y - size.Height / 2f : y + 1;
                        TextRenderer.DrawText(g, line.Text, Font, new Point((int)x, (int)top), line.Color);
                    }
                }
            }
            foreach (var line in AxisX.CustomGridLines)
            {
                float x = sx.ToPixel(line.Value);
                using (var pen = new Pen(line.Color, Math.Max(1, line.Width)) { DashStyle = line.Style })
                    g.DrawLine(pen, x, area.Top, x, area.Bottom);
                if (HasText(line.Text) && pane == MainPane)
                {
                    var size = TextRenderer.MeasureText(line.Text, Font);
                    float top = line.Alignment == StringAlignment.Far ? area.Top + 2 : area.Bottom - size.Height - 2;
                    TextRenderer.DrawText(g, line.Text, Font, new Point((int)x + 3, (int)top), line.Color);
                }
            }
        }

        private void PaintYAxis(Graphics g, AxisY axis)
        {
            Rectangle labels, title;
            if (!_labelAreas.TryGetValue(axis, out labels))
                return;
            var sy = new Scale(axis);
            var plot = axis.Pane.PlotArea;
            int x = labels.Right;
            g.DrawLine(Pens.DimGray, x, plot.Top, x, plot.Bottom);
            foreach (double v in Ticks(axis, 1))
            {
                int y = (int)sy.ToPixel(v);
                g.DrawLine(Pens.DimGray, x - 4, y, x, y);
                var text = axis.LabelText(v);
                var size = TextRenderer.MeasureText(text, axis.Font);
                TextRenderer.DrawText(g, text, axis.Font, new Point(x - 6 - size.Width, y - size.Height / 2), ForeColor);
            }
            if (_titleAreas.TryGetValue(axis, out title) && HasText(axis.Title.Text))
            {
                var state = g.Save();
                g.TranslateTransform(title.Left + title.Width / 2f, title.Top + title.Height / 2f);
                g.RotateTransform(-90);
                using (var brush = new SolidBrush(ForeColor))
                using (var format = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
                    g.DrawString(axis.Title.Text, axis.Font, brush, new RectangleF(-title.Height / 2f, -title.Width / 2f, title.Height, title.Width), format);
                g.Restore(state);
            }
        }

        private void PaintXAxis(Graphics g, Scale sx)
        {
            var plot = _plotArea;
            var font = AxisX.Font;
            int lastRight = int.MinValue;
            foreach (double v in Ticks(AxisX, 1))
            {
                int x = (int)sx.ToPixel(v);
                g.DrawLine(Pens.DimGray, x, plot.Bottom, x, plot.Bottom + 4);
                var text = AxisX.LabelText(v);
                var size = TextRenderer.MeasureText(text, font);
                // A label that would overlap the one before it is left out.
                if (x - size.Width / 2 <= lastRight)
                    continue;
                lastRight = x + size.Width / 2;
                TextRenderer.DrawText(g, text, font, new Rectangle(x - size.Width / 2, plot.Bottom + 6, size.Width, size.Height), ForeColor, TextFormatFlags.HorizontalCenter);
            }
            Rectangle title;
            if (_titleAreas.TryGetValue(AxisX, out title) && HasText(AxisX.Title.Text))
                TextRenderer.DrawText(g, AxisX.Title.Text, font, title, ForeColor, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
        }

        private void PaintLegend(Graphics g)
        {
            if (_legendArea.IsEmpty)
                return;
            g.FillRectangle(Brushes.White, _legendArea);
            g.DrawRectangle(Pens.Gray, _legendArea);
            int y = _legendArea.Top + 4, line = LineHeight + 4;
            foreach (var series in Series)
            {
                if (y + line > _legendArea.Bottom)
                    break;
                using (var brush = new SolidBrush(series.Color))
                    g.FillRectangle(brush, _legendArea.Left + 6, y + line / 2 - 4, 14, 8);
                TextRenderer.DrawText(g, SeriesName(series), Font, new Point(_legendArea.Left + 24, y), ForeColor);
                y += line;
            }
        }

        /// <summary>A table of the points in view: their X labels, then one row of values per series.</summary>
        private void PaintDataGrid(Graphics g, Scale sx)
        {
            if (_gridArea.IsEmpty)
                return;
            var area = _gridArea;
            g.FillRectangle(Brushes.White, area);
            int line = LineHeight + 4;
            int nameWidth = 12 + Series.Max(s => TextWidth(SeriesName(s), Font));
            var points = Enumerable.Range(0, Data.Points).Where(i => sx.InView(Data.X(i))).ToList();
            Func<int, string> header = i => Data.Labels != null && i < Data.Labels.Length ? Data.Labels[i] : AxisX.DataFormat.ToText(Data.X(i)).Replace('\n', ' ');
            int cell = 12 + points.Take(50).Select(i => TextWidth(header(i), Font)).DefaultIfEmpty(40).Max();
            int columns = Math.Max(0, Math.Min(points.Count, (area.Width - nameWidth) / Math.Max(1, cell)));
            for (int c = 0; c < columns; c++)
            {
                int x = area.Left + nameWidth + c * cell;
                TextRenderer.DrawText(g, header(points[c]), Font, new Rectangle(x, area.Top, cell, line), ForeColor, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
                for (int r = 0; r < Series.Count; r++)
                {
                    var series = Series[r];
                    double v = Data.Value(r, points[c]);
                    var format = SeriesAxis(series).DataFormat;
                    string text = !DataValues.IsShown(v) ? string.Empty : format.Format == AxisFormat.None ? v.ToString("G5") : format.ToText(v);
                    TextRenderer.DrawText(g, text, Font, new Rectangle(x, area.Top + (r + 1) * line, cell, line), ForeColor, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
                }
            }
            for (int r = 0; r < Series.Count; r++)
                TextRenderer.DrawText(g, SeriesName(Series[r]), Font, new Rectangle(area.Left + 4, area.Top + (r + 1) * line, nameWidth, line), Color.FromArgb(255, Series[r].Color), TextFormatFlags.VerticalCenter);
            for (int r = 0; r <= Series.Count + 1; r++)
                g.DrawLine(Pens.LightGray, area.Left, area.Top + r * line, area.Right, area.Top + r * line);
            g.DrawRectangle(Pens.Gray, area.Left, area.Top, area.Width - 1, area.Height - 1);
        }

        #endregion
    }
}
