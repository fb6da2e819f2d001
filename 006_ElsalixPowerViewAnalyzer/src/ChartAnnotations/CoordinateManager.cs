/*
 * Wraps ChartData axis lookups and hands out pixel/value converters for the X axis and for a Y
 * axis chosen either by quantity and unit or by number.
 */
using System.Diagnostics;

using Elsalix.PowerView.PQ;

namespace Elsalix.PowerView.Analyzer.ChartAnnotations {
    /// <summary>
    /// This class provides convenience access to lower-level coordinate (or space) features of the chart control.
    /// </summary>
    internal class CoordinateManager : ICoordinateManager {
        [DebuggerStepThrough]
        public CoordinateManager(ChartData chartData) {
            _chartData = chartData;
        }

        /// <summary>
        /// True when ChartData finds an axis for this quantity and unit.
        /// </summary>
        public bool HasAxis(QuantityUnitInfo axisInfo) {
            return _chartData.FindAxisByQuantityUnit(axisInfo) != null;
        }
        
        /// <summary>
        /// The lookup result is wrapped without any check; HasAxis tells beforehand whether the
        /// axis exists.
        /// </summary>
        public IPixelValueConverter GetTranslatorByAxisInfo(ISupportQuantityUnit axisInfo) {
            var axis = _chartData.FindAxisByQuantityUnit(axisInfo);
            return new AxisPixelValueConverter(axis);
        }

        /// <summary>
        /// Axis number 0 is the common target that the projections in this namespace map onto.
        /// </summary>
        public IPixelValueConverter GetTranslatorByAxisNumber(int no) {
            var axis = _chartData.GetYAxisByNumber(no);
            return new AxisPixelValueConverter(axis);
        }

        public IPixelValueConverter GetXAxisTranslator() {
            return new AxisPixelValueConverter(_chartData.GetXAxis());
        }

        private readonly ChartData _chartData;
    }
}
