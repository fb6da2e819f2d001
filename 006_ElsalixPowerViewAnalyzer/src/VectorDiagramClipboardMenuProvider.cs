/*
 * Adds "copy as bitmap" and "copy as metafile" commands for a vector symmetry diagram to a menu
 * and a toolbar. Both handlers ask the diagram to paint itself through PrintToGraphics, using its
 * client rectangle as the bounds. The painted result goes to the clipboard, either as a 24-bit
 * bitmap or through MetafileHelper.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using Elsalix.PowerView.Analyzer.Views;
using Elsalix.PowerView.Common;
using Elsalix.PowerView.Presentation;

namespace Elsalix.PowerView.Analyzer
{
	internal class VectorDiagramClipboardMenuProvider : IClipboardMenuProvider
	{
		private readonly VectorSymmetryDiagram _vectorDiagram;

		public VectorDiagramClipboardMenuProvider(VectorSymmetryDiagram vectorDiagram)
		{
			_vectorDiagram = vectorDiagram;
		}

		public bool SupportsClipboardMenu
		{
			get { return true; }
		}

		public void AppendMenuItems(ToolStripItemCollection menu)
		{
			Keys copyKeys = Keys.C | Keys.Control;

			menu.Add(new ToolStripMenuItem(Localization.GetString("ChartCopyAsBitmap"), Properties.Resources.CopyHS
				, ChartCopyAsBitmapMenu_Click, copyKeys));

			menu.Add(new ToolStripMenuItem(Localization.GetString("ChartCopyAsMetafile"), Properties.Resources.CopyHS
				, ChartCopyAsMetafileMenu_Click, copyKeys | Keys.Shift));
		}

		public void AppendToolbarItems(ToolStripItemCollection toolbar)
		{
			toolbar.Add(new ToolStripButton(Localization.GetString("ChartCopyAsBitmap"), Properties.Resources.CopyHS, ChartCopyAsBitmapMenu_Click));
			toolbar.Add(new ToolStripButton(Localization.GetString("ChartCopyAsMetafile"), Properties.Resources.CopyHS, ChartCopyAsMetafileMenu_Click));
		}

		private void ChartCopyAsBitmapMenu_Click(Object sender, EventArgs e)
		{
			var size = _vectorDiagram.ClientRectangle;

			// The bitmap has the diagram's client size in a 24-bit RGB format, so it has no alpha
			// channel.
			using (Bitmap bitmap = new Bitmap(size.Width,
											  _vectorDiagram.ClientRectangle.Height,
											  PixelFormat.Format24bppRgb))
			{
				using (Graphics graphics = Graphics.FromImage(bitmap))
				{
					// The Graphics is disposed before the clipboard call, so all drawing is
					// finished when the image is copied.
					_vectorDiagram.PrintToGraphics(graphics, _vectorDiagram.ClientRectangle);
				}

				// The image is placed on the clipboard while the bitmap is still alive; the using
				// block disposes it afterwards.
				Clipboard.SetImage(bitmap);
			}
		}

		private void ChartCopyAsMetafileMenu_Click(Object sender, EventArgs e)
		{
			using (MetafileHelper helper = new MetafileHelper(_vectorDiagram))
			{
				// The helper supplies the drawing surface, then copies the result to the clipboard
				// before it is disposed.
				_vectorDiagram.PrintToGraphics(helper.Graphics, _vectorDiagram.ClientRectangle);
				helper.CopyToClipboard();
			}
		}
	}
}
