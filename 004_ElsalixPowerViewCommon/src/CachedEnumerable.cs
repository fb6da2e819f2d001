/*
 * Lets a sequence be enumerated many times while pulling each item from the source only once.
 * Every enumerator returned by GetEnumerator reads from one shared list. When an enumerator runs
 * past the end of the list, it asks CacheNextItem to pull more from the single source enumerator
 * obtained in the constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Elsalix.PowerView.Common
{
    /// <summary>
    /// Wraps enumerable that can be enumerated multiple times.
    /// Each item is pulled only once from the base enumerable.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class CachedEnumerable<T> : IEnumerable<T>
    {
        IEnumerator<T> baseEnumerator;
        IList<T> cachedItems = new List<T>();

        public CachedEnumerable(IEnumerable<T> enumerable)
        {
            baseEnumerator = enumerable.GetEnumerator();
        }

        private bool CacheNextItem(int currentIndex)
        {
            lock (baseEnumerator)
            {
                // Loops so that the list grows until currentIndex is a valid index or the source
                // is exhausted. Holding the lock means only one caller at a time advances the
                // source.
                while (currentIndex >= cachedItems.Count)
                {
                    if (!baseEnumerator.MoveNext()) return false;
                    cachedItems.Add(baseEnumerator.Current);
                }
            }
            return true;
        }

        public IEnumerator<T> GetEnumerator()
        {
            int currentIndex = 0;
            // Example: after one full pass over three items, a second pass finds Count 3 and
            // yields all three items from the list without touching the source.
            while (currentIndex < cachedItems.Count || CacheNextItem(currentIndex))
            {
                yield return cachedItems[currentIndex++];
            }
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

}
