/*
 * Translates bit flags from one encoding into a value of type T, using a list of IFlagMap pairs
 * that each tie a source bit pattern (From) to a target value (To). Map ORs together the To of
 * every pair whose From bits are all present in the flags. MapSingle returns the To of the first
 * such pair, and MapSingleExact the first pair whose From equals the flags exactly. The params
 * overloads only forward to the IEnumerable ones, and FMap is the immutable pair type used to
 * build the lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Elsalix.PowerView.Common
{
    public class FlagsMapper
    {
        public static T Map<T>(ushort flags, params IFlagMap<T>[] pairs) where T : struct, IConvertible
        {
            return FlagsMapper.Map<T>(flags, (IEnumerable<IFlagMap<T>>)pairs);
        }

        public static T Map<T>(ushort flags, IEnumerable<IFlagMap<T>> pairs) where T : struct, IConvertible
        {
            // Example: flags 0x6 with pairs (0x2→1), (0x4→4), (0x8→8) gives 1|4 = 5; a pair with
            // From 0 always matches, and when nothing matches the result is 0.
            int target = 0;
            foreach (var p in pairs)
                if ((flags & p.From) == p.From)
                    target |= Convert.ToInt32(p.To);
            // The boxed int is unboxed as T, so T has to be int or an enum backed by int; any
            // other T throws InvalidCastException here.
            return (T)((object)target);
        }

        public static T Map<T>(uint flags, params IFlagMap<T>[] pairs) where T : struct, IConvertible
        {
            return FlagsMapper.Map<T>(flags, (IEnumerable<IFlagMap<T>>)pairs);
        }

        public static T Map<T>(uint flags, IEnumerable<IFlagMap<T>> pairs) where T : struct, IConvertible
        {
            int target = 0;
            foreach (var p in pairs)
                if ((flags & p.From) == p.From)
                    target |= (int)Convert.ToUInt32(p.To);
            return (T)((object)target);
        }

        public static T MapSingle<T>(uint flags, params IFlagMap<T>[] pairs) where T : struct, IConvertible
        {
            return FlagsMapper.MapSingle<T>(flags, (IEnumerable<IFlagMap<T>>)pairs);
        }

        public static T MapSingle<T>(uint flags, IEnumerable<IFlagMap<T>> pairs) where T : struct, IConvertible
        {
            // Pair order decides the result when several patterns are present in the flags; with
            // no match, default(T) is returned.
            foreach (var p in pairs)
                if ((flags & p.From) == p.From)
                    return (T)((object)(int)Convert.ToUInt32(p.To));
            return default(T);
        }

        public static T MapSingleExact<T>(uint flags, params IFlagMap<T>[] pairs) where T : struct, IConvertible
        {
            return FlagsMapper.MapSingleExact<T>(flags, (IEnumerable<IFlagMap<T>>)pairs);
        }

        public static T MapSingleExact<T>(uint flags, IEnumerable<IFlagMap<T>> pairs) where T : struct, IConvertible
        {
            foreach (var p in pairs)
                if (flags == p.From)
                    return (T)((object)(int)Convert.ToUInt32(p.To));
            return default(T);
        }
    }

    public class FMap<T> : IFlagMap<T>
    {
        private readonly uint _from;
        private readonly T _to;

        public FMap(uint from, T to)
        {
            _from = from;
            _to = to;
        }

        public uint From
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return _from; }
        }

        public T To
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return _to; }
        }
    }
}
