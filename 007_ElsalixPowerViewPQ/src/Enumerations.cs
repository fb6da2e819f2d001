using System;
using System.CodeDom.Compiler;
using System.Xml.Serialization;

namespace Elsalix.PowerView.PQ
{
    [Flags]
    public enum IpFlags
    {
        None = 0,
        DipU1 = 0x0001,
        DipU2 = 0x0002,
        DipU3 = 0x0004,
        SwellU1 = 0x0008,
        SwellU2 = 0x0010,
        SwellU3 = 0x0020,
        All = 0xFFFF,
        VoltageTHD = 0x0100,
        CurrentTHD = 0x0800,
    }
    
    [Flags]
    public enum PQStandard
    {
        Unknown = 0x00,
        Customized = 0x01,
        EN_50160 = 0x100,
        GOST_P_54149_2010 = 0x1000,
        EN50160_99 = 0x200,
        EN50160_2010 = 0x400,
        AllStandards = 0xFFFF,
    }

    [Serializable]
    [GeneratedCode("xsd", "2.0.50727.42")]
    [XmlType(Namespace = "http://tempuri.org/PQData.xsd")]
    [Flags]
    public enum IntervalType
    { 
        Undefined = 0x0000,
        
        RmsMin = 0x0001,
        RmsAvgOn = 0x0002,
        RmsAvg = 0x0004,
        RmsMax = 0x0008,

        HarmAvgOn = 0x0010,
        HarmAvgPerc = 0x0020,
        HarmMax = 0x0040,
        HarmMaxPerc = 0x0080,
        HarmMaxTHDrms = 0x0100,
        HarmPercMaxTHDrms = 0x0200,

        THDabsAvg = 0x1000,
        THDpercAvg = 0x2000,
        THDabsMax = 0x4000,
        THDpercMax = 0x8000,

        AllIntervals = 0xFFFF,

        // Interval types of single instruments. They are compared whole, never combined, so they
        // are numbered above the 16 flag bits in bits 16-21: n << 16. The four interval lengths
        // that the Analyzer filters between are flags of their own, bits 22-25.
        AggregatedOther = 0xC0000,
        Aggregation5MinHarmonics = 0xD0000,
        Aggregation5SecMax = 0xE0000,
        Default = 0x110000,
        IDemand5MinAvg = 0x120000,
        Ip = 0x130000,
        LongWaveformRms = 0x150000,
        Max3 = 0x160000,
        Record = 0x200000,
        WfCycle = 0x290000,
        CycleByCycle10 = 0x400000,
        CycleByCycle12 = 0x800000,
        Interval150 = 0x1000000,
        Interval180 = 0x2000000,
        AggregationInterval = 0x2A0000,
        Interval1Second = 0x2B0000,
        MinMaxAvg200ms = 0x2C0000,
        ShortInterval = 0x2D0000,
        TenMinAggregated = 0x2E0000,
        _200ms = 0x2F0000,
        _30sMaximum = 0x300000,
        _3s = 0x310000,
    }

    [Serializable]
    [XmlType(Namespace = "http://tempuri.org/PQData.xsd")]
    public enum PQType
    {
        Undefined = 0,
        PQData = 1,
        PQDataProperties = 2,
        PQInstrument = 3,
        PQRecordSetting = 4,
        PQDataSingleRecord = 5,
        PQSite = 6,
        PQSubSite = 7,
        PQTimeAxis = 8,
        PQRecordEnergy = 9,
        PQRecord = 10,
        PQRecordIpEn50160Data = 11,
        PQRecordMeasurementData = 12,
        PQRecordNativeEventData = 13,
        PQRecordProperties = 14,
        PQEvent = 15,
        PQAlarm = 16,
        PQChannel = 17,
        PQMeasurement = 18,
        PQRecordWaveform = 19,
        PQRecordWaveformGroup = 20,
        ConversionConstants = 21,
        PQCriteria = 22,
        PQCriteriaResult = 23,
        FeatureValue = 24,
        FeatureValues = 25,
        IntermediateData = 26,
        IntervalInfo = 27,
        PQClampData = 28,
        PQVoltageQualityData = 29,
        QuantityInfo = 30,
        QuantityInfoSimple = 31,
        ScalarValue = 32,
        VectorValue = 33,
        UnitInfoSimple = 34,
        UnitInfo = 35,
        PQChannelRatio = 36,
        PQCustomProperties = 37,
        SerializableNameValueCollection = 38,
        SerializableNameStringCollection = 39,
        SerializableNameDoubleCollection = 40,
        NameValuePair = 41,
        NameDoublePair = 42,
        NameStringPair = 43,
        PQEventUnitPrefixRecaler = 44,
        QuantityUnitInfo = 45,
        NativeClampConstants = 46,
        ListCriteriaProvider = 47,
        AdditionalQuantityInfo = 48,
        ViewSnapshot = 49,
    }

    [Serializable]
    [GeneratedCode("xsd", "2.0.50727.42")]
    [XmlType(Namespace = "http://tempuri.org/PQData.xsd")]
    public enum PhaseType
    {
        Undefined = 0,
        Totals = 1,
        Phase = 2,
        Line = 3,
        Average = 4,
        Combined = 5,
        Neutral = 11,
        Normal = 13,
        Single = 18,
        A = 27,
        AllPhasesPhaseToNeutral = 28,
        LN = 29,
    }

    [Serializable]
    [GeneratedCode("xsd", "2.0.50727.42")]
    [XmlType(Namespace = "http://tempuri.org/PQData.xsd")]
    public enum PhaseWiring
    {
        Unknown = 0,
        OneWire = 1,
        TwoWire = 2,
        ThreeWire = 3,
        FourWire = 4,
        Aron = 5,
        Single = 8,
        Single_Delta = 9,
        Three_Delta = 13,
    }

    [Serializable]
    [GeneratedCode("xsd", "2.0.50727.42")]
    [XmlType(Namespace = "http://tempuri.org/PQData.xsd")]
    public enum Qualifier
    {
        None = 0,
        Capacitive = 1,
        Inductive = 2,
        Unknown = 3,
        All = 4,
        LowerLimit = 5,
        UpperLimit = 6,
    }

    [Serializable]
    [XmlType(Namespace = "http://tempuri.org/PQData.xsd")]
    [GeneratedCode("xsd", "2.0.50727.42")]
    public enum QuantityCategory
    {
        None = 0,
        System = 1,
        DateTime = 2,
        Frequency = 3,
        Voltage = 4,
        Current = 5,
        Energy = 6,
        Power = 7,
        PowerFactor = 8,
        THD = 9,
        CrestFactor = 10,
        Flicker = 11,
        Unsymmetry = 12,
        DisplacementFactor = 13,
        Signaling = 14,
        Unknown = 15,
        OneWire = 16,
        ActiveEnergy = 20,
        ApparantEnergy = 21,
    }

    [Serializable]
    [XmlType(Namespace = "http://tempuri.org/PQData.xsd")]
    [GeneratedCode("xsd", "2.0.50727.42")]
    public enum QuantitySign
    {
        None = 0,
        Positive = 1,
        Negative = 2,
        Unknown = 3,
        All = 4,
        Zero = 5,
    }

    [Serializable]
    [XmlType(Namespace = "http://tempuri.org/PQData.xsd")]
    [GeneratedCode("xsd", "2.0.50727.42")]
    public enum QuantityType
    {
        None = 0,
        Frequency = 1,
        Frequency10s = 2,
        Frequency10sDetailed = 3,
        ZeroCurrent = 4,
        BatteryVoltage = 5,
        VoltageHarmonic = 6,
        CurrentHarmonic = 7,
        VoltageInterHarmonic = 8,
        CurrentInterHarmonic = 9,
        MultipleHarmonicsAnalysis = 10,
        Voltage = 11,
        Current = 12,
        VoltageCrestFactor = 13,
        CurrentCrestFactor = 14,
        VoltageMaxPeak = 15,
        CurrentMaxPeak = 16,
        VoltageMinPeak = 17,
        CurrentMinPeak = 18,
        VoltageMaxPeakRmsSincePeakReset = 19,
        CurrentMaxPeakRmsSincePeakReset = 20,
        VoltageMaxRmsSincePeakReset = 21,
        CurrentMaxRmsSincePeakReset = 22,
        VoltageMinRmsSincePeakReset = 23,
        CurrentMinRmsSincePeakReset = 24,
        VoltageTHD = 25,
        CurrentTHD = 26,
        CurrentTDD = 27,
        FlickerPST1min = 28,
        FlickerPST = 29,
        FlickerPLT = 30,
        FlickerFlags = 31,
        VoltageSymmetryPositive = 32,
        VoltageSymmetryNegative = 33,
        VoltageSymmetryZero = 34,
        CurrentSymmetryPositive = 35,
        CurrentSymmetryNegative = 36,
        CurrentSymmetryZero = 37,
        VoltageUnsymmetryNegative = 38,
        VoltageUnsymmetryZero = 39,
        CurrentUnsymmetryNegative = 40,
        CurrentUnsymmetryZero = 41,
        ApparentPowerPositive = 42,
        ApparentPowerNegative = 43,
        ActivePowerPositive = 44,
        ActivePowerNegative = 45,
        PowerFactorInductivePositive = 46,
        PowerFactorCapacitivePositive = 47,
        PowerFactorInductiveNegative = 48,
        PowerFactorCapacitiveNegative = 49,
        ReactivePowerInductivePositive = 50,
        ReactivePowerCapacitivePositive = 51,
        ReactivePowerInductiveNegative = 52,
        ReactivePowerCapacitiveNegative = 53,
        DisplacementFactor = 54,
        DisplacementFactorInductive = 55,
        DisplacementFactorInductivePositive = 56,
        DisplacementFactorInductiveNegative = 57,
        DisplacementFactorCapacitive = 58,
        DisplacementFactorCapacitivePositive = 59,
        DisplacementFactorCapacitiveNegative = 60,
        ActiveEnergyPositive = 61,
        ActiveEnergyNegative = 62,
        ReactiveEnergyInductivePositive = 63,
        ReactiveEnergyInductiveNegative = 64,
        ReactiveEnergyCapacitivePositive = 65,
        ReactiveEnergyCapacitiveNegative = 66,
        ApparentEnergyPositive = 67,
        ApparentEnergyNegative = 68,
        ApparentPower = 69,
        ActivePower = 70,
        ReactivePower = 71,
        PowerFactorCapacitive = 72,
        PowerFactorInductive = 73,
        DateTime = 74,
        VoltageUnsymmetry = 75,
        CurrentUnsymmetry = 76,
        VoltageSymmetry = 77,
        CurrentSymmetry = 78,
        ReactiveEnergy = 79,
        ApparentEnergy = 80,
        ActiveEnergy = 81,
        PowerFactor = 82,
        VoltageRelatedCustomQuantity = 83,
        CurrentRelatedCustomQuantity = 84,
        Temperature = 85,
        Events = 86,
        Alarms = 87,
        Signaling = 88,
        VoltageUnsymmetryPositive = 89,
        CurrentUnsymmetryPositive = 90,
        IpFlags = 91,
        Capacitance = 92,
        VoltageNegativeDeviationPerc = 93,
        VoltagePositiveDeviationPerc = 94,
        VoltageDeviationPerc = 95,
        Unknown = 96,
        ActiveEnergy_Credit = 97,
        ActivePowerIface = 98,
        ActivePowerSync = 102,
        ApparentPower_S_Iface = 106,
        ApparentPwr_Pyth = 110,
        Bins_TDD = 112,
        Cos = 116,
        CrestFactor = 118,
        Current_PE = 119,
        EN50160 = 131,
        FrequencyAmplitude = 158,
        FundamentalFrequency = 159,
        Harmonics = 162,
        I123 = 163,
        In = 170,
        KFactor = 178,
        Null = 196,
        Pinst = 212,
        Power = 218,
        ReactiveP_E_sin = 271,
        ReactiveP_I_tg = 272,
        RMS_IDemand = 280,
        TCh = 283,
        TCi = 284,
        THCh = 285,
        THCi = 286,
        ThreePhase_OS2IZ = 287,
        ThreePhase_OS2PD = 288,
        ThreePhase_Qin = 289,
        ThreePhase_Uout = 290,
        ThreePhase_Uref = 291,
        Ur12345 = 302,
        Usb = 303,
        Voltage_PE = 306,
        Waveform_Ih = 317,
        Waveform_IhTHD = 318,
        Waveform_ITHD = 319,
        Zero = 320,
        ApparentPowerVI = 321,
        FluctuationsOvladnost = 322,
        FluctuationsPlt10 = 323,
        FluctuationsPst10 = 324,
        FluctuationsRapidVoltageChanges = 325,
        Harmonic = 326,
        HarmonicsQu = 327,
        IDirectPositive = 328,
        IDirectZero = 329,
        InharmU = 330,
        Iz = 331,
        MarkedEvents = 332,
        MeanValue10m = 333,
        MeanValue10m10s = 334,
        NonSingleharmU = 335,
        ProbabilityMV_InterharmonicVoltage = 336,
        RestVoltage = 337,
        SingleharmU = 338,
        Time = 339,
        TotharmU = 340,
        UNullChargeInDroop = 341,
    }

    [Serializable]
    [XmlType(Namespace = "http://tempuri.org/PQData.xsd")]
    [GeneratedCode("xsd", "2.0.50727.42")]
    public enum RecordComplexity
    {
        Unknown = 0,
        Simple = 1,
        Standard = 2,
        Extended = 3,
        NotApplicable = 4,
        A = 5,
        B = 6,
        C = 8,
        Full = 10,
    }

    [Serializable]
    [GeneratedCode("xsd", "2.0.50727.42")]
    [XmlType(Namespace = "http://tempuri.org/PQData.xsd")]
    public enum RecordMainType
    {
        Unknown = 0,
        IP = 1,
        WaveformSnapshot = 2,
        PowerQualityEN50160 = 3,
        PowerQualityGOST = 4,
        IpVoltageEvents = 5,
        VoltageEventTable = 6,
        AlarmTable = 7,
        GeneralRecording = 8,
        Current = 9,
        Measurement = 17,
        RMS = 27,
        Transient = 29,
        Voltage = 31,
        Waveform = 33,
        Logger = 35,
        RecordLP = 36,
        RecordWF = 37,
        WaveformEvent = 38,
    }

    [Serializable]
    [XmlType(Namespace = "http://tempuri.org/PQData.xsd")]
    [GeneratedCode("xsd", "2.0.50727.42")]
    [Flags]
    public enum RecordStopCause
    {
        Undefined = 0x0000,
        ProgrammedStop = 0x0001,
        ManualStop = 0x0002,
        MemoryFull = 0x0004,
        BatteryLow = 0x0008,
        RecycleSuccess = 0x0010,
        RecycleDataLost = 0x0020,
        RecordEndTimeEstimated = 0x0040,
        ScopeSavedWhileRecorderActive = 0x10000000,
        RecordingRecovered = 0x20000000,
        FinishedSuccessfully = 0x40000000,
    }

    [Serializable]
    [XmlType(Namespace = "http://tempuri.org/PQData.xsd")]
    [GeneratedCode("xsd", "2.0.50727.42")]
    [Flags]
    public enum RecordSubType
    {
        None = 0x0000,
        General = 0x0001,
        UIF = 0x0002,
        Power = 0x0004,
        Harmonics = 0x0008,
        IHarmonics = 0x0010,
        Signaling = 0x0020,
        EN50160 = 0x0040,
        Inrush = 0x0080,
        Vector = 0x0100,
        Flicker = 0x0200,
        Triggered = 0x0400,
        Transient = 0x0800,
        Symmetry = 0x1000,
        Circular = 0x2000,
        GOST = 0x4000,
        Unknown = 0x8000000,

        // Sub types of single instruments: the channel groups that PQ110 records combine take the
        // free bits 15-21; the rest are compared whole and are numbered in bits 22-26: n << 22.
        VoltageHarmonics = 0x8000,
        All = 0x400000,
        Inrush0510 = 0x1800000,
        WaveformEvent = 0x3800000,
        RMS = 0x4000000,
        Transients_50Hz = 0x4400000,
        WaveformDip = 0x4800000,
        WaveformRms = 0x4C00000,
    }

    [Serializable]
    [GeneratedCode("xsd", "2.0.50727.42")]
    [XmlType(Namespace = "http://tempuri.org/PQData.xsd")]
    public enum RecordSyncType
    {
        Unknown = 0,
        Unsynchronized = 1,
        SyncWithRTCstart = 2,
    }

    [Serializable]
    [XmlType(Namespace = "http://tempuri.org/PQData.xsd")]
    [GeneratedCode("xsd", "2.0.50727.42")]
    public enum Representation
    {
        Undefined = 0,
        ActualValues = 1,
        EquallySpacedArray = 2,
        Absolute = 3,
    }

    [Serializable]
    [Flags]
    [GeneratedCode("xsd", "2.0.50727.42")]
    [XmlType(Namespace = "http://tempuri.org/PQData.xsd")]
    public enum TriggerDirection
    {
        None = 0x00,
        Rise = 0x01,
        Fall = 0x02,
        Both = 0x03,
    }

    [Serializable]
    [Flags]
    [XmlType(Namespace = "http://tempuri.org/PQData.xsd")]
    [GeneratedCode("xsd", "2.0.50727.42")]
    public enum TriggerSource
    {
        None = 0x00,
        Manual = 0x01,
        Events = 0x02,
        Alarms = 0x04,
        DiffVoltage = 0x08,
        ThresholdExceeded = 0x100,
        Rms = 0x200,
    }

    [Serializable]
    [GeneratedCode("xsd", "2.0.50727.42")]
    [XmlType(Namespace = "http://tempuri.org/PQData.xsd")]
    public enum Unit
    {
        None = 0,
        Seconds = 1,
        Cycles = 2,
        UTCDateTime = 3,
        Volts = 4,
        Amps = 5,
        Watts = 6,
        VoltAmps = 7,
        VoltAmpsReactive = 8,
        Ohms = 9,
        Siemens = 10,
        Joules = 11,
        Hertz = 12,
        VoltsPerAmp = 13,
        Celsius = 14,
        Decibels = 15,
        Percent = 16,
        WattHours = 17,
        VAHours = 18,
        VArHours = 19,
        Bytes = 20,
        Degrees = 21,
        Farad = 22,
        Unknown = 23,
        DimensionlessRatio = 24,
        Normal = 25,
        Ratio = 28,
    }

    [Serializable]
    [XmlType(Namespace = "http://tempuri.org/PQData.xsd")]
    [GeneratedCode("xsd", "2.0.50727.42")]
    public enum UnitPrefix
    {
        None = 0,
        Yocto = 1,
        Zepto = 2,
        Atto = 3,
        Femto = 4,
        Pico = 5,
        Nano = 6,
        Micro = 7,
        Milli = 8,
        Kilo = 9,
        Mega = 10,
        Giga = 11,
        Tera = 12,
        Peta = 13,
        Exa = 14,
        Zetta = 15,
        Yotta = 16
    }

    public enum VSFrequency
    {
        Freq50 = 0,
        Freq60 = 1
    }

    public enum VSMemory
    {
        Linear = 0,
        Circular = 1
    }

    public enum VSMode
    {
        Events = 0,
        Periodics = 1
    }

    public enum VSVoltage
    {
        Volt230 = 0,
        Volt120 = 1
    }

    [Serializable]
    [XmlType(Namespace = "http://tempuri.org/PQData.xsd")]
    [GeneratedCode("xsd", "2.0.50727.42")]
    public enum WiringConfiguration
    {
        Unknown = 0,
        ThreeWire = 1,
        FourWire = 2,
        Delta = 3,
        One = 6,
        Split = 8,
    }
}
