/*
 * Adds a provider's own entries to a given menu and toolbar item collection.
 */
using System.Windows.Forms;

namespace Elsalix.PowerView.Analyzer.Views
{
	public interface IViewMenuProvider
	{
		void AppendMenuItems(ToolStripItemCollection menu);
		void AppendToolbarItems(ToolStripItemCollection toolbar);
	}
}
