using System;
using Elsalix.PowerView.Analyzer.Views;

namespace Elsalix.PowerView.Analyzer.Reports
{
    /// <summary>
    /// Carries the report view that was added or changed.
    /// </summary>
    public class ReportViewEventArgs : EventArgs
    {
        private readonly ReportView _reportView;

        public ReportView ReportView
        {
            get { return _reportView; }
        }

        public ReportViewEventArgs(ReportView reportView)
        {
            _reportView = reportView;
        }
    }
}
