using System;
using System.Drawing;

namespace Elsalix.PowerView.Controls
{
    /// <summary>
    /// Asks the handler for the icon of one cell; the handler sets Image. Image stays null (no
    /// icon) when no handler answers.
    /// </summary>
    public class CellIconNeededEventArgs : EventArgs
    {
        private readonly int _rowIndex;
        private readonly int _columnIndex;
        private Image _image;

        public CellIconNeededEventArgs(int rowIndex, int columnIndex)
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

        public Image Image
        {
            get { return _image; }
            set { _image = value; }
        }
    }
}
