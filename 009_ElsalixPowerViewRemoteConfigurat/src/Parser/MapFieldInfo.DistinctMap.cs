/*
 * Maps a property to one of a fixed set of strings by position, built in two steps. Distinct(...)
 * records the source strings, and To(...) pairs them with property values and checks that both
 * lists have the same length. Formatting looks up the value among the destinations, and parsing
 * looks up the string among the sources. Either direction throws NotImplementedException when
 * nothing matches.
 */
using System;

namespace Elsalix.PowerView.RemoteConfiguration.Parser
{
	public partial class MapFieldInfo
	{
	    public class DistinctMapPartial
	    {
	        private readonly MapFieldInfo _info;
	        private readonly string[] _source;

            public DistinctMapPartial(MapFieldInfo info, params string[] source)
	        {
	            _info = info;
	            _source = source;
	        }

	        public DistinctMap To(params object[] dest)
	        {
	            return new DistinctMap(this, dest);
	        }

            public class DistinctMap : MapFieldInfo
            {
                private readonly string[] _source;
                private readonly object[] _dest;

                public DistinctMap(DistinctMapPartial parent, params object[] dest)
                    : base(parent._info._prop)
                {
                    _source = parent._source;
                    _dest = dest;

                    if (_source.Length != _dest.Length)
                    {
                        throw new ArgumentException("Number of distinct source and destination items must be equal");
                    }
                }
                
                /// <summary>
                /// Compares boxed values with Equals, so the types must match: an int 1 does not
                /// equal a long 1. With Bool(), true is found at index 1 and yields "1"; if
                /// destinations repeat, the first one wins.
                /// </summary>
                protected override string PropToString(object obj)
                {
                    for (int i = 0; i < _dest.Length; i++)
                    {
                        if (obj.Equals(_dest[i]))
                        {
                            return _source[i];
                        }
                    }

                    throw new NotImplementedException("Property mapping not implemented: " + obj.ToString());
                }

                /// <summary>
                /// Matches the whole string exactly and case-sensitively, and the first equal
                /// source wins when sources repeat.
                /// </summary>
                protected override object StringToProp(object obj, string str)
                {
                    for (int i = 0; i < _source.Length; i++)
                    {
                        if (str.Equals(_source[i]))
                        {
                            return _dest[i];
                        }
                    }

                    throw new NotImplementedException("Property mapping not implemented: " + str);
                }
            }
	    }
	}
}
