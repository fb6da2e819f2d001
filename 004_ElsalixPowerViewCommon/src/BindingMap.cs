using System;

namespace Elsalix.PowerView.Common
{
    /// <summary>
    /// Simple container for a binding projection that maps values between a data property type and
    /// control property type. This is useful because most primitive control properties are not suitable
    /// for data binding.
    /// </summary>
    /// <typeparam name="TDataProp"></typeparam>
    /// <typeparam name="TControlProp"></typeparam>
    public partial class BindingMap<TDataProp, TControlProp> : IBindingProjection<TDataProp, TControlProp>
    {
        /// <summary>
        /// Index i of DataValues pairs with index i of ControlValues; the two arrays should have
        /// the same length, and nothing here checks that.
        /// </summary>
        TControlProp[] _controlValues;
        TDataProp[] _dataValues;

        public TControlProp[] ControlValues { get { return _controlValues; } }
        public TDataProp[] DataValues { get { return _dataValues; } }

        /// <summary>
        /// Establishes a direct one-to-one mapping of values to values
        /// Example:
        /// 0 -> Value1, 1-> Value2, 2-> ValueX
        /// </summary>
        /// <param name="dataValues"></param>
        /// <param name="controlValues"></param>
        public BindingMap(TDataProp[] dataValues, TControlProp[] controlValues)
        {
            _controlValues = controlValues;
            _dataValues = dataValues;
        }

        /// <summary>
        /// Returns a map composed of <typeparamref name="TControlProp"/>, but must be applied
        /// to the 'From' values
        /// </summary>
        /// <param name="dataValues"></param>
        /// <returns></returns>
        public static MapProjectionPartial From(params TDataProp[] dataValues)
        {
            return new MapProjectionPartial(dataValues);
        }

        /// <summary>
        /// Don't use this class directly.
        /// Return value of BindingMap.From static method. Provides only one method: To(params <typeparamref name="TControlProp"/>[]).
        /// To instantion a map, you must call both BindingMap.From and [that return value].To
        /// </summary>
        public class MapProjectionPartial
        {
            TDataProp[] _dataValues;
            public MapProjectionPartial(params TDataProp[] dataValues)
            {
                _dataValues = dataValues;
            }

            public BindingMap<TDataProp, TControlProp> To(params TControlProp[] controlValues)
            {
                return new BindingMap<TDataProp, TControlProp>(_dataValues, controlValues);
            }
            /// <summary>
            /// Builds the control values by applying projection to each data value in order, so
            /// both arrays always have the same length.
            /// </summary>
            public BindingMap<TDataProp, TControlProp> Project(Func<TDataProp, TControlProp> projection)
            {
                var result = new TControlProp[_dataValues.Length];
                for (int i = 0; i < _dataValues.Length; i++)
                {
                    result[i] = projection(_dataValues[i]);
                }
                return new BindingMap<TDataProp, TControlProp>(_dataValues, result);
            }
        }
    }
}
