/*
 * Keeps a simple IBindingTarget in step with one property of an INotifyPropertyChanged source, in
 * one direction, from data to target. The constructor resolves a property accessor for the
 * source's runtime type and the data member. Bind pushes the current value and subscribes; each
 * matching change event reads the value, applies the data-to-control projection and sets the
 * result on the target. RemoveBinding unsubscribes.
 */
using System.ComponentModel;

namespace Elsalix.PowerView.Common
{
    internal class BindingTargetController<TDataProp, TControlProp> : IBindingController
    {
        private BindingInfo<TDataProp, TControlProp> _bInfo;
        private readonly IBindingTarget _target;
        private INotifyPropertyChanged _notifier;
        IPropertyAccessor _getter;

        public BindingInfo<TDataProp, TControlProp> BindingInfo
        {
            get { return _bInfo; }
        }

        public IBindingTarget Target
        {
            get { return _target; }
        }

        public INotifyPropertyChanged Notifier
        {
            get { return _notifier; }
            set { _notifier = value; }
        }

        private void notifier_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Events for other members are ignored, and so are events with a null or empty name,
            // unless the data member itself has that name.
            if (e.PropertyName != BindingInfo.DataMember) return;
            Target.SetValue(
                BindingInfo.PropertyName,
                BindingInfo.DataToControlProjection((TDataProp) _getter.Get(Notifier))
                );
        }

        public BindingTargetController(IBindingTarget target, BindingInfo<TDataProp, TControlProp> bInfo, INotifyPropertyChanged notifier)
        {
            _notifier = notifier;
            _bInfo = bInfo;
            _target = target;
            _getter = PropertyAccessorCache.GetAccessor(Notifier.GetType(), BindingInfo.DataMember);
        }

        public IBindingController Bind()
        {
            // Called just before subscribing, so the target receives the current value at once
            // instead of waiting for the first change.
            notifier_PropertyChanged(this, new PropertyChangedEventArgs(BindingInfo.DataMember));
            Notifier.PropertyChanged += notifier_PropertyChanged;
            return this;
        }

        public IBindingController RemoveBinding()
        {
            Notifier.PropertyChanged -= notifier_PropertyChanged;
            return this;
        }
    }
}
