// Stand-in for the ReportPrinting library (printing reports): the sections that a report is made of.
// Each section prints itself into the space left on a page and says whether it needs more pages.
using System;
using System.Collections.Generic;
using System.Drawing;
using Elsalix.PowerView.Common;

namespace ReportPrinting
{
    public enum TextStyle
    {
        Normal,
        Heading1,
        Heading2
    }

    /// <summary>Space on a page, in the page's units.</summary>
    public struct Bounds
    {
        public float Left;
        public float Top;
        public float Right;
        public float Bottom;

        public Bounds(RectangleF rect)
        {
            Left = rect.Left;
            Top = rect.Top;
            Right = rect.Right;
            Bottom = rect.Bottom;
        }

        public float Width { get { return Right - Left; } }
        public float Height { get { return Bottom - Top; } }

        public RectangleF GetRectangleF()
        {
            return new RectangleF(Left, Top, Width, Height);
        }
    }

    /// <summary>What a section did with the space it was given.</summary>
    public struct SectionPrintResult
    {
        public float UsedHeight;
        public bool Continues;

        public SectionPrintResult(float usedHeight, bool continues)
        {
            UsedHeight = usedHeight;
            Continues = continues;
        }
    }

    public abstract class ReportSection
    {
        /// <summary>Called once before the first page of a print run.</summary>
        protected internal virtual void Reset()
        {
        }

        /// <summary>
        /// Prints what fits into bounds. pageIsEmpty is true at the top of a page, where a section
        /// must print something rather than ask for a new page.
        /// </summary>
        protected internal abstract SectionPrintResult Print(PrintReportDocument document, Graphics g, Bounds bounds, bool pageIsEmpty);
    }

    public delegate void PrintMethod(PrintReportDocument reportDocument, Graphics g, Bounds bounds);

    /// <summary>A section drawn by the caller, on a page of its own.</summary>
    public class SinglePageSection : ReportSection
    {
        private readonly PrintMethod _print;

        public SinglePageSection(PrintMethod print)
        {
            _print = print;
        }

        protected internal override SectionPrintResult Print(PrintReportDocument document, Graphics g, Bounds bounds, bool pageIsEmpty)
        {
            if (!pageIsEmpty)
                return new SectionPrintResult(0, true);
            _print(document, g, bounds);
            return new SectionPrintResult(bounds.Height, false);
        }
    }

    public class SectionText : ReportSection
    {
        private readonly string _text;
        private readonly TextStyle _style;

        public SectionText(string text, TextStyle style)
        {
            _text = text ?? string.Empty;
            _style = style;
        }

        protected internal override SectionPrintResult Print(PrintReportDocument document, Graphics g, Bounds bounds, bool pageIsEmpty)
        {
            using (Font font = document.GetFont(_style))
            {
                SizeF size = g.MeasureString(_text.Length == 0 ? " " : _text, font, (int)bounds.Width);
                if (size.Height > bounds.Height && !pageIsEmpty)
                    return new SectionPrintResult(0, true);
                g.DrawString(_text, font, Brushes.Black, new RectangleF(bounds.Left, bounds.Top, bounds.Width, size.Height));
                float spacing = _style == TextStyle.Normal ? 0 : font.GetHeight(g) / 2;
                return new SectionPrintResult(size.Height + spacing, false);
            }
        }
    }

    public class SectionImage : ReportSection
    {
        public enum ImageOptions
        {
            None,
            ConstantAspectRatio
        }

        private readonly Image _image;
        private readonly ImageOptions _options;
        private double _aspectRatio;

        public SectionImage(Image image, ImageOptions options)
        {
            _image = image;
            _options = options;
            _aspectRatio = image.Height == 0 ? 1d : (double)image.Width / image.Height;
        }

        /// <summary>Width divided by height, used instead of the image's own.</summary>
        public void SetAspectRatio(double ratio)
        {
            _aspectRatio = ratio;
        }

        protected internal override SectionPrintResult Print(PrintReportDocument document, Graphics g, Bounds bounds, bool pageIsEmpty)
        {
            float width = bounds.Width;
            float height = _options == ImageOptions.ConstantAspectRatio ? (float)(width / _aspectRatio) : _image.Height * width / Math.Max(1, _image.Width);
            if (height > bounds.Height)
            {
                if (!pageIsEmpty)
                    return new SectionPrintResult(0, true);
                // Shrunk to the page, keeping its shape.
                width = width * bounds.Height / height;
                height = bounds.Height;
            }
            g.DrawImage(_image, bounds.Left, bounds.Top, width, height);
            return new SectionPrintResult(height, false);
        }
    }

    /// <summary>Sections stacked inside a box that takes a share of the page width.</summary>
    public class SectionBox : ReportSection
    {
        private readonly List<ReportSection> _sections = new List<ReportSection>();
        private int _current;

        public float WidthPercent { get; set; } = 100f;

        public void AddSection(ReportSection section)
        {
            _sections.Add(section);
        }

        protected internal override void Reset()
        {
            _current = 0;
            foreach (ReportSection section in _sections)
                section.Reset();
        }

        protected internal override SectionPrintResult Print(PrintReportDocument document, Graphics g, Bounds bounds, bool pageIsEmpty)
        {
            Bounds box = bounds;
            box.Right = box.Left + bounds.Width * WidthPercent / 100f;
            float used = 0;
            while (_current < _sections.Count)
            {
                SectionPrintResult result = _sections[_current].Print(document, g, box, pageIsEmpty && used == 0);
                used += result.UsedHeight;
                box.Top += result.UsedHeight;
                if (result.Continues)
                    return new SectionPrintResult(used, true);
                _current++;
            }
            return new SectionPrintResult(used, false);
        }
    }

    /// <summary>
    /// A hierarchical table, split over as many pages as it needs: down its rows, then across to the
    /// next band of columns.
    /// </summary>
    public class SectionHierachicalTable : ReportSection
    {
        private readonly IHierarchicalTable _table;
        private readonly IHierarchicalTableRenderer _renderer;
        private readonly IHierarchicalTableCalculator _calculator;
        private bool _initialized;
        private bool _started;

        public SectionHierachicalTable(IHierarchicalTable table)
            : this(table, new SimpleHierarchicalTableRenderer())
        {
        }

        private SectionHierachicalTable(IHierarchicalTable table, IHierarchicalTableRenderer renderer)
            : this(table, renderer, new HierarchicalTableCalculator(table, renderer))
        {
        }

        public SectionHierachicalTable(IHierarchicalTable table, IHierarchicalTableRenderer renderer, IHierarchicalTableCalculator calculator)
        {
            _table = table;
            _renderer = renderer;
            _calculator = calculator;
        }

        /// <summary>Draws arrows at the edges of a page whose table goes on elsewhere.</summary>
        public bool ShowArrowsWhenTableSpansOverMultiplePages { get; set; } = true;

        /// <summary>When set, the next part of the table goes on below on the same page if it fits.</summary>
        public bool WrapShortTables { get; set; }

        protected internal override void Reset()
        {
            _initialized = false;
            _started = false;
        }

        protected internal override SectionPrintResult Print(PrintReportDocument document, Graphics g, Bounds bounds, bool pageIsEmpty)
        {
            if (!_initialized)
            {
                _calculator.Initialize(g);
                _initialized = true;
            }
            // A later part of the table starts on a new page unless short tables wrap.
            if (!pageIsEmpty && _started && !WrapShortTables)
                return new SectionPrintResult(0, true);
            RectangleF rect = bounds.GetRectangleF();
            if (ShowArrowsWhenTableSpansOverMultiplePages)
                rect = _renderer.AdjustTableBoundsMarginsToFitContinueArrows(rect);
            if (!pageIsEmpty && rect.Height < 4 * g.MeasureString("Anything", SystemFonts.DefaultFont).Height)
                return new SectionPrintResult(0, true);

            PageTableInfo info = _calculator.GetTableArrangement(g, rect);
            _started = true;
            // The page moves on by the height drawn (the calculator's RequiredSize counts every
            // row at the default text height, without header-styled rows and their gaps), and by
            // the header row's height that RequiredSize leaves below the rows.
            float drawnHeight = 0;
            foreach (CellInfo cell in _calculator.GetHeaderCells(rect))
            {
                _renderer.DrawHeaderCell(g, cell.Text, cell.HeaderLevel, cell.Column, cell.Bounds);
                drawnHeight = Math.Max(drawnHeight, cell.Bounds.Bottom - rect.Top);
            }
            foreach (CellInfo cell in _calculator.GetDataCells(rect))
            {
                _renderer.DrawDataCell(g, cell.Text, cell.Row, cell.Column, cell.Bounds);
                drawnHeight = Math.Max(drawnHeight, cell.Bounds.Bottom - rect.Top);
            }

            if (ShowArrowsWhenTableSpansOverMultiplePages)
            {
                var arrows = new List<ContinueArrowType>();
                if (info.StartRow > 0) arrows.Add(ContinueArrowType.Up);
                if (info.EndRow < _table.NumberOfRows - 1) arrows.Add(ContinueArrowType.Down);
                if (info.StartCol > _table.NumberOfLeftmostColumnsToUseAsRowHeaders) arrows.Add(ContinueArrowType.Left);
                if (info.EndCol < _table.NumberOfDataColumns - 1) arrows.Add(ContinueArrowType.Right);
                if (arrows.Count > 0)
                    _renderer.DrawContinueArrows(g, new RectangleF(rect.Location, info.RequiredSize), arrows);
            }
            float used = drawnHeight + _renderer.MeasureHeaderCell(g, "Anything").Height + (bounds.Height - rect.Height);
            return new SectionPrintResult(used, info.TableWillContinueOnNextPage);
        }
    }
}
