/*
 * Base class for single views that keep their data in a ChartData. InitInternal passes the current
 * ViewOptions settings to that data, ContainsData and the clipboard menu read from it, and Dispose
 * releases it. A subclass must assign chartData before InitInternal runs.
 */
using System.Windows.Forms;
using log = Elsalix.PowerView.Common.Log;
using Elsalix.PowerView.Analyzer.ViewControls;

namespace Elsalix.PowerView.Analyzer.Views
{
	abstract class ChartSingleView : SingleView
    {
        protected ChartData chartData;

        protected override void InitInternal()
        {
            chartData.Init(Elsalix.PowerView.Common.SettingsHelper<ViewOptions>.Current);
        }

        

        protected override void Dispose(bool disposing)
        {
            if (chartData != null)
            {
                chartData.Dispose();
                // Nulling the field makes a second Dispose skip the inner dispose.
                chartData = null;
            }

            base.Dispose(disposing);
        }

        public override bool ContainsData
        {
            get
            {
                return chartData.ContainsData;
            }
        }

        #region Clear

        public override void Clear()
        {

        }

        public override IClipboardMenuProvider ClipboardMenuProvider
        {
            get { return new ChartClipboardMenuProvider(chartData); }
        }
        #endregion
    }
}
