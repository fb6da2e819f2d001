using System;
using System.Collections.Generic;

namespace Elsalix.PowerView.Common
{
    /// <summary>
    /// Keeps one <see cref="IPropertyAccessor"/> per type and property name, so the reflection
    /// lookup is done once.
    /// </summary>
    public static class PropertyAccessorCache
    {
        private static readonly Dictionary<KeyValuePair<Type, string>, IPropertyAccessor> _accessors =
            new Dictionary<KeyValuePair<Type, string>, IPropertyAccessor>();

        public static IPropertyAccessor GetAccessor(Type type, string propertyName)
        {
            var key = new KeyValuePair<Type, string>(type, propertyName);
            lock (_accessors)
            {
                IPropertyAccessor accessor;
                if (!_accessors.TryGetValue(key, out accessor))
                {
                    accessor = new PropertyAccessor(type, propertyName);
                    _accessors.Add(key, accessor);
                }
                return accessor;
            }
        }

        /// <summary>
        /// Reads the named property of the instance.
        /// </summary>
        public static object GetValue(object instance, string propertyName)
        {
            return GetAccessor(instance.GetType(), propertyName).Get(instance);
        }

        /// <summary>
        /// Writes the named property of the instance.
        /// </summary>
        public static void SetValue(object instance, string propertyName, object value)
        {
            GetAccessor(instance.GetType(), propertyName).Set(instance, value);
        }
    }
}
