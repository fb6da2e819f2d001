/*
 * Binds a VectorDiagram.Table to a DataGridView in virtual mode: each table cell becomes two grid
 * columns, a bold name column and a value column, and the grid asks for cell text on demand.
 * SetTable stores the table and rebuilds the columns and rows. The grid is read-only and
 * headerless, and its selection is cleared on every mouse press and selection change. Dispose
 * releases the bold font and the header renderer and detaches the handlers.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace Elsalix.PowerView.Controls
{
    /// <summary>
    /// Class that maintains a vector grid
    /// </summary>
    public class VectorGrid : IDisposable
    {
        /// <summary>
        /// Reference to the data grid wrapped by this class
        /// </summary>
        private readonly DataGridView _dataGridView;

        /// <summary>
        /// Bold font instance
        /// </summary>
        private Font _boldFont;

        /// <summary>
        /// Header renderer instance
        /// </summary>
        private HeaderTextRenderer _headerRenderer;

        /// <summary>
        /// Table shown by the grid; SetTable assigns it before Load adds any rows.
        /// </summary>
        private VectorDiagram.Table _table;

        /// <summary>
        /// Sets up the grid for read-only virtual display; the bold font created here is owned by
        /// this object until Dispose.
        /// </summary>
        public VectorGrid(DataGridView dataGridView)
        {
            _dataGridView = dataGridView;
            _dataGridView.VirtualMode = true;
            _dataGridView.RowHeadersVisible = false;
            _dataGridView.ColumnHeadersVisible = false;
            _dataGridView.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells;
            _dataGridView.AllowUserToAddRows = false;
            _dataGridView.AllowUserToDeleteRows = false;
            _dataGridView.AllowUserToOrderColumns = false;
            _dataGridView.AllowUserToResizeRows = false;
            _dataGridView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            _dataGridView.ReadOnly = true;
            _dataGridView.Font = SystemFonts.MessageBoxFont;

            _dataGridView.GridColor = Color.White;

            _boldFont = new Font(SystemFonts.MessageBoxFont, FontStyle.Bold);
            _headerRenderer = new HeaderTextRenderer(_boldFont, SystemColors.ControlText);

            AttachHandlers();
        }

        /// <summary>
        /// Replacing the table rebuilds all columns and rows from scratch.
        /// </summary>
        public void SetTable(VectorDiagram.Table table)
        {
            _table = table;
            Load();
        }

        private void AttachHandlers()
        {
            if (_dataGridView != null)
            {
                this._dataGridView.MouseDown += new MouseEventHandler(_dataGridView_MouseDown);
                this._dataGridView.SelectionChanged += new EventHandler(_dataGridView_SelectionChanged);

                this._dataGridView.CellValueNeeded += new DataGridViewCellValueEventHandler(_dataGridView_CellValueNeeded);
            }

            if (_headerRenderer != null)
            {
                _headerRenderer.ColumnHeaderTextNeeded += new EventHandler<CellTextNeededEventArgs>(_headerRenderer_ColumnHeaderTextNeeded);
            }
        }

        /// <summary>
        /// Removing a newly created delegate for the same method works, since delegate equality
        /// compares the target and the method.
        /// </summary>
        private void DetachHandlers()
        {
            if (_dataGridView != null)
            {
                this._dataGridView.MouseDown -= new MouseEventHandler(_dataGridView_MouseDown);
                this._dataGridView.SelectionChanged -= new EventHandler(_dataGridView_SelectionChanged);

                this._dataGridView.CellValueNeeded -= new DataGridViewCellValueEventHandler(_dataGridView_CellValueNeeded);
            }

            if (_headerRenderer != null)
            {
                _headerRenderer.ColumnHeaderTextNeeded -= new EventHandler<CellTextNeededEventArgs>(_headerRenderer_ColumnHeaderTextNeeded);
            }
        }

        /// <summary>
        /// Clicks and selection changes both clear the selection, so no row ever stays highlighted.
        /// </summary>
        private void _dataGridView_MouseDown(object sender, MouseEventArgs e)
        {
            DeselectAll();
        }

        private void _dataGridView_SelectionChanged(object sender, EventArgs e)
        {
            DeselectAll();
        }

        private void DeselectAll()
        {
            _dataGridView.ClearSelection();
        }

        private void _headerRenderer_ColumnHeaderTextNeeded(object sender, CellTextNeededEventArgs e)
        {
            if (e.ColumnIndex < 0 || e.RowIndex < 0)
                return;

            // Grid column c maps to table cell c / 2; even columns show the Name and odd ones the
            // Value. Example: column 3 gives the Value of cell 1.
            int realColIndex = e.ColumnIndex / 2;

            VectorDiagram.TableCell cell = _table[e.RowIndex][realColIndex];
            e.Text = (e.ColumnIndex % 2 == 0) ? cell.Name : cell.Value;
        }


        private void _dataGridView_CellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
        {
            if (e.ColumnIndex < 0 || e.RowIndex < 0)
                return;

            int realColIndex = e.ColumnIndex / 2;
            // Rows shorter than the widest row leave their extra columns blank. Example: a widest
            // row of 3 cells gives 6 columns, so a 2-cell row fills columns 0 to 3 and shows empty
            // text in 4 and 5.
            if (e.RowIndex >= _table.Count || realColIndex >= _table[e.RowIndex].Count)
            {
                e.Value = "";
                return;
            }

            VectorDiagram.TableCell cell = _table[e.RowIndex][realColIndex];
            e.Value = (e.ColumnIndex % 2 == 0) ? cell.Name : cell.Value;
        }

        /// <summary>
        /// Load the data to the grid
        /// </summary>
        private void Load()
        {
            // Clears both columns and rows before rebuilding; a table with no cells leaves the
            // grid with no columns and no rows.
            _dataGridView.Columns.Clear();
            _dataGridView.Rows.Clear();
            if (_table.NumberOfCols > 0)
            {
                int numberOfCols = _table.NumberOfCols;
                // Two grid columns per table column, with the bold font on the even (name)
                // columns.
                DataGridViewColumn[] columns = new DataGridViewColumn[numberOfCols * 2];
                for (int i = 0; i < numberOfCols * 2; ++i)
                {
                    DataGridViewTextBoxColumn col = new DataGridViewTextBoxColumn();
                    col.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
                    if (i % 2 == 0)
                    {
                        col.DefaultCellStyle.Font = _boldFont;
                    }
                    columns[i] = col;
                }

                this._dataGridView.Columns.AddRange(columns);

                if (_table.NumberOrRows > 0)
                    _dataGridView.Rows.Add(_table.NumberOrRows);
            }
            DeselectAll();
        }

        #region IDisposable Members

        /// <summary>
        /// Runs the disposing path directly.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }

        private void Dispose(Boolean disposing)
        {
            if (disposing)
            {
                if (_boldFont != null)
                    _boldFont.Dispose();
                if (_headerRenderer != null)
                    _headerRenderer.Dispose();
                DetachHandlers();
            }
        }

        #endregion
    }
}
