/*
 * Supplies the measurements and events for analysis, along with the criteria provider that judges
 * them.
 */
using System.Collections.Generic;

namespace Elsalix.PowerView.PQ
{

    public interface IIntervalsProvider
    {
        IEnumerable<IMeasurementInfo> GetMeasurements();
        IEnumerable<PQEvent> GetEvents();
        IPQCriteriaProvider CriteriaProvider { get;}
    }
}
