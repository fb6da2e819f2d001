using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;
using System.Drawing;
using Elsalix.PowerView.PQ;

using Elsalix.PowerView;
using Elsalix.PowerView.Presentation;

namespace Elsalix.PowerView.Analyzer
{
	/// <summary>
	/// Base for docked windows: it uses the message-box font and scales the layout by font.
	/// </summary>
	public class DockChild: DockContent
	{
        #region Construction
        public DockChild()
		{
            this.Font = SystemFonts.MessageBoxFont;
            this.AutoScaleMode = AutoScaleMode.Font;
		}
        #endregion

        /// <summary>
        /// How the window's tab text is laid out when it is longer than its tab, e.g. with a path
        /// ellipsis for file names.
        /// </summary>
        public TextFormatFlags TabTextCustomFormat { get; set; }
    }
}
