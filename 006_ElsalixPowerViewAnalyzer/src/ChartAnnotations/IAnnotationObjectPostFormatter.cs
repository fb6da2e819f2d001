using ChartFX.WinForms.Annotation;

namespace Elsalix.PowerView.Analyzer.ChartAnnotations {
    /// <summary>
    /// A created annotation object whose position and look are applied once it is on the chart.
    /// </summary>
    internal interface IAnnotationObjectPostFormatter {
        AnnotationObject AnnotationObject { get; }
        void ApplyFormatting();
    }
}
