/*
 * Base class for number formatters, where each subclass supplies a .NET format string.
 * GetTableFormattedString shows a localized empty-table entry for NaN or infinite values and
 * formats all other values with Format.
 */
namespace Elsalix.PowerView.Presentation
{
    using System;
    using Elsalix.PowerView.PQ;

    public abstract class FloatingPointFormatter
    {
        public abstract String Format { get; }

        public virtual string GetTableFormattedString(double val)
        {
            return Double.IsNaN(val) || Double.IsInfinity(val)
                                                  ? Localization.EmptyRmsTableEntry
                                                  : GetFormattedString(val);
        }

        public virtual string GetFormattedString(double val)
        {
            // Uses the current culture, so decimal and group separators follow the user's
            // settings.
            return val.ToString(Format);
        }
    }
}
