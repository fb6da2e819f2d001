using Elsalix.PowerView.PQ;

namespace Elsalix.PowerView.Presentation
{
    /// <summary>
    /// A sub-event of a voltage scanner record. The scanner records only the extreme voltage of a
    /// phase, so the phase is always shown, and the event type by its short name.
    /// </summary>
    public class LocalizedVoltScannerEvent : LocalizedPQEvent
    {
        public LocalizedVoltScannerEvent(PQEvent pqEvent)
            : base(pqEvent)
        {
            phaseField = Localization.GetPhase(pqEvent.PhaseType, pqEvent.PhaseNo);
            eventTypeField = Localization.GetEventTypeShort(pqEvent.Type);
        }

        public LocalizedVoltScannerEvent()
        { }
    }
}
