/*
 * Holds layout values for drawing the chart as public mutable fields, with no logic of its own,
 * behind IPrecalculated.
 */
using System.Drawing;

namespace Elsalix.PowerView.Controls {
	internal class Precalculated : IPrecalculated {
		public Rectangle axesBounds;
		public double totalSpanSeconds;
		public double scaleFactor;
		public double width;
		public double height;
		public double stripeHeight;
		public int eventHeight;
		public int firstPhaseOffset;
		public int numberOfEventLevels;
		public double seconds_per_pixel;
	}
}
