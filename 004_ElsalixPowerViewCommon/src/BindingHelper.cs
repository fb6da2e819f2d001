namespace Elsalix.PowerView.Common
{
    /// <summary>
    /// Starts a binding chain: BindingHelper.Bind(source).To(control).Using(bindingInfo), or
    /// source.Bind().To(...).
    /// </summary>
    public static class BindingHelper
    {
        public static BindingDataSource Bind(this object dataSource)
        {
            return new BindingDataSource(dataSource);
        }
    }
}
