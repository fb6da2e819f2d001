namespace Elsalix.PowerView.Presentation.Properties {
    internal partial class Resources {
        
        internal static string QTypeSymbolVoltageCrestFactor {
            get {
                return ResourceManager.GetString("QTypeSymbolVoltageCrestFactor", resourceCulture);
            }
        }
        
        internal static string QTypeSymbolVoltageDeviationPerc {
            get {
                return ResourceManager.GetString("QTypeSymbolVoltageDeviationPerc", resourceCulture);
            }
        }
        
        internal static string QTypeSymbolVoltageHarmonic {
            get {
                return ResourceManager.GetString("QTypeSymbolVoltageHarmonic", resourceCulture);
            }
        }
        
        internal static string QTypeSymbolVoltageInterHarmonic {
            get {
                return ResourceManager.GetString("QTypeSymbolVoltageInterHarmonic", resourceCulture);
            }
        }
        
        internal static string QTypeSymbolVoltageMaxPeak {
            get {
                return ResourceManager.GetString("QTypeSymbolVoltageMaxPeak", resourceCulture);
            }
        }
        
        internal static string QTypeSymbolVoltageMaxPeakRmsSincePeakReset {
            get {
                return ResourceManager.GetString("QTypeSymbolVoltageMaxPeakRmsSincePeakReset", resourceCulture);
            }
        }
        
        internal static string QTypeSymbolVoltageMaxRmsSincePeakReset {
            get {
                return ResourceManager.GetString("QTypeSymbolVoltageMaxRmsSincePeakReset", resourceCulture);
            }
        }
        
        internal static string QTypeSymbolVoltageMinPeak {
            get {
                return ResourceManager.GetString("QTypeSymbolVoltageMinPeak", resourceCulture);
            }
        }
        
        internal static string QTypeSymbolVoltageMinRmsSincePeakReset {
            get {
                return ResourceManager.GetString("QTypeSymbolVoltageMinRmsSincePeakReset", resourceCulture);
            }
        }
        
        internal static string QTypeSymbolVoltageNegativeDeviationPerc {
            get {
                return ResourceManager.GetString("QTypeSymbolVoltageNegativeDeviationPerc", resourceCulture);
            }
        }
        
        internal static string QTypeSymbolVoltagePositiveDeviationPerc {
            get {
                return ResourceManager.GetString("QTypeSymbolVoltagePositiveDeviationPerc", resourceCulture);
            }
        }
        
        internal static string QTypeSymbolVoltageRelatedCustomQuantity {
            get {
                return ResourceManager.GetString("QTypeSymbolVoltageRelatedCustomQuantity", resourceCulture);
            }
        }
        
        internal static string QTypeSymbolVoltageSymmetry {
            get {
                return ResourceManager.GetString("QTypeSymbolVoltageSymmetry", resourceCulture);
            }
        }
        
        internal static string QTypeSymbolVoltageSymmetryNegative {
            get {
                return ResourceManager.GetString("QTypeSymbolVoltageSymmetryNegative", resourceCulture);
            }
        }
        
        internal static string QTypeSymbolVoltageSymmetryPositive {
            get {
                return ResourceManager.GetString("QTypeSymbolVoltageSymmetryPositive", resourceCulture);
            }
        }
        
        internal static string QTypeSymbolVoltageSymmetryZero {
            get {
                return ResourceManager.GetString("QTypeSymbolVoltageSymmetryZero", resourceCulture);
            }
        }
        
        internal static string QTypeSymbolVoltageTHD {
            get {
                return ResourceManager.GetString("QTypeSymbolVoltageTHD", resourceCulture);
            }
        }
        
        internal static string QTypeSymbolVoltageUnsymmetry {
            get {
                return ResourceManager.GetString("QTypeSymbolVoltageUnsymmetry", resourceCulture);
            }
        }
        
        internal static string QTypeSymbolVoltageUnsymmetryNegative {
            get {
                return ResourceManager.GetString("QTypeSymbolVoltageUnsymmetryNegative", resourceCulture);
            }
        }
        
        internal static string QTypeSymbolVoltageUnsymmetryPositive {
            get {
                return ResourceManager.GetString("QTypeSymbolVoltageUnsymmetryPositive", resourceCulture);
            }
        }
        
        internal static string QTypeSymbolVoltageUnsymmetryZero {
            get {
                return ResourceManager.GetString("QTypeSymbolVoltageUnsymmetryZero", resourceCulture);
            }
        }
        
        internal static string QTypeSymbolZeroCurrent {
            get {
                return ResourceManager.GetString("QTypeSymbolZeroCurrent", resourceCulture);
            }
        }
        
        internal static string QTypeTemperature {
            get {
                return ResourceManager.GetString("QTypeTemperature", resourceCulture);
            }
        }
        
        internal static string QTypeUnknown {
            get {
                return ResourceManager.GetString("QTypeUnknown", resourceCulture);
            }
        }
        
        internal static string QTypeVectorCurrentUnsymmetry {
            get {
                return ResourceManager.GetString("QTypeVectorCurrentUnsymmetry", resourceCulture);
            }
        }
        
        internal static string QTypeVectorCurrentUnsymmetryNegative {
            get {
                return ResourceManager.GetString("QTypeVectorCurrentUnsymmetryNegative", resourceCulture);
            }
        }
        
        internal static string QTypeVectorCurrentUnsymmetryZero {
            get {
                return ResourceManager.GetString("QTypeVectorCurrentUnsymmetryZero", resourceCulture);
            }
        }
        
        internal static string QTypeVectorVoltageUnsymmetry {
            get {
                return ResourceManager.GetString("QTypeVectorVoltageUnsymmetry", resourceCulture);
            }
        }
        
        internal static string QTypeVectorVoltageUnsymmetryNegative {
            get {
                return ResourceManager.GetString("QTypeVectorVoltageUnsymmetryNegative", resourceCulture);
            }
        }
        
        internal static string QTypeVectorVoltageUnsymmetryZero {
            get {
                return ResourceManager.GetString("QTypeVectorVoltageUnsymmetryZero", resourceCulture);
            }
        }
        
        internal static string QTypeVoltage {
            get {
                return ResourceManager.GetString("QTypeVoltage", resourceCulture);
            }
        }
        
        internal static string QTypeVoltageCrestFactor {
            get {
                return ResourceManager.GetString("QTypeVoltageCrestFactor", resourceCulture);
            }
        }
        
        internal static string QTypeVoltageDeviationPerc {
            get {
                return ResourceManager.GetString("QTypeVoltageDeviationPerc", resourceCulture);
            }
        }
        
        internal static string QTypeVoltageHarmonic {
            get {
                return ResourceManager.GetString("QTypeVoltageHarmonic", resourceCulture);
            }
        }
        
        internal static string QTypeVoltageInterHarmonic {
            get {
                return ResourceManager.GetString("QTypeVoltageInterHarmonic", resourceCulture);
            }
        }
        
        internal static string QTypeVoltageMaxPeak {
            get {
                return ResourceManager.GetString("QTypeVoltageMaxPeak", resourceCulture);
            }
        }
        
        internal static string QTypeVoltageMaxPeakRmsSincePeakReset {
            get {
                return ResourceManager.GetString("QTypeVoltageMaxPeakRmsSincePeakReset", resourceCulture);
            }
        }
        
        internal static string QTypeVoltageMaxRmsSincePeakReset {
            get {
                return ResourceManager.GetString("QTypeVoltageMaxRmsSincePeakReset", resourceCulture);
            }
        }
        
        internal static string QTypeVoltageMinPeak {
            get {
                return ResourceManager.GetString("QTypeVoltageMinPeak", resourceCulture);
            }
        }
        
        internal static string QTypeVoltageMinRmsSincePeakReset {
            get {
                return ResourceManager.GetString("QTypeVoltageMinRmsSincePeakReset", resourceCulture);
            }
        }
        
        internal static string QTypeVoltageNegativeDeviationPerc {
            get {
                return ResourceManager.GetString("QTypeVoltageNegativeDeviationPerc", resourceCulture);
            }
        }
        
        internal static string QTypeVoltagePositiveDeviationPerc {
            get {
                return ResourceManager.GetString("QTypeVoltagePositiveDeviationPerc", resourceCulture);
            }
        }
        
        internal static string QTypeVoltageRelatedCustomQuantity {
            get {
                return ResourceManager.GetString("QTypeVoltageRelatedCustomQuantity", resourceCulture);
            }
        }
        
        internal static string QTypeVoltageSymmetry {
            get {
                return ResourceManager.GetString("QTypeVoltageSymmetry", resourceCulture);
            }
        }
        
        internal static string QTypeVoltageSymmetryNegative {
            get {
                return ResourceManager.GetString("QTypeVoltageSymmetryNegative", resourceCulture);
            }
        }
        
        internal static string QTypeVoltageSymmetryPositive {
            get {
                return ResourceManager.GetString("QTypeVoltageSymmetryPositive", resourceCulture);
            }
        }
        
        internal static string QTypeVoltageSymmetryZero {
            get {
                return ResourceManager.GetString("QTypeVoltageSymmetryZero", resourceCulture);
            }
        }
        
        internal static string QTypeVoltageTHD {
            get {
                return ResourceManager.GetString("QTypeVoltageTHD", resourceCulture);
            }
        }
        
        internal static string QTypeVoltageUnsymmetry {
            get {
                return ResourceManager.GetString("QTypeVoltageUnsymmetry", resourceCulture);
            }
        }
        
        internal static string QTypeVoltageUnsymmetryNegative {
            get {
                return ResourceManager.GetString("QTypeVoltageUnsymmetryNegative", resourceCulture);
            }
        }
        
        internal static string QTypeVoltageUnsymmetryPositive {
            get {
                return ResourceManager.GetString("QTypeVoltageUnsymmetryPositive", resourceCulture);
            }
        }
        
        internal static string QTypeVoltageUnsymmetryZero {
            get {
                return ResourceManager.GetString("QTypeVoltageUnsymmetryZero", resourceCulture);
            }
        }
        
        internal static string QTypeZeroCurrent {
            get {
                return ResourceManager.GetString("QTypeZeroCurrent", resourceCulture);
            }
        }
        
        internal static string QualifierCapacitive {
            get {
                return ResourceManager.GetString("QualifierCapacitive", resourceCulture);
            }
        }
        
        internal static string QualifierCapacitiveName {
            get {
                return ResourceManager.GetString("QualifierCapacitiveName", resourceCulture);
            }
        }
        
        internal static string QualifierInductive {
            get {
                return ResourceManager.GetString("QualifierInductive", resourceCulture);
            }
        }
        
        internal static string QualifierInductiveName {
            get {
                return ResourceManager.GetString("QualifierInductiveName", resourceCulture);
            }
        }
        
        internal static string QuickEventInfo {
            get {
                return ResourceManager.GetString("QuickEventInfo", resourceCulture);
            }
        }
        
        internal static string RecDownloadedSuccessfully {
            get {
                return ResourceManager.GetString("RecDownloadedSuccessfully", resourceCulture);
            }
        }
        
        internal static string RecDownloadPending {
            get {
                return ResourceManager.GetString("RecDownloadPending", resourceCulture);
            }
        }
        
        internal static string RecordComplexityExtended {
            get {
                return ResourceManager.GetString("RecordComplexityExtended", resourceCulture);
            }
        }
        
        internal static string RecordComplexityNotApplicable {
            get {
                return ResourceManager.GetString("RecordComplexityNotApplicable", resourceCulture);
            }
        }
        
        internal static string RecordComplexitySimple {
            get {
                return ResourceManager.GetString("RecordComplexitySimple", resourceCulture);
            }
        }
        
        internal static string RecordComplexityStandard {
            get {
                return ResourceManager.GetString("RecordComplexityStandard", resourceCulture);
            }
        }
        
        internal static string RecordComplexityUnknown {
            get {
                return ResourceManager.GetString("RecordComplexityUnknown", resourceCulture);
            }
        }
        
        internal static string RecorderGeneral {
            get {
                return ResourceManager.GetString("RecorderGeneral", resourceCulture);
            }
        }
        
        internal static string RecorderInrush {
            get {
                return ResourceManager.GetString("RecorderInrush", resourceCulture);
            }
        }
        
        internal static string RecorderStartTypeManual {
            get {
                return ResourceManager.GetString("RecorderStartTypeManual", resourceCulture);
            }
        }
        
        internal static string RecorderStartTypeProgrammed {
            get {
                return ResourceManager.GetString("RecorderStartTypeProgrammed", resourceCulture);
            }
        }
        
        internal static string RecorderStatusRunning {
            get {
                return ResourceManager.GetString("RecorderStatusRunning", resourceCulture);
            }
        }
        
        internal static string RecorderStatusStopped {
            get {
                return ResourceManager.GetString("RecorderStatusStopped", resourceCulture);
            }
        }
        
        internal static string RecorderStatusWaiting {
            get {
                return ResourceManager.GetString("RecorderStatusWaiting", resourceCulture);
            }
        }
        
        internal static string RecorderTransient {
            get {
                return ResourceManager.GetString("RecorderTransient", resourceCulture);
            }
        }
        
        internal static string RecorderTypeEN50160 {
            get {
                return ResourceManager.GetString("RecorderTypeEN50160", resourceCulture);
            }
        }
        
        internal static string RecorderTypeGeneral {
            get {
                return ResourceManager.GetString("RecorderTypeGeneral", resourceCulture);
            }
        }
        
        internal static string RecorderTypeGOST {
            get {
                return ResourceManager.GetString("RecorderTypeGOST", resourceCulture);
            }
        }
        
        internal static string RecorderWaveform {
            get {
                return ResourceManager.GetString("RecorderWaveform", resourceCulture);
            }
        }
        
        internal static string RecordMainTypeAlarmTable {
            get {
                return ResourceManager.GetString("RecordMainTypeAlarmTable", resourceCulture);
            }
        }
        
        internal static string RecordMainTypeGeneralRecording {
            get {
                return ResourceManager.GetString("RecordMainTypeGeneralRecording", resourceCulture);
            }
        }
        
        internal static string RecordMainTypeIP {
            get {
                return ResourceManager.GetString("RecordMainTypeIP", resourceCulture);
            }
        }
        
        internal static string RecordMainTypeIpVoltageEvents {
            get {
                return ResourceManager.GetString("RecordMainTypeIpVoltageEvents", resourceCulture);
            }
        }
        
        internal static string RecordMainTypePowerQualityEN50160 {
            get {
                return ResourceManager.GetString("RecordMainTypePowerQualityEN50160", resourceCulture);
            }
        }
        
        internal static string RecordMainTypePowerQualityGOST {
            get {
                return ResourceManager.GetString("RecordMainTypePowerQualityGOST", resourceCulture);
            }
        }
        
        internal static string RecordMainTypeUnknown {
            get {
                return ResourceManager.GetString("RecordMainTypeUnknown", resourceCulture);
            }
        }
        
        internal static string RecordMainTypeVoltageEventTable {
            get {
                return ResourceManager.GetString("RecordMainTypeVoltageEventTable", resourceCulture);
            }
        }
        
        internal static string RecordMainTypeWaveformSnapshot {
            get {
                return ResourceManager.GetString("RecordMainTypeWaveformSnapshot", resourceCulture);
            }
        }
        
        internal static string RecordPrivacyNotice {
            get {
                return ResourceManager.GetString("RecordPrivacyNotice", resourceCulture);
            }
        }
        
        internal static string RecordPropertiesActualStartTime {
            get {
                return ResourceManager.GetString("RecordPropertiesActualStartTime", resourceCulture);
            }
        }
        
        internal static string RecordPropertiesActualStartTimeDescription {
            get {
                return ResourceManager.GetString("RecordPropertiesActualStartTimeDescription", resourceCulture);
            }
        }
        
        internal static string RecordPropertiesActualStopTime {
            get {
                return ResourceManager.GetString("RecordPropertiesActualStopTime", resourceCulture);
            }
        }
        
        internal static string RecordPropertiesActualStopTimeDescription {
            get {
                return ResourceManager.GetString("RecordPropertiesActualStopTimeDescription", resourceCulture);
            }
        }
        
        internal static string RecordPropertiesBuildNumber {
            get {
                return ResourceManager.GetString("RecordPropertiesBuildNumber", resourceCulture);
            }
        }
        
        internal static string RecordPropertiesBuildNumberDescription {
            get {
                return ResourceManager.GetString("RecordPropertiesBuildNumberDescription", resourceCulture);
            }
        }
        
        internal static string RecordPropertiesCircularRecordFirstIpNumber {
            get {
                return ResourceManager.GetString("RecordPropertiesCircularRecordFirstIpNumber", resourceCulture);
            }
        }
        
        internal static string RecordPropertiesClampData {
            get {
                return ResourceManager.GetString("RecordPropertiesClampData", resourceCulture);
            }
        }
        
        internal static string RecordPropertiesClampDataDescription {
            get {
                return ResourceManager.GetString("RecordPropertiesClampDataDescription", resourceCulture);
            }
        }
        
        internal static string RecordPropertiesCompany {
            get {
                return ResourceManager.GetString("RecordPropertiesCompany", resourceCulture);
            }
        }
        
        internal static string RecordPropertiesCompanyDescription {
            get {
                return ResourceManager.GetString("RecordPropertiesCompanyDescription", resourceCulture);
            }
        }
        
        internal static string RecordPropertiesCurrentRatios {
            get {
                return ResourceManager.GetString("RecordPropertiesCurrentRatios", resourceCulture);
            }
        }
        
        internal static string RecordPropertiesCurrentRatiosDescription {
            get {
                return ResourceManager.GetString("RecordPropertiesCurrentRatiosDescription", resourceCulture);
            }
        }
        
        internal static string RecordPropertiesDateCreated {
            get {
                return ResourceManager.GetString("RecordPropertiesDateCreated", resourceCulture);
            }
        }
        
        internal static string RecordPropertiesDateCreatedDescription {
            get {
                return ResourceManager.GetString("RecordPropertiesDateCreatedDescription", resourceCulture);
            }
        }
        
        internal static string RecordPropertiesDateDownloaded {
            get {
                return ResourceManager.GetString("RecordPropertiesDateDownloaded", resourceCulture);
            }
        }
        
        internal static string RecordPropertiesDateDownloadedDescription {
            get {
                return ResourceManager.GetString("RecordPropertiesDateDownloadedDescription", resourceCulture);
            }
        }
        
        internal static string RecordPropertiesDateManufactured {
            get {
                return ResourceManager.GetString("RecordPropertiesDateManufactured", resourceCulture);
            }
        }
        
        internal static string RecordPropertiesDateManufacturedDescription {
            get {
                return ResourceManager.GetString("RecordPropertiesDateManufacturedDescription", resourceCulture);
            }
        }
        
        internal static string RecordPropertiesDescription {
            get {
                return ResourceManager.GetString("RecordPropertiesDescription", resourceCulture);
            }
        }
        
        internal static string RecordPropertiesDescriptionDescription {
            get {
                return ResourceManager.GetString("RecordPropertiesDescriptionDescription", resourceCulture);
            }
        }
        
        internal static string RecordPropertiesDipThreshold {
            get {
                return ResourceManager.GetString("RecordPropertiesDipThreshold", resourceCulture);
            }
        }
        
        internal static string RecordPropertiesDownloadedAsEntryNo {
            get {
                return ResourceManager.GetString("RecordPropertiesDownloadedAsEntryNo", resourceCulture);
            }
        }
        
        internal static string RecordPropertiesDownloadedAsEntryNoDescription {
            get {
                return ResourceManager.GetString("RecordPropertiesDownloadedAsEntryNoDescription", resourceCulture);
            }
        }
        
        internal static string RecordPropertiesDownloadedBy {
            get {
                return ResourceManager.GetString("RecordPropertiesDownloadedBy", resourceCulture);
            }
        }
        
        internal static string RecordPropertiesDownloadedByDescription {
            get {
                return ResourceManager.GetString("RecordPropertiesDownloadedByDescription", resourceCulture);
            }
        }
        
        internal static string RecordPropertiesDownloadedUsingWindowsVersion {
            get {
                return ResourceManager.GetString("RecordPropertiesDownloadedUsingWindowsVersion", resourceCulture);
            }
        }
        
        internal static string RecordPropertiesDownloadedUsingWindowsVersionDescription {
            get {
                return ResourceManager.GetString("RecordPropertiesDownloadedUsingWindowsVersionDescription", resourceCulture);
            }
        }
        
        internal static string RecordPropertiesDownloadedWith {
            get {
                return ResourceManager.GetString("RecordPropertiesDownloadedWith", resourceCulture);
            }
        }
        
        internal static string RecordPropertiesDownloadedWithDescription {
            get {
                return ResourceManager.GetString("RecordPropertiesDownloadedWithDescription", resourceCulture);
            }
        }
        
        internal static string RecordPropertiesFamily {
            get {
                return ResourceManager.GetString("RecordPropertiesFamily", resourceCulture);
            }
        }
        
        internal static string RecordPropertiesFamilyDescription {
            get {
                return ResourceManager.GetString("RecordPropertiesFamilyDescription", resourceCulture);
            }
        }
        
        internal static string RecordPropertiesFirmwareVersionExtended {
            get {
                return ResourceManager.GetString("RecordPropertiesFirmwareVersionExtended", resourceCulture);
            }
        }
        
        internal static string RecordPropertiesFirmwareVersionExtendedDescription {
            get {
                return ResourceManager.GetString("RecordPropertiesFirmwareVersionExtendedDescription", resourceCulture);
            }
        }
        
        internal static string RecordPropertiesFirmwareVersionSimple {
            get {
                return ResourceManager.GetString("RecordPropertiesFirmwareVersionSimple", resourceCulture);
            }
        }
        
        internal static string RecordPropertiesFirmwareVersionSimpleDescription {
            get {
                return ResourceManager.GetString("RecordPropertiesFirmwareVersionSimpleDescription", resourceCulture);
            }
        }
        
        internal static string RecordPropertiesFunctionCode {
            get {
                return ResourceManager.GetString("RecordPropertiesFunctionCode", resourceCulture);
            }
        }
        
        internal static string RecordPropertiesFunctionCodeDescription {
            get {
                return ResourceManager.GetString("RecordPropertiesFunctionCodeDescription", resourceCulture);
            }
        }
        
        internal static string RecordPropertiesHardwareVersionExtended {
            get {
                return ResourceManager.GetString("RecordPropertiesHardwareVersionExtended", resourceCulture);
            }
        }
        
        internal static string RecordPropertiesHardwareVersionExtendedDescription {
            get {
                return ResourceManager.GetString("RecordPropertiesHardwareVersionExtendedDescription", resourceCulture);
            }
        }
        
        internal static string RecordPropertiesHardwareVersionSimple {
            get {
                return ResourceManager.GetString("RecordPropertiesHardwareVersionSimple", resourceCulture);
            }
        }
        
        internal static string RecordPropertiesHardwareVersionSimpleDescription {
            get {
                return ResourceManager.GetString("RecordPropertiesHardwareVersionSimpleDescription", resourceCulture);
            }
        }
        
        internal static string RecordPropertiesID {
            get {
                return ResourceManager.GetString("RecordPropertiesID", resourceCulture);
            }
        }
        
        internal static string RecordPropertiesIDDescription {
            get {
                return ResourceManager.GetString("RecordPropertiesIDDescription", resourceCulture);
            }
        }
        
        internal static string RecordPropertiesInrushPretriggerIntervals {
            get {
                return ResourceManager.GetString("RecordPropertiesInrushPretriggerIntervals", resourceCulture);
            }
        }
        
        internal static string RecordPropertiesInrushPretriggerIntervalsDescription {
            get {
                return ResourceManager.GetString("RecordPropertiesInrushPretriggerIntervalsDescription", resourceCulture);
            }
        }
        
        internal static string RecordPropertiesInrushTotalIntervals {
            get {
                return ResourceManager.GetString("RecordPropertiesInrushTotalIntervals", resourceCulture);
            }
        }
        
        internal static string RecordPropertiesInrushTotalIntervalsDescription {
            get {
                return ResourceManager.GetString("RecordPropertiesInrushTotalIntervalsDescription", resourceCulture);
            }
        }
        
        internal static string RecordPropertiesInrushTriggerTime {
            get {
                return ResourceManager.GetString("RecordPropertiesInrushTriggerTime", resourceCulture);
            }
        }
        
        internal static string RecordPropertiesInrushTriggerTimeDescription {
            get {
                return ResourceManager.GetString("RecordPropertiesInrushTriggerTimeDescription", resourceCulture);
            }
        }
        
        internal static string RecordPropertiesInstrumentDescription {
            get {
                return ResourceManager.GetString("RecordPropertiesInstrumentDescription", resourceCulture);
            }
        }
        
        internal static string RecordPropertiesInstrumentDescriptionDescription {
            get {
                return ResourceManager.GetString("RecordPropertiesInstrumentDescriptionDescription", resourceCulture);
            }
        }
        
        internal static string RecordPropertiesInstrumentID {
            get {
                return ResourceManager.GetString("RecordPropertiesInstrumentID", resourceCulture);
            }
        }
        
        internal static string RecordPropertiesInstrumentIDDescription {
            get {
                return ResourceManager.GetString("RecordPropertiesInstrumentIDDescription", resourceCulture);
            }
        }
        
        internal static string RecordPropertiesInstrumentName {
            get {
                return ResourceManager.GetString("RecordPropertiesInstrumentName", resourceCulture);
            }
        }
        
        internal static string RecordPropertiesInstrumentNameDescription {
            get {
                return ResourceManager.GetString("RecordPropertiesInstrumentNameDescription", resourceCulture);
            }
        }
        
        internal static string RecordPropertiesInternalProperties {
            get {
                return ResourceManager.GetString("RecordPropertiesInternalProperties", resourceCulture);
            }
        }
        
        internal static string RecordPropertiesInternalPropertiesDescription {
            get {
                return ResourceManager.GetString("RecordPropertiesInternalPropertiesDescription", resourceCulture);
            }
        }
        
        internal static string RecordPropertiesInterruptionThreshold {
            get {
                return ResourceManager.GetString("RecordPropertiesInterruptionThreshold", resourceCulture);
            }
        }
        
        internal static string RecordPropertiesIntervalDuration {
            get {
                return ResourceManager.GetString("RecordPropertiesIntervalDuration", resourceCulture);
            }
        }
        
        internal static string RecordPropertiesIntervalDurationDescription {
            get {
                return ResourceManager.GetString("RecordPropertiesIntervalDurationDescription", resourceCulture);
            }
        }
        
        internal static string RecordPropertiesLastConnected {
            get {
                return ResourceManager.GetString("RecordPropertiesLastConnected", resourceCulture);
            }
        }
        
        internal static string RecordPropertiesLastConnectedDescription {
            get {
                return ResourceManager.GetString("RecordPropertiesLastConnectedDescription", resourceCulture);
            }
        }
        
        internal static string RecordPropertiesLastConnectionType {
            get {
                return ResourceManager.GetString("RecordPropertiesLastConnectionType", resourceCulture);
            }
        }
        
        internal static string RecordPropertiesLastConnectionTypeDescription {
            get {
                return ResourceManager.GetString("RecordPropertiesLastConnectionTypeDescription", resourceCulture);
            }
        }
        
        internal static string RecordPropertiesMainType {
            get {
                return ResourceManager.GetString("RecordPropertiesMainType", resourceCulture);
            }
        }
        
        internal static string RecordPropertiesMainTypeDescription {
            get {
                return ResourceManager.GetString("RecordPropertiesMainTypeDescription", resourceCulture);
            }
        }
        
        internal static string RecordPropertiesMeasurementType {
            get {
                return ResourceManager.GetString("RecordPropertiesMeasurementType", resourceCulture);
            }
        }
        
        internal static string RecordPropertiesMeasurementTypeDescription {
            get {
                return ResourceManager.GetString("RecordPropertiesMeasurementTypeDescription", resourceCulture);
            }
        }
        
        internal static string RecordPropertiesModel {
            get {
                return ResourceManager.GetString("RecordPropertiesModel", resourceCulture);
            }
        }
        
        internal static string RecordPropertiesModelDescription {
            get {
                return ResourceManager.GetString("RecordPropertiesModelDescription", resourceCulture);
            }
        }
        
        internal static string RecordPropertiesName {
            get {
                return ResourceManager.GetString("RecordPropertiesName", resourceCulture);
            }
        }
        
        internal static string RecordPropertiesNameDescription {
            get {
                return ResourceManager.GetString("RecordPropertiesNameDescription", resourceCulture);
            }
        }
        
        internal static string RecordPropertiesNominalCurrent {
            get {
                return ResourceManager.GetString("RecordPropertiesNominalCurrent", resourceCulture);
            }
        }
        
        internal static string RecordPropertiesNominalCurrentDescription {
            get {
                return ResourceManager.GetString("RecordPropertiesNominalCurrentDescription", resourceCulture);
            }
        }
        
        internal static string RecordPropertiesNominalFrequency {
            get {
                return ResourceManager.GetString("RecordPropertiesNominalFrequency", resourceCulture);
            }
        }
        
        internal static string RecordPropertiesNominalFrequencyDescription {
            get {
                return ResourceManager.GetString("RecordPropertiesNominalFrequencyDescription", resourceCulture);
            }
        }
        
        internal static string RecordPropertiesNominalVoltage {
            get {
                return ResourceManager.GetString("RecordPropertiesNominalVoltage", resourceCulture);
            }
        }
        
        internal static string RecordPropertiesNominalVoltageDescription {
            get {
                return ResourceManager.GetString("RecordPropertiesNominalVoltageDescription", resourceCulture);
            }
        }
        
        internal static string RecordPropertiesNumberOfEvents {
            get {
                return ResourceManager.GetString("RecordPropertiesNumberOfEvents", resourceCulture);
            }
        }
        
        internal static string RecordPropertiesNumberOfEventsDescription {
            get {
                return ResourceManager.GetString("RecordPropertiesNumberOfEventsDescription", resourceCulture);
            }
        }
        
        internal static string RecordPropertiesNumberOfIntervals {
            get {
                return ResourceManager.GetString("RecordPropertiesNumberOfIntervals", resourceCulture);
            }
        }
        
        internal static string RecordPropertiesNumberOfIntervalsDescription {
            get {
                return ResourceManager.GetString("RecordPropertiesNumberOfIntervalsDescription", resourceCulture);
            }
        }
        
        internal static string RecordPropertiesNumberOfSamples {
            get {
                return ResourceManager.GetString("RecordPropertiesNumberOfSamples", resourceCulture);
            }
        }
        
        internal static string RecordPropertiesNumberOfSamplesDescription {
            get {
                return ResourceManager.GetString("RecordPropertiesNumberOfSamplesDescription", resourceCulture);
            }
        }
        
        internal static string RecordPropertiesPhaseWiring {
            get {
                return ResourceManager.GetString("RecordPropertiesPhaseWiring", resourceCulture);
            }
        }
        
        internal static string RecordPropertiesPhaseWiringDescription {
            get {
                return ResourceManager.GetString("RecordPropertiesPhaseWiringDescription", resourceCulture);
            }
        }
        
        internal static string RecordPropertiesProgramStartTime {
            get {
                return ResourceManager.GetString("RecordPropertiesProgramStartTime", resourceCulture);
            }
        }
        
        internal static string RecordPropertiesProgramStartTimeDescription {
            get {
                return ResourceManager.GetString("RecordPropertiesProgramStartTimeDescription", resourceCulture);
            }
        }
        
        internal static string RecordPropertiesProgramStopTime {
            get {
                return ResourceManager.GetString("RecordPropertiesProgramStopTime", resourceCulture);
            }
        }
        
        internal static string RecordPropertiesProgramStopTimeDescription {
            get {
                return ResourceManager.GetString("RecordPropertiesProgramStopTimeDescription", resourceCulture);
            }
        }
        
        internal static string RecordPropertiesQuantityType {
            get {
                return ResourceManager.GetString("RecordPropertiesQuantityType", resourceCulture);
            }
        }
        
        internal static string RecordPropertiesQuantityTypeDescription {
            get {
                return ResourceManager.GetString("RecordPropertiesQuantityTypeDescription", resourceCulture);
            }
        }
        
        internal static string RecordPropertiesRecordComplexity {
            get {
                return ResourceManager.GetString("RecordPropertiesRecordComplexity", resourceCulture);
            }
        }
        
        internal static string RecordPropertiesRecordComplexityDescription {
            get {
                return ResourceManager.GetString("RecordPropertiesRecordComplexityDescription", resourceCulture);
            }
        }
        
        internal static string RecordPropertiesRecordedBy {
            get {
                return ResourceManager.GetString("RecordPropertiesRecordedBy", resourceCulture);
            }
        }
        
        internal static string RecordPropertiesRecordedByDescription {
            get {
                return ResourceManager.GetString("RecordPropertiesRecordedByDescription", resourceCulture);
            }
        }
        
        internal static string RecordPropertiesRepresentation {
            get {
                return ResourceManager.GetString("RecordPropertiesRepresentation", resourceCulture);
            }
        }
    }
}
