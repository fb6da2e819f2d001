/*
 * Base for windows that dock only into the document area or float, with a placeholder caption that
 * subclasses can replace.
 */
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;
using Elsalix.PowerView.PQ;

using Elsalix.PowerView;
using Elsalix.PowerView.Presentation;


namespace Elsalix.PowerView.Analyzer
{
    public class BaseDocument : DockChild
	{
        #region Construction
        public BaseDocument()
        {
            this.DockAreas = DockAreas.Document | DockAreas.Float;

            this.Text = "BaseDocument";
        }
        #endregion Construction
    }
}
