using System;

namespace Elsalix.PowerView.Common
{
    /// <summary>
    /// Typed conversions of an enum to and from its names, its localized names and instrument flag bits.
    /// </summary>
    public static class EnumHelper<T> where T : struct, IConvertible
    {
        /// <summary>
        /// The member's name; a combination of flags gives the names separated by ", ".
        /// </summary>
        public static string ToString(T value)
        {
            return value.ToString();
        }

        /// <summary>
        /// Maps the set bits of flags to the enum members that the maps pair with them.
        /// </summary>
        public static T Parse(uint flags, params IFlagMap<T>[] maps)
        {
            return FlagsMapper.Map<T>(flags, maps);
        }

        /// <summary>
        /// Finds the member whose localized name, as localize gives it, is text.
        /// </summary>
        public static T ParseLocalized(string text, Func<T, string> localize)
        {
            foreach (T value in Enum.GetValues(typeof(T)))
                if (localize(value) == text)
                    return value;
            throw new ArgumentException(String.Format("'{0}' is not a localized name of {1}.", text, typeof(T).Name));
        }
    }
}
