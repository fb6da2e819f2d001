/*
 * Wraps a localized power-quality event so the chart control can draw it. The event's type text
 * serves as both name and description. Its start time, end time and phase come straight from the
 * event, and a signal level is derived from its type flags.
 */
using Elsalix.PowerView.PQ;
using Elsalix.PowerView.Presentation;

namespace Elsalix.PowerView.Analyzer.Views
{
    public class ChartEventInfo : Elsalix.PowerView.Controls.IEventInfo
    {
        private readonly LocalizedPQEvent _event;

        public ChartEventInfo(LocalizedPQEvent pqEvent)
        {
            _event = pqEvent;
        }

        public string Name 
        {
            get 
            {
                return _event.EventType;
            }
        }

        public string Description 
        {
            get 
            {
                return _event.EventType;
            }
        }

        public int SignalLevel 
        {
            get 
            {
                EventType upEvents = EventType.Swell;  // 2
                EventType downEvents = EventType.Dip | EventType.ShortInterruption | EventType.LongInterruption | EventType.Interruption; // 29

                // Flags are tested in a fixed order, so the first match wins. A swell gives -1; a
                // transient, inrush or notch gives -2; a dip or any interruption gives 1; no match
                // gives 0. An event flagged as both swell and dip returns -1.
                if (((_event.ActualEvent.Type & upEvents) > 0))
                    return -1;
                else if ((_event.ActualEvent.Type & (EventType.Transient | EventType.Inrush | EventType.Notch)) > 0)
                    return -2;
                else if ((_event.ActualEvent.Type & downEvents) > 0)
                    return 1;

                return 0;
            }
        }

        public System.DateTime Start 
        {
            get 
            {
                return _event.StartTime;
            }
        }
        
        public System.DateTime Stop 
        {
            get 
            {
                return _event.EndTime;
            }
        }

        public int PhaseNo 
        {
            get 
            {
                return _event.ActualEvent.PhaseNo;
            }
        }
    }
}
