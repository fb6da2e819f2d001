/*
 * Extends the Windows Forms Binding so that typed projections convert values in both directions:
 * OnFormat maps a data value to the control's type, and OnParse maps the control's value back.
 * When the caller supplies no projection, default conversions are built from a per-type table of
 * string converters and cached in static fields for each pair of type arguments. Before
 * converting, each override logs the binding details, raises its own cancellable Format or Parse
 * event and checks the requested type. Each of these steps can return early and leave the value
 * unchanged.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Reflection;

namespace Elsalix.PowerView.Common
{
    /// <summary>
    /// Represents a data binding between a data object and a control with rules for converting between
    /// the types for data and control object properties
    /// </summary>
    /// <typeparam name="TDataProp"></typeparam>
    /// <typeparam name="TControlProp"></typeparam>
    public class ProjectedBinding<TDataProp, TControlProp> : Binding
    {
        /// <summary>
        /// Never null after construction, because the default projection replaces a missing one.
        /// </summary>
        Func<TDataProp, TControlProp> _dataToControl;
        /// <summary>
        /// Null when only a data-to-control projection was supplied; OnParse then returns without
        /// converting.
        /// </summary>
        Func<TControlProp, TDataProp> _controlToData;
        /// <summary>
        /// Used only in log output, to identify the component.
        /// </summary>
        readonly String _componentName;

        /// <summary>
        /// Static per closed generic type, so each TDataProp/TControlProp pair builds its defaults
        /// once and shares them across all instances.
        /// </summary>
        static Func<TDataProp, TControlProp> __defaultDataToControl;
        static Func<TControlProp, TDataProp> __defaultControlToData;

        /// <summary>
        /// The default projection that maps a data TDP to TCP
        /// </summary>
        public static Func<TDataProp, TControlProp> DefaultDataToControlConversion
        {
            get
            {
                // Built lazily on first read. If building throws, nothing is stored and the next
                // read tries again.
                __defaultDataToControl = __defaultDataToControl ?? GetDefDataToControl();
                return __defaultDataToControl;
            }
        }

        /// <summary>
        /// The default projection that maps a control TCP to a data TDP
        /// </summary>
        public static Func<TControlProp, TDataProp> DefaultControlToDataConversion
        {
            get
            {
                __defaultControlToData = __defaultControlToData ?? GetDefControlToData();
                return __defaultControlToData;
            }
        }
        /// <summary>
        /// Picks a data-to-control conversion by type. Identical types are cast through object, a
        /// string source is parsed, a string target is formatted, and any other pair is formatted
        /// and then reparsed. Example: int to decimal formats 5 as "5" and parses it as 5m.
        /// </summary>
        private static Func<TDataProp, TControlProp> GetDefDataToControl()
        {
            if (typeof(TDataProp) == typeof(TControlProp))
            {
                return NullTransform<TDataProp, TControlProp>;
            }
            else if (typeof(TDataProp) == typeof(string))
            {
                return GetStringToT<TDataProp, TControlProp>();
            }
            else if (typeof(TControlProp) == typeof(string))
            {
                return GetTToString<TDataProp, TControlProp>();
            }
            else
            {
                return GetThroughString<TDataProp, TControlProp>();
            }
        }
        /// <summary>
        /// Mirror of GetDefDataToControl with the roles swapped, so the string check applies to
        /// TControlProp first. Example: string to int uses Int32.Parse, so "42" becomes 42 and
        /// non-numeric text throws FormatException.
        /// </summary>
        private static Func<TControlProp, TDataProp> GetDefControlToData()
        {
            if (typeof(TDataProp) == typeof(TControlProp))
            {
                return NullTransform<TControlProp, TDataProp>;
            }
            else if (typeof(TControlProp) == typeof(string))
            {
                return GetStringToT<TControlProp, TDataProp>();
            }
            else if (typeof(TDataProp) == typeof(string))
            {
                return GetTToString<TControlProp, TDataProp>();
            }
            else
            {
                return GetThroughString<TControlProp, TDataProp>();
            }
        }
        /// <summary>
        /// The casts through object compile for any type arguments and succeed at run time because
        /// the callers use this only when Tstring is string.
        /// </summary>
        static Func<Tstring, T> GetStringToT<Tstring, T>()
        {
            var conv = GetConverter<T>();
            return (input) => conv.StringToT((string)(object)input);
        }
        static Func<T, Tstring> GetTToString<T, Tstring>()
        {
            var conv = GetConverter<T>();
            return (input) => (Tstring)(object)conv.TToString(input);
        }
        /// <summary>
        /// Both converters are looked up when the projection is built, so an unsupported type fails
        /// at once rather than on the first value.
        /// </summary>
        static Func<Tfrom, Tto> GetThroughString<Tfrom, Tto>()
        {
            var convFrom = GetConverter<Tfrom>();
            var convTo = GetConverter<Tto>();
            return (input) => {
                var interm = convFrom.TToString(input);
                return convTo.StringToT(interm);
            };
        }
        /// <summary>
        /// Throws NotImplementedException for any type missing from the table, such as enums or
        /// DateTime. The stored object is cast back to the Converter&lt;T&gt; that CreateDict
        /// registered under the same key.
        /// </summary>
        static Converter<T> GetConverter<T>()
        {
            object result = null;
            if (!__dict.TryGetValue(typeof(T), out result))
            {
                throw new NotImplementedException("Unable to create default projection");
            }
            return (Converter<T>)result;
        }

        /// <summary>
        /// Filled once per closed generic type. Only string and the ten numeric types in CreateDict
        /// are registered.
        /// </summary>
        static readonly Dictionary<Type,object> __dict = CreateDict();
        
        /// <summary>
        /// Pairs a formatting function and a parsing function for one type. The table stores it as
        /// object because the converter type differs for each key.
        /// </summary>
        class Converter<T>
        {
            readonly Func<String, T> _stringToT;
            readonly Func<T, String> _tTostring;
            public Func<String, T> StringToT { get { return _stringToT; } }
            public Func<T, String> TToString { get { return _tTostring; } }
            public Converter(Func<T, String> tToString, Func<String,T> stringToT)
            {
                _stringToT = stringToT;
                _tTostring = tToString;
            }
        }

        static Dictionary<Type, Object> CreateDict()
        {
            var dict = new Dictionary<Type, Object>();
            dict[typeof(String)] = new Converter<String>(NullTransform, NullTransform);
            dict[typeof(Byte)] = new Converter<Byte>(Convert.ToString, Byte.Parse);
            dict[typeof(Int16)] = new Converter<Int16>(Convert.ToString, Int16.Parse);
            dict[typeof(Int32)] = new Converter<Int32>(Convert.ToString, Int32.Parse);
            dict[typeof(Int64)] = new Converter<Int64>(Convert.ToString, Int64.Parse);
            dict[typeof(UInt16)] = new Converter<UInt16>(Convert.ToString, UInt16.Parse);
            dict[typeof(UInt32)] = new Converter<UInt32>(Convert.ToString, UInt32.Parse);
            dict[typeof(UInt64)] = new Converter<UInt64>(Convert.ToString, UInt64.Parse);
            dict[typeof(Single)] = new Converter<Single>(Convert.ToString, Single.Parse);
            dict[typeof(Double)] = new Converter<Double>(Convert.ToString, Double.Parse);
            dict[typeof(Decimal)] = new Converter<Decimal>(Convert.ToString, Decimal.Parse);

            return dict;
        }

        /// <summary>
        /// Converts by boxing and unboxing, which succeeds only when the value's runtime type fits
        /// TTo. The default selectors use it only when TFrom and TTo are the same type.
        /// </summary>
        private static TTo NullTransform<TFrom, TTo>(TFrom val)
        {
            return (TTo)(object)val;
        }
        /// <summary>
        /// String-only overload that both delegates of the string converter bind to.
        /// </summary>
        private static String NullTransform(String val)
        {
            return val;
        }

        /// <summary>
        /// Constructs a new instance of this class
        /// </summary>
        /// <param name="propertyName">The propertyName to bind to</param>
        /// <param name="component">The binding target</param>
        /// <param name="dataSource">The binding source</param>
        /// <param name="dataMember">The source's property</param>
        /// <param name="dataToControl">The projection that maps a TDataProp to a TControlProp, or null for a default projection</param>
        /// <param name="controlToData">The projection that maps a TControlProp to a TDataProp, or null for a default projection</param>
        /// <param name="updateMode">Update mode</param>
        public ProjectedBinding(string propertyName, IBindableComponent component, object dataSource, string dataMember, Func<TDataProp, TControlProp> dataToControl, Func<TControlProp, TDataProp> controlToData, DataSourceUpdateMode updateMode)
            : base(propertyName, dataSource, dataMember, true, updateMode)
        {
            // Captured once for log messages. For a Control, its Text at construction is appended;
            // later changes to Text are not reflected.
            _componentName = " " + component.ToString();
            if (component is Control)
            {
                _componentName += " " + ((Control)component).Text;
            }

            // Same defaulting rule as BindingInfo: the reverse projection gets a default only when
            // neither direction is given.
            _dataToControl = dataToControl ?? DefaultDataToControlConversion;
            _controlToData = controlToData;

            if (dataToControl == null && controlToData == null)
            {
                _controlToData = DefaultControlToDataConversion;
            }
        }

        /// <summary>
        /// Raised on parsing, before the standard methodology
        /// </summary>
        public event EventHandler<CancellableConvertEventArgs> Parse;
        /// <summary>
        /// Raised on formatting, before the standard methodology
        /// </summary>
        public event EventHandler<CancellableConvertEventArgs> Format;
        /// <summary>
        /// Sets the e.Value to the TDataProp, after having converted to TDataProp, or if conversion failed.
        /// </summary>
        /// <param name="cevent"></param>
        protected override void OnParse(ConvertEventArgs cevent)
        {
            Log.WriteLine(this, ".DataSource = ", DataSource.ToString());
            Log.WriteLine(this, "   component = ", _componentName);
            Log.WriteLine(this, "   propertyName = ", PropertyName.ToString());
            Log.WriteLine(this, "   cevent.Value = ", Convert.ToString(cevent.Value));
            Log.WriteLine(this, "   cevent.DesiredType = ", cevent.DesiredType.ToString());
            Log.WriteLine(this, "   converter = ", _controlToData != null ? _controlToData.Method.Name : "default");

            // If a Parse handler sets Cancel, the method returns before the projection runs and
            // cevent.Value is not converted here.
            var eea = new CancellableConvertEventArgs(cevent);
            EventHelper.Invoke(this, Parse, eea);
            if (eea.Cancel)
            {
                return;
            }

            if (_controlToData == null)
            {
                return;
            }

            // Conversion is skipped only when all three tests fail to match: the desired type is
            // neither TDataProp nor a base type of it, and the value is not a TControlProp.
            // Example: a desired type of object passes the second test, so conversion goes ahead.
            if (cevent.DesiredType != typeof(TDataProp) && 
                !cevent.DesiredType.IsAssignableFrom(typeof(TDataProp)) &&
                cevent.Value.GetType() != typeof(TControlProp))
            {
                Log.WriteLine(this, "   TYPES DO NOT MATCH! cevent.DesiredType=", cevent.DesiredType.Name, ", but expected:", typeof(TDataProp).Name);
                return;
            }
            
            // The cast expects a TControlProp value. The projected result replaces cevent.Value,
            // which the binding then writes to the data member.
            var convertedValue = _controlToData((TControlProp)cevent.Value);
            Log.WriteLine(this, "   convertedValue = ", Convert.ToString(convertedValue));
            Log.WriteLine(this);

            cevent.Value = convertedValue;
        }
        /// <summary>
        /// Sets the e.Value to the TControlProp, after having converted to TControlProp, or if conversion failed.
        /// </summary>
        /// <param name="cevent"></param>
        protected override void OnFormat(ConvertEventArgs cevent)
        {
            Log.WriteLine(this, ".DataSource = ", DataSource.ToString());
            Log.WriteLine(this, "   component = ", _componentName);
            Log.WriteLine(this, "   propertyName = ", PropertyName.ToString());
            Log.WriteLine(this, "   cevent.Value = ", Convert.ToString(cevent.Value));
            Log.WriteLine(this, "   cevent.DesiredType = ", cevent.DesiredType.ToString());
            Log.WriteLine(this, "   converter = ", _dataToControl != null ? _dataToControl.Method.Name : "default");
            var eea = new CancellableConvertEventArgs(cevent);
            EventHelper.Invoke(this, Format, eea);
            if (eea.Cancel)
            {
                return;
            }
            if (_dataToControl == null)
            {
                return;
            }
            // The first two tests mirror OnParse but use TControlProp, the type the control
            // property needs. A desired type of object again passes the second test.
            if (cevent.DesiredType != typeof(TControlProp) && 
                !cevent.DesiredType.IsAssignableFrom(typeof(TControlProp)) && 
                cevent.Value.GetType() != typeof(TControlProp))
            {
                Log.WriteLine(this, "   TYPES DO NOT MATCH! cevent.DesiredType=", cevent.DesiredType.Name, ", but expected:", typeof(TControlProp).Name);
                return;
            }

            // The data value is cast to TDataProp, and its projection becomes the value set on the
            // control property.
            var convertedValue = _dataToControl((TDataProp)cevent.Value);
            Log.WriteLine(this, "   convertedValue = ", Convert.ToString(convertedValue));
            Log.WriteLine(this);

            cevent.Value = convertedValue;
        }
    }
}
