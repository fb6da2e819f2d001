using System;
using System.Collections.Generic;

namespace Elsalix.PowerView.Common
{
    /// <summary>
    /// Comparer built from keys: CompareBy gives the first key, and each ThenBy a further key
    /// that decides only between items whose earlier keys are equal. Keys are compared with
    /// their default comparer.
    /// </summary>
    public class ExtendedComparer<T> : IComparer<T>
    {
        private readonly Comparison<T> _comparison;

        private ExtendedComparer(Comparison<T> comparison)
        {
            _comparison = comparison;
        }

        public static ExtendedComparer<T> CompareBy<TKey>(Func<T, TKey> keySelector)
        {
            Comparer<TKey> keyComparer = Comparer<TKey>.Default;
            return new ExtendedComparer<T>((x, y) => keyComparer.Compare(keySelector(x), keySelector(y)));
        }

        /// <summary>
        /// A new comparer that, on a tie of this one, compares by the given key.
        /// </summary>
        public ExtendedComparer<T> ThenBy<TKey>(Func<T, TKey> keySelector)
        {
            Comparison<T> first = _comparison;
            Comparer<TKey> keyComparer = Comparer<TKey>.Default;
            return new ExtendedComparer<T>((x, y) =>
            {
                int result = first(x, y);
                return result != 0 ? result : keyComparer.Compare(keySelector(x), keySelector(y));
            });
        }

        public int Compare(T x, T y)
        {
            return _comparison(x, y);
        }
    }
}
