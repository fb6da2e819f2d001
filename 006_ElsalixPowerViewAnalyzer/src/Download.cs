/*
 * Repaints the form when it loads, then hands its Start method to GuiThreadQueue instead of
 * running it inside the Load handler.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using Elsalix.PowerView.Common;
using Elsalix.PowerView.Presentation;
using Elsalix.PowerView.Reporting;

namespace Elsalix.PowerView.Analyzer
{
    public partial class Download : InstrumentInterfaceForm
    {
        public Download()
        {
            this.Load += new System.EventHandler(this.Download_Load);
        }

        private void Download_Load(object sender, System.EventArgs e)
        {
            // Refresh repaints synchronously, so the form is drawn before Start is queued.
            Refresh();
            GuiThreadQueue.Add(new ThreadStart(Start), 10);
        }
    }
}
