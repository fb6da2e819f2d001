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
        ConstantEvent = 0x0000000800000000L,
        FailedEvent = 0x0000001000000000L,
        LowCurrent = 0x0000002000000000L,
        OL = 0x0000004000000000L,
        Overcurrent = 0x0000008000000000L,
        OvernumberedGroup = 0x0000010000000000L,
        StartOfEventChannel = 0x0000020000000000L,
        THD = 0x0000040000000000L,
        Transient = 0x0000080000000000L,
        TransientNominalVoltage = 0x0000100000000000L,
        TransientOver60s = 0x0000200000000000L,
        TransientPeak = 0x0000400000000000L,
        TransientUpTo100us = 0x0000800000000000L,
        TransientUpTo10s = 0x0001000000000000L,
        TransientUpTo1ms = 0x0002000000000000L,
        TransientUpTo20ms = 0x0004000000000000L,
        TransientUpTo2s = 0x0008000000000000L,
        TransientUpTo400ms = 0x0010000000000000L,
        TransientUpTo40ms = 0x0020000000000000L,
        TransientUpTo500us = 0x0040000000000000L,
        TransientUpTo60s = 0x0080000000000000L,
        UL = 0x0100000000000000L,
        Undeviation = 0x0200000000000000L,
        UnknownType = 0x0400000000000000L,
        Inrush = 0x0800000000000000L,
        Notch = 0x1000000000000000L,
    }
}
