using DW.RtfWriter;

namespace Elsalix.PowerView.Analyzer.Reports
{
    /// <summary>
    /// Part of an editable rich-text report: renders itself into the report document.
    /// </summary>
    public interface IRichReportComponent
    {
        /// <summary>
        /// Report parts are rendered in ascending order of this value.
        /// </summary>
        int ComponentPrintOrder { get; }
        string Name { get; }
        void Render(RtfDocument rtb);
    }
}
