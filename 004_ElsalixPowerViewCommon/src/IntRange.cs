using System.Collections;
using System.Collections.Generic;

namespace Elsalix.PowerView.Common
{
    /// <summary>
    /// A range of integers. The range can be enumerated using a <see cref="foreach"/> loop.
    /// </summary>
    public class IntRange : IEnumerable<int>
    {
        public IntRange(int from, int to) : this(from, to, true, true) { }
        public IntRange(int from, int to, bool includeStart, bool includeEnd)
        {
            _from = from;
            // Exclusive ends are turned into inclusive ones: (1, 5, false, false) covers 2 through
            // 4.
            if (!includeStart) _from++;
            _to = to;
            if (!includeEnd) _to--;
        }

        private readonly int _from;
        /// <summary>
        /// The first number in this <see cref="IntRange"/>.
        /// </summary>
        public int From
        {
            get
            {
                return _from;
            }
        }
        private readonly int _to;
        /// <summary>
        /// The last number in this <see cref="IntRange"/>.
        /// </summary>
        public int To
        {
            get
            {
                return _to;
            }
        }

        /// <summary>
        /// Gets the number of numbers in this <see cref="IntRange"/>.
        /// </summary>
        public int Length
        {
            get
            {
                // Zero or negative when To is below From, for example when an exclusive range is
                // empty.
                return _to - _from + 1;
            }
        }

        /// <summary>
        /// Gets an <see cref="Array"/> containing all numbers in this <see cref="IntRange"/>.
        /// </summary>
        /// <returns></returns>
        public int[] ToArray()
        {
            // Throws when To is less than From minus one, because the array size would be
            // negative.
            int[] vals = new int[_to - _from + 1];
            for (int i = _from; i <= _to; ++i)
            {
                vals[i - _from] = i;
            }
            return vals;
        }

        /// <summary>
        /// Gets an <see cref="IEnumerator&lt;int&gt;"/> that enumerates all the numbers in this <see cref="IntRange"/>.
        /// </summary>
        /// <returns></returns>
        public IEnumerator<int> GetEnumerator()
        {
            for (int i = _from; i <= _to; ++i)
                yield return i;
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Picks a random number in this range.
        /// </summary>
        /// <returns></returns>
        public int PickRandom()
        {
            // The two ends are passed as the bounds; whether To itself can be returned depends on
            // StaticRandom.Next.
            return StaticRandom.Next(_from, _to);
        }

        /// <summary>
        /// Determines whether this range contains the specified number.
        /// </summary>
        /// <param name="number">The value to locate.</param>
        /// <returns></returns>
        public bool Contains(int number)
        {
            return number >= _from && number <= _to;
        }
    }
}
