/*
 * Maps a point's Y value from the axis of a given quantity to Y axis 0, passing through the pixel
 * both axes share, and leaves X untouched. Both converters are looked up once, in the constructor.
 * GetInverseProjection follows the same path with the converters swapped.
 */
using Elsalix.PowerView.Common;
using Elsalix.PowerView.PQ;

namespace Elsalix.PowerView.Analyzer.ChartAnnotations {
    /// <summary>
    /// Projects a point on an axis onto first axis.
    /// </summary>
    internal class AxisToFirstAxisProjection : IAxisProjection {
        public AxisToFirstAxisProjection(ICoordinateManager coordinateManager, ISupportQuantityUnit axisInfo) {
            _coordinate = coordinateManager;
            _axisInfo = axisInfo;
            _yConverter = _coordinate.GetTranslatorByAxisInfo(_axisInfo);
            _axis0Converter = _coordinate.GetTranslatorByAxisNumber(0);
        }

        /// <summary>
        /// For example, if the source axis draws 230 at pixel 120 and axis 0 reads 50 at pixel 120,
        /// then (7, 230) becomes (7, 50). Because the pixel is a whole number, results snap to
        /// pixel steps.
        /// </summary>
        public Point<double> GetProjection(Point<double> originalPosition) {
            return AxisToAxisProjection.GetProjection(originalPosition, _yConverter, _axis0Converter);
        }

        public Point<double> GetInverseProjection(Point<double> projection) {
            return AxisToAxisProjection.GetProjection(projection, _axis0Converter, _yConverter);
        }

        private readonly ICoordinateManager _coordinate;
        private readonly ISupportQuantityUnit _axisInfo;
        private readonly IPixelValueConverter _yConverter;
        private readonly IPixelValueConverter _axis0Converter;
    }
}
