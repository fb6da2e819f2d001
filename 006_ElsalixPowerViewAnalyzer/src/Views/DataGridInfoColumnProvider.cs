namespace Elsalix.PowerView.Analyzer.Views
{
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Drawing;
	using System.Linq;
	using System.Windows.Forms;
	using System.Windows.Forms.VisualStyles;

	using Elsalix.PowerView.Common;
	using Elsalix.PowerView.Presentation;

	/// <summary>
	/// Builds the grid columns of a DataGridInfo: header text, bound property, alignment and format
	/// from each column info; a column is read-only unless Editable, and a combo box column for
	/// DropDownList. Sort and Filter of a column count only where the provider allows them. A
	/// filtered column gets a drop-down button in its header that lists the column's values and
	/// sets the filter of the grid's BindingSource.
	/// </summary>
	internal class DataGridInfoColumnProvider
	{
		private readonly DataGridInfo _dataGridInfo;

		public DataGridInfoColumnProvider(DataGridInfo dataGridInfo)
		{
			this._dataGridInfo = dataGridInfo;
		}

		public bool AllowFiltering { get; set; }

		public bool AllowSorting { get; set; }

		public DataGridViewColumn[] CreateDataGridColumns()
		{
			return this._dataGridInfo.Select(info => this.CreateColumn(info)).ToArray();
		}

		private DataGridViewColumn CreateColumn(IDataColumnInfo info)
		{
			DataGridViewColumn column;
			if ((info.Options & ColumnInfoOptions.DropDownList) != 0)
			{
				var comboColumn = new DataGridViewComboBoxColumn();
				if (info.DropDownItems != null)
				{
					comboColumn.Items.AddRange(info.DropDownItems.ToArray());
				}
				column = comboColumn;
			}
			else
			{
				column = new DataGridViewTextBoxColumn();
			}

			// Named by its header text: a printed table (DataGridViewHierarchicalTable) heads each
			// column with its Name.
			column.Name = info.ColumnName;
			column.DataPropertyName = info.PropertyName;
			column.ReadOnly = (info.Options & ColumnInfoOptions.Editable) == 0;
			column.DefaultCellStyle.Alignment = GetAlignment(info.TextAlignment);
			if (info.TextFormat != null)
			{
				column.DefaultCellStyle.Format = info.TextFormat;
			}

			bool sortable = this.AllowSorting && (info.Options & ColumnInfoOptions.Sort) != 0;
			bool filterable = this.AllowFiltering && (info.Options & ColumnInfoOptions.Filter) != 0;
			if (filterable)
			{
				// The header cell sorts by itself, so that a click on its filter button does not
				// sort as well.
				column.SortMode = sortable ? DataGridViewColumnSortMode.Programmatic : DataGridViewColumnSortMode.NotSortable;
				column.HeaderCell = new FilterColumnHeaderCell(sortable);
			}
			else
			{
				column.SortMode = sortable ? DataGridViewColumnSortMode.Automatic : DataGridViewColumnSortMode.NotSortable;
			}
			// Set after the header cell, which holds the text.
			column.HeaderText = info.ColumnName;

			return column;
		}

		private static DataGridViewContentAlignment GetAlignment(FieldAlignment alignment)
		{
			switch (alignment)
			{
				case FieldAlignment.Center:
					return DataGridViewContentAlignment.MiddleCenter;
				case FieldAlignment.Right:
					return DataGridViewContentAlignment.MiddleRight;
				default:
					return DataGridViewContentAlignment.MiddleLeft;
			}
		}

		/// <summary>
		/// A column header with a drop-down button at its right end. The button opens a menu of the
		/// values in the column and "(All)"; choosing a value keeps only the rows with it, on top
		/// of the filters of the other columns. A click elsewhere on the header sorts, when the
		/// column is sortable.
		/// </summary>
		internal class FilterColumnHeaderCell : DataGridViewColumnHeaderCell
		{
			private const int ButtonWidth = 16;

			private readonly bool _sortable;

			public FilterColumnHeaderCell()
				: this(false)
			{
			}

			public FilterColumnHeaderCell(bool sortable)
			{
				this._sortable = sortable;
				// Keeps the header text clear of the button.
				this.Style.Padding = new Padding(0, 0, ButtonWidth + 2, 0);
			}

			public override object Clone()
			{
				var clone = new FilterColumnHeaderCell(this._sortable);
				clone.Value = this.Value;
				return clone;
			}

			private static BindingSource GetBindingSource(DataGridView grid)
			{
				return grid == null ? null : grid.DataSource as BindingSource;
			}

			/// <summary>
			/// The value this column is filtered on, null when it is not filtered.
			/// </summary>
			internal string CurrentFilterText
			{
				get
				{
					BindingSource source = GetBindingSource(this.DataGridView);
					string text;
					if (source == null || !BindingListView<object>.ParseFilter(source.Filter).TryGetValue(this.OwningColumn.DataPropertyName, out text))
					{
						return null;
					}
					return text;
				}
			}

			/// <summary>
			/// The distinct values of the rows now shown, in their first order.
			/// </summary>
			internal List<string> GetFilterTexts()
			{
				var texts = new List<string>();
				BindingSource source = GetBindingSource(this.DataGridView);
				if (source == null)
				{
					return texts;
				}

				PropertyDescriptor property = source.GetItemProperties(null).Find(this.OwningColumn.DataPropertyName, false);
				if (property == null)
				{
					return texts;
				}

				foreach (object row in source.List)
				{
					string text = BindingListView<object>.GetFilterText(property, row);
					if (!texts.Contains(text))
					{
						texts.Add(text);
					}
				}
				return texts;
			}

			/// <summary>
			/// Keeps only the rows whose value is the given text; null shows all rows again.
			/// </summary>
			internal void SetFilter(string text)
			{
				BindingSource source = GetBindingSource(this.DataGridView);
				if (source == null)
				{
					return;
				}

				var terms = BindingListView<object>.ParseFilter(source.Filter);
				if (text == null)
				{
					terms.Remove(this.OwningColumn.DataPropertyName);
				}
				else
				{
					terms[this.OwningColumn.DataPropertyName] = text;
				}
				source.Filter = BindingListView<object>.FormatFilter(terms);
			}

			private Rectangle GetButtonBounds(Rectangle cellBounds)
			{
				return new Rectangle(cellBounds.Right - ButtonWidth - 2, cellBounds.Top + (cellBounds.Height - ButtonWidth) / 2, ButtonWidth, ButtonWidth);
			}

			protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex,
				DataGridViewElementStates dataGridViewElementState, object value, object formattedValue, string errorText,
				DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
			{
				base.Paint(graphics, clipBounds, cellBounds, rowIndex, dataGridViewElementState, value, formattedValue, errorText,
					cellStyle, advancedBorderStyle, paintParts);

				Rectangle button = this.GetButtonBounds(cellBounds);
				if (ComboBoxRenderer.IsSupported)
				{
					ComboBoxRenderer.DrawDropDownButton(graphics, button, ComboBoxState.Normal);
				}
				else
				{
					ControlPaint.DrawComboButton(graphics, button, ButtonState.Normal);
				}

				// A filtered column shows a line under its button.
				if (this.CurrentFilterText != null)
				{
					graphics.DrawLine(SystemPens.Highlight, button.Left, button.Bottom, button.Right, button.Bottom);
				}
			}

			/// <summary>
			/// A click on the header, from the grid's ColumnHeaderMouseClick: Mono does not pass a
			/// header click on to the header cell's OnMouseClick.
			/// </summary>
			internal void OnHeaderMouseClick(DataGridViewCellMouseEventArgs e)
			{
				if (e.Button != MouseButtons.Left || this.DataGridView == null)
				{
					return;
				}

				Rectangle cellBounds = this.DataGridView.GetCellDisplayRectangle(e.ColumnIndex, -1, false);
				Rectangle button = this.GetButtonBounds(new Rectangle(0, 0, cellBounds.Width, cellBounds.Height));
				if (button.Contains(e.X, e.Y))
				{
					this.CreateFilterMenu().Show(this.DataGridView, cellBounds.Left, cellBounds.Bottom);
				}
				else if (this._sortable)
				{
					ListSortDirection direction = this.DataGridView.SortedColumn == this.OwningColumn && this.DataGridView.SortOrder == SortOrder.Ascending
						? ListSortDirection.Descending : ListSortDirection.Ascending;
					this.DataGridView.Sort(this.OwningColumn, direction);
				}
			}

			internal ContextMenuStrip CreateFilterMenu()
			{
				var menu = new ContextMenuStrip();
				string current = this.CurrentFilterText;

				var all = new ToolStripMenuItem(Localization.GetString("FilterAll"));
				all.Checked = current == null;
				all.Click += (sender, args) => this.SetFilter(null);
				menu.Items.Add(all);

				foreach (string text in this.GetFilterTexts())
				{
					string filterText = text;
					var item = new ToolStripMenuItem(string.IsNullOrEmpty(text) ? "---" : text);
					item.Checked = text == current;
					item.Click += (sender, args) => this.SetFilter(filterText);
					menu.Items.Add(item);
				}
				return menu;
			}
		}
	}
}
