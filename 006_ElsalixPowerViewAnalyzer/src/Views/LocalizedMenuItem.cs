/*
 * Defines the base types for localized menu commands, each of which can produce a menu item and a
 * toolbar button. LocalizedMenuItem holds the text, image, group, shortcut and click handler, and
 * applies shared item settings. MenuAndToolbarItem builds the ToolStrip items. DynamicMenuItem
 * adds them to menus and toolbars, enabled or disabled, with optional separators around the menu
 * entry. ClipboardActionMenuItem places items in the Edit group.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Elsalix.PowerView.Analyzer.Views
{
	public abstract class LocalizedMenuItem : ILocalizedMenuInfo
	{
		public abstract MenuGroupType MenuGroupType { get; }
		public abstract string MenuItemText { get; }
		public abstract Image MenuItemImage { get; }

		protected abstract void MenuItemClickedEventHandler(object sender, System.EventArgs e);

		public virtual Keys ShortcutKeys
		{
			get { return Keys.None; }
		}

		protected ToolStripItem ApplyDefaultSettings(ToolStripItem menuItem, bool enabled)
		{
			menuItem.ImageScaling = ToolStripItemImageScaling.None;
			// Magenta pixels in item images are drawn as transparent.
			menuItem.ImageTransparentColor = Color.Magenta;
			menuItem.Enabled = enabled;
			return menuItem;
		}
	}

	public abstract class MenuAndToolbarItem : LocalizedMenuItem
	{
		protected virtual ToolStripItem GetMenuItem(bool enabled)
		{
			Image imageClone = null;
			if (MenuItemImage != null)
			{
				// Each created item gets its own clone of the image instead of sharing the
				// instance returned by MenuItemImage.
				imageClone = (Image)MenuItemImage.Clone();
			}
			ToolStripMenuItem menuItem = new ToolStripMenuItem(MenuItemText, imageClone, MenuItemClickedEventHandler, ShortcutKeys);
			return ApplyDefaultSettings(menuItem, enabled);
		}

		protected virtual ToolStripItem GetToolbarItem(bool enabled)
		{
			Image imageClone = null;
			if (MenuItemImage != null)
			{
				imageClone = (Image)MenuItemImage.Clone();
			}
			ToolStripButton menuItem = new ToolStripButton(MenuItemText, imageClone, MenuItemClickedEventHandler);
			// The toolbar button shows only the image; the text is still set on the item.
			menuItem.DisplayStyle = ToolStripItemDisplayStyle.Image;
			return ApplyDefaultSettings(menuItem, enabled);
		}
	}

	public abstract class DynamicMenuItem : MenuAndToolbarItem
	{
		protected bool placeSeparatorBeforeItem = false;
		protected bool placeSeparatorAfterItem = false;

		public DynamicMenuItem()
		{
		}

		/// <summary>
		/// The toolbar is optional here. The menu entry goes through AttachItems, so separators
		/// apply, while the toolbar gets only the single button.
		/// </summary>
		public void AttachEnabledItems(ToolStripItemCollection menu, ToolStripItemCollection toolbar = null)
		{
			if (menu != null)
			{
				AttachItems(menu, true);
			}

			if (toolbar != null)
			{
				ToolStripItem item = GetToolbarItem(true);
				// A null button is skipped, because overrides of GetToolbarItem may return null.
				if (item != null)
				{
					toolbar.Add(item);
				}
			}
		}

		public void AttachDisabledItems(ToolStripItemCollection menu, ToolStripItemCollection toolbar)
		{
			if (menu != null)
			{
				AttachItems(menu, false);
			}

			if (toolbar != null)
			{
				ToolStripItem item = GetToolbarItem(false);
				if (item != null)
				{
					toolbar.Add(item);
				}
			}
		}

		/// <summary>
		/// Separators appear only around the menu entry, never on the toolbar.
		/// </summary>
		protected virtual void AttachItems(ToolStripItemCollection menu, bool enabled)
		{
			if (placeSeparatorBeforeItem)
			{
				menu.Add(new ToolStripSeparator());
			}

			menu.Add(GetMenuItem(enabled));

			if (placeSeparatorAfterItem)
			{
				menu.Add(new ToolStripSeparator());
			}
		}
	}

	public abstract class ClipboardActionMenuItem : DynamicMenuItem
	{
		public override MenuGroupType MenuGroupType
		{
			get { return Analyzer.MenuGroupType.Edit; }
		}
	}
}
