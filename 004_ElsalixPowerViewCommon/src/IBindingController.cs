namespace Elsalix.PowerView.Common
{
    /// <summary>
    /// Starts and ends one binding.
    /// </summary>
    public interface IBindingController
    {
        IBindingController Bind();
        IBindingController RemoveBinding();
    }
}
