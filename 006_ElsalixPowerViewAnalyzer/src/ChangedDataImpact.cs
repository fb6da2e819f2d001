using System;

namespace Elsalix.PowerView.Analyzer
{
    /// <summary>
    /// How far a change of settings or data reaches, so that each listener refreshes only what it
    /// must. Distinct bits, combined with |.
    /// </summary>
    [Flags]
    public enum ChangedDataImpact
    {
        None = 0,
        DataRedraw = 1 << 0,
        KeepException = 1 << 1,
        UpdateSelectedIntervals = 1 << 2,
        DontRecalculateMeasurements = 1 << 3,
        RecreateNodesAndRefreshTreeView = 1 << 4,
        MustRefreshDataExplorer = 1 << 5,
        MustRefreshEnvironment = 1 << 6,
        MustReopenRecord = 1 << 7,
        MustHideEmptyViews = 1 << 8,
        MustInvalidateActiveView = 1 << 9,
        MustRefreshDynamicViews = 1 << 10,
        MustRefreshTabularData = 1 << 11,
        MustRefreshChart = 1 << 12,
        MustToggleChartState = 1 << 13,
        MustUpdateChartColors = 1 << 14,
        MustUpdateChartProperties = 1 << 15,
        UpdateOverlayChart = 1 << 16
    }
}
