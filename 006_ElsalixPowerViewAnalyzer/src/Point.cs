/*
 * An immutable point whose two coordinates are compared through IEquatable<T>, so equal
 * coordinates give equal points and equal hash codes.
 */
using System;

namespace Elsalix.PowerView.Analyzer {
    /// <summary>
    /// A point in chart space with coordinates of any numeric type (pixels or axis values).
    /// </summary>
    public struct Point<T> : IEquatable<Point<T>> where T : struct, IEquatable<T> {
        public static readonly Point<T> Empty = new Point<T>();

        public Point(T x, T y) {
            _x = x;
            _y = y;
        }

        public T X { get { return _x; } }

        public T Y { get { return _y; } }

        /// <summary>
        /// Point&lt;int&gt;(0, 0) built explicitly is also empty, the same as Empty.
        /// </summary>
        public bool IsEmpty {
            get { return _x.Equals(default(T)) && _y.Equals(default(T)); }
        }

        public bool Equals(Point<T> other) {
            return _x.Equals(other._x) && _y.Equals(other._y);
        }

        public override bool Equals(object obj) {
            return obj is Point<T> && Equals((Point<T>) obj);
        }

        public override int GetHashCode() {
            // Shifting Y's hash keeps (1, 2) and (2, 1) apart (5 and 0 for int), where a plain XOR
            // gives 3 for both.
            return _x.GetHashCode() ^ (_y.GetHashCode() << 1);
        }

        public override string ToString() {
            return string.Format("({0}, {1})", _x, _y);
        }

        private readonly T _x;
        private readonly T _y;
    }
}
