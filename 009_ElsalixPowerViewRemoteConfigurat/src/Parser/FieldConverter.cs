/*
 * Adapts a pair of to-string and from-string delegates to IFieldConverter, either on plain objects
 * or on one typed property. The typed form unboxes the value to Tprop before formatting, so the
 * value's runtime type must be exactly Tprop. For example, a boxed int given to a
 * FieldConverter<long> throws InvalidCastException.
 */
using System;

namespace Elsalix.PowerView.RemoteConfiguration.Parser
{
    public class FieldConverter : IFieldConverter
    {
        private Func<object, string> _to;
        private Func<string, object> _from;
        
        public FieldConverter(Func<object, string> toString, Func<string, object> fromString)
        {
            _from = fromString;
            _to = toString;
        }

        public string ToString(object prop)
        {
            return _to(prop);
        }

        public object FromString(string str)
        {
            return _from(str);
        }
    }
    
    public class FieldConverter<Tprop> : IFieldConverter
    {
        private Func<Tprop, string> _to;
        private Func<string, Tprop> _from;
        
        public FieldConverter(Func<Tprop, string> toString, Func<string, Tprop> fromString)
        {
            _from = fromString;
            _to = toString;
        }

        public string ToString(object prop)
        {
            return _to((Tprop)prop);
        }

        public object FromString(string str)
        {
            return _from(str);
        }
    }

}
