using System;
using System.Collections;
using System.Collections.Generic;

namespace Elsalix.PowerView.Reporting
{
	/// <summary>
	/// A dictionary that enumerates its entries in the order they were first added.
	/// </summary>
	public interface IOrderedDictionary<TKey, TValue> : IDictionary<TKey, TValue>
	{
	}

	/// <summary>
	/// Setting the value of a key already held keeps its place; Remove drops it from the order.
	/// </summary>
	public class OrderedDictionary<TKey, TValue> : IOrderedDictionary<TKey, TValue>
	{
		private readonly Dictionary<TKey, TValue> _values = new Dictionary<TKey, TValue>();
		private readonly List<TKey> _order = new List<TKey>();

		public TValue this[TKey key]
		{
			get { return _values[key]; }
			set
			{
				if (!_values.ContainsKey(key))
					_order.Add(key);
				_values[key] = value;
			}
		}

		public ICollection<TKey> Keys { get { return _order.AsReadOnly(); } }

		public ICollection<TValue> Values { get { return _order.ConvertAll(k => _values[k]).AsReadOnly(); } }

		public int Count { get { return _order.Count; } }

		public bool IsReadOnly { get { return false; } }

		public void Add(TKey key, TValue value)
		{
			_values.Add(key, value);
			_order.Add(key);
		}

		public void Add(KeyValuePair<TKey, TValue> item)
		{
			Add(item.Key, item.Value);
		}

		public void Clear()
		{
			_values.Clear();
			_order.Clear();
		}

		public bool Contains(KeyValuePair<TKey, TValue> item)
		{
			TValue value;
			return _values.TryGetValue(item.Key, out value) && EqualityComparer<TValue>.Default.Equals(value, item.Value);
		}

		public bool ContainsKey(TKey key)
		{
			return _values.ContainsKey(key);
		}

		public void CopyTo(KeyValuePair<TKey, TValue>[] array, int arrayIndex)
		{
			foreach (var kvp in this)
				array[arrayIndex++] = kvp;
		}

		public bool Remove(TKey key)
		{
			if (!_values.Remove(key)) return false;
			_order.Remove(key);
			return true;
		}

		public bool Remove(KeyValuePair<TKey, TValue> item)
		{
			return Contains(item) && Remove(item.Key);
		}

		public bool TryGetValue(TKey key, out TValue value)
		{
			return _values.TryGetValue(key, out value);
		}

		public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
		{
			foreach (var key in _order)
				yield return new KeyValuePair<TKey, TValue>(key, _values[key]);
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
