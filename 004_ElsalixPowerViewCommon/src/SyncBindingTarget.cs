using System.Threading;

namespace Elsalix.PowerView.Common
{
    /// <summary>
    /// Propeties setter that sets a properties value asynchronously using a context
    /// Useful for cross-thread communication, such as from a GUI thread to a 
    /// worker thread.
    /// </summary>
    public class SyncBindingTarget : IBindingTarget
    {
        readonly SynchronizationContext _ctx;
        readonly IBindingTarget _bindingTarget;
        public SyncBindingTarget(object obj)
            :this(new SimpleBindingTarget(obj))
        {
            
        }
        public SyncBindingTarget(IBindingTarget bindingTarget)
        {
            // Captures the context of the constructing thread, so it must be created on the GUI
            // thread; otherwise Current may be null.
            _ctx = SynchronizationContext.Current;
            _bindingTarget = bindingTarget;
        }
        #region IBindingTarget Members

        public void SetValue(string propertyName, object value)
        {
            // Post is asynchronous: the setter returns before the value is applied, and several
            // quick sets are applied in order on the context's thread.
            _ctx.Post(delegate {
                _bindingTarget.SetValue(propertyName, value);
            }, null);
        }

        #endregion
    }
}
