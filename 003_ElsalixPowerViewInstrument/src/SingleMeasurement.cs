/*
 * Pairs a measurement with the conversion constants used to scale its data, and offers an
 * extension that gathers the measurements of an IMeasurementData into a list. Both fields are
 * readonly and set only by the constructor.
 */
using Elsalix.PowerView.PQ;

namespace Elsalix.PowerView.Instrument
{
    public static class ISingleMeasurementExtension
    {
        /// <summary>
        /// Keeps the order in which measData.Measurements yields its items.
        /// </summary>
        public static SmartQUList<IPQMeasurement> GetIPQMeasurements(this IMeasurementData measData)
        {
            var ret = new SmartQUList<IPQMeasurement>();
            foreach (ISingleMeasurement singleMeasurement in measData.Measurements)
            {
                ret.Add(singleMeasurement.Measurement);
            }
            return ret;
        }
    }

    public class SingleMeasurement : ISingleMeasurement
    {
        private readonly IPQMeasurement _meas;
        private readonly ConversionConstants _consts;

        public IPQMeasurement Measurement
        {
            get { return _meas; }
        }

        public ConversionConstants ConversionConstants
        {
            get { return _consts; }
        }

        public SingleMeasurement(IPQMeasurement meas, ConversionConstants consts)
        {
            _meas = meas;
            _consts = consts;
        }

        /// <summary>
        /// Takes the constants from the measurement itself, so the pair cannot disagree.
        /// </summary>
        public static SingleMeasurement From(PQMeasurement measurement)
        {
            return new SingleMeasurement(measurement, measurement.ConversionConstants);
        }
    }
}
