/*
 * Tests how annotation points move between a stored axis and axis 0 by going through pixel
 * positions, on a hand-built chart of linear axes. The Coordinates stub answers every axis-info
 * lookup with the anchor axis. It answers axis-number lookups from its YAxes list and X-axis
 * lookups with a 1-pixel-per-unit axis, and MakeChart wires these together. Each test builds a
 * projection or descriptor over that chart. It then checks forward and inverse results against
 * numbers worked out by hand from the axis scales.
 */
using System.Collections.Generic;
using Elsalix.PowerView.Analyzer;
using Elsalix.PowerView.Analyzer.ChartAnnotations;
using Elsalix.PowerView.PQ;
using Xunit;

namespace PowerView.Tests.Analyzer
{
    /// <summary>
    /// Annotation placement: points are stored in one axis's values and projected to axis 0
    /// (through pixels) when drawn.
    /// </summary>
    public class AnnotationProjectionTests
    {
        /// <summary>Linear axis: pixel = (value - min) * pixelsPerUnit.</summary>
        private class LinearAxis : IPixelValueConverter
        {
            /// <summary>
            /// Lowest value of the axis and its scale; both stay fixed for the axis's lifetime.
            /// </summary>
            private readonly double _min, _pixelsPerUnit;
            public LinearAxis(double min, double pixelsPerUnit) { _min = min; _pixelsPerUnit = pixelsPerUnit; }
            /// <summary>
            /// Pixel back to value as min plus pixel over scale; for example, pixel 40 on axis 0
            /// (min 0, 2 px a unit) gives 0 + 40 / 2 = 20.
            /// </summary>
            public double PixelToQuantity(int pixel) { return _min + pixel / _pixelsPerUnit; }
            /// <summary>
            /// Value to pixel, rounded to the nearest whole pixel; for example, 210 on the anchor
            /// axis (min 200, 4 px a unit) gives (210 - 200) * 4 = 40.
            /// </summary>
            public int QuantityToPixel(double value) { return (int)System.Math.Round((value - _min) * _pixelsPerUnit); }
        }

        private class Coordinates : ICoordinateManager
        {
            public readonly List<IPixelValueConverter> YAxes = new List<IPixelValueConverter>();
            public IPixelValueConverter Anchor, X;
            /// <summary>
            /// Ignores the axis info it is given, so whatever axis a projection asks for, including
            /// the null passed in these tests, resolves to the anchor axis.
            /// </summary>
            public IPixelValueConverter GetTranslatorByAxisInfo(ISupportQuantityUnit axisInfo) { return Anchor; }
            /// <summary>
            /// Only index 0 is filled, so any other axis number throws ArgumentOutOfRangeException
            /// from the list.
            /// </summary>
            public IPixelValueConverter GetTranslatorByAxisNumber(int no) { return YAxes[no]; }
            public IPixelValueConverter GetXAxisTranslator() { return X; }
        }

        // Axis 0: 0..100 at 2 px a unit; anchor axis: 200..250 at 4 px a unit; X: 0.. at 1 px a unit.
        private static Coordinates MakeChart()
        {
            // The anchor axis and axis 0 have different minimums and scales, so a projection that
            // skipped the pixel step would give different numbers.
            var c = new Coordinates { Anchor = new LinearAxis(200, 4), X = new LinearAxis(0, 1) };
            c.YAxes.Add(new LinearAxis(0, 2));
            return c;
        }

        [Fact]
        public void AxisToFirstAxis_MapsYThroughPixels_KeepsX_AndInverts()
        {
            // The stub ignores the second argument, so the anchor axis is the source axis here.
            var p = new AxisToFirstAxisProjection(MakeChart(), null);

            // 210 on the anchor axis is pixel 40, which is 20 on axis 0.
            var projected = p.GetProjection(new Point<double>(7, 210));
            // X passes through unchanged at 7, and Y goes 210 to pixel 40 to 40 / 2 = 20.
            Assert.Equal(new Point<double>(7, 20), projected);
            // Inverse: 20 on axis 0 is pixel 40, which is 200 + 40 / 4 = 210 on the anchor axis.
            Assert.Equal(new Point<double>(7, 210), p.GetInverseProjection(projected));
        }

        [Fact]
        public void PixelToAxis_TurnsPixelsIntoXAndYValues_AndBack()
        {
            var p = new PixelToAxisProjection(MakeChart(), 0);

            // Pixel Y 50 on axis 0 is 50 / 2 = 25; the expected X of 30 shows that the fractional
            // pixel 30.9 does not round up to 31.
            Assert.Equal(new Point<double>(30, 25), p.GetProjection(new Point<double>(30.9, 50)));
            // Inverse: axis 0 value 25 is pixel 50, while X 30 stays 30 at 1 px a unit.
            Assert.Equal(new Point<double>(30, 50), p.GetInverseProjection(new Point<double>(30, 25)));
        }

        [Fact]
        public void FixedBounds_KeepsThePixelSize_AnchoredBounds_ProjectsTheFarCorner()
        {
            var chart = MakeChart();
            var topLeft = new Point<double>(10, 210);

            var fixedBounds = new FixedBoundsProjection(chart, null);
            // The top-left corner projects like a single point: (10, 210) becomes (10, 20).
            Assert.Equal(new Point<double>(10, 20), fixedBounds.GetTopLeftProjection(topLeft));
            // Top-left is pixel (10, 40); adding a 30x20 pixel size gives pixel (40, 60) = (40, 30).
            Assert.Equal(new Point<double>(40, 30), fixedBounds.GetRightBottomProjection(topLeft, new Point<double>(30, 20)));

            // Reads the size as a far corner in anchor values rather than a pixel size: 212.5 is
            // pixel (212.5 - 200) * 4 = 50, which is 25 on axis 0.
            var anchored = new AnchoredBoundsProjection(chart, null);
            // The stored size holds the far corner in the anchor axis's values.
            Assert.Equal(new Point<double>(40, 25), anchored.GetRightBottomProjection(topLeft, new Point<double>(40, 212.5)));
        }

        [Fact]
        public void Descriptor_StoresSizeAsPixels_OrAsTheProjectedFarCorner()
        {
            var projection = new PixelToAxisProjection(MakeChart(), 0);
            var d = new AnnotationDescriptor(AnnotationType.Rectangle);

            // With true, the size stays in pixels; the location (10, 20) goes through the
            // projection to (10, 20 / 2) = (10, 10).
            d.SetBounds(new System.Drawing.Rectangle(10, 20, 30, 40), true, projection);
            Assert.Equal(new Point<double>(10, 10), d.Location);
            Assert.Equal(new Point<double>(30, 40), d.Size);

            // With false, the far corner is pixel (10 + 30, 20 + 40) = (40, 60), which projects to
            // (40, 30).
            d.SetBounds(new System.Drawing.Rectangle(10, 20, 30, 40), false, projection);
            Assert.Equal(new Point<double>(40, 30), d.Size);
        }
    }
}
