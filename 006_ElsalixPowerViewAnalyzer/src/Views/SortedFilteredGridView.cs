/*
 * Gives views a shared grid that shows a BindingList of rows, with its columns described by each
 * row's DataGridInfo. Update(dataNode) asks the subclass for the list and passes it to
 * Update(list). That method builds the columns from the first row (or a default instance), binds
 * the list through a BindingListView and a BindingSource, and applies a default ascending sort.
 * InitInternal needs the grid already set by SetSupportedGuiControl or GetDefaultGuiControl, since
 * it configures the grid and attaches the handlers. Nested classes turn the rows into export
 * tables, add copy-to-clipboard items, and print the grid into reports.
 */
namespace Elsalix.PowerView.Analyzer.Views
{
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Threading;
	using System.Windows.Forms;
	using System;
	using System.Drawing;

	using Elsalix.PowerView.Analyzer.Reports;
	using Elsalix.PowerView.Common;
	using Elsalix.PowerView.Controls;
	using Elsalix.PowerView.Presentation;
	using Elsalix.PowerView.PQ;

	using ReportPrinting;

	internal abstract class SortedFilteredGridView<T> : SingleView where T : ISupportDataGridInfo, new()
	{
		/// <summary>
		/// Cleared at the start of each Update(dataNode) and set again only when that call got a
		/// non-null list.
		/// </summary>
		private IDataNodeView _lastDataNode;

		protected DataGridView _dataGridView;
		/// <summary>
		/// Replaced on every update; the nested export and clipboard classes read it directly.
		/// </summary>
		protected BindingList<T> _listOfRows;

		protected ContextMenuStrip _contextMenu = new ContextMenuStrip();

		private SortedFilteredGridViewClipboardMenuProvider<T> _clipboard;
		/// <summary>
		/// Column count of the last layout. Columns are rebuilt only when a new DataGridInfo has a
		/// different count, so a layout with the same count keeps the existing columns.
		/// </summary>
		private int previousNumberOfColumns;

		protected abstract BindingList<T> GetLocalizedRowList(IDataNodeView dataNode);
		protected abstract bool AllowSorting { get; }
		protected abstract bool AllowFiltering { get; }

		/// <summary>
		/// Null after a null node or a null list; AlarmsView passes it into chart link requests.
		/// </summary>
		protected IDataNodeView LastDataNode
		{
			get { return this._lastDataNode; }
		}

		public override Control Control
		{
			get { return this._dataGridView; }
		}

		public override void Update(IDataNodeView dataNode)
		{
			// Cleared first, so ContainsData reads false after a null node or a null list.
			this._lastDataNode = null;

			if (dataNode == null)
			{
				return;
			}

			Log.DebugWriteLine(this, "UpdateSingleData begin");
			this._listOfRows = this.GetLocalizedRowList(dataNode); // Returns null if this type of data is not supported by the DataNode.

			if (this._listOfRows != null)
			{
				this._lastDataNode = dataNode;
			}

			// Called even with a null list. Update(list) then stores null and returns, so the grid
			// keeps its old columns and bound data.
			this.Update(this._listOfRows);
		}

		protected virtual DataGridInfo GetDataGridInfo(T instance)
		{
			return instance.DataGridInfo;
		}

		public virtual void Update(BindingList<T> localizedList)
		{
			this._listOfRows = localizedList;

			if (this._listOfRows == null)
			{
				return;
			}

			DataGridInfo theInfo = null;

			if (this._listOfRows.Count > 0)
			{
				theInfo = this.GetDataGridInfo(this._listOfRows[0]);
			}
			else
			{
				// With no rows, the layout comes from default(T) when T is a value type and from a
				// new instance otherwise, so an empty list still gets its columns.
				theInfo = this.GetDataGridInfo(default(T) != null ? default(T) : Activator.CreateInstance<T>());
			}

			this.CreateAndAddDataGridColumns(theInfo);

            Log.WriteLine(this, "Now binding to blw");
            // Each update binds a new BindingListView and a new BindingSource, and the default
            // sort below is set again on the new source.
            var blw = new BindingListView<T>(this._listOfRows);
            var newDataSource = new BindingSource();
            newDataSource.DataSource = blw;
			Log.WriteLine(this, "Now binding to datagridview");
            _dataGridView.DataSource = newDataSource;

			if (theInfo != null && this.AllowSorting)
			{
                // For example, a default sort column whose property name is Start gives the sort
                // string "Start ASC".
                newDataSource.Sort = theInfo.DefaultColumnForSorting.PropertyName + " ASC";
			}

			Log.WriteLine(this, "Now invalidating");
			this._dataGridView.Invalidate();
            // Column resizing is queued on GuiThreadQueue rather than run here, so it happens
            // after this method has bound and invalidated the grid.
            GuiThreadQueue.Add(new ThreadStart(this._dataGridView.AutoResizeColumns));

			Log.WriteLine(this, "Done");
		}

		public override void SetSupportedGuiControl(Control control)
		{
			this._dataGridView = (DataGridView)control;
		}

		public override bool ContainsData
		{
			get
			{
				// True only with a bound node and at least one row; an empty list gives false, and
				// the report component then adds nothing.
				return this._lastDataNode != null && this._listOfRows != null && this._listOfRows.Count > 0;
			}
		}

		protected override void InitInternal()
		{
			// An empty list and the clipboard provider exist from init on, and every line below
			// dereferences _dataGridView.
			this._listOfRows = new BindingList<T>();
			this._clipboard = new SortedFilteredGridViewBaseClipboardMenuProvider<T>(this);

			this._dataGridView.AllowUserToAddRows = false;
			this._dataGridView.AllowUserToDeleteRows = false;
			// Columns come only from CreateAndAddDataGridColumns, never from the bound properties.
			this._dataGridView.AutoGenerateColumns = false;
			this._dataGridView.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.DisplayedCells;
			this._dataGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.EnableResizing;
			this._dataGridView.AllowUserToResizeRows = false;
			this._dataGridView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;

			this.AttachHandlers();

			if (Utility.IsVistaGui)
			{
				this._dataGridView.AlternatingRowsDefaultCellStyle.BackColor = Color.FromArgb(224, 245, 254);
			}
			else
			{
				this._dataGridView.AlternatingRowsDefaultCellStyle.BackColor = Color.WhiteSmoke;
				this._dataGridView.AlternatingRowsDefaultCellStyle.ForeColor = Color.Black;
			}
		}

		private void CreateAndAddDataGridColumns(DataGridInfo dataGridInfo)
		{
			// A layout that drops a column, such as AlarmsView without AlarmType, changes the
			// count and triggers a full rebuild with the current sorting and filtering flags.
			if (dataGridInfo.Count != this.previousNumberOfColumns)
			{
				this.previousNumberOfColumns = dataGridInfo.Count;
				this._dataGridView.Columns.Clear();
                DataGridInfoColumnProvider columnProvider = new DataGridInfoColumnProvider(dataGridInfo);
                columnProvider.AllowFiltering = this.AllowFiltering;
                columnProvider.AllowSorting = this.AllowSorting;
				var columns = columnProvider.CreateDataGridColumns();
				this._dataGridView.Columns.AddRange(columns);
			}
		}

		protected virtual void AttachHandlers()
		{
			if (_dataGridView != null)
			{
				this._dataGridView.CellFormatting += this.dataGridView_CellFormatting;
				this._dataGridView.MouseDown += this.dataGridView_MouseDown;
				this._dataGridView.ColumnHeaderMouseClick += this.dataGridView_ColumnHeaderMouseClick;
                this._dataGridView.DataError += _dataGridView_DataError;
            }
        }

        private void _dataGridView_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            Log.WriteException(this, string.Format("Row:{0},Col:{1}", e.RowIndex, e.ColumnIndex), e.Exception);
            // The cell position is logged, and then the grid rethrows the exception instead of
            // swallowing it.
            e.ThrowException = true;
        }

		protected virtual void DetachHandlers()
		{
			if (_dataGridView != null)
			{
				this._dataGridView.CellFormatting -= this.dataGridView_CellFormatting;
				this._dataGridView.MouseDown -= this.dataGridView_MouseDown;
				this._dataGridView.ColumnHeaderMouseClick -= this.dataGridView_ColumnHeaderMouseClick;
				this._dataGridView.DataError -= _dataGridView_DataError;
			}
		}

		private void dataGridView_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
		{
			// Only filter header cells from DataGridInfoColumnProvider react to the click; other
			// header cells are ignored.
			var header = this._dataGridView.Columns[e.ColumnIndex].HeaderCell as DataGridInfoColumnProvider.FilterColumnHeaderCell;
			if (header != null)
			{
				header.OnHeaderMouseClick(e);
			}
		}

		private void dataGridView_MouseDown(object sender, MouseEventArgs e)
		{
			DataGridView.HitTestInfo info = this._dataGridView.HitTest(e.X, e.Y);

			if (e.Button == MouseButtons.Right)
			{
                // The hit test gives -1 for headers and empty space, so those right clicks keep
                // the current selection and only show the menu.
                if (info.RowIndex >= 0 && info.ColumnIndex >= 0 && !this._dataGridView.Rows[info.RowIndex].Cells[info.ColumnIndex].Selected)
				{
					// If right clicking on a cell that is not selected, we unselect all , then select that cell
					this._dataGridView.ClearSelection();
					this._dataGridView.Rows[info.RowIndex].Cells[info.ColumnIndex].Selected = true;
				}

				// The menu is rebuilt on each right click, so overrides such as AlarmsView can use
				// the selection of that moment.
				this._contextMenu.Items.Clear();
				this.AppendMenuItems(this._contextMenu);

				// Show the context menu
				this._contextMenu.Show(this._dataGridView, e.X, e.Y);
			}
		}

		protected virtual void AppendMenuItems(ContextMenuStrip contextMenuStrip)
		{
			this._clipboard.AppendMenuItems(contextMenuStrip.Items);
		}

		protected override void Dispose(bool disposing)
		{
            // Handlers are removed before base disposal whether or not disposing is true; the null
            // check in DetachHandlers covers a view whose grid was never set.
            this.DetachHandlers();
			base.Dispose(disposing);
		}

		private void dataGridView_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
		{
			if (e.Value is DateTime)
			{
				var dt = (DateTime)e.Value;
				// Only the displayed text changes here; the bound row keeps its DateTime, so
				// sorting and exports still see the raw value.
				if (dt == DateTime.MaxValue || dt == DateTime.MinValue || dt == UnixTime.MinUnixDateTime)
				{
					// Does never end
					e.Value = Localization.EventDidNotEnd;
				}
			}
			else if (e.Value is double)
			{
				var d = (double)e.Value;
				if (Double.IsNaN(d))
				{
					// NaN doubles show as three dashes; all other values keep the grid's default
					// formatting.
					e.Value = "---";
				}
			}
		}

		public override Control GetDefaultGuiControl()
		{
			// The new grid is stored as this view's control, ready for InitInternal to configure.
			var dgv = new DataGridView();
			this.SetSupportedGuiControl(dgv);
			return dgv;
		}

		public override IClipboardMenuProvider ClipboardMenuProvider
		{
			get
			{
				return this._clipboard;
			}
		}

		/// <summary>
		/// Takes one snapshot of all rows in list order for each column. By default it ignores the
		/// grid's current sort and filter. The layout comes from the first row, so an empty list gives
		/// zero columns.
		/// </summary>
		public class SortedFilteredGridViewExportData<Texp> : IExportTable where Texp : ISupportDataGridInfo, new()
		{
			private readonly string _name;
			private readonly List<IExportColumn> _columns;

			public SortedFilteredGridViewExportData(SortedFilteredGridView<Texp> parent)
				: this(parent, false)
			{
			}

			public SortedFilteredGridViewExportData(SortedFilteredGridView<Texp> parent, bool useDisplayedRows)
			{
				this._name = parent.Text;
				this._columns = new List<IExportColumn>();

				if (parent._listOfRows == null || parent._listOfRows.Count == 0)
				{
					return; // Nothing to export
				}

				// The layout is read from the first row's own DataGridInfo, not from
				// GetDataGridInfo, so columns a subclass removes from the grid, such as AlarmType,
				// are still exported.
				var columnInfos = parent._listOfRows[0].DataGridInfo;
				// Displayed rows follow the grid's current sort and filter; otherwise the rows
				// come in list order.
				IList<Texp> rows = useDisplayedRows ? GetDisplayedRows(parent) : parent._listOfRows;
				var actualRowCount = rows.Count;

				for (int colIndex = 0; colIndex < columnInfos.Count; colIndex++)
				{
					var gridInfo = columnInfos[colIndex];
					var propertyName = gridInfo.PropertyName;
					// Values are filled one column at a time; for example, 3 rows and 4 columns
					// give four arrays of three values each.
					var dataRows = new object[actualRowCount];
					for (int rowIndex = 0; rowIndex < dataRows.Length; rowIndex++)
					{
						dataRows[rowIndex] = PropertyAccessorCache.GetValue(rows[rowIndex], propertyName);
					}

					this._columns.Add(new ExportColumn(columnInfos[colIndex], dataRows));
				}
			}

			private static IList<Texp> GetDisplayedRows(SortedFilteredGridView<Texp> parent)
			{
				var rows = new List<Texp>();
				foreach (DataGridViewRow row in parent._dataGridView.Rows)
				{
					// The grid is bound to a BindingListView, whose rows wrap the list items.
					var item = row.DataBoundItem as ObjectView<Texp>;
					// Grid rows not bound to an ObjectView are skipped.
					if (item != null)
					{
						rows.Add(item.Object);
					}
				}
				return rows;
			}

			public string Name
			{
				get { return this._name; }
			}

			public IList<IExportColumn> Columns
			{
				get { return this._columns; }
			}
		}

		public abstract class SortedFilteredGridViewClipboardMenuProvider<T2> : IClipboardMenuProvider, IViewMenuProvider where T2 : ISupportDataGridInfo, new()
		{
			private readonly SortedFilteredGridView<T2> _parent;

			public SortedFilteredGridViewClipboardMenuProvider(SortedFilteredGridView<T2> parent)
			{
				this._parent = parent;
			}

			protected abstract bool CanCopyIndividualCells { get; }
			protected abstract IExportTable GetExportTable();

			protected virtual IExportTable GetDisplayedExportTable()
			{
				return this.GetExportTable();
			}

			protected SortedFilteredGridView<T2> ParentView
			{
				get { return this._parent; }
			}

			public bool SupportsClipboardMenu
			{
				get { return true; }
			}

			public void AppendMenuItems(ToolStripItemCollection menu)
			{
				// The first item added gets Ctrl+C. When the cell copy item is present, the
				// entire-table item moves to Ctrl+Shift+C.
				Keys mixedKeyCodes = Keys.Control | Keys.C;

				if (this.CanCopyIndividualCells)
				{
					menu.Add(new ToolStripMenuItem(Localization.GetString("TableCopyCellMenu"), Elsalix.PowerView.Analyzer.Properties.Resources.TableRowSelectedHS,
						new EventHandler(this.TableCopyCellMenu_Click), mixedKeyCodes));
					mixedKeyCodes |= Keys.Shift;
				}

				menu.Add(new ToolStripMenuItem(Localization.GetString("TableCopyEntireTableMenu"), Elsalix.PowerView.Analyzer.Properties.Resources.TableAllSelectedHS,
					new EventHandler(this.TableCopyEntireTableMenu_Click), mixedKeyCodes));
			}

			public void AppendToolbarItems(ToolStripItemCollection toolbar)
			{
				// Toolbar buttons carry no shortcut keys.
				if (this.CanCopyIndividualCells)
				{
					toolbar.Add(new ToolStripButton(Localization.GetString("TableCopyCellMenu"), Elsalix.PowerView.Analyzer.Properties.Resources.TableRowSelectedHS,
						new EventHandler(this.TableCopyCellMenu_Click)));
				}

				toolbar.Add(new ToolStripButton(Localization.GetString("TableCopyEntireTableMenu"), Elsalix.PowerView.Analyzer.Properties.Resources.TableAllSelectedHS,
					new EventHandler(this.TableCopyEntireTableMenu_Click)));
			}

			private void TableCopyCellMenu_Click(object sender, EventArgs e)
			{
				var dgv = this._parent._dataGridView;

				// With no selected cell, nothing is copied and the clipboard is left as it was.
				if (dgv.SelectedCells.Count == 0)
				{
					return;
				}

				// The selection range is applied to the export table in displayed order, so it cuts out rows and
				// columns by grid position.
				var exportTable = new PartialExportTable(this.GetDisplayedExportTable(), new DataGridViewSelectionRange(dgv));

				// The table is written as tab-delimited text to a string and then put on the
				// clipboard as Unicode text.
				var exporter = new TabDelimitedExport();
				using (var tw = new System.IO.StringWriter())
				{
					exporter.TransformSingleTable(exportTable, tw);
					Clipboard.SetText(tw.ToString(), TextDataFormat.UnicodeText);
				}
			}

			private void TableCopyEntireTableMenu_Click(object sender, EventArgs e)
			{
				var exporter = new TabDelimitedExport();
				using (var tw = new System.IO.StringWriter())
				{
					// Copies every row through GetExportTable, so the grid's selection plays no
					// part and the base provider gives list order.
					exporter.TransformSingleTable(this.GetExportTable(), tw);
					Clipboard.SetText(tw.ToString(), TextDataFormat.UnicodeText);
				}
			}
		}

		public class SortedFilteredGridViewBaseClipboardMenuProvider<T1> : SortedFilteredGridViewClipboardMenuProvider<T1> where T1 : ISupportDataGridInfo, new()
		{
			public SortedFilteredGridViewBaseClipboardMenuProvider(SortedFilteredGridView<T1> parent)
				: base(parent)
			{
			}

			protected override IExportTable GetExportTable()
			{
				// Full table in list order, used for copying the entire table.
				return new SortedFilteredGridViewExportData<T1>(this.ParentView);
			}

			protected override IExportTable GetDisplayedExportTable()
			{
				// Rows in grid order, so selection positions from the grid match rows of this
				// table.
				return new SortedFilteredGridViewExportData<T1>(this.ParentView, true);
			}

			protected override bool CanCopyIndividualCells
			{
				get { return true; }
			}
		}

		public class SortedFilteredGridViewReportComponent<T3> : ISimpleReportComponent where T3 : ISupportDataGridInfo, new()
		{
			private readonly SortedFilteredGridView<T3> _parent;

			public SortedFilteredGridViewReportComponent(SortedFilteredGridView<T3> parent)
			{
				this._parent = parent;
			}

			public virtual string Name
			{
				get { return this._parent.Text; }
			}

			public virtual bool IsRecordSupported(IDataNodeView recordNode)
			{
				return this._parent.IsRecordSupported(recordNode);
			}

			public virtual bool ShouldIncludeByDefault
			{
				get { return true; }
			}

			public virtual void AppendComponent(PrintReportBuilder reportBuilder)
			{
				// A view with no bound node or no rows adds nothing, not even its heading.
				if (!this._parent.ContainsData)
				{
					return;
				}

				reportBuilder.AddText(Name, TextStyle.Heading1);

				// The printed table is built from the grid control rather than from the row list.
				IHierarchicalTable theTable = new DataGridViewHierarchicalTable(_parent._dataGridView);
				IHierarchicalTableRenderer renderer = new SimpleHierarchicalTableRenderer();
				IHierarchicalTableCalculator calculator = new HierarchicalTableCalculator(theTable, renderer);
				SectionHierachicalTable reportTable = new SectionHierachicalTable(theTable, renderer, calculator);
				reportTable.WrapShortTables = false;
				reportBuilder.AddSection(reportTable);
			}

			public virtual int ComponentPrintOrder
			{
				// Reports order components by the parent view's SortOrder.
				get { return this._parent.SortOrder; }
			}
		}
	}
}
