/*
 * Converts every temperature measurement of a record that is not a waveform snapshot from Kelvin
 * to Celsius in place, then recomputes each measurement's feature values.
 */
using Elsalix.PowerView.PQ;

namespace Elsalix.PowerView.Instrument
{
    internal class PQ100Temperature : IPostProcessing
    {
        #region Public methods
        public void Process(PQDataSingleRecord pqDataSingleRecord)
        {
            if(pqDataSingleRecord.IsRecordWaveformSnapshot)
            {
                return;
            }

            PQRecord record = pqDataSingleRecord.PQRecord;

            record.GetMeasurements(QuantityType.Temperature).ExecuteForAll(ConvertKelvinToCelsius);
        }
        #endregion

        #region Private methods

        private void ConvertKelvinToCelsius(PQMeasurement meas)
        {
            for (int i = 0; i < meas.AsArray.Length; i++)
            {
                // Subtracts the fixed offset from each sample, so 300 K becomes 26.85 °C.
                meas.AsArray[i] -= 273.15f;
            }

            // Runs after the loop so the recomputed features use the Celsius samples.
            meas.CalculateFeatureValues();
        }
        #endregion
    }
}
