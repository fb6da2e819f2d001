using System;
using System.Collections.Generic;

namespace Elsalix.PowerView.Common
{
    /// <summary>
    /// A dictionary keyed by a small enum, held in an array indexed by the enum's value. A key is
    /// contained while its slot holds a value other than null.
    /// </summary>
    /// <typeparam name="TKey">An enum whose values are small and not negative.</typeparam>
    /// <typeparam name="TValue">A reference type.</typeparam>
    public class SmallEnumDictionary<TKey, TValue>
        where TKey : struct
        where TValue : class
    {
        private readonly TValue[] _values;

        public SmallEnumDictionary()
        {
            _values = new TValue[Utility.GetMaxEnumValue(typeof(TKey)) + 1];
        }

        private static int IndexOf(TKey key)
        {
            return Convert.ToInt32(key);
        }

        /// <summary>
        /// The array that holds the values, indexed by the keys' values; absent keys have null
        /// there. Writing to it changes this dictionary.
        /// </summary>
        public TValue[] ActualArray
        {
            get { return _values; }
        }

        public TValue this[TKey key]
        {
            get
            {
                TValue value = _values[IndexOf(key)];
                if (value == null)
                {
                    throw new KeyNotFoundException(key.ToString());
                }
                return value;
            }
            set { _values[IndexOf(key)] = value; }
        }

        /// <summary>
        /// Adds a value under a key not yet contained; throws ArgumentException for a key already
        /// contained.
        /// </summary>
        public void Add(TKey key, TValue value)
        {
            if (Contains(key))
            {
                throw new ArgumentException("An item with the same key has already been added: " + key);
            }
            _values[IndexOf(key)] = value;
        }

        public bool Contains(TKey key)
        {
            return _values[IndexOf(key)] != null;
        }
    }
}
