using System.Windows.Forms;

namespace Elsalix.PowerView.Common
{
    /// <summary>
    /// Adds a Windows Forms Binding to its component's DataBindings, and removes it again.
    /// </summary>
    internal class BindingComponentController : IBindingController
    {
        private readonly IBindableComponent _component;
        private readonly Binding _binding;

        public BindingComponentController(IBindableComponent component, Binding binding)
        {
            _component = component;
            _binding = binding;
        }

        public IBindingController Bind()
        {
            _component.DataBindings.Add(_binding);
            // A binding that does not push changes itself (SyncProjectedBinding) gets the
            // current value here, as soon as the control has its binding context.
            if (_binding.ControlUpdateMode == ControlUpdateMode.Never)
            {
                _binding.ReadValue();
            }
            return this;
        }

        public IBindingController RemoveBinding()
        {
            _component.DataBindings.Remove(_binding);
            // Mono's Remove leaves the binding on its control's change event, so without this a
            // removed binding goes on writing the control's value into the data it was made for.
            _binding.DataSourceUpdateMode = DataSourceUpdateMode.Never;
            return this;
        }
    }
}
