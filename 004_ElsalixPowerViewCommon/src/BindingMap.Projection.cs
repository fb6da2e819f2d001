using System;

namespace Elsalix.PowerView.Common
{
    public partial class BindingMap<TDataProp, TControlProp>
    {
        /// <summary>
        /// Gives the control value at the index of the data value; a value not in the map gives
        /// the default control value.
        /// </summary>
        public Func<TDataProp, TControlProp> DataToControl
        {
            get { return data => Lookup(_dataValues, _controlValues, data); }
        }

        /// <summary>
        /// Gives the data value at the index of the control value; a value not in the map gives
        /// the default data value.
        /// </summary>
        public Func<TControlProp, TDataProp> ControlToData
        {
            get { return control => Lookup(_controlValues, _dataValues, control); }
        }

        private static TTo Lookup<TFrom, TTo>(TFrom[] from, TTo[] to, TFrom value)
        {
            int index = Array.IndexOf(from, value);
            return index >= 0 ? to[index] : default(TTo);
        }
    }
}
