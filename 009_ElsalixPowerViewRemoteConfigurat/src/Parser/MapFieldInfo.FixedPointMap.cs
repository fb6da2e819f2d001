/*
 * Stores a float or double property as an integer string, scaled by ten to the power of the
 * configured decimal places, and reverses that scaling when parsing.
 */
using System;

namespace Elsalix.PowerView.RemoteConfiguration.Parser
{
	public partial class MapFieldInfo
	{
	    public class FixedPointMap : MapFieldInfo
	    {
	        private readonly MapFieldInfo _info;
	        private readonly int _decimalPlaces;
	        
	        public FixedPointMap(MapFieldInfo info, int decimalPlaces)
	            : base(info._prop)
	        {
	            _info = info;
	            _decimalPlaces = decimalPlaces;
	        }

	        /// <summary>
	        /// Any value other than a boxed float is unboxed as double. With one decimal place,
	        /// 1.25 becomes 12.5, rounds away from zero to 13 and prints "13".
	        /// </summary>
	        protected override string PropToString(object obj)
	        {
	            Double d = 0;
	            if (obj is float)
	            {
	                d = (float)obj;
	            }
	            else
	            {
	                d = (double)obj;
	            }

                for (int i = _decimalPlaces; i > 0; i--)
                {
                    d *= 10;
                }

	            return ((int)Math.Round(d, 0, MidpointRounding.AwayFromZero)).ToString();
	        }
	        
	        /// <summary>
	        /// Always returns a float: "13" with one decimal place gives 1.3.
	        /// </summary>
	        protected override object StringToProp(object obj, string str)
	        {
	            float f = Convert.ToInt32(str);
	            for (int i = _decimalPlaces; i > 0; i--)
                {
                    f /= 10;
                }

	            return f;
	        }
	    }
	}
}
