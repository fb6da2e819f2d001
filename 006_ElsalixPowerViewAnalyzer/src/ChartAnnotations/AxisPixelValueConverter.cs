using ChartFX.WinForms;

namespace Elsalix.PowerView.Analyzer.ChartAnnotations {
    /// <summary>
    /// This class encapsulates the conversion of pixels to quantity value.
    /// </summary>
    internal class AxisPixelValueConverter : IPixelValueConverter {
        public AxisPixelValueConverter(Axis axis) {
            _axis = axis;
        }

        public double PixelToQuantity(int pixel) {
            return _axis.PixelToValue(pixel);
        }

        /// <summary>
        /// Values map to whole pixels, so a round trip through this converter can shift a value by
        /// up to one pixel's worth.
        /// </summary>
        public int QuantityToPixel(double value) {
            return _axis.ValueToPixel(value);
        }

        private readonly Axis _axis;
    }
}
