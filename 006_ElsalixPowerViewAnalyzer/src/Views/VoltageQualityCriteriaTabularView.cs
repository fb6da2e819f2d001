/*
 * Base grid for editing voltage-quality criteria, with sorting and filtering turned off. It
 * accepts every record and data node type. The context menu offers "Add row", which subclasses
 * implement, and a delete entry when cells are selected. On each cell paint, ShouldDisableCell
 * decides whether the cell is read-only and grayed.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Elsalix.PowerView.Common.Fourier;
using Elsalix.PowerView.PQ;
using Elsalix.PowerView.Presentation;

namespace Elsalix.PowerView.Analyzer.Views
{
    abstract class VoltageQualityCriteriaTabularView<T> : SortedFilteredGridView<T> where T : ISupportDataGridInfo, new()
    {
        private readonly Func<IPQCriteriaProvider> _providerGetter;

        /// <summary>
        /// The getter is invoked on every read, so a replaced provider is picked up. The
        /// parameterless constructor leaves the getter unset.
        /// </summary>
        public IPQCriteriaProvider CriteriaProvider { get { return _providerGetter.Invoke(); } }

        protected override bool AllowSorting
        {
            get { return false; }
        }

        protected override bool AllowFiltering
        {
            get { return false; }
        }

        public override bool IsDataSupported(DataNodeType dataNodeType)
        {
            return true;
        }

        public override bool IsRecordSupported(IDataNodeView recordDataNode)
        {
            return true;
        }

        public VoltageQualityCriteriaTabularView(Control ctrl, Func<IPQCriteriaProvider> providerGetter)
        {
            // The getter is stored before the grid control is attached.
            _providerGetter = providerGetter;
            SetSupportedGuiControl(ctrl);
        }

        public VoltageQualityCriteriaTabularView()
        {
            
        }

        protected override void AppendMenuItems(ContextMenuStrip contextMenuStrip)
        {
            contextMenuStrip.Items.Add("Add row", null, ContextMenu_AddRowMenuItemClicked);
            // "Delete selected rows" is offered only while at least one cell is selected.
            if (_dataGridView.SelectedCells.Count > 0)
            {
                contextMenuStrip.Items.Add("Delete selected rows", null, ContextMenu_DeleteRowMenuItemClicked);
            }
        }

        protected override void AttachHandlers()
        {
            base.AttachHandlers();
            _dataGridView.CellValueChanged += _dataGridView_CellValueChanged;
            _dataGridView.CellPainting += _dataGridView_CellPainting;
        }

        protected override void DetachHandlers()
        {
            // Handlers are detached in the reverse order of AttachHandlers.
            _dataGridView.CellPainting -= _dataGridView_CellPainting;
            _dataGridView.CellValueChanged -= _dataGridView_CellValueChanged;
            base.DetachHandlers();
        }

        private void _dataGridView_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // An edit in the first column of any row below the top one repaints that row, so
            // CellPainting re-evaluates which of its cells are disabled.
            if (e.ColumnIndex == 0 && e.RowIndex > 0)
            {
                _dataGridView.InvalidateRow(e.RowIndex);
            }
        }

        private void _dataGridView_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            // Header cells, which have a negative index, are skipped. So are rows whose bound item
            // is not an ObjectView<T>.
            if(e.RowIndex >=0 && e.ColumnIndex >=0)
            {
                object b = _dataGridView.Rows[e.RowIndex].DataBoundItem;
                if (b == null || !(b is Common.ObjectView<T>))
                    return;
          
                var c = (Common.ObjectView<T>) b;

                bool disableCell = ShouldDisableCell(e, c.Object);
                var cell = _dataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex];

                // ReadOnly and the text color change only when the disabled state differs. For
                // example, a cell that becomes disabled turns read-only with GrayText, and one
                // that is enabled again goes back to ControlText.
                if (cell.ReadOnly != disableCell)
                {
                    cell.ReadOnly = disableCell;
                    cell.Style.ForeColor = disableCell ? SystemColors.GrayText : SystemColors.ControlText;
                }
            }
        }

        protected virtual bool ShouldDisableCell(DataGridViewCellPaintingEventArgs e, T t)
        {
            // By default no cell is disabled.
            return false;
        }

        protected virtual void ContextMenu_DeleteRowMenuItemClicked(object sender, EventArgs e) 
        {
            var rowsToDelete = new List<DataGridViewRow>();
            // Rows are copied first because removing them changes SelectedRows while it is being
            // enumerated.
            foreach (DataGridViewRow r in _dataGridView.SelectedRows)
            {
                rowsToDelete.Add(r);
            }

            foreach (DataGridViewRow r in rowsToDelete)
            {
                _dataGridView.Rows.Remove(r);
            }
        }

        protected override void InitInternal()
        {
            base.InitInternal();
        }
        

        /// <summary>
        /// Each subclass decides what a new row contains.
        /// </summary>
        protected abstract void ContextMenu_AddRowMenuItemClicked(object sender, EventArgs e);

        public override string Text
        {
            get { return Localization.GetString("ViewEn50160Tabular"); }
        }

        public override string Name
        {
            get { return Localization.GetInvariantString("ViewEn50160Tabular"); }
        }

        public override int SortOrder
        {
            get { return 1; }
        }

        public override int FocusPriority
        {
            get { return 1; }
        }
    }
}
