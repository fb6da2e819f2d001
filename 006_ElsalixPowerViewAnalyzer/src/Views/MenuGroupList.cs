/*
 * Maps each MenuGroupType to a ToolStrip; Empty returns a new, separate empty list on every
 * access.
 */
using System.Windows.Forms;
using Elsalix.PowerView.Common;
using Elsalix.PowerView.Presentation;

namespace Elsalix.PowerView.Analyzer.Views
{
    public class MenuGroupList : SmallEnumDictionary<MenuGroupType, ToolStrip>
    {
        public static MenuGroupList Empty
        {
            get { return new MenuGroupList(); }
        }
    }
}
