/*
 * Draws a voltage-event scatter chart with GDI+. Each event is placed by its duration on a
 * logarithmic time axis that spans ten decades, and by its magnitude, in percent of nominal, on a
 * linear axis from 0 to 400. The points sit over shaded overvoltage and undervoltage limit
 * regions. RenderControl runs one pass: GetBounds turns the client rectangle into axis rectangles,
 * then it paints the limit fills, the grid with labels and legend, the limit outlines and the
 * event markers in that order, so each later layer lies on top. Every plotted point goes through
 * ScaleToAxis against LimitedAxisRect. The returned BoundsInfo lets callers map events to the same
 * pixels through GetEventCoordinates.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using Elsalix.PowerView.Common;
using Elsalix.PowerView.PQ;
using Elsalix.PowerView.Presentation;

namespace Elsalix.PowerView.Reporting
{
    public class EventCurveRenderer
    {
        /// <summary>
        /// Blank margin above the top horizontal grid line and below the bottom one, as a
        /// percentage of one major y step. GetBounds insets FullAxisRect by it to get
        /// LimitedAxisRect.
        /// </summary>
        private static readonly double YGridPaddingPercentOfMajor = 15.0;

        /// <summary>
        /// Space on the left for the y labels and title. It is also used as the height of the strip
        /// below the plot that holds the x labels, the title and the legend.
        /// </summary>
        private static readonly int AxisPaddingPx = 80;
        private static readonly int RightPaddingPx = 15;
        private static readonly int BottomPaddingPx = 20;
        /// <summary>
        /// With ten decades from this exponent, the x axis runs from 10^-5 s to 10^5 s.
        /// </summary>
        private static readonly int XAxisMinLogValue = -5; // 0.00001
        private static readonly int xAxisNumberOfLines = 10;
        /// <summary>
        /// Number of 100% steps on the y axis, which gives a range of 0 to 400 percent of nominal.
        /// </summary>
        private static readonly int yAxisNumberOfLines = 4;

        /// <summary>
        /// Pixel rectangles for one render: the client area less one pixel, the plot area inside
        /// the axis padding, and that plot area inset vertically, where values are actually mapped.
        /// </summary>
        public class BoundsInfo
        {
            public Rectangle ClientRectangle;
            public Rectangle FullAxisRect;
            public Rectangle LimitedAxisRect;
        }

        private readonly PointF[] _overvoltageLimit;
        private readonly PointF[] _undervoltageLimit;
        private readonly int _gridFreq;
        /// <summary>
        /// Starts as an empty array, so rendering with no events draws only the chart. The setter
        /// keeps the array reference it is given.
        /// </summary>
        private EventInfo[] _events = new EventInfo[0];
        private PhaseType _phaseType;
        /// <summary>
        /// Spatial index of events, filled only by BuildQuadTree for the bounds it was given.
        /// </summary>
        private QuadTree<EventInfo> _quadTree;

        public PointF[] OvervoltageLimit { get { return _overvoltageLimit; } }
        public PointF[] UndervoltageLimit { get { return _undervoltageLimit; } }
        public int GridFrequency { get { return _gridFreq; } }
        public EventInfo[] PQEvents { 
            get { return _events; }
            set { _events = value; }
        }
        public PhaseType PhaseType { get { return _phaseType; } set { _phaseType = value; } }
        public Font Font { get; set; }

        public EventCurveRenderer()
            : this(50, new PointF[0], new PointF[0])
        {
        }

        /// <summary>
        /// The limit curves are copied into arrays here, so later changes to the source sequences
        /// do not reach the chart. Null curves throw; empty ones just draw no limit.
        /// </summary>
        public EventCurveRenderer(int gridFreq, IEnumerable<PointF> overvoltageLimit, IEnumerable<PointF> undervoltageLimit)
        {
            if (overvoltageLimit == null) { throw new ArgumentNullException("overvoltageLimit"); }
            if (undervoltageLimit == null) { throw new ArgumentNullException("undervoltageLimit"); }

            _gridFreq = gridFreq;
            _overvoltageLimit = overvoltageLimit.ToArray();
            _undervoltageLimit = undervoltageLimit.ToArray();
            _phaseType = PhaseType.Phase;
            Font = SystemFonts.MessageBoxFont;
        }

        /// <summary>
        /// Hit box of 2 by 2 pixels centred on the event's plotted point, used as the quad tree
        /// key.
        /// </summary>
        private RectangleF GetEventBoundingRectangle(EventInfo evt, BoundsInfo bounds)
        {
            var coords = GetEventCoordinates(bounds, evt);
            return new RectangleF(coords.X - 1.0f,
                                     coords.Y - 1.0f,
                                     2.0f,
                                     2.0f);
        }

        public BoundsInfo RenderControl(Graphics g, Rectangle rect)
        {
            BoundsInfo bounds = GetBounds(rect);

            // Saving and restoring the state keeps the smoothing and text hints changed during
            // drawing from leaking into the caller's Graphics.
            var gState = g.Save();

            g.Clear(Color.White);

            g.SmoothingMode = SmoothingMode.HighQuality;
            FillLimits(g, bounds);

            // The grid is drawn without anti-aliasing so one-pixel lines stay crisp. Fills, limit
            // curves and markers use high-quality smoothing.
            g.SmoothingMode = SmoothingMode.None;
            DrawGrid(g, bounds);

            g.SmoothingMode = SmoothingMode.HighQuality;
            DrawLimits(g, bounds);

            DrawActualEvents(g, bounds);

            g.Restore(gState);
            return bounds;
        }

        /// <summary>
        /// Indexes every current event by its pixel box inside LimitedAxisRect and replaces any
        /// earlier tree. The boxes depend on bounds, so the tree matches only the layout it was
        /// built for.
        /// </summary>
        private void BuildQuadTree(BoundsInfo bounds)
        {
            var tree = new QuadTree<EventInfo>(bounds.LimitedAxisRect,
                (e) => GetEventBoundingRectangle(e, bounds));

            foreach (var evt in PQEvents)
            {
                tree.Insert(evt);
            }

            _quadTree = tree;
        }

        private void DrawActualEvents(Graphics g, BoundsInfo bounds)
        {
            DrawEventMarkers((pens, renderers) =>
            {
                foreach (var evt in PQEvents)
                {
                    var coords = GetEventCoordinates(bounds, evt);
                    // PhaseNo indexes the pen and marker arrays directly. Phase 0 gets the empty
                    // renderer and draws nothing, phases 1 to 3 get their own colour and shape,
                    // and a value above 3 throws IndexOutOfRangeException.
                    var pen = pens[evt.PhaseNo];
                    var renderer = renderers[evt.PhaseNo];
                    renderer(g, coords, pen);
                }
            });
        }

        /// <summary>
        /// Creates the per-phase pens and marker renderers, passes them to drawMethod, then
        /// disposes the pens even if drawing throws. The pens are valid only inside the callback.
        /// </summary>
        private void DrawEventMarkers(Action<Pen[], Action<Graphics, PointF, Pen>[]> drawMethod)
        {
            Pen[] pens = null;
            Action<Graphics, PointF, Pen>[] renderers = null;

            try
            {
                pens = new[] {
                    new Pen(Color.Black, 4.0f),
                    new Pen(Color.Red, 4.0f),
                    new Pen(Color.Green, 4.0f),
                    new Pen(Color.Blue, 3.0f)
                    };

                renderers = new Action<Graphics, PointF, Pen>[] {
                    (a, b, c) => { }, new Action<Graphics, PointF, Pen>(DrawL1Marker),
                    new Action<Graphics, PointF, Pen>(DrawL2Marker),
                    new Action<Graphics, PointF, Pen>(DrawL3Marker)
                    };

                drawMethod(pens, renderers);
            }
            finally
            {
                if (pens != null)
                {
                    foreach (var pen in pens)
                    {
                        pen.Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// Maps an event to pixels: duration in seconds on the log x axis, recorded value in
        /// percent on the y axis, both clamped to LimitedAxisRect.
        /// </summary>
        public static PointF GetEventCoordinates(BoundsInfo bounds, EventInfo evt)
        {
            var pt = new PointF((float)evt.DurationSeconds,
                                (float)evt.RecordedValue);
            pt = ScaleToAxis(bounds.LimitedAxisRect, pt);
            return pt;
        }

        /// <summary>
        /// L3 is a 4 px circle around the point, L2 a 6 px horizontal dash and L1 a 6 px vertical
        /// dash, so the phases differ by shape as well as colour.
        /// </summary>
        private static void DrawL3Marker(Graphics g, PointF pt, Pen pen)
        {
            g.DrawEllipse(pen, pt.X - 2.0f, pt.Y - 2.0f, 4.0f, 4.0f);
        }

        private static void DrawL2Marker(Graphics g, PointF pt, Pen pen)
        {
            g.DrawLine(pen, pt.X - 3.0f, pt.Y, pt.X + 3.0f, pt.Y);
        }

        private static void DrawL1Marker(Graphics g, PointF pt, Pen pen)
        {
            g.DrawLine(pen, pt.X, pt.Y - 3.0f, pt.X, pt.Y + 3.0f);
        }

        private void FillLimits(Graphics g, BoundsInfo bounds)
        {
            // The overvoltage region is filled first and the undervoltage region second, so where
            // the two polygons overlap the undervoltage colour shows.
            using (SolidBrush br = new SolidBrush(Color.FromArgb(251, 219, 187)))
            {
                FillLimit(g, bounds, br, OvervoltageLimit);
            }
            using (SolidBrush br = new SolidBrush(Color.FromArgb(251, 250, 187)))
            {
                FillLimit(g, bounds, br, UndervoltageLimit);
            }
        }

        private void DrawLimits(Graphics g, BoundsInfo bounds)
        {
            using (Pen pen = new Pen(Brushes.Black, 2.0f))
            {
                DrawLimit(g, bounds, pen, UndervoltageLimit);
                DrawLimit(g, bounds, pen, OvervoltageLimit);
            }
        }

        private BoundsInfo GetBounds(Rectangle rect)
        {
            var bounds = new BoundsInfo();

            // Shrinking by one pixel makes Right and Bottom fall on the last visible column and
            // row, so border lines drawn there stay inside the area.
            rect.Width -= 1;
            rect.Height -= 1;
            
            bounds.ClientRectangle = rect;

            bounds.FullAxisRect = new Rectangle(rect.Left + AxisPaddingPx,
                                                rect.Top,
                                                rect.Width - AxisPaddingPx - RightPaddingPx,
                                                rect.Height - AxisPaddingPx - BottomPaddingPx);

            // Example: a 500 by 400 client area becomes 499 by 399. FullAxisRect is then 404 wide
            // (499-80-15) and 299 high (399-80-20). The padding is 0.15*299/4 = 11.2, so
            // LimitedAxisRect starts 11 px lower and is 299-22 = 277 high.
            var yAxisPadding = (YGridPaddingPercentOfMajor / 100.0) * bounds.FullAxisRect.Height / yAxisNumberOfLines;

            bounds.LimitedAxisRect = new Rectangle(bounds.FullAxisRect.Left,
                                                   bounds.FullAxisRect.Top + (int)yAxisPadding,
                                                   bounds.FullAxisRect.Width,
                                                   bounds.FullAxisRect.Height - (int)(2.0 * yAxisPadding));

            return bounds;
        }

        /// <summary>
        /// Strokes the limit as an open polyline through the scaled points; an empty curve draws
        /// nothing.
        /// </summary>
        private void DrawLimit(Graphics g, BoundsInfo bounds, Pen pen, IEnumerable<PointF> points)
        {
            var pts = GetScaledCurvePoints(points, bounds.LimitedAxisRect);
            if (pts.Length == 0) { return; }

            GraphicsPath path = new GraphicsPath();
            path.AddLines(pts);

            g.DrawPath(pen, path);
        }

        private void FillLimit(Graphics g, BoundsInfo bounds, Brush brush, PointF[] points)
        {
            if (points.Length == 0) { return; }

            // Closes the region with a point at the last point's x and the first point's y, and
            // FillPath joins it back to the first point. Example: (0.01 s, 120%) and (1 s, 110%)
            // gain (1 s, 120%), which fills the area between the curve and the 120% level.
            var extraPoint = new PointF(points[points.Length - 1].X, points[0].Y);
            var pts = GetScaledCurvePoints(points.Concat(new[] { extraPoint }), bounds.LimitedAxisRect);

            if (pts.Length == 0) { return; }

            GraphicsPath path = new GraphicsPath();
            path.AddLines(pts);

            g.FillPath(brush, path);
        }

        private static PointF[] GetScaledCurvePoints(IEnumerable<PointF> points, Rectangle axisRect)
        {
            List<PointF> list = new List<PointF>();

            foreach (var pt in points)
            {
                list.Add(ScaleToAxis(axisRect, pt));
            }

            return list.ToArray();
        }

        private static PointF ScaleToAxis(Rectangle axisRect, PointF p)
        {
            double x = 0.0;

            // Log10 is undefined for zero or negative durations, so those keep x = 0 and are
            // clamped to the left edge below. Example: 0.01 s gives (-2 - (-5)) / 10 = 0.3 of the
            // width from Left.
            if (p.X > 0.0f)
            {
                x = (Math.Log10(p.X) - XAxisMinLogValue) / xAxisNumberOfLines * axisRect.Width + axisRect.Left;
            }

            // Percent of nominal divided by 4 and then by 100 gives the fraction of the height
            // above Bottom, so 100% lies a quarter of the way up and 400% at Top.
            float y = axisRect.Bottom - (p.Y / yAxisNumberOfLines) / 100.0f * axisRect.Height;

            // Clamping keeps off-scale events and limit points on the plot border rather than
            // outside it.
            if (x < axisRect.Left) { x = axisRect.Left; }
            if (x > axisRect.Right) { x = axisRect.Right; }

            if (y < axisRect.Top) { y = axisRect.Top; }
            if (y > axisRect.Bottom) { y = axisRect.Bottom; }

            return new PointF((float)x, y);
        }

        /// <summary>
        /// Vertical lines span FullAxisRect, while horizontal lines follow LimitedAxisRect so they
        /// match the y mapping in ScaleToAxis.
        /// </summary>
        private void DrawGrid(Graphics g, BoundsInfo bounds)
        {
            var baseFont = Font;

            Rectangle rect = bounds.FullAxisRect;

            var width = rect.Width;

            var isDisplay = (g.PageUnit == GraphicsUnit.Display);
            // ClearType is chosen only for the Display page unit; any other unit gets grayscale
            // anti-aliased text.
            g.TextRenderingHint = isDisplay ? System.Drawing.Text.TextRenderingHint.ClearTypeGridFit : System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;

            using (Font boldFont = new Font(baseFont.FontFamily, baseFont.Size * 1.1f, FontStyle.Bold))
            {
                // The y title is rotated 270 degrees into the left half of the axis padding. The x
                // title sits 15 px below the plot.
                TextRendererExtended.DrawStringRotated(g, Localization.GetString("PercentOfNominal"), boldFont, Color.Black, new RectangleF(bounds.ClientRectangle.Left, bounds.ClientRectangle.Top, AxisPaddingPx / 2, bounds.FullAxisRect.Height), 270.0);

                TextRendererExtended.DrawStringRotated(g, Localization.GetString("EventDurationInCycles"), boldFont, Color.Black, new RectangleF(bounds.FullAxisRect.Left, bounds.FullAxisRect.Bottom + 15, bounds.FullAxisRect.Width, AxisPaddingPx - 15), 0.0);
            }

            g.SmoothingMode = SmoothingMode.HighQuality;

            DrawEventMarkers((pens, renderers) =>
            {
                // The legend has three equal slots across the plot width, less 15 px at each end,
                // one per phase from 1 to 3. Each slot shows a short gray line with the phase
                // marker on it, and the phase description to its right.
                var totalWidth = bounds.FullAxisRect.Width - 30;
                var each = totalWidth / 3.0f;

                for (int i = 1; i <= 3; i++)
                {
                    var left = bounds.FullAxisRect.Left + each * (i - 1) + 15;
                    var top = bounds.FullAxisRect.Bottom + 40;
                    var height = AxisPaddingPx - 20;

                    var center = top + height / 2;

                    var r = new RectangleF(left + 15, top, each, height);

                    g.DrawLine(Pens.LightGray, left - 7, center, left + 7, center);

                    renderers[i](g, new PointF(left, center), pens[i]);

                    g.DrawString(Localization.GetPhaseDescription(PhaseType, i), baseFont, Brushes.Black, r, new StringFormat() { LineAlignment = StringAlignment.Center });
                }
            });

            g.SmoothingMode = SmoothingMode.None;

            var majorIncrement = (double)width / xAxisNumberOfLines;

            for (int i = 0; i <= xAxisNumberOfLines; i++)
            {
                var bottom = (float)(i * majorIncrement);

                for (int j = 1; j <= 9; j++)
                {
                    var offset = Math.Log10(j) * majorIncrement;

                    var topPoint = new PointF(rect.Left + bottom + (float)offset, rect.Top);
                    var bottomPoint = new PointF(rect.Left + bottom + (float)offset, rect.Bottom);
                    g.DrawLine(Pens.LightGray, topPoint, bottomPoint);
                }

                var topMarkerPoint = new PointF(rect.Left + bottom, rect.Top);
                var bottomMarkerPoint = new PointF(rect.Left + bottom, rect.Bottom);
                g.DrawLine(Pens.Gray, topMarkerPoint, bottomMarkerPoint);

                string mark = "";
                // p is the decade exponent, from -5 to 5. Up to 10^1 the label is the value with a
                // unit prefix; larger values are written as a power of ten in seconds.
                int p = i + XAxisMinLogValue;
                if (p <= 1)
                {
                    var value = Math.Pow(10.0, p);
                    var prefixInfo = new UnitPrefixInfo(value, 1.0, false);
                    mark = "{0} {1}".FormatWith(value * prefixInfo.Ratio, Localization.GetUnit(new UnitInfo(Unit.Seconds, prefixInfo.UnitPrefix)));
                }
                else
                {
                    mark = "10^{0} {1}".FormatWith(p, Localization.GetUnit(Unit.Seconds));
                }

                var size = TextRendererExtended.MeasureStringExpression(mark, baseFont, TextFormatFlags.Right | TextFormatFlags.NoPadding);
                // Centres the label under its decade line, 8 px below the plot.
                var loc = new Point(rect.Left + (int)bottom - size.Width / 2, rect.Bottom + 8);

                TextRendererExtended.DrawStringExpression(g, mark, baseFont, loc, Color.Black, TextFormatFlags.NoPadding);
            }

            // Ticks for 0.01 Hz to 1000 Hz are placed at the duration hz / GridFrequency seconds.
            // At 50 Hz the 100 Hz label sits at 2 s, that is (log10(2) + 5) * majorIncrement from
            // Left, on a second row 23 px below the plot.
            for (int n = -2; n <= 3; n++)
            {
                var hz = Math.Pow(10.0, n);
                var cycles = hz / GridFrequency;

                var mark = "{0:0.##} {1}".FormatWith(hz, Localization.GetUnit(Unit.Hertz)).Replace(@"^-", @"^-^");

                var size = TextRendererExtended.MeasureStringExpression(mark, baseFont, TextFormatFlags.Right | TextFormatFlags.NoPadding);

                var realOffset = Math.Log10(cycles);
                var realHorizontalRealCenter = rect.Left + (int)Math.Round(((realOffset - XAxisMinLogValue) * majorIncrement));
                var loc = new Point(realHorizontalRealCenter - size.Width / 2, rect.Bottom + 23);

                TextRendererExtended.DrawStringExpression(g, mark, baseFont, loc, Color.Black, TextFormatFlags.NoPadding);

                g.DrawLine(Pens.LightGray, realHorizontalRealCenter, rect.Bottom + 1, realHorizontalRealCenter, rect.Bottom + 20);
            }

            // Horizontal lines split LimitedAxisRect into four steps, labelled from 400.0 at the
            // top to 0.0 at the bottom to match ScaleToAxis. Each line starts 3 px left of the
            // axis as a tick.
            var increment = (double)bounds.LimitedAxisRect.Height / yAxisNumberOfLines;

            for (int i = 0; i <= yAxisNumberOfLines; i++)
            {
                var location = (float)(i * increment + bounds.LimitedAxisRect.Top);

                var left = new PointF(rect.Left - 3, location);
                var right = new PointF(rect.Right, location);
                g.DrawLine(Pens.Gray, left, right);

                var mark = string.Format("{0:0.0}", (yAxisNumberOfLines - i) * 100);
                var markSize = TextRendererExtended.MeasureStringExpression(mark, baseFont, TextFormatFlags.Right | TextFormatFlags.NoPadding);
                var markLoc = new Point(rect.Left - markSize.Width - 8, (int)location - markSize.Height / 2);

                TextRendererExtended.DrawStringExpression(g, mark, baseFont, markLoc, Color.Black, TextFormatFlags.NoPadding);
            }

            // Gray borders along the top and bottom of FullAxisRect close the plot outside the
            // padded value range.
            g.DrawLine(Pens.Gray, rect.Left, rect.Top, rect.Right, rect.Top);
            g.DrawLine(Pens.Gray, rect.Left, rect.Bottom, rect.Right, rect.Bottom);
        }
    }
}
