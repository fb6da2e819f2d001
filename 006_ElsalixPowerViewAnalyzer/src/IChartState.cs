namespace Elsalix.PowerView.Analyzer
{
    /// <summary>
    /// The zoom and pan modes of a view's chart, as the toolbar shows and switches them.
    /// </summary>
    public interface IChartState
    {
        bool Zoom { get; set; }

        bool Pan { get; set; }
    }
}
