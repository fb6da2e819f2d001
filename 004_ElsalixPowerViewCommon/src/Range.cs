using System;

namespace Elsalix.PowerView.Common
{
    /// <summary>
    /// A pair of bounds, From and To, of any type. Both ends belong to the range.
    /// </summary>
    /// <typeparam name="T">The type of the bounds.</typeparam>
    public class Range<T>
    {
        private readonly T _from;
        private readonly T _to;

        public Range(T from, T to)
        {
            _from = from;
            _to = to;
        }

        /// <summary>
        /// The first bound.
        /// </summary>
        public T From
        {
            get { return _from; }
        }

        /// <summary>
        /// The last bound.
        /// </summary>
        public T To
        {
            get { return _to; }
        }

        /// <summary>
        /// Maps both bounds through the projection, giving a range of another type.
        /// </summary>
        public Range<TResult> Project<TResult>(Func<T, TResult> projection)
        {
            return new Range<TResult>(projection(_from), projection(_to));
        }

        public override string ToString()
        {
            return string.Format("[{0} - {1}]", _from, _to);
        }
    }
}
