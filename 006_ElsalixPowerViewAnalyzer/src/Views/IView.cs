using System.Collections.Generic;
using Elsalix.PowerView.Analyzer.Reports;
using Elsalix.PowerView.Presentation;

namespace Elsalix.PowerView.Analyzer.Views
{
    /// <summary>
    /// A view of the record analyzer: it is put into a container and then shows the data of the
    /// nodes that it is given.
    /// </summary>
    public interface IView : IViewComponent
    {
        void Init(IViewContainer parentContainer);

        void Update(IDataNodeView dataNode);

        IClipboardMenuProvider ClipboardMenuProvider { get; }

        IEnumerable<ISimpleReportComponent> SimpleReportComponents { get; }
    }
}
