/*
 * Custom-drawn, vertically scrolling list whose rows come from GetItems, which subclasses
 * override; each row reports its own height and draws itself into the rectangle it is given. Rows
 * are stacked top to bottom with no gaps, so painting, hit testing and the scroll extent all walk
 * the same enumeration and add up heights in the same order. The index of the row under the mouse
 * is kept between mouse moves and drives the hover look, the cursor and which row a click reports.
 * Subclasses call OnListItemsChanged after their data changes.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using Elsalix.PowerView.Presentation;
using Elsalix.PowerView.Common;
using System.ComponentModel;

namespace Elsalix.PowerView.Analyzer
{
	internal class ScrollableListView : ScrollableControl
	{
		public class ItemClickedEventArgs : EventArgs
		{
			private readonly int _index;

			public int Index
			{
				get { return _index; }
			}

			public ItemClickedEventArgs(int index)
			{
				_index = index;
			}
		}

		internal enum HoverState
		{
			Normal,
			Hovered
		}

		internal interface IListItem
		{
			int Height { get; }

			void Render(Graphics g, Rectangle rect, HoverState state);
		}

		/// <summary>
		/// -1 means no row is hovered; otherwise this is the zero-based position in GetItems order.
		/// </summary>
		private int _hoveredItem = -1;

		protected virtual void OnListItemsChanged()
		{
			int height = 0;

			foreach (IListItem item in GetItems())
			{
				height += item.Height;
			}

			// Width 1 keeps horizontal scrolling from being needed, while the summed heights set
			// the vertical range: rows of 20, 20 and 61 give 101.
			AutoScrollMinSize = new Size(1, height);

			Refresh();
		}

		protected virtual IEnumerable<IListItem> GetItems()
		{
			yield break;
		}

		private IEnumerable<IListItem> GetItemsExt()
		{
			return GetItems();
		}

		protected virtual string GetEmptyText()
		{
			return Localization.GetString("WelcomeFormNoDocumentsFound");
		}

		public ScrollableListView()
            : base()
		{
			SetStyle(ControlStyles.UserPaint
				| ControlStyles.ResizeRedraw
				| ControlStyles.SupportsTransparentBackColor
				| ControlStyles.AllPaintingInWmPaint
				| ControlStyles.OptimizedDoubleBuffer, true);
			BackColor = Color.Transparent;
			Cursor = Cursors.Hand;
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			Rectangle rect = ClientRectangle;
			// AutoScrollPosition.Y is zero or negative once scrolled, so adding it shifts rows up
			// by the scrolled distance.
			int top = rect.Top + AutoScrollPosition.Y;
			int index = 0;

			foreach (IListItem item in GetItems())
			{
				item.Render(e.Graphics,
					new Rectangle(ClientRectangle.Left, top,
						ClientRectangle.Width, item.Height),
					index == _hoveredItem ? HoverState.Hovered : HoverState.Normal);
				top += item.Height;
				++index;
			}

			// index counts the rendered rows, so zero means GetItems yielded nothing and the empty
			// text is drawn instead.
			if (index == 0)
			{
				TextRendererExtended.DrawString(e.Graphics, GetEmptyText(),
					Font, new Point(ClientRectangle.Left, top), ForeColor);
			}
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			// The mouse point is converted into content coordinates, so here rows are tested from
			// an unscrolled top, whereas OnPaint adds the scroll offset to the rows instead.
			Point loc = TranslateMouseLocation(e.Location);
			int oldItem = _hoveredItem;

			_hoveredItem = -1;

			int index = 0;
			int top = ClientRectangle.Top;

			foreach (IListItem item in GetItems())
			{
				if (loc.Y >= top
					&& loc.Y < top + item.Height)
				{
					_hoveredItem = index;
					break;
				}
				top += item.Height;
				++index;
			}

			// Repaints only when the hovered row changes, not on every move within one row.
			if (oldItem != _hoveredItem)
			{
				Invalidate();
			}

			// set cursor here because this control no longer have the controls
			// to display link texts.
			Cursor = _hoveredItem != -1 && IsClickable(_hoveredItem) ? Cursors.Hand : Cursors.Default;

			base.OnMouseMove(e);
		}

		protected virtual bool IsClickable(int hoveredItem)
		{
			return hoveredItem >= 0;
		}

		private Point TranslateMouseLocation(Point point)
		{
			return new Point(point.X - AutoScrollPosition.X, point.Y - AutoScrollPosition.Y);
		}

		protected override void OnMouseWheel(MouseEventArgs e)
		{
			Invalidate();
			base.OnMouseWheel(e);
		}

		protected override void OnScroll(ScrollEventArgs se)
		{
			Invalidate();
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			// GetHoveredItemRectangle returns the whole client area, so the entire list is
			// repainted to clear the hover look.
			Invalidate(GetHoveredItemRectangle(_hoveredItem));
			_hoveredItem = -1;
		}

		protected override void OnClick(EventArgs e)
		{
			// Building an array lets the hovered index be checked against the current item count,
			// which may have changed since the last mouse move.
			ScrollableListView.IListItem[] items = GetItemsExt().ToArray();
			if (_hoveredItem >= 0 && items.Length > _hoveredItem)
			{
				IListItem item = items[_hoveredItem];
				if (item != null)
				{
					OnItemClicked(_hoveredItem);
				}
			}
			base.OnClick(e);
		}

		private Rectangle GetHoveredItemRectangle(int hoveredItem)
		{
			Rectangle rect = ClientRectangle;
			return rect;
		}

		public bool Empty
		{
			// Both properties enumerate GetItems afresh on each read, so subclasses that build
			// items lazily create new item objects on every read.
			get { return !GetItemsExt().Any(); }
		}

		public int Count
		{
			get { return GetItemsExt().Count(); }
		}

		[DebuggerStepThrough]
		protected virtual void OnItemClicked(int index)
		{
			EventHandler<ItemClickedEventArgs> clicked = ItemClicked;
			if (clicked != null)
			{
				clicked(this, new ItemClickedEventArgs(index));
			}
		}

		/// <summary>
		/// Raised when item clicked.
		/// </summary>
		[Description("Raised when item clicked.")]
		public event EventHandler<ItemClickedEventArgs> ItemClicked;
	}
}
