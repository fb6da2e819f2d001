/*
 * Groups the fill brush and the dark and light border pens used to draw one kind of event box. It
 * only stores what it is given and has no dispose step, so whoever created the brush and pens
 * keeps their lifetime.
 */
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;

namespace Elsalix.PowerView.Controls {
	internal class EventChartColorScheme {
		private readonly Brush fill;

		private readonly Pen darkBorder;

		private readonly Pen lightBorder;

		[DebuggerStepThrough]
		public EventChartColorScheme(Brush fill, Pen darkBorder, Pen lightBorder) {
			this.fill = fill;
			this.darkBorder = darkBorder;
			this.lightBorder = lightBorder;
		}

		[Description("Indicates the rectangle fill.")]
		public Brush Fill {
			[DebuggerStepThrough]
			get {
				return fill;
			}
		}

		[Description("Indicates the dark border.")]
		public Pen DarkBorder {
			[DebuggerStepThrough]
			get {
				return darkBorder;
			}
		}

		[Description("Indicates the light border.")]
		public Pen LightBorder {
			[DebuggerStepThrough]
			get {
				return lightBorder;
			}
		}
	}
}
