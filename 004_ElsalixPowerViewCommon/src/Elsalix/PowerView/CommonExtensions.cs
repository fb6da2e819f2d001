using System;
using System.Linq;
using System.Text;

namespace Elsalix.PowerView
{
	/// <summary>
	/// Argument checks, null fallbacks and string shortcuts used as extension methods; most accept
	/// a null receiver, since extension calls on null do not throw.
	/// </summary>
	public static class CommonExtensions
	{
		public static void ThrowIfNull<T>(this T data, string name) where T : class
		{
			if (data == null)
			{
				throw new ArgumentNullException(name);
			}
		}

		public static void ThrowIfNullOrEmpty(this string data, string name)
		{
			// Both null and empty raise ArgumentOutOfRangeException, so a handler catching only
			// ArgumentNullException will not see a null string from this check.
			if (string.IsNullOrEmpty(data))
			{
				throw new ArgumentOutOfRangeException(name);
			}
		}

		public static void ThrowIfNull<T>(this T data) where T : class
		{
			if (data == null)
			{
				throw new ArgumentNullException();
			}
		}

		/// <summary>
		/// Every argument is checked, but the exception carries no parameter name, so it does not
		/// say which one was null.
		/// </summary>
		public static void ThrowIfNull(params object[] objects)
		{
			foreach (var data in objects)
			{
				data.ThrowIfNull();
			}
		}
		
		public static void ThrowIfOutOfRange<T>(this T item, string message, T from, T to) where T : IComparable<T>
		{
			// Both bounds are inclusive: with from 1 and to 10, 10 passes and 11 throws. The
			// string is used as the exception's parameter name.
			if (item.CompareTo(from) < 0 || item.CompareTo(to) > 0)
				throw new ArgumentOutOfRangeException(message);
		}

		/// <summary>
		/// This method just runs ToString for the object.
		/// If the object is null it just returns a string containing 'null'
		/// Why bother? Well if you run string.Format where the first argument is null 
		/// you will get an exception. 
		/// This helpes keep string.Format calls clean.
		/// </summary>
		/// <returns>The string representation</returns>
		public static string ToStringSafe(this object obj)
		{
			if (obj == null)
			{
				return "null";
			}
			return obj.ToString();
		}

		/// <summary>
		/// Returns this object if is not null or the default param if it is
		/// </summary>
		public static T Coalesce<T>(this T obj, T defaultValue)
		{
			if (obj == null)
			{
				return defaultValue;
			}
			return obj;
		}
	
		/// <summary>
		/// Lazily Returns this object if is not null or the created default param if it is
		/// </summary>
		/// <param name="defaultValueCtor">the ctor is executed only if the object is null</param>
		public static T Coalesce<T>(this T obj, Func<T> defaultValueCtor)
		{
			// The factory runs only when obj is null, so costly defaults are never built for
			// non-null values.
			if (obj == null)
			{
				return defaultValueCtor();
			}
			return obj;
		}

		/// <summary>
		/// if the object is not null does the projection
		/// otherwise just returns null
		/// </summary>
		public static T2 Coalesce<T1, T2>(this T1 obj, Func<T1, T2> projection)
		{
			// For a non-nullable value type T1 this test is never true, so the projection always
			// runs.
			if (obj == null)
				return default(T2);
			return projection(obj);
		}
		
		/// <summary>
		/// if the object is not null does the projection
		/// otherwise just returns the default value
		/// </summary>
		public static T2 Coalesce<T1, T2>(this T1 obj, Func<T1, T2> projection, T2 defaultValue)
		{
			if (obj == null)
				return defaultValue;
			return projection(obj);
		}


		/// <summary>
		/// if the object is not null does the projection
		/// otherwise just returns lazyiy evaluates the default 
		/// value defaultValueCtor
		/// </summary>
		public static T2 Coalesce<T1, T2>(this T1 obj, Func<T1, T2> projection, Func<T2> defaultValueCtor)
		{
			if (obj == null)
				return defaultValueCtor();
			return projection(obj);
		}


		/// <summary>
		/// if the obj is null, return the defaultValue, other wise return obj
		/// </summary>
		public static string Coalesce(this string obj, string defaultValue)
		{
			return obj ?? defaultValue;
		}

		/// <summary>
		/// if the obj is null, return "null", other wise return obj
		/// </summary>
		public static string Coalesce(this string obj)
		{
			return obj ?? "null";
		}

		/// <summary>
		/// If this string is nul, return "null" otherwise return it,
		/// </summary>
		public static string OrNull(this string obj)
		{
			return obj ?? "null";
		}



		public static bool IsNullOrEmpty(this string s)
		{
			return String.IsNullOrEmpty(s);
		}
		public static bool NullOrEmpty(this string s)
		{
			return String.IsNullOrEmpty(s);
		}


		/// <summary>
		/// just a small wrapper around convert.change type that catches all execptions and returns null.
		/// </summary>
		public static T? ConvertTo<T>(this IConvertible s) where T : struct
		{
			T? result=null;
			try
			{
				// Any failure, such as a bad format, an overflow like 300 into a byte, or a null
				// input, yields null instead of throwing. "12" to int gives 12.
				result = (T)Convert.ChangeType(s, typeof(T));
			}
			catch
			{
				result = null;

			}
			return result;
		}


		/// <summary>
		/// Returns the bytes of the string assuming ascii encoding
		/// </summary>
		public static byte[] ToAsciiArray(this string value)
		{
			// Characters outside ASCII become '?', and a null string throws.
			return Encoding.ASCII.GetBytes(value);
		}
		/// <summary>
		/// just a round about way of saying string.format(this,args) but makes it easier to read that way :)
		/// </summary>
		public static string FormatWith(this string value, params object[] args)
		{
			return string.Format(value, args);
		}
		/// <summary>
		/// just a round about way of saying string.format(this,args) but makes it easier to read that way :)
		/// </summary>
		public static string FormatWith(this string value, IFormatProvider provider, params object[] args)
		{
			return string.Format(provider, value, args);
		}

		public static string ConcatWith(this string value, params string[] otherStrings)
		{
			// A null start or a null part adds nothing, so nulls act as empty strings.
			var sb = new StringBuilder(value);
			foreach (var s in otherStrings)
			{
				sb.Append(s);
			}
			return sb.ToString();
		}

		/// <summary>
		/// Checks if the object (item) is equal to any of the object in the 'items' list.
		/// </summary>
		public static bool IsAnyOf<T>(this T item, params T[] items)
		{
			// A null item matches only null entries; otherwise T's own Equals decides.
			if (item == null)
				return items.Any(i => i == null);
			return items.Any(i => item.Equals(i));
		}
	}
}
