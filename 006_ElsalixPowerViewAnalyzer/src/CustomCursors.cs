/*
 * Loads cursor bitmaps from the assembly resources by name and turns them into cursors, keeping
 * each one in a shared cache so that later requests for the same name reuse the cursor already
 * built.
 */
using System.Windows.Forms;
using System.Drawing;
using Elsalix.PowerView.Analyzer.Properties;
using Elsalix.PowerView.Common;

namespace Elsalix.PowerView.Analyzer
{
	/// <summary> 
	/// Provides access to custom cursors.
	/// </summary>
	public static class CustomCursors
	{

		private static Cursor CreateIcon(string id, int xHotspot, int yHotspot)
		{
			Bitmap bitmap = Resources.ResourceManager.GetObject(id) as Bitmap;

			return Utility.CreateCursor(bitmap, xHotspot, yHotspot);
		}

		public static Cursor GetIcon(string id)
		{
			Cursor cursor = CursorCache.Get(id);

			if (cursor == null)
			{
				// Every cursor made through this path gets the hotspot (5, 5).
				cursor = CreateIcon(id, 5, 5);
				CursorCache.Add(id, cursor);
			}

			return cursor;
		}

		public static Cursor ZoomIcon
		{
			get { return GetIcon("ZoomIcon"); }
		}

		public static Cursor PanIcon
		{
			get { return GetIcon("PanIcon"); }
		}
	}
}
