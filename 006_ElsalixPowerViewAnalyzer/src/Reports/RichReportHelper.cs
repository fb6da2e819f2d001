using DW.RtfWriter;

namespace Elsalix.PowerView.Analyzer.Reports
{
    static class RichReportHelper
    {
        /// <summary>
        /// The same report part under another name; null stays null.
        /// </summary>
        public static IRichReportComponent Rename(IRichReportComponent component, string name)
        {
            if (component == null)
                return null;
            return new RenamedRichReportComponent(component, name);
        }

        private class RenamedRichReportComponent : IRichReportComponent
        {
            private readonly IRichReportComponent _component;
            private readonly string _name;

            public RenamedRichReportComponent(IRichReportComponent component, string name)
            {
                _component = component;
                _name = name;
            }

            public int ComponentPrintOrder
            {
                get { return _component.ComponentPrintOrder; }
            }

            public string Name
            {
                get { return _name; }
            }

            public void Render(RtfDocument rtb)
            {
                _component.Render(rtb);
            }
        }
    }
}
