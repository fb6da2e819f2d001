using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DW.RtfWriter;

namespace Elsalix.PowerView.Analyzer.Reports
{
    /// <summary>
    /// Builds a rich-text report from report components and puts it into a rich text box.
    /// </summary>
    public class RichReportGenerator
    {
        private readonly RichTextBox _richTextBox;

        public RichReportGenerator(RichTextBox richTextBox)
        {
            _richTextBox = richTextBox;
        }

        /// <summary>
        /// Renders the components in their print order into a new document, which replaces the
        /// box's text.
        /// </summary>
        public void Generate(IEnumerable<IRichReportComponent> components)
        {
            RtfDocument document = new RtfDocument();
            foreach (IRichReportComponent component in components.OrderBy(c => c.ComponentPrintOrder))
            {
                component.Render(document);
            }
            _richTextBox.Rtf = document.ToRtf();
        }
    }
}
