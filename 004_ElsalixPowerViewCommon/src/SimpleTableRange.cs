using System;
using System.Linq;

namespace Elsalix.PowerView.Common
{
    /// <summary>
    /// A simple <see cref="IPartialTableRange"/> implementation.
    /// </summary>
    public class SimpleTableRange : IPartialTableRange
    {
        /// <summary>
        /// A fresh range covers the single cell at row 0, column 0.
        /// </summary>
        private int _sCol = 0, _eCol = 0, _sRow = 0, _eRow = 0;

        /// <summary>
        /// The start column.
        /// </summary>
        public int StartCol
        {
            get { return _sCol; }
            set { _sCol = value; }
        }

        /// <summary>
        /// The end columns.
        /// </summary>
        public int EndCol
        {
            get { return _eCol; }
            set { _eCol = value; }
        }

        /// <summary>
        /// The start row.
        /// </summary>
        public int StartRow
        {
            get { return _sRow; }
            set { _sRow = value; }
        }

        /// <summary>
        /// The end row.
        /// </summary>
        public int EndRow
        {
            get { return _eRow; }
            set { _eRow = value; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SimpleTableRange"/> class.
        /// </summary>
        public SimpleTableRange() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="SimpleTableRange"/> class.
        /// </summary>
        /// <param name="other"></param>
        public SimpleTableRange(IPartialTableRange other)
        {
            _sCol = other.StartCol;
            _eCol = other.EndCol;
            _sRow = other.StartRow;
            _eRow = other.EndRow;
        }

        /// <summary>
        /// Prints start and end as (row,col) pairs, rows first.
        /// </summary>
        public override string ToString()
        {
            return string.Format("Range ({0},{1}) - ({2},{3})", _sRow, _sCol, _eRow, _eCol);
        }

        /// <summary>
        /// Gets the row range.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="projection">The projection from row number to value.</param>
        /// <returns></returns>
        public Range<T> GetRowRange<T>(Func<int, T> projection)
        {
            // Only the two end rows are projected; rows in between are never passed to the
            // projection.
            return new Range<T>(projection(StartRow), projection(EndRow));
        }
    }
}
