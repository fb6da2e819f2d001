// Stands in for ChartFX (commercial chart renderer): shapes and text drawn over a chart.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace ChartFX.WinForms.Annotation
{
    /// <summary>
    /// A shape over the chart. Attach ties it to chart values (X on the X axis, Y on the chart's
    /// first Y axis), so it follows zoom and scrolling; Detach leaves it at its current pixels.
    /// </summary>
    public abstract class AnnotationObject : IDisposable
    {
        private enum Placement { Free, Corners, Anchor }

        private Placement _placement;
        private double _x1, _y1, _x2, _y2;
        private StringAlignment _horizontal, _vertical;
        private Rectangle _free = new Rectangle(10, 10, 80, 30);

        protected AnnotationObject()
        {
            Border = new Line();
            Color = Color.White;
            Visible = true;
            AllowModify = true;
            AnchorSize = new Size(80, 30);
        }

        internal Annotations Owner;

        /// <summary>Fill colour.</summary>
        public Color Color { get; set; }
        public Line Border { get; private set; }
        public bool Visible { get; set; }
        /// <summary>Whether the user may move, resize, edit or delete it.</summary>
        public bool AllowModify { get; set; }
        public object Tag { get; set; }

        /// <summary>Pixel size of an object placed by one anchor point.</summary>
        internal Size AnchorSize { get; set; }

        /// <summary>Places the object between two corners given in chart values.</summary>
        public void Attach(double x1, double y1, double x2, double y2)
        {
            _placement = Placement.Corners;
            _x1 = x1;
            _y1 = y1;
            _x2 = x2;
            _y2 = y2;
            Refresh();
        }

        /// <summary>Places the object by one point in chart values, aligned to it as given.</summary>
        protected void AttachAnchor(StringAlignment horizontal, double x, StringAlignment vertical, double y)
        {
            _placement = Placement.Anchor;
            _horizontal = horizontal;
            _vertical = vertical;
            _x1 = x;
            _y1 = y;
            Refresh();
        }

        /// <summary>Unties the object from chart values; it stays at its current pixels.</summary>
        public void Detach()
        {
            _free = ObjectBounds;
            _placement = Placement.Free;
        }

        /// <summary>
        /// Pixel bounds from the first corner to the second (so Width or Height can be negative,
        /// e.g. for an arrow pointing left).
        /// </summary>
        public Rectangle ObjectBounds
        {
            get
            {
                var chart = Owner != null ? Owner.Chart : null;
                if (chart == null || _placement == Placement.Free)
                    return _free;
                int x = chart.AxisX.ValueToPixel(_x1), y = chart.AxisY.ValueToPixel(_y1);
                if (_placement == Placement.Corners)
                    return Rectangle.FromLTRB(x, y, chart.AxisX.ValueToPixel(_x2), chart.AxisY.ValueToPixel(_y2));
                return new Rectangle(Align(x, AnchorSize.Width, _horizontal), Align(y, AnchorSize.Height, _vertical), AnchorSize.Width, AnchorSize.Height);
            }
        }

        /// <summary>Moves the object to new pixel bounds, keeping how it is placed.</summary>
        internal void MoveTo(Rectangle bounds)
        {
            var chart = Owner != null ? Owner.Chart : null;
            if (chart == null || _placement == Placement.Free)
            {
                _free = bounds;
                return;
            }
            if (_placement == Placement.Corners)
            {
                _x1 = chart.AxisX.PixelToValue(bounds.Left);
                _y1 = chart.AxisY.PixelToValue(bounds.Top);
                _x2 = chart.AxisX.PixelToValue(bounds.Right);
                _y2 = chart.AxisY.PixelToValue(bounds.Bottom);
                return;
            }
            AnchorSize = bounds.Size;
            _x1 = chart.AxisX.PixelToValue(Unalign(bounds.Left, bounds.Width, _horizontal));
            _y1 = chart.AxisY.PixelToValue(Unalign(bounds.Top, bounds.Height, _vertical));
        }

        private static int Align(int at, int size, StringAlignment alignment)
        {
            return alignment == StringAlignment.Near ? at : alignment == StringAlignment.Center ? at - size / 2 : at - size;
        }

        private static int Unalign(int start, int size, StringAlignment alignment)
        {
            return alignment == StringAlignment.Near ? start : alignment == StringAlignment.Center ? start + size / 2 : start + size;
        }

        /// <summary>Redraws the chart the object is on.</summary>
        public void Refresh()
        {
            if (Owner != null && Owner.Chart != null)
                Owner.Chart.Invalidate();
        }

        /// <summary>Releases what the object holds and drops it from its chart's selection.</summary>
        public virtual void Dispose()
        {
            if (Owner != null)
                Owner.Forget(this);
        }

        internal abstract void Paint(Graphics g, Rectangle bounds);

        protected Pen CreateBorderPen()
        {
            return Border.CreatePen(Border.Color);
        }

        protected static Rectangle Normalized(Rectangle r)
        {
            return Rectangle.FromLTRB(Math.Min(r.Left, r.Right), Math.Min(r.Top, r.Bottom), Math.Max(r.Left, r.Right), Math.Max(r.Top, r.Bottom));
        }
    }

    public class AnnotationRectangle : AnnotationObject
    {
        internal override void Paint(Graphics g, Rectangle bounds)
        {
            var r = Normalized(bounds);
            using (var brush = new SolidBrush(Color))
                g.FillRectangle(brush, r);
            using (var pen = CreateBorderPen())
                g.DrawRectangle(pen, r);
        }
    }

    public class AnnotationCircle : AnnotationObject
    {
        internal override void Paint(Graphics g, Rectangle bounds)
        {
            var r = Normalized(bounds);
            using (var brush = new SolidBrush(Color))
                g.FillEllipse(brush, r);
            using (var pen = CreateBorderPen())
                g.DrawEllipse(pen, r);
        }
    }

    /// <summary>An arrow from the first corner of its bounds to the second.</summary>
    public class AnnotationArrow : AnnotationObject
    {
        public AnnotationArrow()
        {
            Border.Width = 2;
            Border.EndCap = LineCap.ArrowAnchor;
        }

        internal override void Paint(Graphics g, Rectangle bounds)
        {
            var start = new PointF(bounds.Left, bounds.Top);
            var end = new PointF(bounds.Right, bounds.Bottom);
            using (var pen = CreateBorderPen())
            {
                pen.StartCap = pen.EndCap = LineCap.Flat;
                g.DrawLine(pen, start, end);
                using (var brush = new SolidBrush(Border.Color))
                {
                    if (Border.EndCap == LineCap.ArrowAnchor)
                        DrawHead(g, brush, start, end, pen.Width);
                    if (Border.StartCap == LineCap.ArrowAnchor)
                        DrawHead(g, brush, end, start, pen.Width);
                }
            }
        }

        /// <summary>A filled arrow head at the end of the line from from to to.</summary>
        private static void DrawHead(Graphics g, Brush brush, PointF from, PointF to, float width)
        {
            double angle = Math.Atan2(to.Y - from.Y, to.X - from.X);
            float length = 6 + 3 * width, spread = 0.45f;
            g.FillPolygon(brush, new[]
            {
                to,
                new PointF(to.X - length * (float)Math.Cos(angle - spread), to.Y - length * (float)Math.Sin(angle - spread)),
                new PointF(to.X - length * (float)Math.Cos(angle + spread), to.Y - length * (float)Math.Sin(angle + spread))
            });
        }
    }

    /// <summary>A box of text; Active draws it raised, as while it is selected.</summary>
    public class AnnotationText : AnnotationObject
    {
        private Font _font = SystemFonts.DefaultFont;

        public AnnotationText()
        {
            Text = string.Empty;
            TextColor = Color.Black;
            Color = SystemColors.Info;
        }

        public string Text { get; set; }
        public Color TextColor { get; set; }
        public bool Active { get; set; }

        public Font Font
        {
            get { return _font; }
            set { _font = value ?? SystemFonts.DefaultFont; }
        }

        /// <summary>Height of the part under the text box (the balloon's tail).</summary>
        internal virtual int TailHeight
        {
            get { return 0; }
        }

        public void Attach(StringAlignment horizontal, double x, StringAlignment vertical, double y)
        {
            AttachAnchor(horizontal, x, vertical, y);
        }

        /// <summary>Sizes the object to its text.</summary>
        public void SizeToFit()
        {
            var size = TextRenderer.MeasureText(string.IsNullOrEmpty(Text) ? " " : Text, Font);
            AnchorSize = new Size(size.Width + 10, size.Height + 8 + TailHeight);
            Refresh();
        }

        internal override void Paint(Graphics g, Rectangle bounds)
        {
            var r = Normalized(bounds);
            var box = new Rectangle(r.X, r.Y, r.Width, Math.Max(1, r.Height - TailHeight));
            if (Active)
            {
                using (var shadow = new SolidBrush(Color.FromArgb(80, Color.Black)))
                    g.FillRectangle(shadow, box.X + 3, box.Y + 3, box.Width, box.Height);
            }
            using (var path = Outline(box))
            {
                using (var brush = new SolidBrush(Color))
                    g.FillPath(brush, path);
                using (var pen = CreateBorderPen())
                    g.DrawPath(pen, path);
            }
            TextRenderer.DrawText(g, Text, Font, box, TextColor, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.WordBreak);
        }

        internal virtual GraphicsPath Outline(Rectangle box)
        {
            var path = new GraphicsPath();
            path.AddRectangle(box);
            return path;
        }

        public override void Dispose()
        {
            if (_font != SystemFonts.DefaultFont)
                _font.Dispose();
            _font = SystemFonts.DefaultFont;
            base.Dispose();
        }
    }

    /// <summary>A text box with a tail pointing down-left from its bottom edge.</summary>
    public class AnnotationBalloon : AnnotationText
    {
        internal override int TailHeight
        {
            get { return 10; }
        }

        internal override GraphicsPath Outline(Rectangle box)
        {
            var path = new GraphicsPath();
            int tail = Math.Min(12, box.Width / 3);
            path.AddLines(new[]
            {
                new Point(box.Left, box.Top), new Point(box.Right, box.Top), new Point(box.Right, box.Bottom),
                new Point(box.Left + 2 * tail, box.Bottom), new Point(box.Left + tail / 2, box.Bottom + TailHeight),
                new Point(box.Left + tail, box.Bottom), new Point(box.Left, box.Bottom)
            });
            path.CloseFigure();
            return path;
        }
    }
}
