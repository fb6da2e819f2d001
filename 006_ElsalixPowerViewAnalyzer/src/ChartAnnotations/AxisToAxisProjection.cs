using Elsalix.PowerView.Common;

namespace Elsalix.PowerView.Analyzer.ChartAnnotations {
    internal class AxisToAxisProjection {
        /// <summary>
        /// This procedure gets chart coordinates in the source axis and projects them to the destination axis
        /// It consists of two main steps:
        /// 1, Pixel-to-quantity translation
        /// 2, Quantity-to-pixel translation
        /// </summary>
        /// <param name="originalPosition">Position in chart space of the source axis</param>
        /// <param name="source">A converter for the source chart coordinates to quantity values (aka pixel-to-quantity)</param>
        /// <param name="dest">A converter for the destination chart coordinates to quantity values (aka pixel-to-quantity)</param>
        /// <returns>A set of projected position in the new axis chart space</returns>
        public static Point<double> GetProjection(Point<double> originalPosition, IPixelValueConverter source, IPixelValueConverter dest) {
            // Only Y is mapped: value to pixel on the source axis, then pixel to value on the
            // destination. X is returned unchanged.
            var px = source.QuantityToPixel(originalPosition.Y);
            var newQ = dest.PixelToQuantity(px);
            return new Point<double>(originalPosition.X, newQ);
        }
    }
}
