using System.Windows.Forms;

namespace Elsalix.PowerView.Common
{
    /// <summary>
    /// Describes a binding of a data member to a property, and creates its controller for a
    /// component or a target.
    /// </summary>
    public interface IBindingInfo
    {
        IBindingController GetController(IBindableComponent comp, object dataSource);
        IBindingController GetController(IBindingTarget target, object dataSource);
    }
}
