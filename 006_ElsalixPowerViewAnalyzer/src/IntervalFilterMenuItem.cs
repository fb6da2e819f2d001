/*
 * Chart-group menu and toolbar entry for one interval type that is passed to the display settings'
 * IntervalTypeEnable when clicked. Each instance holds its interval type and a predicate supplied
 * by the caller. Whenever the base class builds a menu or toolbar item, the predicate replaces the
 * enabled flag passed in. The item's checked state is read from ShouldFilter for that type, so the
 * checkmark follows the settings each time the item is built.
 */
using System;
using System.Text;
using Elsalix.PowerView.Controls;
using Elsalix.PowerView.Presentation;
using System.Windows.Forms;
using Elsalix.PowerView.PQ;
using Elsalix.PowerView.Analyzer.Views;
namespace Elsalix.PowerView.Analyzer
{
	internal class IntervalFilterMenuItem : DynamicMenuItem
	{
		/// <summary>
		/// Picks the text, the image and the settings entry this item acts on.
		/// </summary>
		private readonly IntervalType _intervalType;
		/// <summary>
		/// Asked on every menu and toolbar build whether this interval type can be used now.
		/// </summary>
		private readonly Func<IntervalType, bool> _shouldEnable;
		public override MenuGroupType MenuGroupType
		{
			get
			{
				return MenuGroupType.Chart;
			}
		}
		public override string MenuItemText
		{
			get
			{
				// The localization key is the enum value's string form as produced by EnumHelper.
				return Presentation.Localization.GetString(Common.EnumHelper<IntervalType>.ToString(this._intervalType));
			}
		}
		public override System.Drawing.Image MenuItemImage
		{
			get
			{
				switch (this._intervalType)
				{
				case IntervalType.RmsMin:
					return Analyzer.Properties.Resources.IpMin;
				case IntervalType.RmsMax:
					return Analyzer.Properties.Resources.IpMax;
				}
				// Any type other than RmsMin or RmsMax gets the average image.
				return Analyzer.Properties.Resources.IpAvg;
			}
		}
		protected override void MenuItemClickedEventHandler(object sender, EventArgs e)
		{
			Common.SettingsHelper<ViewOptions>.Current.Display.IntervalTypeEnable(this._intervalType);
		}
		protected override ToolStripItem GetToolbarItem(bool enabled)
		{
			// The caller's enabled argument is discarded and replaced by the predicate's answer.
			enabled = this._shouldEnable(this._intervalType);
			ToolStripItem toolbarItem = base.GetToolbarItem(enabled);
			// Only a ToolStripButton gets its checked state set; any other item kind is returned
			// as built.
			ToolStripButton toolStripButton = toolbarItem as ToolStripButton;
			if (toolStripButton != null)
			{
				toolStripButton.Checked = Common.SettingsHelper<ViewOptions>.Current.Display.ShouldFilter(this._intervalType);
			}
			return toolbarItem;
		}
		protected override ToolStripItem GetMenuItem(bool enabled)
		{
			enabled = this._shouldEnable(this._intervalType);
			ToolStripItem menuItem = base.GetMenuItem(enabled);
			// Same rule as the toolbar path: only a ToolStripMenuItem gets a checkmark.
			ToolStripMenuItem toolStripMenuItem = menuItem as ToolStripMenuItem;
			if (toolStripMenuItem != null)
			{
				toolStripMenuItem.Checked = Common.SettingsHelper<ViewOptions>.Current.Display.ShouldFilter(this._intervalType);
			}
			return menuItem;
		}
		public IntervalFilterMenuItem(IntervalType intervalType, Func<IntervalType, bool> shouldEnable)
		{
			this._intervalType = intervalType;
			this._shouldEnable = shouldEnable;
		}
	}
}
