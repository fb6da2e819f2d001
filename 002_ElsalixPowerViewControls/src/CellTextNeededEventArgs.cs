using System;

namespace Elsalix.PowerView.Controls
{
    /// <summary>
    /// Asks the handler for the text of one cell; the handler sets Text. Text stays null when no
    /// handler answers.
    /// </summary>
    public class CellTextNeededEventArgs : EventArgs
    {
        private readonly int _rowIndex;
        private readonly int _columnIndex;
        private string _text;

        public CellTextNeededEventArgs(int rowIndex, int columnIndex)
        {
            _rowIndex = rowIndex;
            _columnIndex = columnIndex;
        }

        public int RowIndex
        {
            get { return _rowIndex; }
        }

        public int ColumnIndex
        {
            get { return _columnIndex; }
        }

        public string Text
        {
            get { return _text; }
            set { _text = value; }
        }
    }
}
