/*
 * Supplies one menu entry's group, text, image and shortcut keys.
 */
namespace Elsalix.PowerView.Analyzer.Views
{
	public interface ILocalizedMenuInfo
	{
		MenuGroupType MenuGroupType { get; }
		string MenuItemText { get; }
		System.Drawing.Image MenuItemImage { get; }
		System.Windows.Forms.Keys ShortcutKeys { get; }
	}
}
