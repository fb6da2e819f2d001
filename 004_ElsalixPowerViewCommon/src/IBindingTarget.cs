namespace Elsalix.PowerView.Common
{
    /// <summary>
    /// Something other than a control that a data member can be bound to.
    /// </summary>
    public interface IBindingTarget
    {
        void SetValue(string propertyName, object value);
    }
}
