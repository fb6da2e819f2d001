namespace Elsalix.PowerView.Analyzer.ChartAnnotations {
    /// <summary>
    /// Projects a point from one chart space into another, and back.
    /// </summary>
    internal interface IAxisProjection {
        Point<double> GetProjection(Point<double> originalPosition);
        Point<double> GetInverseProjection(Point<double> projection);
    }
}
