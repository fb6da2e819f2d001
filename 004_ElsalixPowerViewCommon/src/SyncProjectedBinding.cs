using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Elsalix.PowerView.Common
{
    /// <summary>
    /// A <see cref="ProjectedBinding{TDataProp,TControlProp}"/> whose control is updated on the
    /// control's own thread, whichever thread raises the source's PropertyChanged.
    /// </summary>
    public class SyncProjectedBinding<TDataProp, TControlProp> : ProjectedBinding<TDataProp, TControlProp>
    {
        private readonly INotifyPropertyChanged _notifier;
        private readonly string _dataMember;

        public SyncProjectedBinding(string propertyName, IBindableComponent component, INotifyPropertyChanged dataSource, string dataMember, Func<TDataProp, TControlProp> dataToControl, Func<TControlProp, TDataProp> controlToData, DataSourceUpdateMode updateMode)
            : base(propertyName, component, dataSource, dataMember, dataToControl, controlToData, updateMode)
        {
            _notifier = dataSource;
            _dataMember = dataMember;
            // ProjectedBinding asks for formatting, which Mono's Binding constructor drops: a value
            // the control cannot take back (the recorder combo's index -1 for a recorder not in its
            // list) then throws out of the push instead of ending in BindingComplete.
            FormattingEnabled = true;
            // The binding does not push changes by itself; notifier_PropertyChanged does it on
            // the control's thread.
            ControlUpdateMode = ControlUpdateMode.Never;
            _notifier.PropertyChanged += notifier_PropertyChanged;
            // Without pushes of its own the binding shows the first value only when asked: in
            // BindingComponentController.Bind, and here once the control exists.
            if (component is Control)
            {
                ((Control)component).HandleCreated += component_HandleCreated;
            }
        }

        private void component_HandleCreated(object sender, EventArgs e)
        {
            if (IsBinding)
            {
                ReadValue();
            }
        }

        private void notifier_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Once removed from its component the binding stops listening.
            if (BindableComponent == null)
            {
                _notifier.PropertyChanged -= notifier_PropertyChanged;
                return;
            }
            if (e.PropertyName != _dataMember)
            {
                return;
            }
            Control control = Control;
            if (control != null && control.InvokeRequired)
            {
                if (control.IsHandleCreated && !control.IsDisposed)
                {
                    control.BeginInvoke(new MethodInvoker(ReadValue));
                }
            }
            else
            {
                ReadValue();
            }
        }
    }
}
