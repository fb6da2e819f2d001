using System;
using System.Drawing;
using System.Windows.Forms;

namespace Elsalix.PowerView.Presentation
{
	/// <summary>
	/// Text drawing that TextRenderer lacks: rotated text, text with extra or less spacing between
	/// letters (kerning, in pixels), and expressions in which '^' starts a superscript that runs to
	/// the next '^' or space, for example "10^3 s".
	/// </summary>
	public static class TextRendererExtended
	{
		private const float SuperscriptScale = 0.7f;

		public static void DrawString(this Graphics g, string text, Font font, Point location, Color color)
		{
			TextRenderer.DrawText(g, text, font, location, color);
		}

		/// <summary>
		/// Draws the text centred in the rectangle, turned clockwise by the angle in degrees; at 90
		/// or 270 degrees the text runs along the rectangle's height.
		/// </summary>
		public static void DrawStringRotated(Graphics g, string text, Font font, Color color, RectangleF rect, double angle)
		{
			var state = g.Save();
			try
			{
				g.TranslateTransform(rect.Left + rect.Width / 2, rect.Top + rect.Height / 2);
				g.RotateTransform((float)angle);

				bool across = Math.Abs(Math.Sin(angle * Math.PI / 180.0)) > 0.5;
				var size = across ? new SizeF(rect.Height, rect.Width) : rect.Size;
				var layout = new RectangleF(-size.Width / 2, -size.Height / 2, size.Width, size.Height);

				using (var brush = new SolidBrush(color))
				using (var format = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
				{
					g.DrawString(text, font, brush, layout, format);
				}
			}
			finally
			{
				g.Restore(state);
			}
		}

		public static Size MeasureStringWithKerning(string text, Font font, TextFormatFlags flags, int kerning)
		{
			var size = TextRenderer.MeasureText(text, font, Size.Empty, flags);
			if (kerning == 0 || string.IsNullOrEmpty(text))
				return size;

			int width = 0;
			foreach (char c in text)
				width += TextRenderer.MeasureText(c.ToString(), font, Size.Empty, flags | TextFormatFlags.NoPadding).Width + kerning;
			return new Size(width - kerning, size.Height);
		}

		/// <summary>
		/// Draws the text in the rectangle and gives the size it took. With a kerning other than 0
		/// the letters are drawn one by one, each moved by that many pixels.
		/// </summary>
		public static Size DrawStringWithKerning(this Graphics g, string text, Font font, Rectangle rect, Color color, TextFormatFlags flags, int kerning)
		{
			if (kerning == 0 || string.IsNullOrEmpty(text))
			{
				TextRenderer.DrawText(g, text, font, rect, color, flags);
				return TextRenderer.MeasureText(g, text, font, rect.Size, flags);
			}

			int x = rect.Left;
			int height = 0;
			foreach (char c in text)
			{
				var letter = c.ToString();
				var size = TextRenderer.MeasureText(g, letter, font, Size.Empty, flags | TextFormatFlags.NoPadding);
				TextRenderer.DrawText(g, letter, font, new Rectangle(x, rect.Top, size.Width, rect.Height), color, flags | TextFormatFlags.NoPadding);
				x += size.Width + kerning;
				height = Math.Max(height, size.Height);
			}
			return new Size(x - kerning - rect.Left, height);
		}

		public static Size MeasureStringExpression(string expression, Font font, TextFormatFlags flags)
		{
			return RenderExpression(null, expression, font, Point.Empty, Color.Empty, flags);
		}

		/// <summary>
		/// Draws the expression with its top left at the location; superscripts are drawn smaller
		/// and raised.
		/// </summary>
		public static void DrawStringExpression(Graphics g, string expression, Font font, Point location, Color color, TextFormatFlags flags)
		{
			RenderExpression(g, expression, font, location, color, flags);
		}

		/// <summary>
		/// Measures the expression, and draws it too when a Graphics is given.
		/// </summary>
		private static Size RenderExpression(Graphics g, string expression, Font font, Point location, Color color, TextFormatFlags flags)
		{
			flags |= TextFormatFlags.NoPadding;
			using (var small = new Font(font.FontFamily, font.Size * SuperscriptScale, font.Style, font.Unit))
			{
				int baseHeight = TextRenderer.MeasureText("0", font, Size.Empty, flags).Height;
				int raise = baseHeight / 3;
				int x = 0;
				bool superscript = false;
				int start = 0;

				for (int i = 0; i <= expression.Length; i++)
				{
					bool end = i == expression.Length;
					char c = end ? '\0' : expression[i];
					if (!end && c != '^' && !(superscript && c == ' '))
						continue;

					if (i > start)
					{
						var part = expression.Substring(start, i - start);
						var partFont = superscript ? small : font;
						var size = TextRenderer.MeasureText(part, partFont, Size.Empty, flags);
						if (g != null)
							TextRenderer.DrawText(g, part, partFont, new Point(location.X + x, location.Y + raise - (superscript ? raise : 0)), color, flags);
						x += size.Width;
					}

					// A space closes a superscript and is kept as text; '^' itself is not drawn.
					start = c == '^' ? i + 1 : i;
					superscript = c == '^' && !superscript;
				}

				return new Size(x, baseHeight + raise);
			}
		}
	}
}
