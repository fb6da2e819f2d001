/*
 * Sets a named property on a wrapped object through an accessor obtained from
 * PropertyAccessorCache.
 */
using System;

namespace Elsalix.PowerView.Common
{
    /// <summary>
    /// Wraps access of property using reflection
    /// </summary>
    public class SimpleBindingTarget : IBindingTarget
    {
        readonly Object _obj;
        IPropertyAccessor _accessor;
        
        public SimpleBindingTarget(object obj)
        {
            _obj = obj;
        }

        #region IBindingTarget Members

        public void SetValue(string propertyName, object value)
        {
            // The accessor is looked up on the first call and reused afterwards, so every later
            // call sets the property named in that first call.
            if (_accessor == null)
            {
                _accessor = PropertyAccessorCache.GetAccessor(_obj.GetType(), propertyName);
            }
            _accessor.Set(_obj, value);
        }

        #endregion
    }
}
