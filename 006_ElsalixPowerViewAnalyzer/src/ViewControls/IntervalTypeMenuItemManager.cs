/*
 * Ties menu or toolbar items to one interval type in the display settings. The check mark follows
 * whether that type is filtered, clicking toggles it, and the items are enabled only while
 * filtering is allowed for that type. Through the base class it listens to the current display
 * options, reacting to IntervalTypesToFilter and to IntervalTypeFilteringEnabled.
 */
using System.ComponentModel;
using System.Windows.Forms;
using Elsalix.PowerView.Common;
using Elsalix.PowerView.Presentation;
using Elsalix.PowerView.PQ;

namespace Elsalix.PowerView.Analyzer.ViewControls
{
    public class IntervalTypeMenuItemManager : StateItemManager
	{
		private readonly IntervalType _intervalType;

		public IntervalTypeMenuItemManager(IntervalType intervalType, params ToolStripItem[] toolStripItems)
            : base(SettingsHelper<ViewOptions>.Current.Display, "IntervalTypesToFilter", toolStripItems)
		{
			_intervalType = intervalType;
		}

		/// <summary>
		/// Call this method to re-enable or diasble all related menu items contextually
		/// </summary>
		protected override void UpdateMenuState()
		{
            bool enableFiltering = SettingsHelper<ViewOptions>.Current.Display.ShouldEnableFilteringForIntervalType(_intervalType);
            foreach (ToolStripItem item in ToolStripItems)
            {
                // Enabled is written only when it differs, so a settings change does not reset
                // items that are already correct.
                if (item.Enabled != enableFiltering)
                {
                    item.Enabled = enableFiltering;
                }
            }

			base.UpdateMenuState();
		}

		protected override void notifyPropertyChanged_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
            if (e.PropertyName == "IntervalTypeFilteringEnabled")
            {
                // Update.
                UpdateMenuState();
            }

			// The base handler still runs; on an IntervalTypesToFilter change it calls this
			// override, which refreshes both the enabled state and the check marks.
			base.notifyPropertyChanged_PropertyChanged(sender, e);
		}

		#region Menu State
		protected override bool IsStateOn
		{
			get { return SettingsHelper<ViewOptions>.Current.Display.ShouldFilter(_intervalType); }
			// The setter ignores the value and toggles. This works because the base click handler
			// always assigns the opposite of the current check mark, and the check mark mirrors
			// ShouldFilter.
			set { SettingsHelper<ViewOptions>.Current.Display.IntervalTypeToggle(_intervalType); }
		}
		#endregion Menu State
	}
}
