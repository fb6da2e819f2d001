namespace Elsalix.PowerView.Analyzer.ChartAnnotations {
    /// <summary>
    /// The kinds of annotation that can be placed on a chart.
    /// </summary>
    public enum AnnotationType {
        TextBox,
        Balloon,
        Arrow,
        Rectangle,
        Circle
    }
}
