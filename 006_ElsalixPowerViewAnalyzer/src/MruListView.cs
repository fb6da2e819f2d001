/*
 * Shows a list of recently used files as clickable links. A provider supplies full paths, which
 * the view keeps. Each row is drawn with the personal documents folder prefix replaced by a
 * localized label, and a click reports the full path. SetListProvider subscribes to the provider's
 * change event and loads at once. Every change rebuilds the name list and the row height, then
 * asks the base list to recompute the scroll height and repaint.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Elsalix.PowerView.Controls;
using Elsalix.PowerView.Presentation;
using Elsalix.PowerView.Common;

namespace Elsalix.PowerView.Analyzer
{
	internal class MruListView : ScrollableLinkList
	{
		#region --- Private Fields ---

		/// <summary>
		/// Starts as FileListProvider.Empty rather than null, so the attach and detach calls always
		/// have a provider object to work on.
		/// </summary>
		private IFileListProvider _fileListProvider = FileListProvider.Empty;
		private List<string> _names = new List<string>();
		private int _itemHeight = 20;
		private string _myDocs = Environment.GetFolderPath(Environment.SpecialFolder.Personal);

		#endregion

		#region --- Public Methods ---

		public void SetListProvider(IFileListProvider fileListProvider)
		{
			_fileListProvider = fileListProvider;
			AttachHandlers();
			ProviderFileListChanged(this, EventArgs.Empty);
		}

		#endregion

		#region --- Management Methods ---

		#region [ Events ]

		protected override void Dispose(bool disposing)
		{
			DetachHandlers();
			base.Dispose(disposing);
		}

		private void AttachHandlers()
		{
			_fileListProvider.FileListChanged += ProviderFileListChanged;
		}
		private void DetachHandlers()
		{
			_fileListProvider.FileListChanged -= ProviderFileListChanged;
		}
		
		#endregion [ Events ]

		private void ProviderFileListChanged(object sender, EventArgs e)
		{
			_names = new List<string>(_fileListProvider.GetFileList());
			_itemHeight = GetItemHeight();
			OnListItemsChanged();
		}

		private int GetItemHeight()
		{
			// Row height is the font size plus 11, truncated: a 9-point font gives 20, the same as
			// the initial _itemHeight.
			return (int)(Font.Size + 11);
		}

		protected override IEnumerable<IListItem> GetItems()
		{
			foreach (string name in _names)
			{
				yield return new StringLinkItem(GetSimplifiedName(name), _itemHeight, Font, ForeColor);
			}
		}

		private string GetSimplifiedName(string name)
		{
			// Only the display text is shortened; GetLink still returns the full path from _names,
			// so a click reports the real file.
			return name.Replace(_myDocs, Localization.MyDocs);
		}

		protected override string GetLink(int index)
		{
			// The index follows the row order from GetItems, which has one row per entry in
			// _names.
			return _names[index];
		}

		internal class StringLinkItem : IListItem
		{
			private readonly int _height;
			private readonly string _link;
			private readonly Font _font;
			private readonly Color _color;

			public int Height
			{
				get { return _height; }
			}

			public void Render(Graphics g, Rectangle rect, HoverState state)
			{
				if (state == HoverState.Hovered)
				{
					// Hovered rows use a temporary underlined copy of the font, disposed after
					// drawing; the shared font passed in is not disposed here.
					using (Font font = new Font(_font, FontStyle.Underline))
					{
						Render(g, _link, font, rect, _color);
					}
				}
				else
				{
					Render(g, _link, _font, rect, _color);
				}
			}

			private void Render(Graphics g , string s, Font f, Rectangle r, Color c)
			{
				// PathEllipsis shortens long paths in the middle so they fit the row width.
				TextRenderer.DrawText(g, s, f, r, c, TextFormatFlags.PathEllipsis);
			}

			public StringLinkItem(string link, int height, Font font, Color color)
			{
				_height = height;
				_link = link;
				_font = font;
				_color = color;
			}
		}
		#endregion

	}
}
