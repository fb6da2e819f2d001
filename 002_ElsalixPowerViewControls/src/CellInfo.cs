using System.Drawing;

namespace Elsalix.PowerView.Controls
{
    /// <summary>
    /// What an <see cref="ICustomRenderer"/> gets to draw one cell block of the
    /// <see cref="CustomGridView"/>: the first row and column of the block, its mouse state, its
    /// bounds on screen and the area that may be painted.
    /// </summary>
    public class CellInfo
    {
        private readonly int _rowIndex;
        private readonly int _columnIndex;
        private readonly CellState _state;
        private Rectangle _cellBounds;
        private readonly Rectangle _clipRectangle;

        public CellInfo(int rowIndex, int columnIndex, CellState state, Rectangle cellBounds, Rectangle clipRectangle)
        {
            _rowIndex = rowIndex;
            _columnIndex = columnIndex;
            _state = state;
            _cellBounds = cellBounds;
            _clipRectangle = clipRectangle;
        }

        /// <summary>
        /// First row of the block; for column header blocks the header sub-row.
        /// </summary>
        public int RowIndex
        {
            get { return _rowIndex; }
        }

        /// <summary>
        /// First column of the block; -1 is the top-left corner above the row headers.
        /// </summary>
        public int ColumnIndex
        {
            get { return _columnIndex; }
        }

        public CellState State
        {
            get { return _state; }
        }

        /// <summary>
        /// Bounds of the block in control coordinates, scrolling included.
        /// </summary>
        public Rectangle CellBounds
        {
            get { return _cellBounds; }
            set { _cellBounds = value; }
        }

        /// <summary>
        /// The part of the control that may be painted.
        /// </summary>
        public Rectangle ClipRectangle
        {
            get { return _clipRectangle; }
        }
    }
}
