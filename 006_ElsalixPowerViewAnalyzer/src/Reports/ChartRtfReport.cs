/*
 * Renders a chart into an RTF document as a report component. The chart is exported to a temporary
 * metafile, inserted as a captioned image and deleted later. Name comes from the parent view's
 * text, and the print order is fixed at 100.
 */
using System;
using System.IO;
using Elsalix.PowerView.Common;
using Elsalix.PowerView.Presentation;
using Elsalix.PowerView.Analyzer.Views;
using ChartFX.WinForms;
using DW.RtfWriter;
using System.Drawing;

namespace Elsalix.PowerView.Analyzer.Reports
{
    class ChartRtfReport : IRichReportComponent
    {
        string _caption;
        Chart _chart;
        View _parentView;

        public ChartRtfReport(Chart chart, View parentView, string caption)
        {
            _chart = chart;
            _parentView = parentView;
            _caption = caption;
        }

        #region IRichReportComponent Members

        public void Render(RtfDocument rtb)
        {
            // A new GUID in the file name keeps each render's temporary file apart from any other.
            string tempImageFile = UserFolders.GetUserTemporaryFilePath("Elsalix", string.Format("~img{0}.emf", Guid.NewGuid().ToString()));
            _chart.Export(FileFormat.Metafile, tempImageFile);
            rtb.AddImage(tempImageFile, new Size(450, 0), _caption);
            // Deletion waits 3000 ms instead of running at once, and any failure is ignored, so a
            // file that cannot be deleted is left in place.
            PostponeTimer.Execute(() =>
            {
                try
                {
                    File.Delete(tempImageFile);
                }
                catch { }
            }, 3000);
        }
        
        public int ComponentPrintOrder
        {
            get { return 100; }
        }

        public string Name
        {
            get { return _parentView.Text; }
        }

        #endregion
    }
}
