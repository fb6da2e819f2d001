using System.Collections.Generic;
using Elsalix.PowerView.PQ;

namespace Elsalix.PowerView.Instrument
{
    /// <summary>
    /// The measurements of one read and the record settings they were taken under.
    /// </summary>
    public interface IMeasurementData
    {
        IEnumerable<ISingleMeasurement> Measurements { get; }

        PQRecordSetting Settings { get; }
    }
}
