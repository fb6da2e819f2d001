namespace Elsalix.PowerView.Analyzer.ChartAnnotations {
    /// <summary>
    /// Creates the chart annotation object for a stored annotation.
    /// </summary>
    internal interface IAnnotationFactory {
        IAnnotationObjectPostFormatter CreateFrom(AxisAnnotation info);
    }
}
