using Elsalix.PowerView.Presentation;
using ReportPrinting;

namespace Elsalix.PowerView.Analyzer.Reports
{
    /// <summary>
    /// Part of a printed report, offered in the print dialog.
    /// </summary>
    public interface ISimpleReportComponent
    {
        string Name { get; }
        /// <summary>
        /// Whether the part is ticked when the print dialog opens.
        /// </summary>
        bool ShouldIncludeByDefault { get; }
        /// <summary>
        /// Parts are listed and printed in ascending order of this value.
        /// </summary>
        int ComponentPrintOrder { get; }
        bool IsRecordSupported(IDataNodeView recordNode);
        void AppendComponent(PrintReportBuilder reportBuilder);
    }
}
