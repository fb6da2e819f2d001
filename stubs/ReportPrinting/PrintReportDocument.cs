// Stand-in for the ReportPrinting library (printing reports): the printable document and the
// builder that fills it. Sections are laid top to bottom over as many pages as they need.
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;

namespace ReportPrinting
{
    public class PrintReportDocument : PrintDocument
    {
        private readonly List<ReportSection> _sections = new List<ReportSection>();
        private int _current;

        public Font NormalFont { get; set; } = new Font("Arial", 10f);

        internal IList<ReportSection> Sections
        {
            get { return _sections; }
        }

        internal Font GetFont(TextStyle style)
        {
            switch (style)
            {
                case TextStyle.Heading1:
                    return new Font(NormalFont.FontFamily, NormalFont.Size * 1.6f, FontStyle.Bold);
                case TextStyle.Heading2:
                    return new Font(NormalFont.FontFamily, NormalFont.Size * 1.3f, FontStyle.Bold);
                default:
                    return new Font(NormalFont, NormalFont.Style);
            }
        }

        protected override void OnBeginPrint(PrintEventArgs e)
        {
            base.OnBeginPrint(e);
            _current = 0;
            foreach (ReportSection section in _sections)
                section.Reset();
        }

        protected override void OnPrintPage(PrintPageEventArgs e)
        {
            base.OnPrintPage(e);
            if (!PrintController.IsPreview)
            {
                // Mono's printer graphics leaves the page unit out of text (lines and pictures
                // follow it), and its page is in points: the page unit is set to points and the
                // hundredths of an inch that the layout (and the preview) counts in are scaled
                // to them by the world transform, which text follows too. Every page gets the
                // same graphics, so the transform is set afresh rather than added to.
                e.Graphics.PageUnit = GraphicsUnit.Point;
                e.Graphics.ResetTransform();
                e.Graphics.ScaleTransform(0.72f, 0.72f);
            }
            Bounds bounds = new Bounds(e.MarginBounds);
            bool pageIsEmpty = true;
            while (_current < _sections.Count)
            {
                SectionPrintResult result = _sections[_current].Print(this, e.Graphics, bounds, pageIsEmpty);
                bounds.Top += result.UsedHeight;
                if (result.UsedHeight > 0)
                    pageIsEmpty = false;
                if (result.Continues)
                {
                    e.HasMorePages = true;
                    return;
                }
                _current++;
            }
            e.HasMorePages = false;
        }
    }

    /// <summary>Appends text and sections to a report document, in order.</summary>
    public class PrintReportBuilder
    {
        private readonly PrintReportDocument _document;

        public PrintReportBuilder(PrintReportDocument document)
        {
            _document = document;
        }

        public PrintReportDocument Document
        {
            get { return _document; }
        }

        public void AddText(string text)
        {
            AddText(text, TextStyle.Normal);
        }

        public void AddText(string text, TextStyle style)
        {
            AddSection(new SectionText(text, style));
        }

        public void AddSection(ReportSection section)
        {
            _document.Sections.Add(section);
        }
    }
}
