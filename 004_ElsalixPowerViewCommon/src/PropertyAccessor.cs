/*
 * Reads and writes one named instance property through reflection. The property is looked up once
 * in the constructor, so each later Get or Set reuses the same PropertyInfo.
 */
using System;
using System.Reflection;

namespace Elsalix.PowerView.Common
{
    /// <summary>
    /// <see cref="IPropertyAccessor"/> through reflection on a single property.
    /// </summary>
    public class PropertyAccessor : IPropertyAccessor
    {
        private readonly PropertyInfo _property;

        public PropertyAccessor(Type type, string propertyName)
        {
            // Both public and non-public instance properties are found. A name that is not found
            // fails here, at construction, rather than on first use.
            _property = type.GetProperty(propertyName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (_property == null)
            {
                throw new ArgumentException(string.Format("Type {0} has no property {1}", type.FullName, propertyName), "propertyName");
            }
        }

        /// <summary>
        /// True when the property has a setter.
        /// </summary>
        public bool CanWrite
        {
            get { return _property.CanWrite; }
        }

        public object Get(object target)
        {
            return _property.GetValue(target, null);
        }

        public void Set(object target, object value)
        {
            // A property without a setter throws here, so check CanWrite first.
            _property.SetValue(target, value, null);
        }
    }
}
