/*
 * Sorts any IList in place: the comparison and default overloads wrap into one IComparer, which
 * Sort hands to SortRange with a depth budget. SortRange partitions large ranges around a
 * median-of-three pivot, switches to HeapSort on the same range once the budget is spent, and
 * finishes ranges of at most 16 items with InsertionSort. All helpers take inclusive lo..hi bounds
 * within the one shared list.
 */
using System;
using System.Collections.Generic;

namespace Elsalix.PowerView.PQ
{
    /// <summary>
    /// Sorts arrays and lists in place by introspective sort: quicksort with a median-of-three
    /// pivot, heapsort once the recursion gets deeper than 2 log2(n), and insertion sort for short
    /// ranges. The order of equal items is not kept.
    /// </summary>
    public static class Introsort
    {
        /// <summary>
        /// Ranges of this many items or fewer are left to insertion sort.
        /// </summary>
        private const int InsertionSortThreshold = 16;

        public static void Sort<T>(IList<T> items)
        {
            Sort(items, Comparer<T>.Default);
        }

        public static void Sort<T>(IList<T> items, Comparison<T> comparison)
        {
            Sort(items, Comparer<T>.Create(comparison));
        }

        public static void Sort<T>(IList<T> items, IComparer<T> comparer)
        {
            // Empty and one-item lists are already sorted; this also keeps Log from being given a
            // zero count.
            if (items.Count < 2)
            {
                return;
            }
            // Twice the floored base-2 log of the count: 100 items give floor(6.64) = 6, so 12
            // partitioning levels.
            int depthLimit = 2 * (int)Math.Floor(Math.Log(items.Count, 2));
            SortRange(items, 0, items.Count - 1, depthLimit, comparer);
        }

        private static void SortRange<T>(IList<T> items, int lo, int hi, int depthLimit, IComparer<T> comparer)
        {
            while (hi - lo + 1 > InsertionSortThreshold)
            {
                // A spent budget means partitioning has gone badly on this range, so heapsort
                // bounds the rest at n log n.
                if (depthLimit == 0)
                {
                    HeapSort(items, lo, hi, comparer);
                    return;
                }
                --depthLimit;
                // Partition leaves its pivot at p in its final place, so p is left out of both
                // sides.
                int p = Partition(items, lo, hi, comparer);
                // Recurse into the smaller side and loop on the larger one.
                if (p - lo < hi - p)
                {
                    // Recursing only into the smaller side keeps the call stack within log2 of the
                    // range.
                    SortRange(items, lo, p - 1, depthLimit, comparer);
                    lo = p + 1;
                }
                else
                {
                    SortRange(items, p + 1, hi, depthLimit, comparer);
                    hi = p - 1;
                }
            }
            InsertionSort(items, lo, hi, comparer);
        }

        private static int Partition<T>(IList<T> items, int lo, int hi, IComparer<T> comparer)
        {
            // Orders lo, mid and hi so that items[lo] <= items[mid] <= items[hi]; for example 9,
            // 1, 5 become 1, 5, 9.
            int mid = lo + (hi - lo) / 2;
            if (comparer.Compare(items[mid], items[lo]) < 0) Swap(items, lo, mid);
            if (comparer.Compare(items[hi], items[lo]) < 0) Swap(items, lo, hi);
            if (comparer.Compare(items[hi], items[mid]) < 0) Swap(items, mid, hi);
            // The median is parked next to the end, which holds an item not less than it.
            Swap(items, mid, hi - 1);
            T pivot = items[hi - 1];
            int i = lo, j = hi - 1;
            while (true)
            {
                // The pivot at hi - 1 stops the upward scan and items[lo], not more than the
                // pivot, stops the downward one, so neither scan needs a bounds check.
                while (comparer.Compare(items[++i], pivot) < 0) { }
                while (comparer.Compare(pivot, items[--j]) < 0) { }
                if (i >= j)
                {
                    break;
                }
                Swap(items, i, j);
            }
            // Moves the pivot to i: items left of it are not more than it, items right of it not
            // less.
            Swap(items, i, hi - 1);
            return i;
        }

        private static void HeapSort<T>(IList<T> items, int lo, int hi, IComparer<T> comparer)
        {
            int n = hi - lo + 1;
            // Builds a max-heap over the range, with indexes counted from lo, sifting each parent
            // from the last one up.
            for (int i = n / 2 - 1; i >= 0; --i)
            {
                SiftDown(items, lo, i, n, comparer);
            }
            // Each pass moves the largest remaining item to the end and shrinks the heap by one.
            for (int end = n - 1; end > 0; --end)
            {
                Swap(items, lo, lo + end);
                SiftDown(items, lo, 0, end, comparer);
            }
        }

        private static void SiftDown<T>(IList<T> items, int lo, int root, int n, IComparer<T> comparer)
        {
            while (2 * root + 1 < n)
            {
                int child = 2 * root + 1;
                // Takes the larger of the two children.
                if (child + 1 < n && comparer.Compare(items[lo + child], items[lo + child + 1]) < 0)
                {
                    ++child;
                }
                // Stops once the root is not less than its larger child, as the heap rule then
                // holds below it.
                if (comparer.Compare(items[lo + root], items[lo + child]) >= 0)
                {
                    return;
                }
                Swap(items, lo + root, lo + child);
                root = child;
            }
        }

        private static void InsertionSort<T>(IList<T> items, int lo, int hi, IComparer<T> comparer)
        {
            for (int i = lo + 1; i <= hi; ++i)
            {
                T item = items[i];
                int j = i - 1;
                // Shifts items greater than the new one right by one; equal items stay before it.
                while (j >= lo && comparer.Compare(items[j], item) > 0)
                {
                    items[j + 1] = items[j];
                    --j;
                }
                items[j + 1] = item;
            }
        }

        private static void Swap<T>(IList<T> items, int a, int b)
        {
            T tmp = items[a];
            items[a] = items[b];
            items[b] = tmp;
        }
    }
}
