using System.Diagnostics.CodeAnalysis;

using Elsalix.PowerView.Common;
using Elsalix.PowerView.PQ;

namespace Elsalix.PowerView.Analyzer.ChartAnnotations {
    /// <summary>
    /// This projection will project source points to destination chart coordnates based on their Y-only values.
    /// The X values are ignored; only the Y values are used to determine the Y coordinate in chart space.
    /// That effecivelly means an annotation will be anchored to a specific quantity, it will follow its path
    /// on the Y axis but will not move in the X axis.
    /// </summary>
    internal class AnchoredBoundsProjection : IBoundsProjection {
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "This class is the facade for WinChart coordinate system")]
        public AnchoredBoundsProjection(ICoordinateManager cManager, ISupportQuantityUnit quantityUnitInfo) {
            // Both corners go through the same anchor-axis-to-axis-0 projection, so Y follows the
            // anchored quantity while X passes through unchanged.
            _pointProjection = new AxisToFirstAxisProjection(cManager, quantityUnitInfo);
        }

        public Point<double> GetTopLeftProjection(Point<double> topLeft) {
            return _pointProjection.GetProjection(topLeft);
        }

        /// <summary>
        /// The width/height pair is projected as if it were a point, and topLeft is not used. The
        /// result is the far corner only when the stored size already holds the right-bottom corner
        /// in the anchor axis's values, which is what SetBounds stores when size is not in pixels.
        /// </summary>
        public Point<double> GetRightBottomProjection(Point<double> topLeft, Point<double> widthHeight) {
            return _pointProjection.GetProjection(widthHeight);
        }



        private IAxisProjection _pointProjection;
    }
}
