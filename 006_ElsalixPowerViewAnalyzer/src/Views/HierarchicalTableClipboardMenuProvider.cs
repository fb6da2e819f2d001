/*
 * Copies a hierarchical table to the clipboard as tab-delimited text, from a menu or a toolbar.
 * The table is wrapped as an export table. For "copy cells" it is further limited to the stored
 * partial range, and TabDelimitedExport then writes it into a string that goes to the clipboard.
 */
using System;
using System.Windows.Forms;
using Elsalix.PowerView.Common;
using Elsalix.PowerView.Presentation;

namespace Elsalix.PowerView.Analyzer.Views
{
	public class HierarchicalTableClipboardMenuProvider : IClipboardMenuProvider
	{
		private readonly IHierarchicalTable _table;
		private readonly IPartialTableRange _partialRange;

		public HierarchicalTableClipboardMenuProvider(IHierarchicalTable table, IPartialTableRange partialRange)
		{
			_table = table;
			_partialRange = partialRange;
		}

		/// <summary>
		/// With no range given, the range is built from 0 and NumberOfRows and from 0 and
		/// NumberOfDataColumns, so "copy cells" covers the table's full extent.
		/// </summary>
		public HierarchicalTableClipboardMenuProvider(IHierarchicalTable table)
			: this(table, new PartialTableRange(0, table.NumberOfRows, 0, table.NumberOfDataColumns))
		{
		}

		public bool SupportsClipboardMenu
		{
			get { return true; }
		}

		public void AppendMenuItems(ToolStripItemCollection menu)
		{
			// Ctrl+C copies the stored range; Ctrl+Shift+C copies the whole table.
			menu.Add(new ToolStripMenuItem(Localization.GetString("TableCopyCellMenu"), Properties.Resources.TableRowSelectedHS, TableCopyCellMenu_Click, Keys.C | Keys.Control));
			menu.Add(new ToolStripMenuItem(Localization.GetString("TableCopyEntireTableMenu"), Properties.Resources.TableAllSelectedHS, TableCopyEntireTableMenu_Click, Keys.C | Keys.Shift | Keys.Control));
		}

		public void AppendToolbarItems(ToolStripItemCollection toolbar)
		{
			toolbar.Add(new ToolStripButton(Localization.GetString("TableCopyCellMenu"), Properties.Resources.TableRowSelectedHS, TableCopyCellMenu_Click));
			toolbar.Add(new ToolStripButton(Localization.GetString("TableCopyEntireTableMenu"), Properties.Resources.TableAllSelectedHS, TableCopyEntireTableMenu_Click));
		}

		private void TableCopyCellMenu_Click(Object sender, EventArgs e)
		{
			CopyTable(true);
		}

		private void TableCopyEntireTableMenu_Click(Object sender, EventArgs e)
		{
			CopyTable(false);
		}

		private void CopyTable(bool selectedCellsOnly)
		{
			var exporter = new TabDelimitedExport();

			// The same unfiltered export table is used for the whole-table copy and as the source
			// of the partial copy.
			IExportTable simpleTable = new HierarchicalTableExportTable(_table, string.Empty);
			IExportTable transformTable = simpleTable;

			if (selectedCellsOnly)
				transformTable = new PartialExportTable(simpleTable, _partialRange);

			// The export is written into memory first, and the finished text is then put on the
			// clipboard in one call.
			using (System.IO.StringWriter sw = new System.IO.StringWriter())
			{
				exporter.TransformSingleTable(transformTable, sw);
				Clipboard.SetText(sw.ToString());
			}
		}
	}
}
