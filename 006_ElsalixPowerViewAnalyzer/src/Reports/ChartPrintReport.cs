using System.IO;
using Elsalix.PowerView.Common;
using Elsalix.PowerView.Presentation;
using Elsalix.PowerView.Analyzer.Views;
using ChartFX.WinForms;
using ReportPrinting;
using System.Drawing;
using System;

namespace Elsalix.PowerView.Analyzer.Reports
{
    class ChartPrintReport : ISimpleReportComponent
    {
        Chart _chart;
        View _parentView;
        double _ratio = 1d;
       
        /// <summary>
        /// The parent view supplies the heading text and the control whose tab must be active
        /// during export.
        /// </summary>
        public ChartPrintReport(Chart chart, View parentView)
        {
            _chart = chart;
            _parentView = parentView;
        }

        /// <summary>
        /// Needed because a chart that was never visible exports with an empty cached size; the
        /// default ratio is 1.
        /// </summary>
        public void ForceAspectRatio(double ratio)
        { 
            _ratio = ratio;
        }

        #region ISimpleReportComponent Members
        public string Name
        {
            get { return _parentView.Text; }
        }

        public bool IsRecordSupported(IDataNodeView recordNode)
        {
            return true;
        }

        #endregion

        #region IReportComponent Members

        public bool ShouldIncludeByDefault
        {
            get { return true; }
        }
        public void AppendComponent(PrintReportBuilder reportBuilder)
        {
            var control = _parentView.Control;
            // If view is in tab page we need to select it before exporting
            var tabPage = control.Parent as System.Windows.Forms.TabPage;
            // Selecting the tab makes the chart visible so its size cache is current before
            // export; assumes a tab page sits in a TabControl.
            if (tabPage != null)
            {
                var tabControl = tabPage.Parent as System.Windows.Forms.TabControl;
                tabControl.SelectedTab = tabPage;
            }

            // Timestamp to ten-thousandths of a second keeps repeated exports from colliding on
            // file name.
            string tempImageFile = UserFolders.GetUserTemporaryFilePath("Elsalix", string.Format("exportImg{0:yyyyMMdd_HHmmss_ffff}.emf", DateTime.Now));
            _chart.Export(FileFormat.Metafile, tempImageFile);

            reportBuilder.AddText(Name, TextStyle.Heading1);

            SectionImage image = null;
            using (Image img = Image.FromFile(tempImageFile))
            {
                // The image is cloned so the file handle is released when the using block ends,
                // allowing the delete below.
                image = new SectionImage(img.Clone() as Image, SectionImage.ImageOptions.ConstantAspectRatio);

                // Force correct aspect ratio for specific chart
                // Chart has local size cache which won't be updated if chart is not visible (see ChartFx.WinForms.Controller.NotifyModified())
                // When chart is exported to image, aspect ratio is calculated from local size cache which returns empty default size if tab page is not visible.
                image.SetAspectRatio(_ratio);
            }
            
            if(image != null)
            {
                SectionBox imageBox = new SectionBox();
                imageBox.WidthPercent = 100f;
                imageBox.AddSection(image);
                reportBuilder.AddSection(imageBox);
            }
            // A failed delete only logs; the report itself is already built.
            try
            {
                File.Delete(tempImageFile);
            }
            catch (Exception ex)
            {
                Log.WriteException(this, ex);
            }
        }
        
        public int ComponentPrintOrder
        {
            get { return 100; }
        }

        #endregion
    }
}
