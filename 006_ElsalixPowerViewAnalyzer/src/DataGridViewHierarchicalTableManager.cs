/*
 * Binds a caller-owned grid to a hierarchical table. The constructor sets the grid to read-only
 * virtual mode and hooks its events once. Each DisplayData call rebuilds the columns and header
 * renderers for a new table. The grid then pulls cell values, header texts and cell styles through
 * the handlers, which all read the shared _table field. Dispose unhooks those handlers.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Elsalix.PowerView.Common;
using Elsalix.PowerView.Controls;

namespace Elsalix.PowerView.Analyzer
{
    /// <summary>
    /// Shows a hierarchical table in a grid: its column header levels become spanned header
    /// cells, its leftmost row-header columns are frozen and drawn as headers, and the values are
    /// given in virtual mode. A cell formatter can style the data cells.
    /// </summary>
    public class DataGridViewHierarchicalTableManager : IDisposable
    {
        /// <summary>
        /// Styles the data cells of the displayed table, for example by phase.
        /// </summary>
        public interface ICellFormatter
        {
            /// <summary>
            /// Called only for cells that are neither row-header columns nor marked as headers by
            /// the table.
            /// </summary>
            void ApplyCellStyle(DataGridViewCellFormattingEventArgs e);
        }

        /// <summary>
        /// The grid is never disposed here, so the caller keeps owning it.
        /// </summary>
        private readonly CustomGridView _dataGridView;
        private readonly HeaderTextRenderer _headerRenderer;
        /// <summary>
        /// Read by every handler; null means the grid shows nothing, and the handlers then leave
        /// values and styles untouched.
        /// </summary>
        private IHierarchicalTable _table;
        private ICellFormatter _cellFormatter;
        /// <summary>
        /// Created on first use and kept until Dispose.
        /// </summary>
        private Font _headerFont;

        public DataGridViewHierarchicalTableManager(CustomGridView dataGridView)
        {
            _dataGridView = dataGridView;
            _headerRenderer = new HeaderTextRenderer(SystemFonts.MessageBoxFont, SystemColors.ControlText);
            _headerRenderer.ColumnHeaderTextNeeded += headerRenderer_ColumnHeaderTextNeeded;

            _dataGridView.VirtualMode = true;
            _dataGridView.ReadOnly = true;
            _dataGridView.AllowUserToAddRows = false;
            _dataGridView.AllowUserToDeleteRows = false;
            _dataGridView.AllowUserToResizeRows = false;
            _dataGridView.RowHeadersVisible = false;
            _dataGridView.CellValueNeeded += dataGridView_CellValueNeeded;
            _dataGridView.CellFormatting += dataGridView_CellFormatting;
        }

        public IHierarchicalTable Table
        {
            get { return _table; }
        }

        /// <summary>
        /// Replaces whatever the grid showed with the given table. A null formatter leaves the
        /// data cells in the grid's default style.
        /// </summary>
        public void DisplayData(IHierarchicalTable table, ICellFormatter cellFormatter)
        {
            _table = table;
            _cellFormatter = cellFormatter;

            // Rows, columns and header renderers are all dropped first, so a null table leaves an
            // empty grid.
            _dataGridView.RowCount = 0;
            _dataGridView.Columns.Clear();
            _dataGridView.ClearCustomRenderers();
            if (table == null)
                return;

            int columns = table.NumberOfDataColumns;
            int levels = table.NumberOfColumnHeaderLevels;
            for (int c = 0; c < columns; c++)
            {
                DataGridViewTextBoxColumn column = new DataGridViewTextBoxColumn();
                column.SortMode = DataGridViewColumnSortMode.NotSortable;
                column.ReadOnly = true;
                _dataGridView.Columns.Add(column);
            }

            // At least one header row is kept even when the table has no header levels, and the
            // covered array is never zero-sized.
            _dataGridView.ColumnHeadersRowSpan = Math.Max(1, levels);
            // Marks cells already inside an earlier spanned header. For example, a header at level
            // 0, column 0 spanning 2 rows and 2 columns covers [0..1, 0..1], so level 1 draws no
            // renderer at column 0.
            bool[,] covered = new bool[Math.Max(1, levels), Math.Max(1, columns)];
            for (int level = 0; level < levels; level++)
            {
                int col = 0;
                while (col < columns)
                {
                    // A span below 1 is taken as 1, so col always advances and the loop ends.
                    int columnSpan = Math.Max(1, table.GetColumnHeaderColumnSpan(level, col));
                    int rowSpan = Math.Max(1, table.GetColumnHeaderRowSpan(level, col));
                    if (!covered[level, col])
                    {
                        _dataGridView.SetColumnHeaderCellRenderer(level, col, rowSpan, columnSpan, _headerRenderer);
                        // Spans reaching past the last level or column are clipped to the grid.
                        for (int l = level; l < level + rowSpan && l < levels; l++)
                            for (int k = col; k < col + columnSpan && k < columns; k++)
                                covered[l, k] = true;
                    }
                    // Advances by the cell's own span even when it was covered.
                    col += columnSpan;
                }
            }

            // Bounded by the column count, so an oversized row-header count cannot index past the
            // columns.
            for (int c = 0; c < table.NumberOfLeftmostColumnsToUseAsRowHeaders && c < columns; c++)
            {
                _dataGridView.Columns[c].Frozen = true;
                _dataGridView.Columns[c].DefaultCellStyle.BackColor = SystemColors.Control;
            }

            // Set only after the columns exist. Headers are sized before the columns are fitted to
            // their contents.
            _dataGridView.RowCount = table.NumberOfRows;
            _dataGridView.AutoResizeCustomHeaders();
            _dataGridView.AutoResizeColumns(DataGridViewAutoSizeColumnsMode.AllCells);
        }

        private void headerRenderer_ColumnHeaderTextNeeded(object sender, CellTextNeededEventArgs e)
        {
            // The renderer's RowIndex is the header level.
            if (_table != null && e.ColumnIndex >= 0)
                e.Text = _table.GetColumnHeaderText(e.RowIndex, e.ColumnIndex);
        }

        private void dataGridView_CellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
        {
            // Value requests outside the table's bounds are left unanswered. GetTableValue takes
            // the column first.
            if (_table != null && e.RowIndex < _table.NumberOfRows && e.ColumnIndex < _table.NumberOfDataColumns)
                e.Value = _table.GetTableValue(e.ColumnIndex, e.RowIndex);
        }

        /// <summary>
        /// Row-header columns and cells that the table marks as headers keep the header look; the
        /// formatter styles the rest.
        /// </summary>
        private void dataGridView_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if (_table == null || e.RowIndex < 0 || e.ColumnIndex < 0)
                return;

            if (e.ColumnIndex < _table.NumberOfLeftmostColumnsToUseAsRowHeaders || _table.ShouldRenderCellAsHeader(e.ColumnIndex, e.RowIndex))
            {
                e.CellStyle.BackColor = SystemColors.Control;
                // A bold copy of the grid's font, made once and shared by all header cells.
                if (_headerFont == null)
                    _headerFont = new Font(_dataGridView.Font, FontStyle.Bold);
                e.CellStyle.Font = _headerFont;
            }
            else if (_cellFormatter != null)
            {
                _cellFormatter.ApplyCellStyle(e);
            }
        }

        public void Dispose()
        {
            // The handlers are unhooked before the renderer and the font are disposed.
            _headerRenderer.ColumnHeaderTextNeeded -= headerRenderer_ColumnHeaderTextNeeded;
            _dataGridView.CellValueNeeded -= dataGridView_CellValueNeeded;
            _dataGridView.CellFormatting -= dataGridView_CellFormatting;
            _headerRenderer.Dispose();
            if (_headerFont != null)
                _headerFont.Dispose();
        }
    }
}
