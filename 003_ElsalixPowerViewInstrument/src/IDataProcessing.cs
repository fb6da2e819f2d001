using System.Collections.Generic;
using Elsalix.PowerView.PQ;

namespace Elsalix.PowerView.Instrument
{
    /// <summary>
    /// The model's own calculations on waveform data: RMS, scalars, harmonics and vectors.
    /// </summary>
    public interface IDataProcessing
    {
        double GetRms(float[] values, double noiseCorrection);

        SmartQIList<ScalarValue> GetAllScalarValues(IMeasurementData measurementData, IEnumerable<ScalarValue> existingScalars);

        List<HarmonicCalculation> GetAllHarmonicsAndVectorValues(MeasurementData measurementData);
    }
}
