using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Elsalix.PowerView.Common
{
    /// <summary>
    /// A data source and the bindings made to it, built as
    /// source.To(controls).Using(bindingInfo).To(...).Using(...); Clear removes them all.
    /// </summary>
    public class BindingDataSource
    {
        private readonly object _dataSource;
        private readonly List<IBindingController> _controllers = new List<IBindingController>();

        public BindingDataSource(object dataSource)
        {
            _dataSource = dataSource;
        }

        public object DataSource
        {
            get { return _dataSource; }
        }

        /// <summary>
        /// Two-way bindings to the components (as far as the binding info converts back).
        /// </summary>
        public TargetsPartial To(params IBindableComponent[] components)
        {
            return new TargetsPartial(this, info => components.Select(c => info.GetController(c, _dataSource)));
        }

        public TargetsPartial To(params IBindingTarget[] targets)
        {
            return new TargetsPartial(this, info => targets.Select(t => info.GetController(t, _dataSource)));
        }

        /// <summary>
        /// Bindings that only carry data to the components, never back.
        /// </summary>
        public TargetsPartial OneWay(params IBindableComponent[] components)
        {
            return To(components.Select(c => (IBindingTarget)new SimpleBindingTarget(c)).ToArray());
        }

        /// <summary>
        /// Removes every binding made to this source.
        /// </summary>
        public void Clear()
        {
            foreach (var controller in _controllers)
            {
                controller.RemoveBinding();
            }
            _controllers.Clear();
        }

        /// <summary>
        /// Return value of To and OneWay; Using gives the binding info and makes the bindings.
        /// </summary>
        public class TargetsPartial
        {
            private readonly BindingDataSource _source;
            private readonly System.Func<IBindingInfo, IEnumerable<IBindingController>> _createControllers;

            internal TargetsPartial(BindingDataSource source, System.Func<IBindingInfo, IEnumerable<IBindingController>> createControllers)
            {
                _source = source;
                _createControllers = createControllers;
            }

            public BindingDataSource Using(IBindingInfo bindingInfo)
            {
                foreach (var controller in _createControllers(bindingInfo).ToList())
                {
                    _source._controllers.Add(controller.Bind());
                }
                return _source;
            }
        }
    }
}
