/*
 * Context menu that attaches no handlers; Dispose does nothing.
 */
namespace Elsalix.PowerView.Analyzer
{
    class DummyChartContextMenu : IChartContextMenu
    {
        public void Dispose() {}
    }
}
