/*
 * Formats a double with its unit through Localization and parses such text back into a double.
 * Parsing removes the unit's localized text, trims, and converts with the current culture. A null
 * input or any conversion failure returns 0, so a caller cannot tell a failure from a real zero.
 */
using System;
using Elsalix.PowerView.PQ;

namespace Elsalix.PowerView.Presentation
{
    /// <summary>
    /// Class provides functionality for conversion from numerical values to localized strings depending on unit, and
    /// converting such string into corresponding value.
    /// </summary>
    public class LocalizedValueConverter
    {
#pragma warning disable 1591

        public static string ToString(double value, UnitInfo unitInfo)
        {
            return Localization.GetValueWithUnit(value, unitInfo);
        }

        public static string ToString(double value, Unit unit)
        {
            return Localization.GetValueWithUnit(value, unit);
        }

        public static double FromString(string value, UnitInfo unitInfo)
        {
            if (value != null)
            {
                try
                {
                    // Every occurrence of the unit text is removed, not only a trailing one: if
                    // the unit text were "V", then "230 V" would become "230".
                    return Convert.ToDouble(value.Replace(Localization.GetUnit(unitInfo), String.Empty).Trim());
                }
                catch
                {
                }
            }

            return 0;
        }

        public static double FromString(string value, Unit unit)
        {
            if (value != null)
            {
                try
                {
                    return Convert.ToDouble(value.Replace(Localization.GetUnit(unit), String.Empty).Trim());
                }
                catch
                {
                }
            }

            return 0;
        }

#pragma warning restore 1591
    }
}
