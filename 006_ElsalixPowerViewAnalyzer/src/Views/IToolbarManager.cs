/*
 * Updates toolbars from menu groups and fills main-menu items for one group type.
 */
using System.Windows.Forms;

namespace Elsalix.PowerView.Analyzer.Views
{
	public interface IToolbarManager
	{
		void Update(MenuGroupList menuGroups);
		void PrepareMainMenuItems(MenuGroupType menuGroupType, ToolStripItemCollection items);
	}
}
