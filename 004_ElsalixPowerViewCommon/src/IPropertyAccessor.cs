namespace Elsalix.PowerView.Common
{
    /// <summary>
    /// Reads and writes one property of objects of one type.
    /// </summary>
    public interface IPropertyAccessor
    {
        object Get(object target);
        void Set(object target, object value);
    }
}
