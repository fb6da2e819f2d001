using Elsalix.PowerView.PQ;

namespace Elsalix.PowerView.Analyzer.ChartAnnotations {
    /// <summary>
    /// Gives the pixel/value converters of a chart's axes.
    /// </summary>
    internal interface ICoordinateManager {
        IPixelValueConverter GetTranslatorByAxisInfo(ISupportQuantityUnit axisInfo);
        IPixelValueConverter GetTranslatorByAxisNumber(int no);
        IPixelValueConverter GetXAxisTranslator();
    }
}
