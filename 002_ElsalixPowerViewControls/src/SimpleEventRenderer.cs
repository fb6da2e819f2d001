/*
 * Draws an event as a filled box with a two-tone border, with colors picked by signal level. The
 * constructor builds the color table once, either opaque or, for the highlight renderer,
 * translucent, and Render looks up each event's scheme in it.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Elsalix.PowerView.Controls {
	internal class SimpleEventRenderer : ISingleEventRenderer {
		private readonly EventChartColorScheme[] _schemeByEventType;

		public SimpleEventRenderer()
			: this(false) {
		}

		public SimpleEventRenderer(bool highlight) {
			_schemeByEventType = CreateScheme(highlight);
		}

		private EventChartColorScheme[] CreateScheme(bool highlight) {
			Brush fill = null;
			Pen dark = null;
			EventChartColorScheme danger = null;
			EventChartColorScheme nominal = null;
			if (highlight) {
				// Alpha 64 of 255 makes every highlight color about one quarter opaque.
				int alpha = 64;
				fill = new SolidBrush(Color.FromArgb(alpha, ColorTranslator.FromHtml("#ffa092")));
				dark = new Pen(Color.FromArgb(alpha, ColorTranslator.FromHtml("#eb8074")), 1f);
				danger = new EventChartColorScheme(
					fill,
					dark,
					new Pen(Color.FromArgb(alpha, Color.LightSalmon)));
				nominal =new EventChartColorScheme(
						 new SolidBrush(Color.FromArgb(alpha, Color.Green)),
						 new Pen(Color.FromArgb(alpha, Color.DarkGreen)),
						 new Pen(Color.FromArgb(alpha, 32, 164, 32)));
			}
			else {
				fill = new SolidBrush(ColorTranslator.FromHtml("#ffa092"));
				dark = new Pen(ColorTranslator.FromHtml("#eb8074"), 1f);
				danger = new EventChartColorScheme(
					fill,
					dark,
					Pens.LightSalmon);
				nominal = new EventChartColorScheme(
						 Brushes.Green,
						 Pens.DarkGreen,
						 new Pen(Color.FromArgb(32, 164, 32)));
			}

			// Indexed by SignalLevel plus 2, so levels -2, -1 and 1 use the danger scheme and
			// level 0 the nominal one; only levels -2 to 1 have an entry.
			return new EventChartColorScheme[] {
				   danger, danger, nominal, danger
			   };
		}

		public void Render(Graphics graphics, Rectangle bounds, IEventInfo eventInfo, int x, int y, int width, int height) {
			var scheme = this.GetColorScheme(eventInfo);
			// One pixel comes off the height so the bottom border falls inside the given height;
			// light lines on top and left and dark lines on bottom and right give a raised look.
			height--;
			graphics.FillRectangle(scheme.Fill, new Rectangle(x, y, width, height));
			graphics.DrawLine(scheme.LightBorder, x, y, x, y + height);
			graphics.DrawLine(scheme.DarkBorder, x, y + height, x + width, y + height);
			graphics.DrawLine(scheme.DarkBorder, x + width, y, x + width, y + height);
			graphics.DrawLine(scheme.LightBorder, x, y, x + width, y);
		}

		private EventChartColorScheme GetColorScheme(IEventInfo eventInfo) {
			return _schemeByEventType[eventInfo.SignalLevel + 2];
		}

		public static SimpleEventRenderer GetHighlightRenderer() {
			return new SimpleEventRenderer(true);
		}
	}
}
