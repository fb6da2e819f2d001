using System;

namespace Elsalix.PowerView.Common
{
    /// <summary>
    /// The two conversions of a binding: data property to control property and back.
    /// </summary>
    public interface IBindingProjection<TDataProp, TControlProp>
    {
        Func<TDataProp, TControlProp> DataToControl { get; }
        Func<TControlProp, TDataProp> ControlToData { get; }
    }
}
