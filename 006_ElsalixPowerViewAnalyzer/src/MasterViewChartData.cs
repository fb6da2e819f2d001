using ChartFX.WinForms;
using Elsalix.PowerView.Analyzer.ViewSnapshots;

namespace Elsalix.PowerView.Analyzer
{
    /// <summary>
    /// A ChartData subclass with no changes; its constructor forwards the view source and chart to
    /// the base.
    /// </summary>
    class MasterViewChartData : ChartData
    {
        public MasterViewChartData( IViewSnapshotSource view, Chart chart )
            : base( view, chart )
        {
        }
    }
}
