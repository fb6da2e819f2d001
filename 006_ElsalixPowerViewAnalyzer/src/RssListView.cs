/*
 * Lists the items of an RSS channel as clickable entries, each a bold title over its word-wrapped
 * description. Items are built lazily from the current channel and held in a CachedEnumerable
 * until the next invalidation. Each item measures its height once. Setting a new feed or resizing
 * drops that cache, because each item's wrapped height depends on the client width taken when the
 * item is created. Clicking an entry reports its link, and an empty channel shows a localized
 * connecting message instead.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Elsalix.PowerView.Common;
using Elsalix.PowerView.Common.Rss;
using Elsalix.PowerView.Presentation;
using VendorInfo = Elsalix.PowerView.VendorInfo;

namespace Elsalix.PowerView.Analyzer
{
	internal class RssListView : ScrollableLinkList
	{
		#region --- Private Fields ---

		private RssChannel _feed = RssChannel.Empty;
		/// <summary>
		/// Formatted once with the short company name when the view is built; the base painter
		/// shows it when the feed yields no items.
		/// </summary>
		private string _emptyMessage = Localization.GetAndFormat("ConnectingToElsalixFeed", VendorInfo.CompanyShort);
		private CachedEnumerable<IListItem> _cache;

		#endregion


		#region --- Public ---

		public void SetRssFeed(RssChannel feed)
		{
			_feed = feed;
			OnListItemsChanged();
		}

		#endregion [ Public ]

		#region --- Protected ---

		protected override string GetEmptyText()
		{
			return _emptyMessage;
		}

		protected override void OnListItemsChanged()
		{
			// The cache must be cleared first: the base method enumerates GetItems right away to
			// total the heights, and that total has to come from items rebuilt for the current
			// feed and size.
			_cache = null;
			base.OnListItemsChanged();
		}

		protected override void OnResize(EventArgs e)
		{
			// Items capture ClientRectangle when built, so a resize rebuilds them before the
			// wrapped heights and the scroll size are recomputed.
			OnListItemsChanged();
			base.OnResize(e);
		}

		#endregion [ Protected ]

		#region --- Private ---

		private IEnumerable<IListItem> GetNewInstanceItems()
		{
			foreach (RssItem rssItem in _feed.RssItems)
			{
				// Each item gets the client rectangle at build time; its wrap width for height and
				// title offset comes from that rectangle, not from the one passed to Render.
				CachedRssListItem cachedRssItem = new CachedRssListItem(rssItem, ClientRectangle, Font, ForeColor);

				yield return cachedRssItem;
			}
		}

		protected override IEnumerable<IListItem> GetItems()
		{
			if (_cache == null)
			{
				_cache = new CachedEnumerable<IListItem>(GetNewInstanceItems());
			}
			return _cache;
		}

		protected override string GetLink(int index)
		{
			// An out-of-range index yields an empty string, which the base IsClickable treats as
			// not clickable.
			if (index < 0 || index >= _feed.RssItems.Count)
			{
				return string.Empty;
			}
			return _feed.RssItems[index].Link;
		}

		#endregion [ Private ]


		#region --- Management Methods ---

		#region [ Constructor ]

		public RssListView()
            : base()
		{
		}

		#endregion [ Constructor ]

		#endregion



		#region -- Item Controls --

		/// <summary>
		/// Draws one feed entry. Its height is 16 pixels of padding plus the wrapped heights of the
		/// bold title and the description, both measured against the rectangle captured at
		/// construction.
		/// </summary>
		internal class RssListItem : IListItem
		{
			private readonly Rectangle _rectangle;
			private readonly RssItem _channel;
			private readonly Font _font;
			private readonly Color _color;

			public virtual int Height
			{
				get
				{
					// Example: if the bold title wraps to 15 pixels and the description to 30, the
					// item is 16 + 15 + 30 = 61 pixels tall.
					int height = 16;
					using (Font titleFont = new Font(_font, FontStyle.Bold))
					{
						height += GetHeight(_channel.Title, titleFont, _rectangle);
					}
					height += GetHeight(_channel.Description, _font, _rectangle);
					return height;
				}
			}

			protected virtual int GetHeight(string text, Font font, Rectangle rect)
			{
				// Measures with the same insets Render applies: 16 off the width for the box, then
				// 8 off each side for the text, so a 300-wide rectangle is measured at 268.
				rect = AddTextPadding(AddBoxPadding(rect));
				return Utility.MeasureDisplayStringSize(text, font, rect.Size,
					TextFormatFlags.WordBreak | TextFormatFlags.NoPadding).Height;
			}

			public void Render(Graphics g, Rectangle rect, HoverState state)
			{
				rect = AddBoxPadding(rect);

				// The highlight is drawn only for entries that have a link, which matches the rule
				// that decides whether a row is clickable.
				if (!string.IsNullOrEmpty(_channel.Link) && state == HoverState.Hovered)
				{
					Rectangle r = new Rectangle(rect.Location, new Size(rect.Size.Width, Height));
					using(Brush brush = new System.Drawing.Drawing2D.LinearGradientBrush(
						rect, Color.FromArgb(96, Color.White), Color.FromArgb(32, Color.White),
						System.Drawing.Drawing2D.LinearGradientMode.Vertical))
					{
						g.FillRectangle(brush, r);
					}
					// Shrinking by one keeps the outline's right and bottom edges inside the
					// filled area, since DrawRectangle draws one pixel past the width and height.
					r.Width -= 1; r.Height -= 1;
					using (Pen pen = new Pen(Color.FromArgb(32, Color.White)))
					{
						g.DrawRectangle(pen, r);
					}
				}
				rect = AddTextPadding(rect);
				int top = rect.Y;
				using (Font titleFont = new Font(_font, FontStyle.Bold))
				{
					TextRenderer.DrawText(g, _channel.Title, titleFont,
						rect, _color, TextFormatFlags.WordBreak | TextFormatFlags.NoPadding);
					// The description starts below the title's measured height. That height uses
					// the constructed rectangle, as Height does, so the drawn layout matches the
					// reported height.
					top += GetHeight(_channel.Title, titleFont, _rectangle);
				}
				TextRenderer.DrawText(g, _channel.Description, _font,
					new Rectangle(new Point(rect.X, top), rect.Size), _color,
					TextFormatFlags.WordBreak | TextFormatFlags.NoPadding);
			}

			private Rectangle AddBoxPadding(Rectangle rect)
			{
				// Only the width is reduced; the box keeps its left edge, top and height.
				rect.Width -= 16;
				return rect;
			}

			private Rectangle AddTextPadding(Rectangle rect)
			{
				rect.X += 8;
				rect.Y += 8;
				rect.Width -= 16;
				rect.Height -= 16;
				return rect;
			}

			public RssListItem(RssItem channel, Rectangle rectangle, Font font, Color color)
			{
				_rectangle = rectangle;
				_channel = channel;
				_font = font;
				_color = color;
			}
		}

		/// <summary>
		/// Measures once and keeps the result, because Height is read on every paint, every mouse
		/// move and every scroll-size pass, and each measurement creates a bold font and measures
		/// text twice.
		/// </summary>
		internal class CachedRssListItem : RssListItem
		{
			public override int Height
			{
				get
				{
					// -1 marks a height not yet measured.
					if (_height == -1)
					{
						_height = base.Height;
					}

					return _height;
				}
			}


			private int _height = -1;

			public CachedRssListItem(RssItem channel, Rectangle rectangle, Font font, Color color)
				: base(channel, rectangle, font, color)
			{

			}
		}
		#endregion
	}
}
