/*
 * Combines several binding descriptions so that one call builds, attaches and detaches them as a
 * unit. GetController asks each description, in array order, for its controller on the same
 * component or target and data source, and wraps the results. Bind and RemoveBinding then call
 * every inner controller in that order and return the composite, so calls can be chained.
 */
using System.Linq;
using System.Windows.Forms;

namespace Elsalix.PowerView.Common
{
    /// <summary>
    /// Several bindings applied together to the same component or target.
    /// </summary>
    public class CompositeBindingInfo : IBindingInfo
    {
        private readonly IBindingInfo[] _bindingInfos;

        public CompositeBindingInfo(params IBindingInfo[] bindingInfos)
        {
            // Callers can list the bindings directly; the array is kept as given.
            _bindingInfos = bindingInfos;
        }

        public IBindingController GetController(IBindableComponent comp, object dataSource)
        {
            return new CompositeBindingController(_bindingInfos.Select(b => b.GetController(comp, dataSource)).ToArray());
        }

        public IBindingController GetController(IBindingTarget target, object dataSource)
        {
            return new CompositeBindingController(_bindingInfos.Select(b => b.GetController(target, dataSource)).ToArray());
        }

        private class CompositeBindingController : IBindingController
        {
            private readonly IBindingController[] _controllers;

            public CompositeBindingController(IBindingController[] controllers)
            {
                _controllers = controllers;
            }

            public IBindingController Bind()
            {
                foreach (var controller in _controllers)
                {
                    controller.Bind();
                }
                return this;
            }

            public IBindingController RemoveBinding()
            {
                foreach (var controller in _controllers)
                {
                    controller.RemoveBinding();
                }
                return this;
            }
        }
    }
}
