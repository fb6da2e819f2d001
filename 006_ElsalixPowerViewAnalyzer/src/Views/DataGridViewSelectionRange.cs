/*
 * Reduces a set of selected grid cells to the smallest rectangle of rows and columns that holds
 * them all, for use as a partial table range. Rows map to the row bounds and columns to the column
 * bounds. When row headers are shown, both column bounds are shifted up by one.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Elsalix.PowerView.Common;

namespace Elsalix.PowerView.Analyzer.Views
{
	public class DataGridViewSelectionRange : IPartialTableRange
	{
		private readonly int _endMeasIdx;
		private readonly int _endTimeIdx;
		private readonly int _startMeasIdx;
		private readonly int _startTimeIdx;

		public DataGridViewSelectionRange(IEnumerable selectedCells, bool rowHeadersVisible)
		{
			IEnumerable<DataGridViewCell> cellEnumeration = selectedCells.Cast<DataGridViewCell>();
			DataGridViewCell firstCell = cellEnumeration.FirstOrDefault();
			// An empty selection returns early and leaves all four bounds at 0.
			if (firstCell == null)
				return;

			_startMeasIdx = firstCell.ColumnIndex;
			_endMeasIdx = _startMeasIdx;
			_startTimeIdx = firstCell.RowIndex;
			_endTimeIdx = _startTimeIdx;

			// The loop builds a bounding box, so a scattered selection gives its enclosing
			// rectangle. For example, cells at (row 2, col 1) and (row 5, col 3) give rows 2–5 and
			// cols 1–3.
			foreach (DataGridViewCell singleCell in cellEnumeration)
			{
				if (singleCell.RowIndex < _startTimeIdx) _startTimeIdx = singleCell.RowIndex;
				if (singleCell.RowIndex > _endTimeIdx) _endTimeIdx = singleCell.RowIndex;

				if (singleCell.ColumnIndex < _startMeasIdx) _startMeasIdx = singleCell.ColumnIndex;
				if (singleCell.ColumnIndex > _endMeasIdx) _endMeasIdx = singleCell.ColumnIndex;
			}

			//if tableControl has row headers, add one to end and start columns
			if (rowHeadersVisible)
			{
				// With row headers visible, cols 1–3 become 2–4.
				_startMeasIdx++;
				_endMeasIdx++;
			}
		}

		/// <summary>
		/// Reads both the selection and the header visibility from the grid itself.
		/// </summary>
		public DataGridViewSelectionRange(DataGridView dataGridView)
			: this(dataGridView.SelectedCells, dataGridView.RowHeadersVisible)
		{
		}

		public int EndCol
		{
			get { return _endMeasIdx; }
		}

		public int EndRow
		{
			get { return _endTimeIdx; }
		}

		public int StartCol
		{
			get { return _startMeasIdx; }
		}

		public int StartRow
		{
			get { return _startTimeIdx; }
		}

		public override string ToString()
		{
			return "[Row: " + _startTimeIdx + " to " + _endTimeIdx + "], [Col: " + _startMeasIdx + " to " + _endMeasIdx + "]";
		}
	}

}
