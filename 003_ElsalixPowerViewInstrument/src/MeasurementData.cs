/*
 * Pairs a measurement sequence with the record settings it belongs to, exposing both read-only.
 */
using System.Collections.Generic;
using Elsalix.PowerView.PQ;

namespace Elsalix.PowerView.Instrument
{
    public class MeasurementData : IMeasurementData
    {
        private readonly IEnumerable<ISingleMeasurement> _meas;
        private readonly PQRecordSetting _settings;

        public IEnumerable<ISingleMeasurement> Measurements
        {
            get { return _meas; }
        }

        public PQRecordSetting Settings
        {
            get { return _settings; }
        }

        public MeasurementData(IEnumerable<ISingleMeasurement> meas, PQRecordSetting sett)
        {
            // The sequence reference is stored as given, so later changes to that collection show
            // through Measurements.
            _meas = meas;
            _settings = sett;
        }


        /// <summary>
        /// Builds the list eagerly in source order, wrapping each PQMeasurement with its own
        /// ConversionConstants; an empty source gives empty Measurements.
        /// </summary>
        public static MeasurementData CreateFrom(SmartPQMList allMeasurements, PQRecordSetting settings)
        {
            var tmp = new List<ISingleMeasurement>();
            foreach (PQMeasurement pqm in allMeasurements)
            {
                tmp.Add(new SingleMeasurement(pqm, pqm.ConversionConstants));
            }

            return new MeasurementData(tmp, settings);
        }
    }
}
