/*
 * Base for tool windows that can dock to any of the four edges or float, but not into the document
 * area. Its caption is a placeholder.
 */
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;
using Elsalix.PowerView.PQ;

using Elsalix.PowerView;
using Elsalix.PowerView.Presentation;

namespace Elsalix.PowerView.Analyzer
{
    public class BaseToolbar : DockChild
	{
        #region Construction
        public BaseToolbar()
        {
            this.DockAreas = DockAreas.DockLeft | DockAreas.DockRight |
                             DockAreas.DockTop | DockAreas.DockBottom | DockAreas.Float;

            this.Text = "BaseToolbar";
        }
        #endregion Construction
    }
}
