namespace Elsalix.PowerView.Analyzer.ChartAnnotations {
    /// <summary>
    /// Converts between pixels and quantity values along one chart axis.
    /// </summary>
    internal interface IPixelValueConverter {
        double PixelToQuantity(int pixel);
        int QuantityToPixel(double value);
    }
}
