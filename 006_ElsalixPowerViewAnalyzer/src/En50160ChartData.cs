/*
 * A ChartData whose chart context menu is a DummyChartContextMenu; everything else comes from the
 * base class.
 */
using ChartFX.WinForms;
using Elsalix.PowerView.Analyzer.ViewSnapshots;

namespace Elsalix.PowerView.Analyzer
{
    class En50160ChartData : ChartData
    {
        public En50160ChartData( IViewSnapshotSource viewName, Chart chart )
            : base( viewName, chart )
        {
        }

		protected override IChartContextMenu CreateChartContextMenu()
		{
			return new DummyChartContextMenu();
		}
	}
}
