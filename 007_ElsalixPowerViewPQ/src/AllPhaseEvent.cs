/*
 * Keeps the latest event span for each of three phases, so callers can ask whether one event type
 * is active on all of them at once and how long the shortest stored span lasts. Spans are dropped
 * against each new event's start time, so the result depends on the order in which events are fed
 * in.
 */
using System;

namespace Elsalix.PowerView.PQ
{
    class AllPhaseEvent
    {

        /// <summary>
        /// Indexed by phase number 1 to 3; slot 0 is never read by the loops below.
        /// </summary>
        private readonly EventSpan[] eventSpanList = new EventSpan[4];
        
        public AllPhaseEvent()
        {
            //Initialize event list
            for (int i = 1; i < 3; i++)
            {
                eventSpanList[i] = null;
            }
        }
        public void SetCurrentEvent(PQEvent e)
        {
            // Replaces the span this phase held, then clears spans on any phase, this one
            // included, whose end time is earlier than the new event's start.
            eventSpanList[(int)e.PhaseNo] = new EventSpan(e);
            //Check if any other event has ended and set it to null
            for (int i = 1; i < 4; i++)
            {
                if (eventSpanList[i] != null && eventSpanList[i].EndTime < e.StartTime)
                {
                    eventSpanList[i] = null;
                }
            }
        }

        /// <summary>
        /// True only when all three phase slots hold a span and each has the requested type; one
        /// empty phase makes it false.
        /// </summary>
        public bool IsEventActiveOnAllPhases(EventType eventType)
        {
            for (int i = 1; i < 4; i++)
            {
                if (eventSpanList[i] == null || eventSpanList[i].EventType != eventType)
                {
                    return false;
                }
            }
            return true;
        }

        public TimeSpan ShortestEventDuration
        {
            get
            {
                // Stays TimeSpan.MaxValue when no phase holds a span.
                TimeSpan result = TimeSpan.MaxValue;
                for (int i = 1; i < 4; i++)
                {
                    if (eventSpanList[i] != null)
                    {
                        DateTime endTime = eventSpanList[i].EndTime;
                        // Interruptions and Dips don't have specified an end time so the event duration should be that of the shortest.
                        if (endTime == DateTime.MinValue || endTime == PowerView.Common.UnixTime.MinUnixDateTime)
                            endTime = DateTime.MaxValue;

                        // Example: a span from 10:00:00 to 10:00:02 gives 2 seconds. An open-ended
                        // span measured to DateTime.MaxValue is longer than a closed one, so any
                        // closed span sets the result.
                        TimeSpan eventDuration = endTime.Subtract(eventSpanList[i].StartTime);
                        if (result > eventDuration)
                            result = eventDuration;
                    }
                }
                return result;
            }
        }

    }
}
