namespace Elsalix.PowerView.Analyzer.ChartAnnotations {
    /// <summary>
    /// Projects the stored bounds of an annotation to the chart coordinates where it is attached.
    /// </summary>
    internal interface IBoundsProjection {
        Point<double> GetTopLeftProjection(Point<double> topLeft);
        Point<double> GetRightBottomProjection(Point<double> topLeft, Point<double> widthHeight);
    }
}
