/*
 * Read-only holder of a menu item's group, display text, image and shortcut keys, exposed through
 * ILocalizedMenuInfo.
 */
using System.Windows.Forms;
using Elsalix.PowerView.Common;
using Elsalix.PowerView.Presentation;
using System.Drawing;
using Elsalix.PowerView.Controls;
using Elsalix.PowerView.PQ;
using Elsalix.PowerView.Analyzer.Views;
namespace Elsalix.PowerView.Analyzer
{
	internal class LocalizedMenuInfo : ILocalizedMenuInfo
	{
		private readonly MenuGroupType _menuGroupType;
		private readonly string _menuItemText;
		private readonly Image _menuItemImage;
		private readonly Keys _shortcutKeys;
		public MenuGroupType MenuGroupType
		{
			get
			{
				return _menuGroupType;
			}
		}
		public string MenuItemText
		{
			get
			{
				return _menuItemText;
			}
		}
		public Image MenuItemImage
		{
			get
			{
				return _menuItemImage;
			}
		}
		public Keys ShortcutKeys
		{
			get
			{
				return _shortcutKeys;
			}
		}
		/// <summary>
		/// The arguments are stored as given; none of them is checked for null or validated.
		/// </summary>
		public LocalizedMenuInfo(MenuGroupType menuGroupType, string text, Image icon, Keys keys)
		{
			this._menuGroupType = menuGroupType;
			this._menuItemText = text;
			this._menuItemImage = icon;
			this._shortcutKeys = keys;
		}
	}
}
