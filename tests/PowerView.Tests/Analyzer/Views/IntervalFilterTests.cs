using System.Windows.Forms;
using Elsalix.PowerView.Analyzer;
using Elsalix.PowerView.Analyzer.ViewControls;
using Elsalix.PowerView.Common;
using Elsalix.PowerView.PQ;
using Xunit;

namespace PowerView.Tests.Analyzer
{
    /// <summary>
    /// The interval filter menu: each item shows and toggles whether one group of interval types
    /// is drawn, and is enabled only for the interval types that the active record can filter.
    /// </summary>
    public class IntervalFilterTests
    {
        [Fact]
        public void ItemFollowsAndTogglesTheIntervalFilter()
        {
            var display = SettingsHelper<ViewOptions>.Current.Display;
            IntervalType saved = display.IntervalTypesToFilter;
            var savedEnabled = display.ShouldEnableFilteringForIntervalType;
            try
            {
                display.IntervalTypesToFilter = IntervalTypeFilters.AllIntervals;
                display.ShouldEnableFilteringForIntervalType = ViewOptions.DisplayViewOptions.NoIntervalTypeFiltering;
                var item = new ToolStripMenuItem("Max");
                using (new IntervalTypeMenuItemManager(IntervalTypeFilters.AllMaxIntervals, item))
                {
                    Assert.True(item.Checked);
                    Assert.False(item.Enabled);

                    display.ShouldEnableFilteringForIntervalType = t => t == IntervalTypeFilters.AllMaxIntervals;
                    Assert.True(item.Enabled);

                    // A click leaves the maxima out; the item follows the options.
                    item.PerformClick();
                    Assert.False(display.ShouldFilter(IntervalType.RmsMax));
                    Assert.False(item.Checked);

                    item.PerformClick();
                    Assert.True(display.ShouldFilter(IntervalTypeFilters.AllMaxIntervals));
                    Assert.True(item.Checked);
                }
            }
            finally
            {
                display.IntervalTypesToFilter = saved;
                display.ShouldEnableFilteringForIntervalType = savedEnabled;
            }
        }

        [Fact]
        public void FilterKeepsWholeGroupsAndAtLeastOneRmsType()
        {
            var display = new ViewOptions().Display;
            display.IntervalTypesToFilter = IntervalTypeFilters.AllIntervals;

            // Leaving one member of a group out leaves the whole group out.
            display.IntervalTypeDisable(IntervalType.RmsMax);
            Assert.Equal(IntervalType.Undefined, display.IntervalTypesToFilter & IntervalTypeFilters.AllMaxIntervals);

            // Leaving every RMS type out is refused.
            IntervalType before = display.IntervalTypesToFilter;
            display.IntervalTypeDisable(IntervalTypeFilters.RmsIntervals);
            Assert.Equal(before, display.IntervalTypesToFilter);
        }
    }
}
