/*
 * Converts between pixel positions and axis values on both axes: the X axis handles X, and one
 * chosen Y axis handles Y.
 */
using Elsalix.PowerView.Common;
using Elsalix.PowerView.PQ;

namespace Elsalix.PowerView.Analyzer.ChartAnnotations {
    /// <summary>
    /// This projection can be used to change the size of an object. It projects the size information to an abstract chart-space,
    /// without any specific feature references.
    /// </summary>
    internal class PixelToAxisProjection : IAxisProjection {
        /// <summary>
        /// Picks the Y axis by number; the next constructor picks it by quantity and unit. Both
        /// take the X converter from the same manager.
        /// </summary>
        public PixelToAxisProjection(ICoordinateManager coordinateManager, int axisID) : this(coordinateManager.GetTranslatorByAxisNumber(axisID), coordinateManager.GetXAxisTranslator()) {}
        public PixelToAxisProjection(ICoordinateManager coordinateManager, ISupportQuantityUnit axisInfo) : this(coordinateManager.GetTranslatorByAxisInfo(axisInfo), coordinateManager.GetXAxisTranslator()) {}
        public PixelToAxisProjection(IPixelValueConverter yConverter, IPixelValueConverter xConverter) {
            _xConverter = xConverter;
            _yConverter = yConverter;
        }

        /// <summary>
        /// Coordinates are cast to int first, which truncates toward zero, so 12.7 is read as pixel
        /// 12.
        /// </summary>
        public Point<double> GetProjection(Point<double> originalPosition) {
            return new Point<double>(_xConverter.PixelToQuantity((int) originalPosition.X), _yConverter.PixelToQuantity((int) originalPosition.Y));
        }

        /// <summary>
        /// The results are whole-pixel values, because QuantityToPixel returns an int.
        /// </summary>
        public Point<double> GetInverseProjection(Point<double> projection) {
            return new Point<double>(_xConverter.QuantityToPixel(projection.X), _yConverter.QuantityToPixel(projection.Y));
        }

        private readonly IPixelValueConverter _yConverter;
        private readonly IPixelValueConverter _xConverter;
    }
}
