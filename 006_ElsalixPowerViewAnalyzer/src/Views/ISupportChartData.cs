/*
 * Combines a view, disposal and view snapshots with read access to chart data and chart state.
 */
using Elsalix.PowerView.Analyzer.ViewControls;
using Elsalix.PowerView.Analyzer.ViewSnapshots;
using System;

namespace Elsalix.PowerView.Analyzer.Views
{
	interface ISupportChartData : IView, IDisposable, IViewSnapshotSource
	{
		ChartData ChartData { get; }
		IChartState ChartState { get; }
	}
}
