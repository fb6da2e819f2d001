using System;
using System.Collections.Generic;
using Elsalix.PowerView.Analyzer.Views;

namespace Elsalix.PowerView.Analyzer.Reports
{
    /// <summary>
    /// Numbers the reports of one record analyzer from 1. A new report is announced first, so the
    /// analyzer shows and initialises its view, and is then filled from the components.
    /// </summary>
    public class ReportManager : IReportManager
    {
        private int _reportCount;

        public event EventHandler<ReportViewEventArgs> ReportAdded;
        public event EventHandler<ReportViewEventArgs> ReportChanged;

        protected virtual void OnReportAdded(ReportViewEventArgs e)
        {
            var handler = ReportAdded;
            if (handler != null) handler(this, e);
        }

        public void CreateNewReport(IEnumerable<IRichReportComponent> components)
        {
            _reportCount++;
            ReportView reportView = new ReportView(_reportCount);
            OnReportAdded(new ReportViewEventArgs(reportView));
            new RichReportGenerator(reportView.RichTextBox).Generate(components);
        }
    }
}
