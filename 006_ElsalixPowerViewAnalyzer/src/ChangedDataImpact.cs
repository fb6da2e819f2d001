using System;

namespace Elsalix.PowerView.Analyzer
{
    /// <summary>
    /// How far a change of the view options or of the data reaches, so that listeners refresh only
    /// what it touches. Flags: one change may reach several parts.
    /// </summary>
    [Flags]
    public enum ChangedDataImpact
    {
        None = 0,
        MustRefreshEnvironment = 1 << 0,
        MustRefreshDataExplorer = 1 << 1,
        RecreateNodesAndRefreshTreeView = 1 << 2,
        DontRecalculateMeasurements = 1 << 3,
        DataRedraw = 1 << 4,
        KeepException = 1 << 5,
        UpdateSelectedIntervals = 1 << 6,
        MustReopenRecord = 1 << 7,
        MustRefreshDynamicViews = 1 << 8,
        MustRefreshTabularData = 1 << 9,
        MustRefreshChart = 1 << 10,
        MustUpdateChartProperties = 1 << 11,
        MustUpdateChartColors = 1 << 12,
        MustToggleChartState = 1 << 13,
        MustHideEmptyViews = 1 << 14,
        MustInvalidateActiveView = 1 << 15,
        UpdateOverlayChart = 1 << 16
    }
}
