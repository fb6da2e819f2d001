using System;
using System.Collections.Generic;
using System.Linq;

namespace Elsalix.PowerView.Common
{
	/// <summary>
	/// None of these methods synchronize access to the dictionary.
	/// </summary>
	public static class DictionaryExt
	{
		/// <summary>
		/// If the value for a this key does not exists, createa a new instance for this value and add that to the dictionary
		/// Requires the type TValue ot have a parameterless ctor
		/// </summary>
		public static TValue GetOrCreate<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key) where TValue : new()
		{
			TValue value;
			// A new instance is created only on a miss, and the stored instance is returned, so
			// later changes to it are seen through the dictionary.
			if (!dictionary.TryGetValue(key, out value))
			{
				value = new TValue();
				dictionary[key] = value;
			}
			return value;
		}

		/// <summary>
		/// If the value for a this key does not exists, creates a new instance for this value and add that to the dictionary
		/// Requires a valueProvider to be passed in that takes the key and return a newinstance to be calles if the value does not exit
		/// </summary>
		public static TValue GetOrCreate<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key,
			Func<TKey, TValue> valueProvider)
		{
			TValue value;
			if (!dictionary.TryGetValue(key, out value))
			{
				// The provider gets the key and runs only on a miss. If it throws, nothing is
				// stored.
				value = valueProvider(key);
				dictionary[key] = value;
			}
			return value;
		}
		/// <summary>
		/// If the value for a this key does not exists, creates a new instance for this value and add that to the dictionary
		/// Requires a valueProvider to be passed in that takes the key and return a newinstance to be calles if the value does not exit
		/// </summary>
		public static TValue GetOrCreate<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key,
			Func<TValue> valueProvider)
		{
			TValue value;
			if (!dictionary.TryGetValue(key, out value))
			{
				value = valueProvider();
				dictionary[key] = value;
			}
			return value;
		}


		/// <summary>
		/// Returns the specific value and if the key does not exit it adds is with the missing value
		/// </summary>
		public static TValue GetOrCreate<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, TValue missingValue)
		{
			TValue value;
			if (!dictionary.TryGetValue(key, out value))
			{
				// The caller builds missingValue even when the key exists; the Func overloads
				// defer that cost.
				value = missingValue;
				dictionary[key] = value;
			}
			return value;
		}

		/// <summary>
		/// If the value for the specified key exist, passes that value to all the actions passed in here
		/// </summary>
		public static void IfExists<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, params Action<TValue>[] actions)
		{
			TValue value;
			if (dictionary.TryGetValue(key, out value))
			{
				// Actions run in the order given; a missing key runs none.
				foreach (Action<TValue> a in actions)
				{
					a(value);
				}
			}
		}


		/// <summary>
		/// If the value for the specified key exist returns that value, otherwise it returns default(TValue).
		/// </summary>
		public static TValue GetOrDefault<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key)
		{
			TValue value;
			if (dictionary.TryGetValue(key, out value))
				return value;
			// A missing key cannot be told apart from a stored default value.
			return default(TValue);

		}

		public static void RemoveAll<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, Func<KeyValuePair<TKey, TValue>, bool> predicate)
		{
			var removeList = dictionary.Where(predicate);
			// Matches are copied first, because removing entries while enumerating the dictionary
			// would break the enumerator.
			var removeKvpList = removeList.ToList();
			removeKvpList.ForEach(delegate(KeyValuePair<TKey, TValue> item)
			{
				dictionary.Remove(item.Key);
			});

		}
	}
}
