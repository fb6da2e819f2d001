/*
 * Adds a ChangedDataImpact value to the standard property-changed event arguments. The value is
 * fixed at construction and read-only, so handlers learn both which property changed and how much
 * it matters.
 */
using System.ComponentModel;
using System.Diagnostics;

namespace Elsalix.PowerView.Analyzer
{
    public class DataChangedEventArgs : PropertyChangedEventArgs
    {
        private readonly ChangedDataImpact _impact;
        public ChangedDataImpact Impact
        {
            [DebuggerStepThrough]
            get
            {
                return _impact;
            }
        }

        [DebuggerStepThrough]
        public DataChangedEventArgs(ChangedDataImpact impact, string propertyName)
            : base(propertyName)
        {
            _impact = impact;
        }
    }
}
