/*
 * Adds "copy as bitmap" and "copy as metafile" commands for a ChartFX chart to a context menu and
 * a toolbar. Both commands call the chart's Export with the matching format.
 */
using System;
using System.Windows.Forms;
using ChartFX.WinForms;
using Elsalix.PowerView.Analyzer.Views;
using Elsalix.PowerView.Presentation;

namespace Elsalix.PowerView.Analyzer
{
	internal class ChartClipboardMenuProvider : IClipboardMenuProvider
	{
		private readonly ChartData _chartData;

		public ChartClipboardMenuProvider(ChartData chartData)
		{
			_chartData = chartData;
		}

		public bool SupportsClipboardMenu
		{
			get { return true; }
		}

		public void AppendMenuItems(ToolStripItemCollection menu)
		{
			// Bitmap is bound to Ctrl+C; metafile adds Shift, giving Ctrl+Shift+C.
			Keys copyKeys = Keys.C | Keys.Control;

			menu.Add(new ToolStripMenuItem(Localization.GetString("ChartCopyAsBitmap"), Properties.Resources.CopyHS
				, ChartCopyAsBitmapMenu_Click, copyKeys));

			menu.Add(new ToolStripMenuItem(Localization.GetString("ChartCopyAsMetafile"), Properties.Resources.CopyHS
				, ChartCopyAsMetafileMenu_Click, copyKeys | Keys.Shift));
		}

		public void AppendToolbarItems(ToolStripItemCollection toolbar)
		{
			// Toolbar buttons run the same handlers but have no shortcut keys.
			toolbar.Add(new ToolStripButton(Localization.GetString("ChartCopyAsBitmap"), Properties.Resources.CopyHS, ChartCopyAsBitmapMenu_Click));
			toolbar.Add(new ToolStripButton(Localization.GetString("ChartCopyAsMetafile"), Properties.Resources.CopyHS, ChartCopyAsMetafileMenu_Click));
		}

		private void ChartCopyAsBitmapMenu_Click(Object sender, EventArgs e)
		{
			// No file or stream is passed; only the format is given to ChartFX Export.
			_chartData.Chart.Export(FileFormat.Bitmap);
		}

		private void ChartCopyAsMetafileMenu_Click(Object sender, EventArgs e)
		{
			_chartData.Chart.Export(FileFormat.Metafile);
		}
	}
}
