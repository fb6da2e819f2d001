using ReportPrinting;
using Elsalix.PowerView.Presentation;

namespace Elsalix.PowerView.Analyzer.Reports
{
    /// <summary>
    /// A report part listed under another name and print order; everything else is passed to the
    /// wrapped part.
    /// </summary>
    class SimpleReportComponentWrapper : ISimpleReportComponent
    {
        private readonly ISimpleReportComponent _component;
        private readonly string _name;
        private readonly int _printOrder;

        public SimpleReportComponentWrapper(ISimpleReportComponent component, string name, int printOrder)
        {
            _component = component;
            _name = name;
            _printOrder = printOrder;
        }

        #region ISimpleReportComponent Members

        public string Name
        {
            get { return _name; }
        }

        public bool ShouldIncludeByDefault
        {
            get { return _component.ShouldIncludeByDefault; }
        }

        public int ComponentPrintOrder
        {
            get { return _printOrder; }
        }

        public bool IsRecordSupported(IDataNodeView recordNode)
        {
            return _component.IsRecordSupported(recordNode);
        }

        public void AppendComponent(PrintReportBuilder reportBuilder)
        {
            _component.AppendComponent(reportBuilder);
        }

        #endregion
    }
}
