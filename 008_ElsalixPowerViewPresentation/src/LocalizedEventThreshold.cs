/*
 * Adapts an event threshold to IEventThreshold. It stores the quantity type, event type and
 * threshold as given, plus a description looked up from the localized event-type name.
 */
using Elsalix.PowerView.PQ;


namespace Elsalix.PowerView.Presentation
{
    public class LocalizedEventThreshold : IEventThreshold
    {
        #region fields

        private string _description;
        private QuantityType _quantityType;
        private EventType _eventType;
        private double _threshold;

        #endregion

        #region construcotrs

        public LocalizedEventThreshold(QuantityType quantityType, EventType eventType, double threshold)
        {
            _eventType = eventType;
            _quantityType = quantityType;
            _threshold = threshold;
            // Resolved once here, so the description keeps the language that was active at
            // construction.
            _description = Localization.GetEventType(eventType);
        }

        #endregion

        #region IEventThreshold Members

        public string Description { get { return _description; } }
        public QuantityType QuantityType { get { return _quantityType; } }
        public EventType EventType { get { return _eventType; } }
        public double Threshold { get { return _threshold; } }

        #endregion
    }
}
