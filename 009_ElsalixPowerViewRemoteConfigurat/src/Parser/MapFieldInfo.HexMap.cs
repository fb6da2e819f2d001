/*
 * Writes an integer property as uppercase hexadecimal and parses it back with a converter picked
 * for T. The parser delegate is chosen once per closed type, when the static field initializes. An
 * unsupported T throws NotImplementedException at that point, and the runtime reports it wrapped
 * in a TypeInitializationException.
 */
using System;

namespace Elsalix.PowerView.RemoteConfiguration.Parser
{
	public partial class MapFieldInfo
	{
	    public class HexMap<T> : MapFieldInfo
	    {
	        private static readonly Func<string, object> _fromHex = GetFromHex();
	        
	        public HexMap(MapFieldInfo parent) : base(parent._prop)
	        {
	        }
	        
	        protected override string PropToString(object obj)
	        {
	            // Adds no padding here, because ParserRule.Serialize left-pads with zeros, so 31
	            // in a four-character token becomes "001F". Negative signed values print in two's
	            // complement, so -1 as an int is "FFFFFFFF".
	            string prop = String.Format("{0:X}", obj);
	            return prop;
	        }

	        protected override object StringToProp(object obj, string str)
	        {
	            return _fromHex(str);
	        }
	        
	        private static Func<string, object> GetFromHex()
	        {
	            if (typeof(T) == typeof(byte))
	            {
	                return (s => Convert.ToByte(s, 16));
	            }

	            if (typeof(T) == typeof(Int16))
	            {
	                return (s => Convert.ToInt16(s, 16));
	            }

	            if (typeof(T) == typeof(Int32))
	            {
	                return (s => Convert.ToInt32(s, 16));
	            }

	            if (typeof(T) == typeof(Int64))
	            {
	                return (s => Convert.ToInt64(s, 16));
	            }

	            if (typeof(T) == typeof(UInt16))
	            {
	                return (s => Convert.ToUInt16(s, 16));
	            }

	            if (typeof(T) == typeof(UInt32))
	            {
	                return (s => Convert.ToUInt32(s, 16));
	            }

	            if (typeof(T) == typeof(UInt64))
	            {
	                return (s => Convert.ToUInt64(s, 16));
	            }

	            throw new NotImplementedException("Default hex conversion only implemented for integer types.");
	        }
	    }
	}
}
