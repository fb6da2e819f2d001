/*
 * Sends a one-shot notification to the views, carrying the impact and property name fixed at
 * construction, whenever one of its menu items is clicked.
 */
using System;
using System.Windows.Forms;

using Elsalix.PowerView.Common;

namespace Elsalix.PowerView.Analyzer.ViewControls
{
	internal class ViewCommandMenuItemManager : MultipleMenuItemsManager
	{
		private readonly string _propertyName;
		private readonly ChangedDataImpact _impact;

		public ViewCommandMenuItemManager(ChangedDataImpact impact, string propertyName, params ToolStripItem[] toolStripItems) : base(toolStripItems)
		{
			_propertyName = propertyName;
			_impact = impact;
		}

		protected override void toolStripItem_Click(object sender, EventArgs e)
		{
            // The sender is ignored, so every wired item sends the same notification.
            SettingsHelper<ViewOptions>.Current.Display.NotifyViewsOneShot(_impact, _propertyName);
		}
	}
}
