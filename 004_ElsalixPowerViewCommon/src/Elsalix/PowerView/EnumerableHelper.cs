using System;
using System.Collections.Generic;
using Elsalix.PowerView.Common;

namespace Elsalix.PowerView
{
	/// <summary>
	/// Small sequence helpers: building sequences from items, chaining them, and searching them by
	/// index or by a projected value.
	/// </summary>
	public static class EnumerableHelper
	{
		public static IEnumerable<T> Empty<T>()
		{
			return new T[0];
		}

		public static IEnumerable<T> FromSingleItem<T>(this T item)
		{
			return new T[] { item };
		}

		/// <summary>
		/// True when both sequences hold the same items in the same order.
		/// </summary>
		public static bool HasSameItemsAs<T>(this IEnumerable<T> items, IEnumerable<T> others)
		{
			if (items == null || others == null)
				return items == null && others == null;
			return System.Linq.Enumerable.SequenceEqual(items, others);
		}

		/// <summary>
		/// Yields the single item lazily.
		/// </summary>
		public static IEnumerable<T> Yield<T>(T item)
		{
			yield return item;
		}

		public static IEnumerable<T> From<T>(params T[] items)
		{
			return items;
		}

		/// <summary>
		/// Wraps a sequence so that callers cannot cast it back to its list or array type.
		/// </summary>
		public static IEnumerable<T> From<T>(IEnumerable<T> items)
		{
			foreach (T item in items)
			{
				yield return item;
			}
		}

		/// <summary>
		/// The items of every sequence in turn, in the order given.
		/// </summary>
		public static IEnumerable<T> Chain<T>(params IEnumerable<T>[] sequences)
		{
			foreach (IEnumerable<T> sequence in sequences)
			{
				foreach (T item in sequence)
				{
					yield return item;
				}
			}
		}

		/// <summary>
		/// The first item, or the default of T for an empty sequence.
		/// </summary>
		public static T FirstOrDefault<T>(IEnumerable<T> items)
		{
			foreach (T item in items)
			{
				return item;
			}
			return default(T);
		}

		public static void ForEach<T>(IEnumerable<T> items, Action<T> action)
		{
			foreach (T item in items)
			{
				action(item);
			}
		}

		public static void AddRange<T>(this ICollection<T> collection, IEnumerable<T> items)
		{
			foreach (T item in items)
			{
				collection.Add(item);
			}
		}

		/// <summary>
		/// Sorts the list in place by the default order of a key projected from each item.
		/// </summary>
		public static void Sort<T, TKey>(this List<T> list, Func<T, TKey> keySelector)
		{
			IComparer<TKey> comparer = Comparer<TKey>.Default;
			list.Sort((x, y) => comparer.Compare(keySelector(x), keySelector(y)));
		}

		/// <summary>
		/// Index of the first item that matches, or -1 when none does.
		/// </summary>
		public static int IndexOfFirst<T>(IEnumerable<T> items, Func<T, bool> match)
		{
			int index = 0;
			foreach (T item in items)
			{
				if (match(item))
				{
					return index;
				}
				++index;
			}
			return -1;
		}

		/// <summary>
		/// Index of the greatest item, the first one among equals, or -1 for an empty sequence.
		/// </summary>
		public static int IndexOfMax<T>(IEnumerable<T> items) where T : IComparable<T>
		{
			int index = 0, maxIndex = -1;
			T max = default(T);
			foreach (T item in items)
			{
				if (maxIndex < 0 || item.CompareTo(max) > 0)
				{
					max = item;
					maxIndex = index;
				}
				++index;
			}
			return maxIndex;
		}

		/// <summary>
		/// The item with the greatest projected key, the first one among equals. Throws
		/// InvalidOperationException for an empty sequence.
		/// </summary>
		public static T MaxBy<T, TKey>(this IEnumerable<T> items, Func<T, TKey> keySelector)
		{
			IComparer<TKey> comparer = Comparer<TKey>.Default;
			bool any = false;
			T max = default(T);
			TKey maxKey = default(TKey);
			foreach (T item in items)
			{
				TKey key = keySelector(item);
				if (!any || comparer.Compare(key, maxKey) > 0)
				{
					max = item;
					maxKey = key;
					any = true;
				}
			}
			if (!any)
			{
				throw new InvalidOperationException("Sequence contains no elements");
			}
			return max;
		}

		/// <summary>
		/// The range from the least key that minSelector gives to the greatest key that maxSelector
		/// gives, over all items, for example from the earliest start to the latest end. Throws
		/// InvalidOperationException for an empty sequence.
		/// </summary>
		public static Range<TKey> FindMinMax<T, TKey>(this IEnumerable<T> items, Func<T, TKey> minSelector, Func<T, TKey> maxSelector)
		{
			IComparer<TKey> comparer = Comparer<TKey>.Default;
			bool any = false;
			TKey min = default(TKey);
			TKey max = default(TKey);
			foreach (T item in items)
			{
				TKey low = minSelector(item);
				TKey high = maxSelector(item);
				if (!any || comparer.Compare(low, min) < 0)
				{
					min = low;
				}
				if (!any || comparer.Compare(high, max) > 0)
				{
					max = high;
				}
				any = true;
			}
			if (!any)
			{
				throw new InvalidOperationException("Sequence contains no elements");
			}
			return new Range<TKey>(min, max);
		}

		/// <summary>
		/// Splits ordered values into runs where each value is adjacent to the one before it, and
		/// returns each run as the range from its first to its last value.
		/// </summary>
		public static List<Range<T>> GroupAdjacentValues<T>(IEnumerable<T> orderedValues, Func<T, T, bool> areAdjacent)
		{
			var result = new List<Range<T>>();
			bool any = false;
			T first = default(T), last = default(T);
			foreach (T value in orderedValues)
			{
				if (any && !areAdjacent(last, value))
				{
					result.Add(new Range<T>(first, last));
					first = value;
				}
				else if (!any)
				{
					first = value;
					any = true;
				}
				last = value;
			}
			if (any)
			{
				result.Add(new Range<T>(first, last));
			}
			return result;
		}

		public static bool IsEmpty<T>(this IEnumerable<T> items)
		{
			using (IEnumerator<T> e = items.GetEnumerator())
				return !e.MoveNext();
		}

		/// <summary>
		/// Removes every item that matches; returns how many were removed.
		/// </summary>
		public static int RemoveAll<T>(this ICollection<T> collection, Func<T, bool> match)
		{
			var removeList = new List<T>();
			foreach (T item in collection)
				if (match(item))
					removeList.Add(item);
			foreach (T item in removeList)
				collection.Remove(item);
			return removeList.Count;
		}

		/// <summary>
		/// Inserts each item before the first one whose key is greater, so a list ordered by the key
		/// stays ordered; items with equal keys keep their insertion order.
		/// </summary>
		public static void InsertSorted<T, TKey>(this IList<T> list, IEnumerable<T> items, Func<T, TKey> keySelector)
		{
			Comparer<TKey> comparer = Comparer<TKey>.Default;
			foreach (T item in items)
			{
				TKey key = keySelector(item);
				int index = 0;
				while (index < list.Count && comparer.Compare(keySelector(list[index]), key) <= 0)
					index++;
				list.Insert(index, item);
			}
		}
	}
}
