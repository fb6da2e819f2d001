/*
 * Turns a numeric flag value into readable text by testing each mapping's bit mask against it. The
 * params overloads forward to the IEnumerable versions. Map joins every matching text with ", ",
 * MapSingle returns the first match, and MapSingleExact returns the first mapping equal to the
 * whole value. The single-result methods return an empty string when nothing matches.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Elsalix.PowerView.Common
{
	/// <summary>
	/// A common class that maps a bit combination flag to a readable object
	/// </summary>
	public class FlagsToMessageMapper
	{
		public static string Map(UInt16 flags, params IFlagMap<string>[] pairs)
		{
			return Map(flags, (IEnumerable<IFlagMap<string>>)pairs);
		}
		public static string Map(UInt16 flags, IEnumerable<IFlagMap<string>> pairs)
		{
			var errList = new List<string>();
			foreach (var pair in pairs)
			{
				// A mapping matches only if all of its bits are set. For example, flags 0x5 with
				// masks 0x1, 0x4 and 0x6 matches the first two, since 0x6 also needs bit 0x2. A
				// mask of 0 always matches.
				if ((flags & pair.From) == pair.From)
				{
					errList.Add(pair.To);
				}
			}
			// With no matches this returns an empty string.
			return string.Join(", ", errList.ToArray());
		}

		public static string Map(UInt32 flags, params IFlagMap<string>[] pairs)
		{
			return Map(flags, (IEnumerable<IFlagMap<string>>)pairs);
		}

		public static string Map(UInt32 flags, IEnumerable<IFlagMap<string>> pairs)
		{
			var errList = new List<string>();
			foreach (var pair in pairs)
			{
				if ((flags & pair.From) == pair.From)
				{
					errList.Add(pair.To);
				}
			}

			return string.Join(", ", errList.ToArray());
		}

		public static string MapSingle(UInt32 flags, params IFlagMap<string>[] pairs)
		{
			return MapSingle(flags, (IEnumerable<IFlagMap<string>>)pairs);
		}
		public static string MapSingle(UInt32 flags, IEnumerable<IFlagMap<string>> pairs)
		{
			foreach (var pair in pairs)
			{
				// Pairs are tested in sequence order, so with overlapping masks the earliest
				// matching pair decides the result.
				if ((flags & pair.From) == pair.From)
				{
					return pair.To;
				}
			}
			return "";
		}

		public static string MapSingleExact(UInt32 flags, params IFlagMap<string>[] pairs)
		{
			return MapSingleExact(flags, (IEnumerable<IFlagMap<string>>)pairs);
		}

		public static string MapSingleExact(UInt32 flags, IEnumerable<IFlagMap<string>> pairs)
		{
			foreach (var pair in pairs)
			{
				// Any extra set bit in flags prevents a match here, unlike the mask test in
				// MapSingle.
				if (flags == pair.From)
				{
					return pair.To;
				}
			}
			return "";
		}
	}
}
