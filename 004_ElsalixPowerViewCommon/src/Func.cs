/*
 * Wraps functions so that each distinct argument set is computed once and its result reused from
 * then on. The cache lives inside the returned closure, so every call to Memoize starts with its
 * own empty cache.
 */
using System;
using System.Collections.Generic;

namespace Elsalix.PowerView.Common
{
    public class Func
    {
        public static Func<R> Memoize<R>(Func<R> f)
        {
            R value = default(R);
            var hasValue = false;
            return () =>
            {
                if (!hasValue) {
                    hasValue = true;
                    value = f();
                }
                return value;
            };
        }

        public static Func<T, R> Memoize<T, R>(Func<T, R> f)
        {
            // Keys use the dictionary's default equality for T, and a null argument makes
            // TryGetValue throw.
            var map = new Dictionary<T, R>();
            return a =>
            {
                R value;
                if (map.TryGetValue(a, out value))
                    return value;
                value = f(a);
                map.Add(a, value);
                return value;
            };
        }

        public static Func<T1, T2, R> Memoize<T1, T2, R>(Func<T1, T2, R> f)
        {
            var map = new Dictionary<Tuple<T1, T2>, R>();
            return (t1, t2) =>
            {
                R value;
                // Tuple compares both parts by value, so a new (1, 2) finds the entry stored for
                // an earlier (1, 2).
                var key = new Tuple<T1, T2>(t1, t2);
                if (map.TryGetValue(key, out value))
                    return value;
                value = f(t1, t2);
                map.Add(key, value);
                return value;
            };
        }
    }
}
