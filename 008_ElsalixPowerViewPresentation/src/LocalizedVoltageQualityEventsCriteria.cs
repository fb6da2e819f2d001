using System.Collections.Generic;
using Elsalix.PowerView.Common;
using Elsalix.PowerView.PQ;

namespace Elsalix.PowerView.Presentation
{
    /// <summary>
    /// Wraps a PQCriteria so a grid can edit it. The event type is shown and entered by its
    /// localized name. Dip, Swell, Transient, Interruption and the short and long interruptions
    /// (the types the default criteria and the voltage quality calculator use) are offered.
    /// </summary>
    public class LocalizedVoltageQualityEventsCriteria : ISupportDataGridInfo
    {
        private static DataGridInfo _columnInfoList;
        private static List<object> _EN50160SupportedEvents;

        protected PQCriteria _criteria;

        /// <summary>
        /// One of the EN50160 supported event type, used for DataGridInfo ComboBox
        /// for selecting event type
        /// </summary>
        private static List<EventType> supportedEventTypes = new List<EventType>(new[] { Elsalix.PowerView.PQ.EventType.Dip, Elsalix.PowerView.PQ.EventType.Swell, Elsalix.PowerView.PQ.EventType.Transient, Elsalix.PowerView.PQ.EventType.Interruption, Elsalix.PowerView.PQ.EventType.ShortInterruption, Elsalix.PowerView.PQ.EventType.LongInterruption });

        public DataGridInfo DataGridInfo
        {
            get
            {
                // Built on first use and then shared by every instance, because the field is
                // static.
                if (_columnInfoList == null)
                {
                    _columnInfoList = GetColumnInfoList();
                }
                return _columnInfoList;
            }
        }

        private static void GetEN50160SupportedEvents()
        {
            // Built only once. Event types with no localized name (null) are left out of the
            // drop-down.
            if(_EN50160SupportedEvents != null)
            {
                return;
            }
            
            _EN50160SupportedEvents = new List<object>();
            string localizedEventType;

            foreach (EventType eventType in supportedEventTypes)
            {
                localizedEventType = Localization.GetEventType(eventType);

                if (localizedEventType != null)
                {
                    _EN50160SupportedEvents.Add(localizedEventType);
                }
            }
        }
        
        private static DataGridInfo GetColumnInfoList()
        {
            // Must run before the columns are created, because the list is handed to the EventType
            // column as its drop-down items and would otherwise still be null.
            GetEN50160SupportedEvents();
            
            return new DataGridInfo(new[] {
                new DataColumnInfo(
                    "EventType", "EventType", FieldAlignment.Left, System.TypeCode.String,
                    ColumnInfoOptions.Editable | ColumnInfoOptions.DropDownList, _EN50160SupportedEvents),
                new DataColumnInfo(
                    "RecordPropertiesNumberOfEvents", "NumberOfEvents", FieldAlignment.Right, System.TypeCode.Int32, ColumnInfoOptions.Editable)
            });
        }

        
       public PQCriteria Criteria
        {
            get
            {
                return _criteria;
            }
        }

        /// <summary>
        /// Localized names of EN50160 event types for which this class is applicaple
        /// </summary>
        protected static IDictionary<string, EventType> EventTypesByLocalizedName
        {
            get
            {
                if (_eventTypesByLocalizedName == null)
                {
                    GenerateEventTypesDictionary();
                }

                return _eventTypesByLocalizedName;
            }
        }

        private static IDictionary<string, EventType> _eventTypesByLocalizedName;

        private static void GenerateEventTypesDictionary()
        {
            _eventTypesByLocalizedName = new Dictionary<string, EventType>();
            string localizedEventType;

            foreach (EventType eventType in supportedEventTypes)
            {
                localizedEventType = Localization.GetEventType(eventType);

                // Skips null names and repeated names. If two types localize to the same text, the
                // one listed first in supportedEventTypes keeps the entry, and Add never sees a
                // duplicate key.
                if (localizedEventType != null &&
                    !_eventTypesByLocalizedName.ContainsKey(localizedEventType))
                {
                    _eventTypesByLocalizedName.Add(localizedEventType, eventType);
                }
            }
        }


        public string EventType
        {
            get
            {
                return Localization.GetEventType(_criteria.EventType);
            }
            set
            {
                try 
                {
                    // A null or empty value leaves the event type unchanged. A name that is not in
                    // the dictionary sets it to 0.
                    if(value != null && value != string.Empty)
                    {
                        EventType eventType = 0;
                        
                        if(EventTypesByLocalizedName.TryGetValue(value, out eventType))
                        {
                            _criteria.EventType = eventType;
                        }
                        else
                        {
                            _criteria.EventType = 0;    
                        }
                    }
                }
                catch(System.Exception exception)
                {
                    Log.WriteException(this, exception);
                }
            }
        }

        
        /// <summary>
        /// Gets or sets number of events that is stored as max threshold
        /// </summary>
        public int NumberOfEvents
        {
            get
            {
                return (int)_criteria.MaxThreshold;
            }
            set
            {
                _criteria.MaxThreshold = value;
            }
        }

        public LocalizedVoltageQualityEventsCriteria(PQCriteria criteria)
        {
            _criteria = criteria;

            // An event type that is not offered is replaced on the given criteria with the first
            // offered type, Dip; the types the defaults and the calculator use are kept.
            if (!supportedEventTypes.Contains(_criteria.EventType))
            {
                _criteria.EventType = supportedEventTypes[0];
            }
        }

        public LocalizedVoltageQualityEventsCriteria()
        {
            // Takes the first non-null default criteria for Sag. If the provider yields none,
            // _criteria stays null.
            foreach(PQCriteria criteria in EN50160DefaultCriteriaProvider.Default.GetCriteriaFor(supportedEventTypes[0]))
            {
                if(criteria != null)
                {
                    _criteria = criteria;
                    
                    break;
                }
            }
        }
    }
}
