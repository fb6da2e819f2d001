using System;
using System.Collections.Generic;

namespace Elsalix.PowerView.PQ
{
    /// <summary>
    /// Makes comparers that order items by a value projected from each item.
    /// </summary>
    public static class ProjectionComparer<T>
    {
        /// <summary>
        /// Orders items by the default order of the projected keys.
        /// </summary>
        public static IComparer<T> Create<TKey>(Func<T, TKey> projection)
        {
            IComparer<TKey> keyComparer = Comparer<TKey>.Default;
            return Comparer<T>.Create((x, y) => keyComparer.Compare(projection(x), projection(y)));
        }
    }
}
