using System.Drawing;

namespace Elsalix.PowerView.Common
{
    /// <summary>
    /// Describes a title line that spans an entire row.
    /// </summary>
    public class TitleRow
    {
        private readonly int _row;

        /// <summary>
        /// The row that the header line is inserted before.
        /// </summary>
        public int Row { get { return _row; } }

        public TitleRow(int row, string text)
        {
            _row = row;
            _text = text;
        }

        private readonly string _text;

        /// <summary>
        /// The text of the header line.
        /// </summary>
        public string Text { get { return _text; } }
    }

    /// <summary>
    /// Various details about a particular cell in a particular <see cref="IHierarchicalTable"/>.
    /// </summary>
    public class CellInfo
    {
        public CellInfo(string text, RectangleF bounds, int headerLevel, int col, int row)
        {
            _text = text;
            _bounds = bounds;
            _headerLevel = headerLevel;
            _column = col;
            _row = row;
        }

        private readonly RectangleF _bounds;

        /// <summary>
        /// The cell boundary rectangle, as rendered by <see cref="IHierarchicalTableRenderer"/>
        /// </summary>
        public RectangleF Bounds { get { return _bounds; } }

        private readonly string _text;

        /// <summary>
        /// The cell text.
        /// </summary>
        public string Text { get { return _text; } }

        private readonly int _headerLevel;

        /// <summary>
        /// For cells in the header, the header level. Otherwise -1.
        /// </summary>
        public int HeaderLevel { get { return _headerLevel; } }

        private readonly int _column;

        /// <summary>
        /// For cells in the header, the column number (in the original table). Otherwise -1.
        /// </summary>
        public int Column { get { return _column; } }

        private int _row = 0;

        /// <summary>
        /// For cells in the header, -1. Otherwise, the 0-based row (for the current page) that the cell is located in.
        /// </summary>
        public int Row { get { return _row; } }

        public override string ToString()
        {
            return string.Format("[{0}; Row:{1}, Level:{2}] - {3}", _column, _row, _headerLevel, _text);
        }
    }

    /// <summary>
    /// Describes a range of cells in a table.
    /// </summary>
    public class PartialTableRange : IPartialTableRange
    {
        /// <summary>
        /// Gets whether two <see cref="IPartialTableRange"/> intersect with each other.
        /// </summary>
        /// <param name="range1"></param>
        /// <param name="range2"></param>
        /// <returns></returns>
        public static bool AreIntersected(IPartialTableRange range1, IPartialTableRange range2)
        {
            // Both bounds are inclusive, so ranges that share only an edge row or column count as
            // intersecting; for example rows 0-3 and 3-5 intersect.
            return range1.StartRow <= range2.EndRow && range1.EndRow >= range2.StartRow
                && range1.StartCol <= range2.EndCol && range1.EndCol >= range2.StartCol;
        }

        /// <summary>
        /// Gets whether the rows of the two <see cref="IPartialTableRange"/> intersect with each other.
        /// </summary>
        /// <param name="range1"></param>
        /// <param name="range2"></param>
        /// <returns></returns>
        public static bool AreRowsIntersected(IPartialTableRange range1, IPartialTableRange range2)
        {
            // Columns are ignored here; only the inclusive row bounds are compared.
            return range1.StartRow <= range2.EndRow && range1.EndRow >= range2.StartRow;
        }

        /// <summary>
        /// Gets whether the given row and column are contained in the given <see cref="IPartialTableRange"/>.
        /// </summary>
        /// <param name="range"></param>
        /// <param name="row"></param>
        /// <param name="col"></param>
        /// <returns></returns>
        public static bool Contains(IPartialTableRange range, int row, int col)
        {
            return range.StartCol <= col && range.EndCol >= col &&
                range.StartRow <= row && range.EndRow >= row;
        }

        /// <summary>
        /// Gets whether the given row is contained in the given <see cref="IPartialTableRange"/>.
        /// </summary>
        /// <param name="range"></param>
        /// <param name="row"></param>
        /// <returns></returns>
        public static bool ContainsRow(IPartialTableRange range, int row)
        {
            return row >= range.StartRow && row <= range.EndRow;
        }

        /// <summary>
        /// Gets whether the given column is contained in the given <see cref="IPartialTableRange"/>.
        /// </summary>
        /// <param name="range"></param>
        /// <param name="col"></param>
        /// <returns></returns>
        public static bool ContainsCol(IPartialTableRange range, int col)
        {
            return col >= range.StartCol && col <= range.EndCol;
        }

        /// <summary>
        /// Gets whether this <see cref="IPartialTableRange"/> intersect with the other.
        /// </summary>
        /// <param name="otherRange"></param>
        /// <returns></returns>
        public bool Intersects(IPartialTableRange otherRange)
        {
            return AreIntersected(this, otherRange);
        }

        /// <summary>
        /// The first row in this <see cref="IPartialTableRange"/>.
        /// </summary>
        public int StartRow { get { return _startTimeIndex; } }

        /// <summary>
        /// The last row in this <see cref="IPartialTableRange"/>.
        /// </summary>
        public int EndRow { get { return _endTimeIndex; } }

        /// <summary>
        /// The first column in this <see cref="IPartialTableRange"/>.
        /// </summary>
        public int StartCol { get { return _startMeasIndex; } }

        /// <summary>
        /// The last column in this <see cref="IPartialTableRange"/>.
        /// </summary>
        public int EndCol { get { return _endMeasIndex; } }

        /// <summary>
        /// Initializes a new instance of the <see cref="PartialTableRange"/> class.
        /// </summary>
        /// <param name="startTime"></param>
        /// <param name="endTime"></param>
        /// <param name="startMeas"></param>
        /// <param name="endMeas"></param>
        public PartialTableRange(int startTime, int endTime, int startMeas, int endMeas)
        {
            _startMeasIndex = startMeas;
            _endMeasIndex = endMeas;
            _startTimeIndex = startTime;
            _endTimeIndex = endTime;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PartialTableRange"/> class.
        /// </summary>
        /// <param name="range"></param>
        public PartialTableRange(IPartialTableRange range)
        {
            _startTimeIndex = range.StartRow;
            _endTimeIndex = range.EndRow;
            _startMeasIndex = range.StartCol;
            _endMeasIndex = range.EndCol;
        }

        /// <summary>
        /// Protected so derived range types can read the bounds; readonly makes every range
        /// immutable once built.
        /// </summary>
        protected readonly int _startTimeIndex;
        protected readonly int _endTimeIndex;
        protected readonly int _startMeasIndex;
        protected readonly int _endMeasIndex;
    }

    /// <summary>
    /// Describes details about a table range, such as the range of columns and rows it covers, its size, and whether it will continue onto another page.
    /// </summary>
    public class PageTableInfo : PartialTableRange
    {
        private readonly SizeF _requiredSize;
        private readonly bool _continued;
        public SizeF RequiredSize { get { return _requiredSize; } }
        public bool TableWillContinueOnNextPage { get { return _continued; } }

        /// <summary>
        /// requiredSize is the slice's measured size, and continued drives the paging loop's stop
        /// condition.
        /// </summary>
        public PageTableInfo(int startColumn, int endColumn, int startRow, int endRow, SizeF requiredSize, bool continued)
            : base(startRow, endRow, startColumn, endColumn)
        {
            _requiredSize = requiredSize;
            _continued = continued;
        }
    }
}
