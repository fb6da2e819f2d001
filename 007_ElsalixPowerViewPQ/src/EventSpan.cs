/*
 * Holds an event's type, start time and end time, taken either from a PQEvent or from the three
 * values directly.
 */
using System;
using Elsalix.PowerView.Common;

namespace Elsalix.PowerView.PQ
{
    #region Internal classes

    /// <summary>
    /// AllPhaseEvent keeps one of these per phase to compare event types and measure durations.
    /// </summary>
    class EventSpan
    {

        readonly DateTime _startTime;
        readonly DateTime _endTime;
        readonly EventType _eventType;

        public DateTime StartTime
        {
            get { return _startTime; }
        }
        public DateTime EndTime
        {
            get { return _endTime; }
        }
        public EventType EventType
        {
            get { return _eventType; }
        }

        public EventSpan(PQEvent e)
        {
            _eventType = e.Type;
            _startTime = e.StartTime;
            _endTime = e.EndTime;
        }

        public EventSpan(EventType eType, DateTime startTime, DateTime endTime)
        {
            _eventType = eType;
            _startTime = startTime;
            _endTime = endTime;
        }
    }
    #endregion
}
