using System.ComponentModel;
using System.Windows.Forms;

namespace Elsalix.PowerView.Common
{
    /// <summary>
    /// Wraps the <see cref="System.Windows.Forms.ConvertEventArgs"/> of a binding's Parse or
    /// Format; setting Cancel skips the binding's own conversion.
    /// </summary>
    public class CancellableConvertEventArgs : CancelEventArgs
    {
        private readonly ConvertEventArgs _convertEventArgs;

        public CancellableConvertEventArgs(ConvertEventArgs convertEventArgs)
        {
            _convertEventArgs = convertEventArgs;
        }

        /// <summary>
        /// The value being converted and the desired type.
        /// </summary>
        public ConvertEventArgs ConvertEventArgs
        {
            get { return _convertEventArgs; }
        }
    }
}
