/*
 * Projects a property through caller-supplied conversions instead of the default table. The
 * generic form casts the boxed value to T and calls the two delegates. The non-generic form stores
 * an IFieldConverter in the base class's converter field, so the default lookup never runs. In
 * both forms, parsing ignores the target object and uses only the string.
 */
using System;

namespace Elsalix.PowerView.RemoteConfiguration.Parser
{
    public partial class MapFieldInfo
    {
        public class ProjectMap<T> : MapFieldInfo
        {
            private readonly Func<T, string> _toString;
            private readonly Func<string, T> _fromString;
        
            public ProjectMap(MapFieldInfo parent, Func<T, string> toString, Func<string, T> fromString)
                : base(parent._prop)
            {
                _toString = toString;
                _fromString = fromString;
            }
            
            protected override string PropToString(object obj)
            {
                return _toString((T)obj);
            }

            protected override object StringToProp(object obj, string str)
            {
                return _fromString(str);
            }
        }
        
        public class ProjectMap : MapFieldInfo
        {
            public ProjectMap(MapFieldInfo parent, IFieldConverter converter)
                : base(parent._prop)
            {
                // A nested type can set the outer class's private converter field directly.
                _converter = converter;
            }
            
            protected override string PropToString(object obj)
            {
                return _converter.ToString(obj);
            }

            protected override object StringToProp(object obj, string str)
            {
                return _converter.FromString(str);
            }
        }
   }
}
