using System;
using System.Collections.Generic;
using System.Drawing;

namespace Elsalix.PowerView.Reporting
{
	/// <summary>
	/// Finds the items whose extent meets a rectangle, for example the events under the mouse.
	/// Each node holds the items that fit none of its four quarters; a node splits when it holds
	/// more than MaxItems. Items lying outside the tree's bounds stay in the root.
	/// </summary>
	public class QuadTree<T>
	{
		private const int MaxItems = 8;
		private const int MaxDepth = 8;

		private readonly Func<T, RectangleF> _getBounds;
		private readonly Node _root;

		public QuadTree(RectangleF bounds, Func<T, RectangleF> getBounds)
		{
			if (getBounds == null) { throw new ArgumentNullException("getBounds"); }

			_getBounds = getBounds;
			_root = new Node(bounds, 0);
		}

		public void Insert(T item)
		{
			_root.Insert(item, _getBounds(item), this);
		}

		/// <summary>
		/// Items whose extent intersects the area; an extent that only touches its edge counts.
		/// </summary>
		public IEnumerable<T> Query(RectangleF area)
		{
			var found = new List<T>();
			_root.Query(area, found);
			return found;
		}

		private static bool Meets(RectangleF a, RectangleF b)
		{
			return a.Left <= b.Right && b.Left <= a.Right && a.Top <= b.Bottom && b.Top <= a.Bottom;
		}

		private class Node
		{
			private readonly RectangleF _bounds;
			private readonly int _depth;
			private readonly List<KeyValuePair<RectangleF, T>> _items = new List<KeyValuePair<RectangleF, T>>();
			private Node[] _children;

			public Node(RectangleF bounds, int depth)
			{
				_bounds = bounds;
				_depth = depth;
			}

			public void Insert(T item, RectangleF extent, QuadTree<T> tree)
			{
				if (_children != null)
				{
					var child = ChildContaining(extent);
					if (child != null)
					{
						child.Insert(item, extent, tree);
						return;
					}
				}

				_items.Add(new KeyValuePair<RectangleF, T>(extent, item));

				if (_children == null && _items.Count > MaxItems && _depth < MaxDepth)
				{
					Split();
				}
			}

			private void Split()
			{
				float w = _bounds.Width / 2;
				float h = _bounds.Height / 2;
				_children = new[] {
					new Node(new RectangleF(_bounds.Left, _bounds.Top, w, h), _depth + 1),
					new Node(new RectangleF(_bounds.Left + w, _bounds.Top, w, h), _depth + 1),
					new Node(new RectangleF(_bounds.Left, _bounds.Top + h, w, h), _depth + 1),
					new Node(new RectangleF(_bounds.Left + w, _bounds.Top + h, w, h), _depth + 1)
				};

				var items = _items.ToArray();
				_items.Clear();
				foreach (var kvp in items)
				{
					var child = ChildContaining(kvp.Key);
					if (child != null)
						child._items.Add(kvp);
					else
						_items.Add(kvp);
				}
			}

			private Node ChildContaining(RectangleF extent)
			{
				foreach (var child in _children)
				{
					if (child._bounds.Contains(extent))
						return child;
				}
				return null;
			}

			public void Query(RectangleF area, List<T> found)
			{
				foreach (var kvp in _items)
				{
					if (Meets(kvp.Key, area))
						found.Add(kvp.Value);
				}

				if (_children == null) { return; }

				foreach (var child in _children)
				{
					if (Meets(child._bounds, area))
						child.Query(area, found);
				}
			}
		}
	}
}
