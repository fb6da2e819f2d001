using System;
using System.Collections.Generic;

namespace Elsalix.PowerView.Analyzer.Reports
{
    /// <summary>
    /// Makes the editable reports of one record analyzer; each new report comes as a view.
    /// </summary>
    public interface IReportManager
    {
        event EventHandler<ReportViewEventArgs> ReportAdded;
        event EventHandler<ReportViewEventArgs> ReportChanged;

        void CreateNewReport(IEnumerable<IRichReportComponent> components);
    }
}
