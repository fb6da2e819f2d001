/*
 * Checks vector diagram axes. An axis takes a rounded maximum above its longest phasor, and that
 * maximum never shrinks once phasors are added. Printing places each phasor around the centre of
 * the print rectangle, with the vector's y axis pointing up on the page.
 */
using System;
using System.Drawing;
using Elsalix.PowerView.Controls;
using Xunit;
using Vector = Elsalix.PowerView.Common.Vector;

namespace PowerView.Tests.Controls
{
    public class VectorDiagramTests
    {
        private static DisplayVector Phasor(string name, double abs, double degrees)
        {
            // Degrees are turned into radians, then polar length and angle into x and y.
            double angle = degrees * Math.PI / 180;
            return new DisplayVector(new Vector(abs * Math.Cos(angle), abs * Math.Sin(angle), name), Color.Red);
        }

        [Fact]
        public void AxisScalesPhasorsToTheOuterCircle()
        {
            var diagram = new VectorDiagram();
            var axis = new VectorDiagram.Axis("U");
            axis.Add(Phasor("U1", 230, 0));
            axis.Add(Phasor("U2", 230, -120));
            diagram.Axes.Add(axis);

            // The scale is the next step of the leading digit above the longest phasor.
            Assert.Equal(300, axis.Max);
            // The phasor text starts with the name and the length to one decimal.
            Assert.StartsWith("U1 230.0", axis[0].Text);

            using (var bitmap = new Bitmap(400, 400))
            using (Graphics g = Graphics.FromImage(bitmap))
                diagram.PrintToGraphics(g, new RectangleF(0, 0, 400, 400), false);

            PointF u1 = axis.ScaledVectors[0].ScaledPosition;
            PointF u2 = axis.ScaledVectors[1].ScaledPosition;
            // U1 points right from the centre (200, 200); U2 lies 120° clockwise, below the axis.
            Assert.Equal(200, u1.Y, 0.5);
            Assert.True(u1.X > 200);
            float length = u1.X - 200;
            // At -120 degrees the phasor's x is half its length left of the centre and its y is
            // sqrt(3)/2 of the length, drawn downward.
            Assert.Equal(200 - length / 2, u2.X, 0.5);
            Assert.Equal(200 + length * Math.Sqrt(3) / 2, u2.Y, 0.5);
        }

        [Fact]
        public void AxisMaximumOnlyGrows()
        {
            var axis = new VectorDiagram.Axis("I");
            Assert.Equal(1, axis.Max);
            axis.Add(Phasor("I1", 0.37, 0));
            // The first phasor replaces the initial maximum of 1 with a smaller 0.4.
            Assert.Equal(0.4, axis.Max, 6);
            axis.Add(Phasor("I2", 200, 0));
            Assert.Equal(300, axis.Max);
            axis.RemoveAt(1);
            // Removing the 200 phasor leaves the maximum at 300.
            Assert.Equal(300, axis.Max);
        }
    }
}
