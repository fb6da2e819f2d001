using System.Diagnostics.CodeAnalysis;

using ChartFX.WinForms;

using Elsalix.PowerView.Common;
using Elsalix.PowerView.PQ;

namespace Elsalix.PowerView.Analyzer.ChartAnnotations {
    /// <summary>
    /// This projection will adjust the annotation location so it will stay at a fixed location.
    /// This way the annotation will not follow a specific quantity but change its relative position
    /// when the quantity changes values.
    /// </summary>
    internal class FixedBoundsProjection : IBoundsProjection {
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "This class is the facade for WinChart coordinate system and just slightly exceeds allowed coupling")]
        public FixedBoundsProjection(ICoordinateManager cManager, ISupportQuantityUnit quantityUnitInfo) {
            _pointProjection = new AxisToFirstAxisProjection(cManager, quantityUnitInfo);
            // Axis 0 and the X axis serve as the pixel reference, so the size stays constant on
            // screen.
            _sizeProjection = new PixelToAxisProjection(cManager, 0);
        }

        public Point<double> GetTopLeftProjection(Point<double> topLeft) {
            return _pointProjection.GetProjection(topLeft);
        }

        public Point<double> GetRightBottomProjection(Point<double> topLeft, Point<double> widthHeight) {
            // The projected top-left is turned into pixels, the pixel-sized width and height are
            // added, and the result is converted back to values. For example, top-left at pixel
            // (100, 50) with size (30, 20) becomes pixel (130, 70) before conversion.
            var originTopLeft = _sizeProjection.GetInverseProjection(GetTopLeftProjection(topLeft));
            return _sizeProjection.GetProjection(new Point<double>(originTopLeft.X + widthHeight.X, originTopLeft.Y + widthHeight.Y));
        }

        private IAxisProjection _pointProjection;
        private IAxisProjection _sizeProjection;
    }
}
