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
        VoltageLow = 0x0040,
        VoltageHigh = 0x0080,
        VoltageTHD = 0x0100,
        CurrentLow = 0x0200,
        CurrentHigh = 0x0400,
        CurrentTHD = 0x0800,
    }
    
    [Flags]
    public enum PQStandard
    {
        Unknown = 0x00,
        Customized = 0x01,
        EN_50160 = 0x100,
        GOST_P_54149_2010 = 0x1000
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
        // are numbered above the 16 flag bits: n << 16.
        _10CyclesChannel = 0x10000,
        _10CyclesChannelTHD = 0x20000,
        _10CyclesPhase = 0x30000,
        _10CyclesRMS = 0x40000,
        _10CyclesTHD = 0x50000,
        _128CyclesPhase = 0x60000,
        _128CyclesRMS = 0x70000,
        _128CyclesTHD = 0x80000,
        _150CyclesPhase = 0x90000,
        _150CyclesRMS = 0xA0000,
        _150CyclesTHD = 0xB0000,
        AggregatedOther = 0xC0000,
        Aggregation5MinHarmonics = 0xD0000,
        Aggregation5SecMax = 0xE0000,
        Av10Cycle = 0xF0000,
        AvgPerc = 0x100000,
        Default = 0x110000,
        IDemand5MinAvg = 0x120000,
        Ip = 0x130000,
        LargeInterval60Hz = 0x140000,
        LongWaveformRms = 0x150000,
        Max3 = 0x160000,
        MaxOn = 0x170000,
        MaxOnPerc = 0x180000,
        MinMax10cyclesDetailed = 0x190000,
        MinMax200msDetailed = 0x1A0000,
        MinOn = 0x1B0000,
        MinOnPerc = 0x1C0000,
        P99s = 0x1D0000,
        P99sPerc = 0x1E0000,
        PQ_IP_FREQ_EN50160_INTERVAL = 0x1F0000,
        Record = 0x200000,
        RegularInterval60Hz = 0x210000,
        Sig10cycles = 0x220000,
        Snapshot = 0x230000,
        THD10cyclesShort = 0x240000,
        THD10cyclesShortMM = 0x250000,
        THD10cyclesShortSG = 0x260000,
        THD200msShortMM = 0x270000,
        Variable10_12CyclesRMS = 0x280000,
        WfCycle = 0x290000,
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
        UserSelection = 50,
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
        L = 6,
        L1L2 = 7,
        L1L2L3 = 8,
        LineToLine = 9,
        Ln = 10,
        Neutral = 11,
        NG = 12,
        Normal = 13,
        P1 = 14,
        Phase_W3_L = 15,
        Phase_W3_LL = 16,
        PQ_PHASE_NONE = 17,
        Single = 18,
        Single_Phase = 19,
        SinglePhase = 20,
        Star = 21,
        Three_Phase = 22,
        ThreePhase = 23,
        Unclassified = 24,
        UndefinedF0 = 25,
        UnknownPhaseType = 26,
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
        DeltaOpenCurrentAB = 6,
        RealAndNormalized = 7,
        Single = 8,
        Single_Delta = 9,
        SingleL1N = 10,
        SinglePhaseL2L3 = 11,
        Three = 12,
        Three_Delta = 13,
        ThreePhaseGeneric = 14,
        W1 = 15,
        W_3 = 16,
        W_4 = 17,
        W_5 = 18,
        Wiring4 = 19,
        Wiring4OpenIN = 20,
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
        PowerActive = 17,
        PowerApparent = 18,
        VoltagePhasor = 19,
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
        ActivePowerMinus = 99,
        ActivePowerNeg = 100,
        ActivePowerPlus = 101,
        ActivePowerSync = 102,
        ActivePowerTotal = 103,
        AngleUI = 104,
        AngleUU = 105,
        ApparentPower_S_Iface = 106,
        ApparentPowerMinus = 107,
        ApparentPowerPlus = 108,
        ApparentPowerTotal = 109,
        ApparentPwr_Pyth = 110,
        Asymmetry = 111,
        Bins_TDD = 112,
        CKFactor = 113,
        ClippingUnitPlt = 114,
        ClippingUnitPst = 115,
        Cos = 116,
        CosPhi = 117,
        CrestFactor = 118,
        Current_PE = 119,
        CurrentHarmonicsOneToFortyRms = 120,
        CurrentHarmUL = 121,
        CurrentHighestValueCycle = 122,
        CurrentInterHarmUL = 123,
        CurrentL = 124,
        CurrentLowestPeakValue = 125,
        CurrentPeakValue = 126,
        CurrentThdUL = 127,
        CurrentUL = 128,
        DisplacementPowerFactorDpfLagLead = 129,
        DisplacementPowerFactorDpfNegative = 130,
        EN50160 = 131,
        EnergyActivePosPhasic = 132,
        EnergyActivePosTotal = 133,
        EnergyApparentPhasic = 134,
        EnergyApparentTotal = 135,
        EnergyCapacitivePosPhasic = 136,
        EnergyCapacitivePosTotal = 137,
        EnergyInductivePosPhasic = 138,
        EnergyInductivePosTotal = 139,
        EnergyPa = 140,
        EnergyPaMin = 141,
        EnergyPaPlus = 142,
        EnergyPe = 143,
        EnergyPeMin = 144,
        EnergyPePlus = 145,
        EnergyPr = 146,
        EnergyPrMin = 147,
        EnergyPrPlus = 148,
        EnergySa = 149,
        EnergySaMin = 150,
        EnergySaPlus = 151,
        EvenHarmonicI = 152,
        EvenHarmonicU = 153,
        FLICKER_COMPOSITE = 154,
        FLICKER_WINDOW_200_POINTS = 155,
        FLICKER_WINDOW_30_POINTS = 156,
        FLICKER_WINDOW_700_POINTS = 157,
        FrequencyAmplitude = 158,
        FundamentalFrequency = 159,
        HarmonicExtra = 160,
        HarmonicExtra_C = 161,
        Harmonics = 162,
        I123 = 163,
        Iidc = 164,
        Iiver = 165,
        Iiver0 = 166,
        Iiver1 = 167,
        Iiver2 = 168,
        Imbalance = 169,
        In = 170,
        In_1 = 171,
        In_2 = 172,
        InactiveComponentNeg = 173,
        InactiveComponentNegCap = 174,
        INom = 175,
        Isb = 176,
        Iso = 177,
        KFactor = 178,
        KHzReferenceChannel = 179,
        LCurrent = 180,
        LVoltage = 181,
        MagnitudeIthd = 182,
        MagnitudeUarms = 183,
        MagnitudeUthd = 184,
        MainsSignallingValue = 185,
        MaxIRms12 = 186,
        MaxIRmsPeak = 187,
        MaxURms12 = 188,
        MaxURmsPeak = 189,
        MinIRms12 = 190,
        MinURms12 = 191,
        N_UnInDiff = 192,
        NonActivePower = 193,
        NonActivePowerTotal = 194,
        NotSpecified = 195,
        Null = 196,
        Pa = 197,
        Pa_1 = 198,
        Pe = 199,
        Pe_1 = 200,
        Pe_2 = 201,
        Ph1 = 202,
        Ph2 = 203,
        Ph3 = 204,
        PhAll = 205,
        PhasorDeltaI = 206,
        PhasorDeltaU = 207,
        Phf = 208,
        PhSum = 209,
        PinPlt = 210,
        PinPst = 211,
        Pinst = 212,
        PltMax = 213,
        PltMaxUse = 214,
        PltMin = 215,
        PltMinUse = 216,
        PltWaveform = 217,
        Power = 218,
        PowerActivePhasic = 219,
        PowerActiveTotal = 220,
        PowerApparentPhasic = 221,
        PowerApparentTotal = 222,
        PowerCapacitivePhasic = 223,
        PowerCapacitiveTotal = 224,
        PowerFactorCapMinus = 225,
        PowerFactorCapPlus = 226,
        PowerFactorHasReactivePowerNegative = 227,
        PowerFactorHasReactivePowerPositive = 228,
        PowerFactorIndMinus = 229,
        PowerFactorIndPlus = 230,
        PowerFactorNeg = 231,
        PowerFactorNegCap = 232,
        PowerFactorNegInd = 233,
        PowerFundamentalCurrent = 234,
        PowerFundamentalFrequency = 235,
        PowerFundamentalVoltage = 236,
        PowerInductivePhasic = 237,
        PowerInductiveTotal = 238,
        PQ_EVENT_FLAGS_6_WINDOW = 239,
        PQ_FRQ = 240,
        Pr = 241,
        Pr_1 = 242,
        profile2B = 243,
        profile2C = 244,
        profile2E = 245,
        profile2F = 246,
        profile9 = 247,
        profileA = 248,
        profileB = 249,
        profileC = 250,
        profileD = 251,
        profileE = 252,
        profileF = 253,
        Pst10Min = 254,
        Pst1Min = 255,
        PstMax = 256,
        PstMaxUse = 257,
        PstMin = 258,
        PstMinURL = 259,
        PstMinUse = 260,
        PstWaveform = 261,
        Qh1 = 262,
        Qh2 = 263,
        Qh3 = 264,
        QhAll = 265,
        Qhd1 = 266,
        Qhf = 267,
        QhSum = 268,
        RapidVoltageChangeMax = 269,
        RapidVoltageChangeMax1m = 270,
        ReactiveP_E_sin = 271,
        ReactiveP_I_tg = 272,
        ReactivePowerCap = 273,
        ReactivePowerCapMinus = 274,
        ReactivePowerCapPlus = 275,
        ReactivePowerIndMinus = 276,
        ReactivePowerIndPlus = 277,
        ReactivePowerNegCap = 278,
        ReactivePowerTotal = 279,
        RMS_IDemand = 280,
        Sa = 281,
        Sa_1 = 282,
        TCh = 283,
        TCi = 284,
        THCh = 285,
        THCi = 286,
        ThreePhase_OS2IZ = 287,
        ThreePhase_OS2PD = 288,
        ThreePhase_Qin = 289,
        ThreePhase_Uout = 290,
        ThreePhase_Uref = 291,
        Uidc = 292,
        Uiver = 293,
        Uiver0 = 294,
        Uiver1 = 295,
        Uiver2 = 296,
        Un = 297,
        Un_1 = 298,
        Un_2 = 299,
        Unbalance = 300,
        UNom = 301,
        Ur12345 = 302,
        Usb = 303,
        Uso = 304,
        VKFactor = 305,
        Voltage_PE = 306,
        VoltageDistortion = 307,
        VoltageHarmonicsOneToFortyRms = 308,
        VoltageHarmUL = 309,
        VoltageHighestValueCycle = 310,
        VoltageInterHarmUL = 311,
        VoltageL = 312,
        VoltageLowestPeakValue = 313,
        VoltagePeakValue = 314,
        VoltageThdUL = 315,
        VoltageUL = 316,
        Waveform_Ih = 317,
        Waveform_IhTHD = 318,
        Waveform_ITHD = 319,
        Zero = 320,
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
        Basic = 7,
        C = 8,
        Energy_Emmission = 9,
        Full = 10,
        RecComplex = 11,
        RecExtRms = 12,
        RecNormal = 13,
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
        Disturbances = 10,
        EarthLeak = 11,
        EN = 12,
        EN50160Events = 13,
        EventAlarm = 14,
        FREQ = 15,
        IQ = 16,
        Measurement = 17,
        Periodic = 18,
        PVT = 19,
        RD = 20,
        RecAlarmTable = 21,
        RecEventsBuffer = 22,
        RecIntegration = 23,
        RecVoltageQuality = 24,
        RecVoltageQualitySnapshot = 25,
        RecVRMS1sAlarmTable = 26,
        RMS = 27,
        RmsTimePlot = 28,
        Transient = 29,
        USonogram = 30,
        Voltage = 31,
        Wave = 32,
        Waveform = 33,
        WF = 34,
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
        ClockChanged = 0x0080,
        Diskfull = 0x0100,
        EndTimeEstimated = 0x0200,
        Intern = 0x0400,
        LowBattery = 0x0800,
        Reserved13 = 0x1000,
        Reserved14 = 0x2000,
        Reserved15 = 0x4000,
        UserStop = 0x8000,
        YourDevice = 0x10000,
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
        // free bits 15-21; the rest are compared whole and are numbered in bits 22-25: n << 22.
        VoltageHarmonics = 0x8000,
        VoltageCurrentHarmonics = 0x10000,
        EventCharacterization = 0x20000,
        SignalHarmonics = 0x40000,
        SymmetricalComponents = 0x80000,
        SelectiveModeActive = 0x100000,
        CyclicFlickerProcessing = 0x200000,
        All = 0x400000,
        AVERAGE_ON_INTERVALS = 0x800000,
        AVG_VALUE = 0xC00000,
        BASIC = 0x1000000,
        CONT = 0x1400000,
        Inrush0510 = 0x1800000,
        PERIODIC = 0x1C00000,
        Power_Norm = 0x2000000,
        Separated = 0x2400000,
        TheOnlySubType = 0x2800000,
        TransientEvent = 0x2C00000,
        TransientOnly = 0x3000000,
        VOLT_DIP = 0x3400000,
        WaveformEvent = 0x3800000,
        WfUnb = 0x3C00000,
    }

    [Serializable]
    [GeneratedCode("xsd", "2.0.50727.42")]
    [XmlType(Namespace = "http://tempuri.org/PQData.xsd")]
    public enum RecordSyncType
    {
        Unknown = 0,
        Unsynchronized = 1,
        SyncWithRTCstart = 2,
        Phase_Locked = 3,
        RMS_Snapshot = 4,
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
        DateTimeAxis = 4,
        FractionValues = 5,
        SingleValue = 6,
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
        RisingAbsolute = 0x04,
        RisingPercentage = 0x08,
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
        Level1 = 0x10,
        OutofLimits = 0x20,
        Peak = 0x40,
        Slew1 = 0x80,
        ThresholdExceeded = 0x100,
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
        PercentOfFundamental = 26,
        Rad = 27,
        Ratio = 28,
        VoltACSmallInterval50Hz = 29,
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
        DeltaOpen = 4,
        DeltaOpenCurrentAB = 5,
        One = 6,
        Signal = 7,
        Split = 8,
        ThreePhase = 9,
        ThreePhaseFourWireEarthOrNeutral = 10,
        TN_EMEA = 11,
        W1 = 12,
        Wiring2W = 13,
        Wiring4W = 14,
    }
}
