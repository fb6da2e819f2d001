using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.ComponentModel;
using Elsalix.PowerView.PQ;
using Elsalix.PowerView.Common;

namespace Elsalix.PowerView.PQ
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://tempuri.org/PQData.xsd")]
    public class PQEvent : INotifyPropertyChanged,IUniqueDeepCopy, ITypeInfo
    {
        private string idField = Guid.NewGuid().ToString();

        private string nameField;

        private EventType eventTypeField;

        private ulong eventTypeCodeField;

        private PhaseType eventType;
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ID
        {
            get
            {
                return this.idField;
            }
            set
            {
                this.idField = value;
            }
        }


        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Name
        {
            get
            {
                return this.nameField;
            }
            set
            {
                this.nameField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public EventType Type
        {
            get
            {
                return this.eventTypeField;
            }
            set
            {
                this.eventTypeField = value;
                switch (eventTypeField)
                {
                    case EventType.Swell:
                    case EventType.Dip:
                    case EventType.RapidVoltageChange:
                    case EventType.Interruption:
                    case EventType.LongInterruption:
                    case EventType.ReferenceValueChanged:
                    case EventType.DipLimitChanged:
                    case EventType.InterruptLimitChanged:
                    case EventType.SwellLimitChanged:
                        recordedQuantityTypeField = Elsalix.PowerView.PQ.QuantityType.Voltage;
                        recordedQuantityUnitField = Unit.Volts;
                        break;
                    default:
                        recordedQuantityTypeField = Elsalix.PowerView.PQ.QuantityType.None;
                        recordedQuantityUnitField = Elsalix.PowerView.PQ.Unit.None;
                        break;
                }
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public ulong TypeCode
        {
            get
            {
                return this.eventTypeCodeField;
            }
            set
            {
                this.eventTypeCodeField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public PhaseType PhaseType
        {
            get
            {
                return this.eventType;
            }
            set
            {
                this.eventType = value;
            }
        }

        private bool isHarmonicField;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool IsSingleHarmonic
        {
            get
            {
                return this.isHarmonicField;
            }
            set
            {
                this.isHarmonicField = value;
            }
        }

        private ulong previousEventTypeCodeField;

        private bool previousEventTypeCodeFieldSpecified;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public ulong PreviousEventTypeCode
        {
            get
            {
                return this.previousEventTypeCodeField;
            }
            set
            {
                this.previousEventTypeCodeField = value;
                previousEventTypeCodeFieldSpecified = true;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool PreviousEventTypeSpecified
        {
            get
            {
                return this.previousEventTypeCodeFieldSpecified;
            }
            set
            {
                this.previousEventTypeCodeFieldSpecified = value;
            }
        }

        private ulong eventNumberField;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public ulong Number
        {
            get
            {
                return this.eventNumberField;
            }
            set
            {
                this.eventNumberField = value;
            }
        }

        private System.DateTime startTimeField = System.DateTime.MaxValue;

        public System.DateTime StartTime
        {
            get { return this.startTimeField; }
            set
            {
                this.startTimeField = value;
            }
        }

        private System.DateTime endTimeField = System.DateTime.MinValue;

        public System.DateTime EndTime
        {
            get { return this.endTimeField; }
            set
            {
                this.endTimeField = value;
            }
        }

        private byte phaseNoField;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public byte PhaseNo
        {
            get
            {
                return this.phaseNoField;
            }
            set
            {
                this.phaseNoField = value;
            }
        }

        private ulong harmonicNoField;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public ulong HarmonicNo
        {
            get
            {
                return this.harmonicNoField;
            }
            set
            {
                this.harmonicNoField = value;
            }
        }

        private double recordedValueField;

        public double RecordedValue
        {
            get
            {
                return this.recordedValueField;
            }
            set
            {
                this.recordedValueField = value;
            }
        }

        private int consecutiveEventNumberField;

        public int ConsecutiveEventNumber
        {
            get
            {
                return this.consecutiveEventNumberField;
            }
            set
            {
                this.consecutiveEventNumberField = value;
                consecutiveEventNumberFieldSpecified = (value != 0);
            }
        }
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ConsecutiveEventNumberSpecified
        {
            get
            {
                return this.consecutiveEventNumberFieldSpecified;
            }
            set
            {
                this.consecutiveEventNumberFieldSpecified = value;
            }
        }
        private bool consecutiveEventNumberFieldSpecified;


        private string limitValueField;

        public string LimitValue
        {
            get
            {
                return this.limitValueField;
            }
            set
            {
                this.limitValueField = value;
            }
        }


        private ulong lastEventIndexField;

        public ulong LastEventIndex
        {
            get
            {
                return this.lastEventIndexField;
            }
            set
            {
                this.lastEventIndexField = value;
                lastEventIndexFieldSpecified = true;
            }
        }

        private bool en50160IgnoreField;
        private bool en50160IgnoreFieldSpecified;

        [System.Xml.Serialization.XmlAttribute]
        public bool En50160Ignore
        {
            get
            {
                return this.en50160IgnoreField;
            }
            set
            {
                this.en50160IgnoreField = value;
                this.en50160IgnoreFieldSpecified = this.en50160IgnoreField;
            }
        }
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool En50160IgnoreSpecified
        {
            get
            {
                return this.en50160IgnoreFieldSpecified;
            }
            set
            {
                this.en50160IgnoreFieldSpecified = value;
            }
        }

        private bool lastEventIndexFieldSpecified;


        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool LastEventIndexSpecified
        {
            get
            {
                return this.lastEventIndexFieldSpecified;
            }
            set
            {
                this.lastEventIndexFieldSpecified = value;
            }
        }

        private ulong firstEventIndexField;

        public ulong FirstEventIndex
        {
            get
            {
                return this.firstEventIndexField;
            }
            set
            {
                this.firstEventIndexField = value;
                firstEventIndexFieldSpecified = true;
            }
        }

        private bool firstEventIndexFieldSpecified;

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FirstEventIndexSpecified
        {
            get
            {
                return this.firstEventIndexFieldSpecified;
            }
            set
            {
                this.firstEventIndexFieldSpecified = value;
            }
        }

        private int numberOfTransientsField;

        public int NumberOfTransients
        {
            get
            {
                return this.numberOfTransientsField;
            }
            set
            {
                this.numberOfTransientsField = value;
                this.numberOfTransientsFieldSpecified = true;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool NumberOfTransientsSpecified
        {
            get
            {
                return this.numberOfTransientsFieldSpecified;
            }
            set
            {
                this.numberOfTransientsFieldSpecified = value;
            }
        }

        private bool numberOfTransientsFieldSpecified;

        private double transientAngleField;

        public double TransientAngle
        {
            get
            {
                return this.transientAngleField;
            }
            set
            {
                this.transientAngleField = value;
                this.transientAngleFieldSpecified = true;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TransientAngleSpecified
        {
            get
            {
                return this.transientAngleFieldSpecified;
            }
            set
            {
                this.transientAngleFieldSpecified = value;
            }
        }

        private bool transientAngleFieldSpecified;

        private ulong groupNumberField;

        public ulong GroupNumber
        {
            get
            {
                return this.groupNumberField;
            }
            set
            {
                this.groupNumberField = value;
                groupNumberFieldSpecified = true;
            }
        }

        private bool groupNumberFieldSpecified;

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool GroupNumberSpecified
        {
            get
            {
                return this.groupNumberFieldSpecified;
            }
            set
            {
                this.groupNumberFieldSpecified = value;
            }
        }

        private QuantityType recordedQuantityTypeField;
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public QuantityType QuantityType
        {
            get
            {
                return this.recordedQuantityTypeField;
            }
            set
            {
                this.recordedQuantityTypeField = value;
            }
        }

        private Unit recordedQuantityUnitField;
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public Unit Unit
        {
            get
            {
                return this.recordedQuantityUnitField;
            }
            set
            {
                this.recordedQuantityUnitField = value;
            }
        }

        private UnitPrefix recordedQuantityUnitPrefixField;

        private bool recordedQuantityUnitPrefixFieldSpecified;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public UnitPrefix UnitPrefix
        {
            get
            {
                return this.recordedQuantityUnitPrefixField;
            }
            set
            {
                this.recordedQuantityUnitPrefixField = value;
                this.recordedQuantityUnitPrefixFieldSpecified = (this.recordedQuantityUnitPrefixField != UnitPrefix.None);
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool UnitPrefixSpecified
        {
            get
            {
                return this.recordedQuantityUnitPrefixFieldSpecified;
            }
            set
            {
                this.recordedQuantityUnitPrefixFieldSpecified = value;
            }
        }



        private string relatedMeasurementIDField;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string RelatedMeasurementID
        {
            get
            {
                return this.relatedMeasurementIDField;
            }
            set
            {
                this.relatedMeasurementIDField = value;
            }
        }

        private string descriptionField;

        public string Description
        {
            get
            {
                return descriptionField;
            }
            set
            {
                this.descriptionField = value;
            }
        }

        /// <summary>
        /// Gets the duration in milliseconds.
        /// </summary>
        /// <value>
        /// The duration in milliseconds.
        /// </value>
        public double DurationMs
        {
            get
            {
                if (System.DateTime.MinValue == EndTime || System.DateTime.MinValue == StartTime)
                {
                    return 0.0;
                }
                return (EndTime - StartTime).TotalMilliseconds;
            }
        }


        private Collection<PQEvent> subEventsField;

        public Collection<PQEvent> SubEvents
        {
            get { return this.subEventsField; }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));

        }

        /// <summary>
        /// Gets a string representation of the event
        /// </summary>
        /// <returns>A string representing the event.</returns>
        public override string ToString()
        {
            if (IsEventTypeGroup)
            {
                return "Group event (" + this.Type.ToString() + ")" +
                    ", duration " + this.DurationMs + "ms" +
                    ", containing " + this.SubEvents.Count.ToString() + " events";
            }
            else
            {
                return "Phase" + PhaseNo + " " + this.Type.ToString() + 
                    ", started at " + this.StartTime + 
                    ", ended at " + this.EndTime + 
                    ", Value = " + this.RecordedValue + " " + this.Unit;
            }
        }

        public PQEvent()
        {
            subEventsField = new Collection<PQEvent>();
        }

        public PQEvent(EventType eventType)
            : this()
        {
            this.Type = eventType;
        }

        public PQEvent GetShallowCopy()
        {
            return (PQEvent)this.MemberwiseClone();
        }

        [System.Xml.Serialization.XmlIgnore]
        public bool IsEventTypePhase
        {
            get
            {
                switch (eventTypeField)
                {
                    case EventType.FrequencyHigh:
                    case EventType.FrequencyLow:
                    case EventType.Dip:
                    case EventType.Swell:
                    case EventType.Interruption:
                    case EventType.TransientPlus:
                    case EventType.TransientMinus:
                        return true;
                }
                return false;
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public bool IsEventTypeGroup
        {
            get
            {
                return (((ulong)Type) & 0x700000000UL) > 0;
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public bool IsEventTypeSystem
        {
            get
            {
                return (((ulong)Type) & 0xFFFFF000UL) > 0;
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public bool IsEventTypeUnknownGroup
        {
            get
            {
                return (((ulong)Type) & (ulong)EventType.EventGroup) > 0;
            }
        }

        internal void AddSubEvent(PQEvent pqEvent)
        {
            this.SubEvents.Add(pqEvent);

            if ((pqEvent.startTimeField < this.startTimeField) || this.startTimeField == UnixTime.MinUnixDateTime || this.startTimeField == System.DateTime.MaxValue)
                this.startTimeField = pqEvent.startTimeField;
            if (pqEvent.endTimeField > this.endTimeField && this.endTimeField != UnixTime.MinUnixDateTime)
                this.endTimeField = pqEvent.endTimeField;

            this.eventTypeField |= pqEvent.eventTypeField;
        }

        public IEnumerable<Tuple<PhaseType, int>> GetSubEventPhases()
        {
            int pBits = 0;
            PhaseType pType = PhaseType.Undefined;
            foreach (PQEvent e in SubEvents)
            {
                pType = e.PhaseType;
                pBits |= GetBitValue(e.PhaseNo, e.PhaseType);
            }
            if ((pBits & 16) > 0)
            {
                yield return Tuple.Create(PhaseType.Totals, 0);
                pBits &= 15;
            }
            for (int i = 0; pBits > 0; pBits = pBits >> 1, i++)
            {
                if ((pBits & 1) > 0)
                {
                    yield return Tuple.Create(pType, i);
                }
            }
        }

        private int GetBitValue(byte p, PhaseType phaseType)
        {
            if (phaseType == PhaseType.Totals)
                return 16;
            return 1 << p;
        }

        public IEnumerable<PQEvent> GetMultiphaseEvents()
        {
            return GroupAsMultiphaseEvents(SubEvents);
        }

        public static IEnumerable<PQEvent> GroupAsMultiphaseEvents(IEnumerable<PQEvent> subevents)
        {
            List<PQEvent> events = subevents.Where(e => !(e.IsEventTypeSystem)).ToList();
            if (events.Count == 0)
                return Enumerable.Empty<PQEvent>();
            Utility.InsertionSort(events, new SingleEventStartTimeComparer().Compare);
            List<PQEvent> multiphaseEventList = new List<PQEvent>();
            multiphaseEventList.AddRange(GetDipEvents(events));
            multiphaseEventList.AddRange(GetSwellEvents(events));
            multiphaseEventList.AddRange(GetInterruptEvents(events));
            multiphaseEventList.Sort(m => m.StartTime);
            return multiphaseEventList;
        }

        private static IEnumerable<PQEvent> GetInterruptEvents(IList<PQEvent> events)
        {
            var subevents = events.Where(e => e.PhaseType != PhaseType.Totals && e.Type == EventType.Interruption && e.PhaseNo > 0).ToList();
            if (subevents.Count == 0)
                yield break;

            var groupTimes = new List<Tuple<DateTime, PQEvent, bool>>();
            foreach (PQEvent s in subevents)
            {
                groupTimes.Add(Tuple.Create(s.StartTime, s, true));
                if (s.EndTime != DateTime.MinValue && s.EndTime != DateTime.MaxValue)
                    groupTimes.Add(Tuple.Create(s.EndTime, s, false));
            }
            groupTimes.Sort(t => t.Item1);
            var currentSubEvents = new PQEvent[3]; // ph1, ph2, ph3
            PQEvent eventGroup = null;
            foreach (var subEvent in groupTimes)
            {
                if (subEvent.Item3)
                {
                    currentSubEvents[subEvent.Item2.PhaseNo - 1] = subEvent.Item2;
                    if (eventGroup == null && currentSubEvents.All(p => p != null))
                    {
                        eventGroup = new PQEvent(EventType.Interruption | EventType.EventGroup) { StartTime = subEvent.Item2.StartTime, RecordedValue = currentSubEvents.Min(e => e.ScaledRecordedValue), Unit = subEvent.Item2.Unit, PhaseType = subEvent.Item2.PhaseType, QuantityType = QuantityType.Voltage };
                    }
                    else if (eventGroup != null && subEvent.Item2.ScaledRecordedValue < eventGroup.ScaledRecordedValue)
                    {
                        eventGroup.RecordedValue = subEvent.Item2.ScaledRecordedValue; // findning worst dip
                    }
                }
                else
                {
                    if (eventGroup != null)
                    {
                        eventGroup.EndTime = subEvent.Item2.EndTime;
                        eventGroup.SubEvents.AddRange(currentSubEvents);
                        yield return eventGroup;
                        eventGroup = null;
                    }
                    currentSubEvents[subEvent.Item2.PhaseNo - 1] = null;
                }
            }
        }

        private static IEnumerable<PQEvent> GetDipEvents(IList<PQEvent> events)
        {
            List<PQEvent> dip = events.Where(e => e.PhaseType != PhaseType.Totals && (e.Type == EventType.Dip || e.Type == EventType.Interruption)).ToList();
            return GroupMultiphaseByTime(dip, EventType.Dip, evts => evts.Min(e => e.ScaledRecordedValue));
        }

        private static IEnumerable<PQEvent> GetSwellEvents(IList<PQEvent> events)
        {
            var swell = events.Where(e => e.PhaseType != PhaseType.Totals && e.Type == EventType.Swell);
            return GroupMultiphaseByTime(swell, EventType.Swell, evts => evts.Max(e => e.ScaledRecordedValue));
        }

        private static IEnumerable<PQEvent> GroupMultiphaseByTime(IEnumerable<PQEvent> events, EventType groupType, Func<IEnumerable<PQEvent>, double> valueAggregate)
        {
            List<PQEvent> eventList = events.ToList();
            if (eventList.Count == 0)
                return Enumerable.Empty<PQEvent>();

            var groupedEvents = PQEvent.GroupOverlappingEvents(eventList);
            foreach (PQEvent group in groupedEvents)
            {
                group.Type = groupType | EventType.EventGroup;
                if (group.SubEvents.Count > 0)
                {
                    group.StartTime = group.SubEvents.Min(s => s.StartTime);
                    group.EndTime = group.SubEvents.Max(s => s.EndTime);
                    group.LimitValue = group.SubEvents[0].LimitValue;
                    group.PhaseType = group.SubEvents[0].PhaseType;
                    group.RecordedValue = valueAggregate(group.SubEvents);
                    group.Unit = group.SubEvents[0].Unit;
                    group.QuantityType = group.SubEvents[0].QuantityType;
                }
            }
            return groupedEvents;
        }

        public double ScaledRecordedValue
        {
            get
            {
                return RecordedValue * PQConversion.GetRatioFromUnitPrefix(UnitPrefix);
            }
        }

        public static List<PQEvent> GroupOverlappingEvents(List<PQEvent> vEventList)
        {
            List<PQEvent> vEventGroup = new List<PQEvent>();
            vEventList.Sort(new SingleEventStartTimeComparer());
            PQEvent vCurrentEventGroup = new PQEvent(EventType.EventGroup);
            vCurrentEventGroup.StartTime = vEventList[0].StartTime;
            vEventGroup.Add(vCurrentEventGroup);
            vCurrentEventGroup.AddSubEvent(vEventList[0]);
            if (vEventList.Count > 1)
            {
                for (int i = 1; i < vEventList.Count; i++)
                {
                    if ((vEventList[i].StartTime > vCurrentEventGroup.EndTime) || (vCurrentEventGroup.IsEventTypeSystem ^ vEventList[i].IsEventTypeSystem))
                    {
                        vCurrentEventGroup = new PQEvent(EventType.EventGroup);
                        vCurrentEventGroup.StartTime = vEventList[i].StartTime;
                        vEventGroup.Add(vCurrentEventGroup);
                    }
                    vCurrentEventGroup.AddSubEvent(vEventList[i]);
                }
            }
            return vEventGroup;
        }

        #region Overrides

        public override bool Equals(object obj)
        {
            if (object.ReferenceEquals(this, obj))
                return true;
            if (obj != null && obj.GetType().Equals(GetType()))
            {
                PQEvent other = obj as PQEvent;
                if (other != null)
                {
                    if (this.ID != other.ID)
                        return false;
                    if (this.NumberOfTransients != other.NumberOfTransients)
                        return false;
                    if (this.TransientAngle != other.TransientAngle)
                        return false;
                    if (this.Name != other.Name)
                        return false;
                    if (this.Type != other.Type)
                        return false;
                    if (this.TypeCode != other.TypeCode)
                        return false;
                    if (this.PhaseType != other.PhaseType)
                        return false;
                    if (this.IsSingleHarmonic != other.IsSingleHarmonic)
                        return false;
                    if (this.PreviousEventTypeCode != other.PreviousEventTypeCode)
                        return false;
                    if (this.Number != other.Number)
                        return false;
                    if (this.StartTime != other.StartTime)
                        return false;
                    if (this.EndTime != other.EndTime)
                        return false;
                    if (this.PhaseNo != other.PhaseNo)
                        return false;
                    if (this.HarmonicNo != other.HarmonicNo)
                        return false;
                    if (this.RecordedValue != other.RecordedValue)
                        return false;
                    if (this.ConsecutiveEventNumber != other.ConsecutiveEventNumber)
                        return false;
                    if (this.LimitValue != other.LimitValue)
                        return false;
                    if (this.LastEventIndex != other.LastEventIndex)
                        return false;
                    if (this.En50160Ignore != other.En50160Ignore)
                        return false;
                    if (this.FirstEventIndex != other.FirstEventIndex)
                        return false;
                    if (this.GroupNumber != other.GroupNumber)
                        return false;
                    if (this.QuantityType != other.QuantityType)
                        return false;
                    if (this.Unit != other.Unit)
                        return false;
                    if (this.UnitPrefix != other.UnitPrefix)
                        return false;
                    if (this.RelatedMeasurementID != other.RelatedMeasurementID)
                        return false;
                    if (this.Description != other.Description)
                        return false;
                    if (this.SubEvents != null)
                    {
                        if (SubEvents.Count != other.SubEvents.Count)
                            return false;
                        for (int i = 0, imax = SubEvents.Count; i < imax; i++)
                        {
                            if (!object.ReferenceEquals(this.SubEvents[i], other.SubEvents[i]) && SubEvents[i] != null && !SubEvents[i].Equals(other.SubEvents[i]))
                                return false;
                        }
                    }
                    return true;
                }
            }
            return base.Equals(obj);
        }

        public override int GetHashCode()
        {
            if (this.ID != null)
                return ID.GetHashCode();
            return base.GetHashCode();
        }
        #endregion

        #region IUniqueDeepCopy Members

        public PQEvent GetUniqueDeepCopy()
        {
            PQEvent copy = new PQEvent();
            copy.ID = Guid.NewGuid().ToString();
            copy.Name = this.Name;
            copy.Type = this.Type;
            copy.TypeCode = this.TypeCode;
            copy.PhaseType = this.PhaseType;
            copy.IsSingleHarmonic = this.IsSingleHarmonic;
            copy.PreviousEventTypeCode = this.PreviousEventTypeCode;
            copy.Number = this.Number;
            copy.StartTime = this.StartTime;
            copy.EndTime = this.EndTime;
            copy.PhaseNo = this.PhaseNo;
            copy.HarmonicNo = this.HarmonicNo;
            copy.RecordedValue = this.RecordedValue;
            copy.ConsecutiveEventNumber = this.ConsecutiveEventNumber;
            copy.LimitValue = this.LimitValue;
            copy.LastEventIndex = this.LastEventIndex;
            copy.En50160Ignore = this.En50160Ignore;
            copy.FirstEventIndex = this.FirstEventIndex;
            copy.NumberOfTransients = this.NumberOfTransients;
            copy.NumberOfTransientsSpecified = this.NumberOfTransientsSpecified;
            copy.TransientAngle = this.TransientAngle;
            copy.TransientAngleSpecified = this.TransientAngleSpecified;
            copy.GroupNumber = this.GroupNumber;
            copy.QuantityType = this.QuantityType;
            copy.Unit = this.Unit;
            copy.UnitPrefix = this.UnitPrefix;
            copy.RelatedMeasurementID = this.RelatedMeasurementID;
            copy.Description = this.Description;
            if (this.SubEvents != null)
            {
                foreach(PQEvent subEvent in this.SubEvents)
                {
                    copy.SubEvents.Add(subEvent.GetUniqueDeepCopy());
                }
            }
            return copy;
        }

        public bool IsDeepCopyOf(PQEvent obj)
        {
            if (obj != null && obj.GetType().Equals(GetType()))
            {
                PQEvent other = obj;
                if (other != null)
                {
                    if (this.NumberOfTransients != other.NumberOfTransients)
                        return false;
                    if (this.TransientAngle != other.TransientAngle)
                        return false;
                    if (this.Name != other.Name)
                        return false;
                    if (this.Type != other.Type)
                        return false;
                    if (this.TypeCode != other.TypeCode)
                        return false;
                    if (this.PhaseType != other.PhaseType)
                        return false;
                    if (this.IsSingleHarmonic != other.IsSingleHarmonic)
                        return false;
                    if (this.PreviousEventTypeCode != other.PreviousEventTypeCode)
                        return false;
                    if (this.Number != other.Number)
                        return false;
                    if (this.StartTime != other.StartTime)
                        return false;
                    if (this.EndTime != other.EndTime)
                        return false;
                    if (this.PhaseNo != other.PhaseNo)
                        return false;
                    if (this.HarmonicNo != other.HarmonicNo)
                        return false;
                    if (this.RecordedValue != other.RecordedValue)
                        return false;
                    if (this.ConsecutiveEventNumber != other.ConsecutiveEventNumber)
                        return false;
                    if (this.LimitValue != other.LimitValue)
                        return false;
                    if (this.LastEventIndex != other.LastEventIndex)
                        return false;
                    if (this.En50160Ignore != other.En50160Ignore)
                        return false;
                    if (this.FirstEventIndex != other.FirstEventIndex)
                        return false;
                    if (this.GroupNumber != other.GroupNumber)
                        return false;
                    if (this.QuantityType != other.QuantityType)
                        return false;
                    if (this.Unit != other.Unit)
                        return false;
                    if (this.UnitPrefix != other.UnitPrefix)
                        return false;
                    if (this.RelatedMeasurementID != other.RelatedMeasurementID)
                        return false;
                    if (this.Description != other.Description)
                        return false;
                    if (this.SubEvents != null)
                    {
                        if (SubEvents.Count != other.SubEvents.Count)
                            return false;
                        for (int i = 0, imax = SubEvents.Count; i < imax; i++)
                        {
                            if (!object.ReferenceEquals(this.SubEvents[i], other.SubEvents[i]) && SubEvents[i] != null && !SubEvents[i].IsDeepCopyOf(other.SubEvents[i]))
                                return false;
                        }
                    }
                    return true;
                }
            }
            return false;
        }

        object IUniqueDeepCopy.GetUniqueDeepCopy()
        {
            return GetUniqueDeepCopy();
        }

        bool IUniqueDeepCopy.IsDeepCopyOf(object other)
        {
            return IsDeepCopyOf(other as PQEvent);
        }

        #endregion

        #region ITypeInfo Members

        [System.Xml.Serialization.XmlIgnore]
        public PQType PQType
        {
            get { return Elsalix.PowerView.PQ.PQType.PQEvent; }
        }

        #endregion
    }
}
