using System;
using System.Xml.Serialization;
using Elsalix.PowerView.PQ;

namespace Elsalix.PowerView.PQ
{
    /// <summary>
    /// Defines the event types.
    /// </summary>
    [Serializable()]
    [XmlTypeAttribute(Namespace = "http://tempuri.org/PQData.xsd")]
    [Flags()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    public enum EventType : long
    {
        None = 0x0L,
        Dip = 0x1L,
        Swell = 0x2L,
        ShortInterruption = 0x4L,
        LongInterruption = 0x8L,
        Interruption = 0x10L,
        RapidVoltageChange = 0x20L,
        FrequencyHigh = 0x100L,
        FrequencyLow = 0x200L,
        TransientPlus = 0x400L,
        TransientMinus = 0x800L,
        InstrumentTurnedOn = 0x1000L,
        InstrumentTurnedOff = 0x2000L,
        EventRecordingEnabled = 0x4000L,
        EventRecordingDisabled = 0x8000L,
        LastVoltageEventEntry = 0x10000L,
        MissedEvents = 0x20000L,
        ErrorFlag = 0x40000L,
        ReferenceValueChanged = 0x80000L,
        DipLimitChanged = 0x100000L,
        InterruptLimitChanged = 0x200000L,
        SwellLimitChanged = 0x400000L,
        MemoryReset = 0x800000L,
        SystemClockChanged = 0x1000000L,
        TotalInterruptsRecord = 0x2000000L,
        TotalDipsRecord = 0x4000000L,
        TotalSwellsRecord = 0x8000000L,
        TotalVEGroupRecord = 0x10000000L,
        GprsInitError = 0x20000000L,
        FreeEntry = 0x40000000L,
        SystemEvents = 0xFFFFF000L,

        UnknownGroup = 0x0000000100000000L,
        SystemEventGroup = 0x0000000200000000L,
        EventGroup = 0x0000000400000000L,
        Groups = UnknownGroup | SystemEventGroup | EventGroup,
        THD = 0x0000040000000000L,
        Transient = 0x0000080000000000L,
        Inrush = 0x0800000000000000L,
        Notch = 0x1000000000000000L,
    }
}
