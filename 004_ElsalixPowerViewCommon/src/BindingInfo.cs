/*
 * Describes one binding between a data member and a named control property, together with the two
 * projections that convert values between them, and turns that description into a live controller
 * on demand. The descriptor is not changed after construction, and each GetController call builds
 * a new Binding and controller for the component or target it is given. For Windows Forms
 * components it builds a ProjectedBinding, or a SyncProjectedBinding when the source raises
 * INotifyPropertyChanged, and hands it to BindingComponentController. For plain IBindingTarget
 * objects it builds a BindingTargetController instead. The subclasses fix the control property
 * name and its type for common controls.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using System.Windows.Forms;
using System.ComponentModel;

namespace Elsalix.PowerView.Common
{
    /// <summary>
    /// Wraps Windows.Forms.Binding. Creates an IBindingController when given an IBindableComponent and a 
    /// data source. Contains projection rules to convert between data properties and control properties. 
    /// </summary>
    /// <typeparam name="TDataProp">The type of the data that consumed (displayed) by the control</typeparam>
    /// <typeparam name="TControlProp">The type of the property of the control that is bound</typeparam>
    public class BindingInfo<TDataProp, TControlProp> : IBindingInfo
    {
        String _propertyName;
        String _dataMember;
        /// <summary>
        /// Never null after construction, because a missing data-to-control projection is replaced
        /// by the default for the two type parameters.
        /// </summary>
        Func<TDataProp, TControlProp> _dataToControl;
        /// <summary>
        /// May stay null: it gets the default only when both projections are omitted. Passing just
        /// a data-to-control function therefore leaves this null, and ProjectedBinding.OnParse then
        /// returns without converting.
        /// </summary>
        Func<TControlProp, TDataProp> _controlToData;
        DataSourceUpdateMode _updateMode;

        public String PropertyName { get { return _propertyName;} }
        public String DataMember { get { return _dataMember; } }
        public Func<TDataProp, TControlProp> DataToControlProjection { get { return _dataToControl; } }
        public Func<TControlProp, TDataProp> ControlToDataProjection { get { return _controlToData; } }
        public DataSourceUpdateMode UpdateMode { get { return _updateMode; } }
        
        public BindingInfo(string dataMember, string propertyName, Func<TDataProp, TControlProp> dataToControl, Func<TControlProp, TDataProp> controlToData, DataSourceUpdateMode updateMode)
        {
            _updateMode = updateMode;
            _propertyName = propertyName;
            _dataMember = dataMember;
            // Reading the default builds it on first use. When the two types differ and one of
            // them is not string or a registered numeric type, this throws
            // NotImplementedException, so an unsupported type pair fails here at construction.
            _dataToControl = dataToControl ?? ProjectedBinding<TDataProp, TControlProp>.DefaultDataToControlConversion;
            _controlToData = controlToData;

            // Example: TextBoxBindingInfo<int>("Count") passes two nulls, so Int32.Parse is chosen
            // here to turn text back into an int.
            if (dataToControl == null && controlToData == null) _controlToData = ProjectedBinding<TDataProp, TControlProp>.DefaultControlToDataConversion;
            
        }

        /// <summary>
        /// Same as the full constructor, with updates pushed to the source on every property
        /// change.
        /// </summary>
        public BindingInfo(string dataMember, string propertyName, Func<TDataProp, TControlProp> dataToControl, Func<TControlProp, TDataProp> controlToData)
            : this(dataMember, propertyName, dataToControl, controlToData, DataSourceUpdateMode.OnPropertyChanged)
        { }

        /// <summary>
        /// The map supplies both directions. If both of its delegates are null, the defaults apply
        /// as in the full constructor.
        /// </summary>
        public BindingInfo(string dataMember, string propertyName, IBindingProjection<TDataProp, TControlProp> map)
            : this(dataMember, propertyName, map.DataToControl, map.ControlToData, DataSourceUpdateMode.OnPropertyChanged)
        { }
        public BindingInfo(string dataMember, string propertyName, Func<TDataProp, TControlProp> dataToControl)
            : this(dataMember, propertyName, dataToControl, null, DataSourceUpdateMode.OnPropertyChanged)
        { }
        public BindingInfo(string dataMember, string propertyName)
            : this(dataMember, propertyName, null, null, DataSourceUpdateMode.OnPropertyChanged)
        { }

        /// <summary>
        /// Chooses the Binding type by whether the source raises INotifyPropertyChanged. Both
        /// branches pass this descriptor's property name, data member, projections and update mode,
        /// and wrap the result in a new BindingComponentController.
        /// </summary>
        public IBindingController GetController(IBindableComponent comp, object dataSource)
        {
            Binding b;
            if (dataSource is INotifyPropertyChanged)
            {
                b = new SyncProjectedBinding<TDataProp, TControlProp>(
                    PropertyName,
                    comp,
                    (INotifyPropertyChanged)dataSource,
                    DataMember,
                    DataToControlProjection,
                    ControlToDataProjection,
                    UpdateMode);
                return new BindingComponentController(comp, b);
            }
            else
            {
                b = new ProjectedBinding<TDataProp, TControlProp>(
                    PropertyName,
                    comp,
                    dataSource,
                    DataMember,
                    DataToControlProjection,
                    ControlToDataProjection,
                    UpdateMode);
                return new BindingComponentController(comp, b);
            }
        }

        /// <summary>
        /// A plain target has no change events of its own, so the source must raise
        /// PropertyChanged. Any other source throws InvalidOperationException instead of producing
        /// a controller that would never be updated.
        /// </summary>
        public IBindingController GetController(IBindingTarget target, object dataSource)
        {
            if (dataSource is INotifyPropertyChanged)
            {
                var notifier = (INotifyPropertyChanged)dataSource;
                return new BindingTargetController<TDataProp, TControlProp>(target, this, notifier);
            }
            throw new InvalidOperationException("Data source must implement INotifyPropertyChanged in order to be used with a simple IBindingTarget");
        }

        [Conditional("DEBUG")]
        private void VerifyProperty(object obj, string propertyName)
        {
            var t = obj.GetType();
            PropertyInfo pi = t.GetProperty(propertyName);
            if (pi == null)
            {
                string msg = "{0} is not a public property of {1}.";
                msg = String.Format(msg, propertyName, t.FullName);
            }
        }
    }

    /// <summary>
    /// Binds a combo box by its SelectedIndex, so projections translate a data value to an index
    /// and back. With no projections and a TDataProp other than int, the defaults go through
    /// strings; for example, a long 3 becomes "3" and then index 3.
    /// </summary>
    public class ComboBindingInfo<TDataProp> : BindingInfo<TDataProp, Int32>
    {
        public ComboBindingInfo(String dataMember)
            : base(dataMember, "SelectedIndex")
        { }
        public ComboBindingInfo(String dataMember, IBindingProjection<TDataProp, Int32> map)
            : base(dataMember, "SelectedIndex", map)
        { }
        public ComboBindingInfo(String dataMember, Func<TDataProp, Int32> dataToControl, Func<int, TDataProp> controlToData)
            : base(dataMember, "SelectedIndex", dataToControl, controlToData)
        { }
        public ComboBindingInfo(String dataMember, Func<TDataProp, Int32> dataToControl)
            : base(dataMember, "SelectedIndex", dataToControl)
        { }
    }

    /// <summary>
    /// Binds the Text property. With no projections, the defaults format the data value with
    /// Convert.ToString and parse text back with that type's Parse method.
    /// </summary>
    public class TextBoxBindingInfo<TDataProp> : BindingInfo<TDataProp, String>
    {
        public TextBoxBindingInfo(String dataMember)
            : base(dataMember, "Text")
        { }
        public TextBoxBindingInfo(String dataMember, IBindingProjection<TDataProp, String> map)
            : base(dataMember, "Text", map)
        { }
        public TextBoxBindingInfo(String dataMember, Func<TDataProp, String> dataToControl, Func<String,TDataProp> controlToData)
            : base(dataMember, "Text", dataToControl, controlToData)
        { }
        public TextBoxBindingInfo(String dataMember, Func<TDataProp, String> dataToControl, Func<String,TDataProp> controlToData, DataSourceUpdateMode updateMode)
            : base(dataMember, "Text", dataToControl, controlToData, updateMode)
        { }
        public TextBoxBindingInfo(String dataMember, Func<TDataProp, String> dataToControl)
            : base(dataMember, "Text", dataToControl)
        { }
    }

    /// <summary>
    /// Binds Checked to a Boolean data member. With no projections, both defaults pass the value
    /// through unchanged because the two types are equal.
    /// </summary>
    public class CheckBoxBindingInfo : BindingInfo<Boolean, Boolean>
    {
        public CheckBoxBindingInfo(String dataMember)
            : base(dataMember, "Checked")
        { }
        public CheckBoxBindingInfo(String dataMember, IBindingProjection<Boolean, Boolean> map)
            : base(dataMember, "Checked", map)
        { }
        public CheckBoxBindingInfo(String dataMember, Func<Boolean, Boolean> dataToControl, Func<Boolean,Boolean> controlToData)
            : base(dataMember, "Checked", dataToControl, controlToData)
        { }
        public CheckBoxBindingInfo(String dataMember, Func<Boolean, Boolean> dataToControl)
            : base(dataMember, "Checked", dataToControl)
        { }
    }
    /// <summary>
    /// Binds Value as Decimal. Unless projections are given, a data member of another numeric type
    /// is converted through its string form, for example int 5 to "5" to 5m.
    /// </summary>
    public class NumericUpDownBindingInfo<TDataProp> : BindingInfo<TDataProp, Decimal>
    {
        public NumericUpDownBindingInfo(String dataMember)
            : base(dataMember, "Value")
        { }
        public NumericUpDownBindingInfo(String dataMember, IBindingProjection<TDataProp, Decimal> map)
            : base(dataMember, "Value", map)
        { }
        public NumericUpDownBindingInfo(String dataMember, Func<TDataProp, Decimal> dataToControl, Func<Decimal,TDataProp> controlToData)
            : base(dataMember, "Value", dataToControl, controlToData)
        { }
        public NumericUpDownBindingInfo(String dataMember, Func<TDataProp, Decimal> dataToControl)
            : base(dataMember, "Value", dataToControl)
        { }
    }
}
