/*
 * Turns time and value measurements into display strings for export. Times go through
 * Localization.GetLongDateTimeWithMs. Values use a fixed four-decimal format in the current
 * culture.
 */
namespace Elsalix.PowerView.Presentation
{
    using System;

    using PQ;

    public class PQMeasurementsExportFormatter : IExportTableFormatter
    {
        public string[] GetTimeValues(TimeMeasurement timeAxis)
        {
            String[] result = new String[timeAxis.DefaultData.Length];
 
            for (int i = 0; i < result.Length; i++)
            {

                result[i] = Localization.GetLongDateTimeWithMs(timeAxis.DefaultData[i]);
            }

            return result;
        }

        public string[] GetMeasurementValues(ValueMeasurement measurement)
        {
            RangeBasedFloatingPoint fp = new RangeBasedFloatingPoint(measurement.Min,measurement.Max);

            String[] result = new String[measurement.DefaultData.Length];

            for (int i = 0; i < result.Length; i++)
            {
                // Example: 230.12345 becomes "230.1235", and 5 becomes "5.0000".
                result[i] = measurement.DefaultData[i].ToString("0.0000");
            }

            return result;
        }
    }
}
