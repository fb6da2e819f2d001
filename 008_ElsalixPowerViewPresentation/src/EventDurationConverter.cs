/*
 * A type converter that turns an event's TimeSpan duration into localized text. TimeSpan.MaxValue
 * and TimeSpan.MinValue both stand for an event that did not end, and they produce the localized
 * text for that case instead of a duration. Conversion from string is advertised but handed
 * straight to the base StringConverter.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace Elsalix.PowerView.Presentation
{
    public class EventDurationConverter : StringConverter
    {
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            if (destinationType == typeof (TimeSpan))
                return true;
            return base.CanConvertTo(context, destinationType);
        }

        public string ConvertToEventDurationString(TimeSpan timespan)
        {
            // Only the two extremes are sentinels. Every other value, including zero or a negative
            // span, goes to the localized duration formatter.
            if (timespan != TimeSpan.MaxValue && timespan != TimeSpan.MinValue)
                return Localization.GetDuration(timespan);
            return Localization.EventDidNotEnd;
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value,
                                         Type destinationType)
        {
            if (destinationType == typeof (string))
            {
                // The unboxing cast requires value to be a boxed TimeSpan. Null throws
                // NullReferenceException and any other type throws InvalidCastException.
                var timespan = (TimeSpan) value;
                return ConvertToEventDurationString(timespan);
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            if (sourceType == typeof (string))
                return true;
            return base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            return base.ConvertFrom(context, culture, value);
        }
    }
}
