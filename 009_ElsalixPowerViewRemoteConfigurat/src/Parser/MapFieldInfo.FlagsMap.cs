/*
 * Translates between a bit mask in the text and flags of a struct type T, in two steps. Flags(...)
 * records the source masks and To(...) supplies the matching T values. The constructor checks that
 * the lists have equal length and builds one flag mapping per pair with Fmap.Get, and both
 * directions walk those pairs in order. Formatting adds a pair's From bits when all bits of its To
 * value are present. Parsing hands the parsed number and the pairs to FlagsMapper.
 */
using System;
using System.Collections.Generic;

namespace Elsalix.PowerView.RemoteConfiguration.Parser
{
    using Common;

    public partial class MapFieldInfo
    {
        public class FlagsMapPartial
        {
            private readonly MapFieldInfo _info;
            private readonly uint[] _source;

            public FlagsMapPartial(MapFieldInfo info, params uint[] source)
            {
                _info = info;
                _source = source;
            }

            public FlagsMap<T> To<T>(params T[] dest)
                where T : struct, IConvertible
            {
                return new FlagsMap<T>(this, dest);
            }

            public class FlagsMap<T> : MapFieldInfo
                where T : struct, IConvertible
            {
                private readonly uint[] _source;
                private readonly T[] _dest;
                private readonly List<IFlagMap<T>> _mappings;

                public FlagsMap(FlagsMapPartial parent, params T[] dest)
                    : base(parent._info._prop)
                {
                    _source = parent._source;
                    _dest = dest;

                    if (_source.Length != _dest.Length)
                    {
                        throw new ArgumentException("Number of distinct source and destination items must be equal");
                    }

                    _mappings = new List<IFlagMap<T>>();

                    for (int i = 0; i < _source.Length; i++)
                    {
                        _mappings.Add(Fmap.Get<T>(_source[i], _dest[i]));
                    }
                }
                
                protected override string PropToString(object obj)
                {
                    uint result = 0;
                    // Convert.ToUInt32 throws OverflowException for a negative value, so the
                    // property value must be non-negative.
                    uint o = Convert.ToUInt32(obj);
                    uint dest;

                    foreach (IFlagMap<T> pair in _mappings)
                    {
                        dest = Convert.ToUInt32(pair.To);
                        // A pair whose To is 0 always matches. For example, a pair with To 6 and
                        // From 1 adds 1 only when both bit 2 and bit 4 are set in the value.
                        if ((o & dest) == dest)
                        {
                            result |= pair.From;
                        }
                    }

                    return result.ToString();
                }

                protected override object StringToProp(object obj, string str)
                {
                    uint parsed = Convert.ToUInt32(str);
                    return FlagsMapper.Map<T>(parsed, _mappings);
                }
            }
        }
    }
}
