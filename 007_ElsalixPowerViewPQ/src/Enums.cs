using System;
using System.Xml.Serialization;

#pragma warning disable 1591

namespace Elsalix.PowerView.PQ
{
    [Serializable()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://tempuri.org/PQData.xsd")]
    public enum HarmonicRangeType
    {

        None,

        Odd,

        All,
    }

    [Serializable()]
    [Flags]
    [XmlTypeAttribute(Namespace = "http://tempuri.org/PQData.xsd")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    public enum AlarmType
    {
        Unknown = 0,
        UserDefined = 0x00000001,
        FreeEntry = 0x00000002,
        LastEntry = 0x00000004,
        AlarmsDisabled = 0x00000008,
        AlarmsEnabled = 0x00000010,
        ErrorFlag = 0x00000020,
        MissedEvents = 0x00000040,
        MemoryReset = 0x00000080,
        InstrumentTimeChanged = 0x00000100,
        InstrumentTurnedOn = 0x00000200,
        InstrumentTurnedOff = 0x00000400,
        Alarm = 0x00010000,
        // Every system alarm bit; without UserDefined it is the system alarms' mask 0xFFFE.
        All = 0x0000FFFF,
    }

    [Serializable()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://tempuri.org/PQData.xsd")]
    public enum FeatureType
    {

        Min,

        Max,
    }

    [Serializable()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://tempuri.org/PQData.xsd")]
    public enum EnergyDirection
    {

        None,

        Motor,

        Generator,

        Unknown
    }

    [Serializable()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://tempuri.org/PQData.xsd")]
    public enum Family
    {

        Unknown,

        PowerQ,

        PowerQPlus,

        PowerQPlusPlus,

        PowerQ4,

        PowerQ4Plus,

        PowerQ4U,

        VoltScanner,

        CMP,







        VisionVS,


        Default,

        Mi300x,

        OutputMetry,

        _1000,
    }

    [Serializable()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://tempuri.org/PQData.xsd")]
    public enum Compression
    {

        None,

        Zip,

        GZip,

        BZip2,
        
        Tar
    }

    [Serializable()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://tempuri.org/PQData.xsd")]
    public enum Encoding
    {
        Base64Binary,

        HexBinary
    }

    [Serializable()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://tempuri.org/PQData.xsd")]
    public enum ClampType
    {

        Undefined,

        Flex,

        Custom,

        A1033,

        A1069,

        A1122,

        A1037,

        A1120,

        A1099,

        A1179,

        A1257,

        A1287,

        P50,

        P20,

        Unknown,























        None,

    }

    [Flags]
    public enum GroupCriteria
    {
        None = 0,
        Phase = 0x00000001,
        Quantity = 0x00000002,
        PhaseOrQuantity = Phase | Quantity,
        EnergyDirection = 0x00000010,
        All = 0xFFFF,
        DataNodeType = 0x00000008,
        GroupByIsRegisterOrDemand = 0x00000020,
        GroupByPowerRegister = 0x00000040,
        IntervalType = 0x00000080,
        ByDataType = 0x00000100,
        FileOrPresets = 0x00000200,
    }

    [Flags]
    public enum GroupOptions
    {
        None = 0x00000000,
        HideUnknownChannels = 0x00000001,

    }

    /// <summary>
    /// Defines the behaviour of EN50160 event calculation
    /// </summary>
    [Serializable()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://tempuri.org/PQData.xsd")]
    public enum EN50160EventOptions
    {
        None = 0,
        MultiphaseEvents = 1,
        SingleEvents = 2,
        AllPhaseInterruptions = 16,
    }
}
#pragma warning restore 1591
