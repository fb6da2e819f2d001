using System.Collections.Generic;
using System.Linq;
using DW.RtfWriter;

namespace Elsalix.PowerView.Analyzer.Reports
{
    /// <summary>
    /// Several rich report parts rendered as one, in the order given. The composite takes the print
    /// order of its first part.
    /// </summary>
    class CompositeRichReportComponent : IRichReportComponent
    {
        private readonly string _name;
        private readonly List<IRichReportComponent> _components;

        /// <summary>
        /// Null parts, from views that give no rich report, are left out.
        /// </summary>
        public CompositeRichReportComponent(string name, IEnumerable<IRichReportComponent> components)
        {
            _name = name;
            _components = components.Where(c => c != null).ToList();
        }

        #region IRichReportComponent Members

        public int ComponentPrintOrder
        {
            get { return _components.Count > 0 ? _components[0].ComponentPrintOrder : 0; }
        }

        public string Name
        {
            get { return _name; }
        }

        public void Render(RtfDocument rtb)
        {
            foreach (IRichReportComponent component in _components)
            {
                component.Render(rtb);
            }
        }

        #endregion
    }
}
