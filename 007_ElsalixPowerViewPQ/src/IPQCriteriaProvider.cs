/*
 * Holds the criteria list for one PQStandard and looks up criteria by measurement or event type,
 * or measurements by criterion; it also exposes settings for long-interruption length and flagged
 * intervals.
 */
using System;
using System.Collections.Generic;

namespace Elsalix.PowerView.PQ
{
    public interface IPQCriteriaProvider
    {
        PQStandard Standard { get;}
        IList<PQCriteria> List { get;}
        IEnumerable<PQCriteria> GetCriteriaFor(IPQMeasurementInfo measurement);
        IEnumerable<IPQMeasurementInfo> GetMeasurementsForCriteria(PQCriteria criteria, IEnumerable<IPQMeasurementInfo> measurements);
        IEnumerable<PQCriteria> GetCriteriaFor(EventType eType);
        TimeSpan LongInterruptionTimeThreshold { get; }
        bool ShouldIgnoreFlaggedIntervals { get; }
    }
}
