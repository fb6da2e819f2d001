/*
 * Wraps another intervals provider and blanks out measurement samples that fall within event time
 * spans. Each source measurement is copied, and the samples at the marked indexes are set to NaN;
 * criteria and events pass straight through from the source. GetIndexesToFilter finds the marked
 * indexes by mapping every event's start and end onto the time axis with the nested
 * DateTimeSearch. It caches the result, so one index set is applied to every measurement.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Elsalix.PowerView.PQ
{
    /// <summary>
    /// This class is intended for filtering intervals by some event list and it is created 
    /// when in some PQ compliance computation we are satisfying criteria of whether some
    /// set of events occured.
    /// </summary>
    public class EventFilteredIntervalsProvider : IIntervalsProvider
    {
        #region Members

        private readonly IIntervalsProvider _sourceProvider;

        /// <summary>
        /// Timestamps of the samples, one per data index; DateTimeSearch walks it and expects it to
        /// be ascending.
        /// </summary>
        private readonly DateTime[] _timeAxis;
        private IEnumerable<PQEvent> _events;

        #endregion

        #region Constructor

        public EventFilteredIntervalsProvider(IIntervalsProvider source, DateTime[] time)
        {
            throw new NotImplementedException("This is not yet implemented for Freq10s intervals");
        }

        #endregion

        #region IIntervalsProvider Implementation

        public IPQCriteriaProvider CriteriaProvider
        {
            get { return _sourceProvider.CriteriaProvider; }
        }

        /// <summary>
        /// Yields one new MeasurementInfo per source measurement, lazily, because this is an
        /// iterator. The data is first copied into a fresh array, so this code does not write into
        /// the source's data.
        /// </summary>
        public IEnumerable<IMeasurementInfo> GetMeasurements()
        {
            foreach (IMeasurementInfo measInfo in _sourceProvider.GetMeasurements())
            {
                float[] data = new float[measInfo.Data.Count];
                measInfo.Data.CopyTo(data, 0);
                foreach (int index in GetIndexesToFilter(measInfo, _timeAxis))
                {
                    // The sample is set to NaN instead of being removed, so data indexes stay
                    // aligned with the time axis.
                    data[index] = float.NaN;
                }

                yield return new MeasurementInfo(data, measInfo.QuantityInfo, measInfo.IntervalType, measInfo.UnitInfo);
            }
            List<PQEvent> eventsList = new List<PQEvent>(_events);

            eventsList.Sort(new SingleEventStartTimeComparer());
        }

        public IEnumerable<PQEvent> GetEvents()
        {
            return _sourceProvider.GetEvents();
        }

        #endregion

        /// <summary>
        /// Cached on first use; later calls return the same list even if a different time array or
        /// measurement is passed.
        /// </summary>
        List<int> indexes;
        /// <summary>
        /// measInfo is not read; only the time axis and the event list decide the result.
        /// </summary>
        private IEnumerable<int> GetIndexesToFilter(IMeasurementInfo measInfo, DateTime[] time)
        {
            if (indexes == null)
            {
                // One bit per sample, so overlapping events mark an index only once and the list
                // built from it comes out in ascending order.
                BitArray filter = new BitArray(time.Length, false);
                DateTimeSearch searchTime = new DateTimeSearch(time);

                foreach (PQEvent pqEvent in _events)
                {
                    // A sample at or before the event start, or -1 when the event starts before
                    // the first sample, in which case marking starts at index 0.
                    Int32 fromIndex = searchTime.GetFirstLowerIndex(pqEvent.StartTime);
                    if (fromIndex >= time.Length) continue;
                    if (fromIndex < 0)
                        fromIndex = 0;

                    // First sample at or after the event end, or -1 when the event ends after the
                    // last sample, in which case marking runs to the last index. Example: an axis
                    // of 0, 10, 20, 30 s with an event from 12 to 25 s gives fromIndex 1 and
                    // toIndex 3, so samples 1 to 3 are marked.
                    Int32 toIndex = searchTime.GetFirstHigherIndex(pqEvent.EndTime);
                    if (toIndex < 0)
                        toIndex = time.Length - 1;
                    if (toIndex >= time.Length)
                        toIndex = time.Length - 1;

                    for (Int32 i = fromIndex; i <= toIndex; i++)
                    {
                        filter[i] = true;
                    }
                }

                indexes = new List<int>();
                for (int i = 0; i < filter.Length; i++)
                {
                    if (filter[i])
                    {
                        indexes.Add(i);
                    }
                }
            }

            return indexes;
        }

        #region DateTimeSearch class declaration

        /// <summary>
        /// Finds indexes in an ascending DateTime array. It first guesses a position as if the
        /// timestamps were evenly spread between the first and last, then steps one index at a time
        /// to the exact answer; the guess only changes how far it walks.
        /// </summary>
        private class DateTimeSearch
        {
            readonly  DateTime[] _dateTime;
            readonly double _totalSeconds;
            readonly DateTime _startTime;
            readonly DateTime _endTime;

            public DateTimeSearch(DateTime[] dateTime)
            {
                _dateTime = dateTime;
                if (_dateTime.Length > 0)
                {
                    _startTime = dateTime[0];
                    _endTime = dateTime[dateTime.Length - 1];
                    _totalSeconds = (_endTime - _startTime).TotalSeconds;
                }
            }

            public Int32 GetFirstLowerIndex(DateTime time)
            {
                int estimate = GetEstimate(time);

                while (estimate < _dateTime.Length - 1 && _dateTime[estimate] < time) estimate++;    //going up
                while (estimate > 0 && _dateTime[estimate] > time) estimate--; //going down

                // Returns -1 only when even the first sample is later than time.
                if (_dateTime[estimate] <= time) return estimate;

                return -1;
            }

            public Int32 GetFirstHigherIndex(DateTime time)
            {
                int estimate = GetEstimate(time);

                while (estimate > 0 && _dateTime[estimate] > time) estimate--; //going down
                while (estimate < _dateTime.Length - 1 && _dateTime[estimate] < time) estimate++;    //going up

                // Returns -1 only when even the last sample is earlier than time.
                if (_dateTime[estimate] >= time) return estimate;

                return -1;
            }

            private int GetEstimate(DateTime time)
            {
                // Scales the offset from the first timestamp by the sample count, then clamps the
                // result into the array. Example: 4 samples spanning 30 s and a time 12 s after
                // the start give round(1.6) = 2.
                int estimate = (int)Math.Round(((time - _startTime).TotalSeconds / _totalSeconds * _dateTime.Length));
                if (estimate >= _dateTime.Length)
                    estimate = _dateTime.Length - 1;
                else if (estimate < 0)
                    estimate = 0;
                return estimate;
            }
        }

        #endregion
    }
}
