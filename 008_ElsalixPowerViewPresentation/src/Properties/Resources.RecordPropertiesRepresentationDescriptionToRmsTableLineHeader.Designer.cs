namespace Elsalix.PowerView.Presentation.Properties {
    internal partial class Resources {
        
        internal static string RecordPropertiesRepresentationDescription {
            get {
                return ResourceManager.GetString("RecordPropertiesRepresentationDescription", resourceCulture);
            }
        }
        
        internal static string RecordPropertiesSampleRate {
            get {
                return ResourceManager.GetString("RecordPropertiesSampleRate", resourceCulture);
            }
        }
        
        internal static string RecordPropertiesSampleRateDescription {
            get {
                return ResourceManager.GetString("RecordPropertiesSampleRateDescription", resourceCulture);
            }
        }
        
        internal static string RecordPropertiesSerialNumber {
            get {
                return ResourceManager.GetString("RecordPropertiesSerialNumber", resourceCulture);
            }
        }
        
        internal static string RecordPropertiesSerialNumberDescription {
            get {
                return ResourceManager.GetString("RecordPropertiesSerialNumberDescription", resourceCulture);
            }
        }
        
        internal static string RecordPropertiesSeriesOffset {
            get {
                return ResourceManager.GetString("RecordPropertiesSeriesOffset", resourceCulture);
            }
        }
        
        internal static string RecordPropertiesSeriesOffsetDescription {
            get {
                return ResourceManager.GetString("RecordPropertiesSeriesOffsetDescription", resourceCulture);
            }
        }
        
        internal static string RecordPropertiesSeriesScale {
            get {
                return ResourceManager.GetString("RecordPropertiesSeriesScale", resourceCulture);
            }
        }
        
        internal static string RecordPropertiesSeriesScaleDescription {
            get {
                return ResourceManager.GetString("RecordPropertiesSeriesScaleDescription", resourceCulture);
            }
        }
        
        internal static string RecordPropertiesSettingsID {
            get {
                return ResourceManager.GetString("RecordPropertiesSettingsID", resourceCulture);
            }
        }
        
        internal static string RecordPropertiesSettingsIDDescription {
            get {
                return ResourceManager.GetString("RecordPropertiesSettingsIDDescription", resourceCulture);
            }
        }
        
        internal static string RecordPropertiesSiteID {
            get {
                return ResourceManager.GetString("RecordPropertiesSiteID", resourceCulture);
            }
        }
        
        internal static string RecordPropertiesSiteIDDescription {
            get {
                return ResourceManager.GetString("RecordPropertiesSiteIDDescription", resourceCulture);
            }
        }
        
        internal static string RecordPropertiesSnapshotFrequency {
            get {
                return ResourceManager.GetString("RecordPropertiesSnapshotFrequency", resourceCulture);
            }
        }
        
        internal static string RecordPropertiesSnapshotFrequencyDescription {
            get {
                return ResourceManager.GetString("RecordPropertiesSnapshotFrequencyDescription", resourceCulture);
            }
        }
        
        internal static string RecordPropertiesSnapshotLengthMs {
            get {
                return ResourceManager.GetString("RecordPropertiesSnapshotLengthMs", resourceCulture);
            }
        }
        
        internal static string RecordPropertiesSnapshotLengthMsDescription {
            get {
                return ResourceManager.GetString("RecordPropertiesSnapshotLengthMsDescription", resourceCulture);
            }
        }
        
        internal static string RecordPropertiesStandardEntryNo {
            get {
                return ResourceManager.GetString("RecordPropertiesStandardEntryNo", resourceCulture);
            }
        }
        
        internal static string RecordPropertiesStopCause {
            get {
                return ResourceManager.GetString("RecordPropertiesStopCause", resourceCulture);
            }
        }
        
        internal static string RecordPropertiesStopCauseDescription {
            get {
                return ResourceManager.GetString("RecordPropertiesStopCauseDescription", resourceCulture);
            }
        }
        
        internal static string RecordPropertiesSubSiteID {
            get {
                return ResourceManager.GetString("RecordPropertiesSubSiteID", resourceCulture);
            }
        }
        
        internal static string RecordPropertiesSubSiteIDDescription {
            get {
                return ResourceManager.GetString("RecordPropertiesSubSiteIDDescription", resourceCulture);
            }
        }
        
        internal static string RecordPropertiesSubType {
            get {
                return ResourceManager.GetString("RecordPropertiesSubType", resourceCulture);
            }
        }
        
        internal static string RecordPropertiesSubTypeDescription {
            get {
                return ResourceManager.GetString("RecordPropertiesSubTypeDescription", resourceCulture);
            }
        }
        
        internal static string RecordPropertiesSwellThreshold {
            get {
                return ResourceManager.GetString("RecordPropertiesSwellThreshold", resourceCulture);
            }
        }
        
        internal static string RecordPropertiesSyncType {
            get {
                return ResourceManager.GetString("RecordPropertiesSyncType", resourceCulture);
            }
        }
        
        internal static string RecordPropertiesSyncTypeDescription {
            get {
                return ResourceManager.GetString("RecordPropertiesSyncTypeDescription", resourceCulture);
            }
        }
        
        internal static string RecordPropertiesUnit {
            get {
                return ResourceManager.GetString("RecordPropertiesUnit", resourceCulture);
            }
        }
        
        internal static string RecordPropertiesUnitDescription {
            get {
                return ResourceManager.GetString("RecordPropertiesUnitDescription", resourceCulture);
            }
        }
        
        internal static string RecordPropertiesUnitPrefix {
            get {
                return ResourceManager.GetString("RecordPropertiesUnitPrefix", resourceCulture);
            }
        }
        
        internal static string RecordPropertiesUnitPrefixDescription {
            get {
                return ResourceManager.GetString("RecordPropertiesUnitPrefixDescription", resourceCulture);
            }
        }
        
        internal static string RecordPropertiesUserData {
            get {
                return ResourceManager.GetString("RecordPropertiesUserData", resourceCulture);
            }
        }
        
        internal static string RecordPropertiesUserDataDescription {
            get {
                return ResourceManager.GetString("RecordPropertiesUserDataDescription", resourceCulture);
            }
        }
        
        internal static string RecordPropertiesVoltageRatios {
            get {
                return ResourceManager.GetString("RecordPropertiesVoltageRatios", resourceCulture);
            }
        }
        
        internal static string RecordPropertiesVoltageRatiosDescription {
            get {
                return ResourceManager.GetString("RecordPropertiesVoltageRatiosDescription", resourceCulture);
            }
        }
        
        internal static string RecordPropertiesWiringConfiguration {
            get {
                return ResourceManager.GetString("RecordPropertiesWiringConfiguration", resourceCulture);
            }
        }
        
        internal static string RecordPropertiesWiringConfigurationDescription {
            get {
                return ResourceManager.GetString("RecordPropertiesWiringConfigurationDescription", resourceCulture);
            }
        }
        
        internal static string RecordStopCauseBatteryLow {
            get {
                return ResourceManager.GetString("RecordStopCauseBatteryLow", resourceCulture);
            }
        }
        
        internal static string RecordStopCauseFinishedSuccessfully {
            get {
                return ResourceManager.GetString("RecordStopCauseFinishedSuccessfully", resourceCulture);
            }
        }
        
        internal static string RecordStopCauseManualStop {
            get {
                return ResourceManager.GetString("RecordStopCauseManualStop", resourceCulture);
            }
        }
        
        internal static string RecordStopCauseMemoryFull {
            get {
                return ResourceManager.GetString("RecordStopCauseMemoryFull", resourceCulture);
            }
        }
        
        internal static string RecordStopCauseProgrammedStop {
            get {
                return ResourceManager.GetString("RecordStopCauseProgrammedStop", resourceCulture);
            }
        }
        
        internal static string RecordStopCauseRecordEndTimeEstimated {
            get {
                return ResourceManager.GetString("RecordStopCauseRecordEndTimeEstimated", resourceCulture);
            }
        }
        
        internal static string RecordStopCauseRecordingRecovered {
            get {
                return ResourceManager.GetString("RecordStopCauseRecordingRecovered", resourceCulture);
            }
        }
        
        internal static string RecordStopCauseRecycleDataLost {
            get {
                return ResourceManager.GetString("RecordStopCauseRecycleDataLost", resourceCulture);
            }
        }
        
        internal static string RecordStopCauseRecycleSuccess {
            get {
                return ResourceManager.GetString("RecordStopCauseRecycleSuccess", resourceCulture);
            }
        }
        
        internal static string RecordStopCauseScopeSavedWhileRecorderActive {
            get {
                return ResourceManager.GetString("RecordStopCauseScopeSavedWhileRecorderActive", resourceCulture);
            }
        }
        
        internal static string RecordStopCauseUndefined {
            get {
                return ResourceManager.GetString("RecordStopCauseUndefined", resourceCulture);
            }
        }
        
        internal static string RecordSubTypeEN50160 {
            get {
                return ResourceManager.GetString("RecordSubTypeEN50160", resourceCulture);
            }
        }
        
        internal static string RecordSubTypeFlicker {
            get {
                return ResourceManager.GetString("RecordSubTypeFlicker", resourceCulture);
            }
        }
        
        internal static string RecordSubTypeGeneral {
            get {
                return ResourceManager.GetString("RecordSubTypeGeneral", resourceCulture);
            }
        }
        
        internal static string RecordSubTypeHarmonics {
            get {
                return ResourceManager.GetString("RecordSubTypeHarmonics", resourceCulture);
            }
        }
        
        internal static string RecordSubTypeInrush {
            get {
                return ResourceManager.GetString("RecordSubTypeInrush", resourceCulture);
            }
        }
        
        internal static string RecordSubTypeNone {
            get {
                return ResourceManager.GetString("RecordSubTypeNone", resourceCulture);
            }
        }
        
        internal static string RecordSubTypePower {
            get {
                return ResourceManager.GetString("RecordSubTypePower", resourceCulture);
            }
        }
        
        internal static string RecordSubTypeTransient {
            get {
                return ResourceManager.GetString("RecordSubTypeTransient", resourceCulture);
            }
        }
        
        internal static string RecordSubTypeTransientDescription {
            get {
                return ResourceManager.GetString("RecordSubTypeTransientDescription", resourceCulture);
            }
        }
        
        internal static string RecordSubTypeTriggered {
            get {
                return ResourceManager.GetString("RecordSubTypeTriggered", resourceCulture);
            }
        }
        
        internal static string RecordSubTypeUIF {
            get {
                return ResourceManager.GetString("RecordSubTypeUIF", resourceCulture);
            }
        }
        
        internal static string RecordSubTypeUnknown {
            get {
                return ResourceManager.GetString("RecordSubTypeUnknown", resourceCulture);
            }
        }
        
        internal static string RecordSubTypeVector {
            get {
                return ResourceManager.GetString("RecordSubTypeVector", resourceCulture);
            }
        }
        
        internal static string RecordSyncTypeRTCstart {
            get {
                return ResourceManager.GetString("RecordSyncTypeRTCstart", resourceCulture);
            }
        }
        
        internal static string RecordSyncTypeUnsynchronized {
            get {
                return ResourceManager.GetString("RecordSyncTypeUnsynchronized", resourceCulture);
            }
        }
        
        internal static string RedoMenuTemplate {
            get {
                return ResourceManager.GetString("RedoMenuTemplate", resourceCulture);
            }
        }
        
        internal static string RemConfCommandClearAlarms {
            get {
                return ResourceManager.GetString("RemConfCommandClearAlarms", resourceCulture);
            }
        }
        
        internal static string RemConfCommandClearedMessage {
            get {
                return ResourceManager.GetString("RemConfCommandClearedMessage", resourceCulture);
            }
        }
        
        internal static string RemConfCommandClearedTitle {
            get {
                return ResourceManager.GetString("RemConfCommandClearedTitle", resourceCulture);
            }
        }
        
        internal static string RemConfCommandClearEvents {
            get {
                return ResourceManager.GetString("RemConfCommandClearEvents", resourceCulture);
            }
        }
        
        internal static string RemConfCommandClearMessage {
            get {
                return ResourceManager.GetString("RemConfCommandClearMessage", resourceCulture);
            }
        }
        
        internal static string RemConfCommandClearNone {
            get {
                return ResourceManager.GetString("RemConfCommandClearNone", resourceCulture);
            }
        }
        
        internal static string RemConfCommandClearRecords {
            get {
                return ResourceManager.GetString("RemConfCommandClearRecords", resourceCulture);
            }
        }
        
        internal static string RemConfCommandClearTitle {
            get {
                return ResourceManager.GetString("RemConfCommandClearTitle", resourceCulture);
            }
        }
        
        internal static string RemConfCommandErrorMessage {
            get {
                return ResourceManager.GetString("RemConfCommandErrorMessage", resourceCulture);
            }
        }
        
        internal static string RemConfCommandErrorTitle {
            get {
                return ResourceManager.GetString("RemConfCommandErrorTitle", resourceCulture);
            }
        }
        
        internal static string RemConfCommandSending {
            get {
                return ResourceManager.GetString("RemConfCommandSending", resourceCulture);
            }
        }
        
        internal static string RemConfCommandTimeoutMessage {
            get {
                return ResourceManager.GetString("RemConfCommandTimeoutMessage", resourceCulture);
            }
        }
        
        internal static string RemConfCommandTimeoutTitle {
            get {
                return ResourceManager.GetString("RemConfCommandTimeoutTitle", resourceCulture);
            }
        }
        
        internal static string RemConfError {
            get {
                return ResourceManager.GetString("RemConfError", resourceCulture);
            }
        }
        
        internal static string RemConfErrorCannotChange {
            get {
                return ResourceManager.GetString("RemConfErrorCannotChange", resourceCulture);
            }
        }
        
        internal static string RemConfErrorCurrRange {
            get {
                return ResourceManager.GetString("RemConfErrorCurrRange", resourceCulture);
            }
        }
        
        internal static string RemConfErrorDip {
            get {
                return ResourceManager.GetString("RemConfErrorDip", resourceCulture);
            }
        }
        
        internal static string RemConfErrorEventEnable {
            get {
                return ResourceManager.GetString("RemConfErrorEventEnable", resourceCulture);
            }
        }
        
        internal static string RemConfErrorInterrupt {
            get {
                return ResourceManager.GetString("RemConfErrorInterrupt", resourceCulture);
            }
        }
        
        internal static string RemConfErrorIntervalDur {
            get {
                return ResourceManager.GetString("RemConfErrorIntervalDur", resourceCulture);
            }
        }
        
        internal static string RemConfErrorMemoryOrParams {
            get {
                return ResourceManager.GetString("RemConfErrorMemoryOrParams", resourceCulture);
            }
        }
        
        internal static string RemConfErrorMemoryType {
            get {
                return ResourceManager.GetString("RemConfErrorMemoryType", resourceCulture);
            }
        }
        
        internal static string RemConfErrorNominalVolt {
            get {
                return ResourceManager.GetString("RemConfErrorNominalVolt", resourceCulture);
            }
        }
        
        internal static string RemConfErrorNumberOfRecords {
            get {
                return ResourceManager.GetString("RemConfErrorNumberOfRecords", resourceCulture);
            }
        }
        
        internal static string RemConfErrorRecActive {
            get {
                return ResourceManager.GetString("RemConfErrorRecActive", resourceCulture);
            }
        }
        
        internal static string RemConfErrorRecAlarms {
            get {
                return ResourceManager.GetString("RemConfErrorRecAlarms", resourceCulture);
            }
        }
        
        internal static string RemConfErrorRecChannels {
            get {
                return ResourceManager.GetString("RemConfErrorRecChannels", resourceCulture);
            }
        }
        
        internal static string RemConfErrorRecDuration {
            get {
                return ResourceManager.GetString("RemConfErrorRecDuration", resourceCulture);
            }
        }
        
        internal static string RemConfErrorRecEvents {
            get {
                return ResourceManager.GetString("RemConfErrorRecEvents", resourceCulture);
            }
        }
        
        internal static string RemConfErrorRecGroups {
            get {
                return ResourceManager.GetString("RemConfErrorRecGroups", resourceCulture);
            }
        }
        
        internal static string RemConfErrorRecIH {
            get {
                return ResourceManager.GetString("RemConfErrorRecIH", resourceCulture);
            }
        }
        
        internal static string RemConfErrorRecIIH {
            get {
                return ResourceManager.GetString("RemConfErrorRecIIH", resourceCulture);
            }
        }
        
        internal static string RemConfErrorRecMemory {
            get {
                return ResourceManager.GetString("RemConfErrorRecMemory", resourceCulture);
            }
        }
        
        internal static string RemConfErrorRecordingInProgress {
            get {
                return ResourceManager.GetString("RemConfErrorRecordingInProgress", resourceCulture);
            }
        }
        
        internal static string RemConfErrorRecStartTime {
            get {
                return ResourceManager.GetString("RemConfErrorRecStartTime", resourceCulture);
            }
        }
        
        internal static string RemConfErrorRecType {
            get {
                return ResourceManager.GetString("RemConfErrorRecType", resourceCulture);
            }
        }
        
        internal static string RemConfErrorRecUH {
            get {
                return ResourceManager.GetString("RemConfErrorRecUH", resourceCulture);
            }
        }
        
        internal static string RemConfErrorRecUIH {
            get {
                return ResourceManager.GetString("RemConfErrorRecUIH", resourceCulture);
            }
        }
        
        internal static string RemConfErrorSigFreq1 {
            get {
                return ResourceManager.GetString("RemConfErrorSigFreq1", resourceCulture);
            }
        }
        
        internal static string RemConfErrorSigFreq2 {
            get {
                return ResourceManager.GetString("RemConfErrorSigFreq2", resourceCulture);
            }
        }
        
        internal static string RemConfErrorSwell {
            get {
                return ResourceManager.GetString("RemConfErrorSwell", resourceCulture);
            }
        }
        
        internal static string RemConfErrorSyncChan {
            get {
                return ResourceManager.GetString("RemConfErrorSyncChan", resourceCulture);
            }
        }
        
        internal static string RemConfErrorSysFreq {
            get {
                return ResourceManager.GetString("RemConfErrorSysFreq", resourceCulture);
            }
        }
        
        internal static string RemConfErrorTriggerProblem {
            get {
                return ResourceManager.GetString("RemConfErrorTriggerProblem", resourceCulture);
            }
        }
        
        internal static string RemConfErrorVoltRange {
            get {
                return ResourceManager.GetString("RemConfErrorVoltRange", resourceCulture);
            }
        }
        
        internal static string RemConfErrorWiringConf {
            get {
                return ResourceManager.GetString("RemConfErrorWiringConf", resourceCulture);
            }
        }
        
        internal static string RemConfFileDefaultName {
            get {
                return ResourceManager.GetString("RemConfFileDefaultName", resourceCulture);
            }
        }
        
        internal static string RemConfFileDescription {
            get {
                return ResourceManager.GetString("RemConfFileDescription", resourceCulture);
            }
        }
        
        internal static string RemConfFileExtension {
            get {
                return ResourceManager.GetString("RemConfFileExtension", resourceCulture);
            }
        }
        
        internal static string RemConfMustReadSettingsFirst {
            get {
                return ResourceManager.GetString("RemConfMustReadSettingsFirst", resourceCulture);
            }
        }
        
        internal static string RemConfParserException {
            get {
                return ResourceManager.GetString("RemConfParserException", resourceCulture);
            }
        }
        
        internal static string RemConfProtocolAlarmSetupQuery {
            get {
                return ResourceManager.GetString("RemConfProtocolAlarmSetupQuery", resourceCulture);
            }
        }
        
        internal static string RemConfProtocolAlarmSetupUpdate {
            get {
                return ResourceManager.GetString("RemConfProtocolAlarmSetupUpdate", resourceCulture);
            }
        }
        
        internal static string RemConfProtocolClampNSetupQuery {
            get {
                return ResourceManager.GetString("RemConfProtocolClampNSetupQuery", resourceCulture);
            }
        }
        
        internal static string RemConfProtocolClampNSetupUpdate {
            get {
                return ResourceManager.GetString("RemConfProtocolClampNSetupUpdate", resourceCulture);
            }
        }
        
        internal static string RemConfProtocolClampSetupQuery {
            get {
                return ResourceManager.GetString("RemConfProtocolClampSetupQuery", resourceCulture);
            }
        }
        
        internal static string RemConfProtocolClampSetupUpdate {
            get {
                return ResourceManager.GetString("RemConfProtocolClampSetupUpdate", resourceCulture);
            }
        }
        
        internal static string RemConfProtocolClearMemoryQuery {
            get {
                return ResourceManager.GetString("RemConfProtocolClearMemoryQuery", resourceCulture);
            }
        }
        
        internal static string RemConfProtocolClearMemoryUpdate {
            get {
                return ResourceManager.GetString("RemConfProtocolClearMemoryUpdate", resourceCulture);
            }
        }
        
        internal static string RemConfProtocolConnectionSetupQuery {
            get {
                return ResourceManager.GetString("RemConfProtocolConnectionSetupQuery", resourceCulture);
            }
        }
        
        internal static string RemConfProtocolConnectionSetupUpdate {
            get {
                return ResourceManager.GetString("RemConfProtocolConnectionSetupUpdate", resourceCulture);
            }
        }
        
        internal static string RemConfProtocolEventSetupQuery {
            get {
                return ResourceManager.GetString("RemConfProtocolEventSetupQuery", resourceCulture);
            }
        }
        
        internal static string RemConfProtocolEventSetupUpdate {
            get {
                return ResourceManager.GetString("RemConfProtocolEventSetupUpdate", resourceCulture);
            }
        }
        
        internal static string RemConfProtocolGeneralRecorderQuery {
            get {
                return ResourceManager.GetString("RemConfProtocolGeneralRecorderQuery", resourceCulture);
            }
        }
        
        internal static string RemConfProtocolGeneralRecorderStart {
            get {
                return ResourceManager.GetString("RemConfProtocolGeneralRecorderStart", resourceCulture);
            }
        }
        
        internal static string RemConfProtocolGeneralRecorderUpdate {
            get {
                return ResourceManager.GetString("RemConfProtocolGeneralRecorderUpdate", resourceCulture);
            }
        }
        
        internal static string RemConfProtocolInrushRecorderQuery {
            get {
                return ResourceManager.GetString("RemConfProtocolInrushRecorderQuery", resourceCulture);
            }
        }
        
        internal static string RemConfProtocolInrushRecorderStart {
            get {
                return ResourceManager.GetString("RemConfProtocolInrushRecorderStart", resourceCulture);
            }
        }
        
        internal static string RemConfProtocolInrushRecorderUpdate {
            get {
                return ResourceManager.GetString("RemConfProtocolInrushRecorderUpdate", resourceCulture);
            }
        }
        
        internal static string RemConfProtocolInstrumentInfoQuery {
            get {
                return ResourceManager.GetString("RemConfProtocolInstrumentInfoQuery", resourceCulture);
            }
        }
        
        internal static string RemConfProtocolRecordersStop {
            get {
                return ResourceManager.GetString("RemConfProtocolRecordersStop", resourceCulture);
            }
        }
        
        internal static string RemConfProtocolRecordStatusQuery {
            get {
                return ResourceManager.GetString("RemConfProtocolRecordStatusQuery", resourceCulture);
            }
        }
        
        internal static string RemConfProtocolSignalingSetupQuery {
            get {
                return ResourceManager.GetString("RemConfProtocolSignalingSetupQuery", resourceCulture);
            }
        }
        
        internal static string RemConfProtocolSignalingSetupUpdate {
            get {
                return ResourceManager.GetString("RemConfProtocolSignalingSetupUpdate", resourceCulture);
            }
        }
        
        internal static string RemConfProtocolTransientRecorderQuery {
            get {
                return ResourceManager.GetString("RemConfProtocolTransientRecorderQuery", resourceCulture);
            }
        }
        
        internal static string RemConfProtocolTransientRecorderStart {
            get {
                return ResourceManager.GetString("RemConfProtocolTransientRecorderStart", resourceCulture);
            }
        }
        
        internal static string RemConfProtocolTransientRecorderUpdate {
            get {
                return ResourceManager.GetString("RemConfProtocolTransientRecorderUpdate", resourceCulture);
            }
        }
        
        internal static string RemConfProtocolTriggerSaveScope {
            get {
                return ResourceManager.GetString("RemConfProtocolTriggerSaveScope", resourceCulture);
            }
        }
        
        internal static string RemConfProtocolVoltageSetupQuery {
            get {
                return ResourceManager.GetString("RemConfProtocolVoltageSetupQuery", resourceCulture);
            }
        }
        
        internal static string RemConfProtocolWaveformRecorderQuery {
            get {
                return ResourceManager.GetString("RemConfProtocolWaveformRecorderQuery", resourceCulture);
            }
        }
        
        internal static string RemConfProtocolWaveformRecorderStart {
            get {
                return ResourceManager.GetString("RemConfProtocolWaveformRecorderStart", resourceCulture);
            }
        }
        
        internal static string RemConfProtocolWaveformRecorderUpdate {
            get {
                return ResourceManager.GetString("RemConfProtocolWaveformRecorderUpdate", resourceCulture);
            }
        }
        
        internal static string RemConfStartRecorder {
            get {
                return ResourceManager.GetString("RemConfStartRecorder", resourceCulture);
            }
        }
        
        internal static string RemConfStopRecorder {
            get {
                return ResourceManager.GetString("RemConfStopRecorder", resourceCulture);
            }
        }
        
        internal static string RemConfUnsavedChangesMessage {
            get {
                return ResourceManager.GetString("RemConfUnsavedChangesMessage", resourceCulture);
            }
        }
        
        internal static string RemConfUnsavedChangesTitle {
            get {
                return ResourceManager.GetString("RemConfUnsavedChangesTitle", resourceCulture);
            }
        }
        
        internal static string RemConfUnsavedFilename {
            get {
                return ResourceManager.GetString("RemConfUnsavedFilename", resourceCulture);
            }
        }
        
        internal static string RemoteConfDeviceNotSupportedMessage {
            get {
                return ResourceManager.GetString("RemoteConfDeviceNotSupportedMessage", resourceCulture);
            }
        }
        
        internal static string RemoteConfDeviceNotSupportedTitle {
            get {
                return ResourceManager.GetString("RemoteConfDeviceNotSupportedTitle", resourceCulture);
            }
        }
        
        internal static string RemoteConnectionErrorMsg {
            get {
                return ResourceManager.GetString("RemoteConnectionErrorMsg", resourceCulture);
            }
        }
        
        internal static string RemoteConnectionErrorTitle {
            get {
                return ResourceManager.GetString("RemoteConnectionErrorTitle", resourceCulture);
            }
        }
        
        internal static string RemoteFirstConnectWarningMessage {
            get {
                return ResourceManager.GetString("RemoteFirstConnectWarningMessage", resourceCulture);
            }
        }
        
        internal static string RemoteFirstConnectWarningTitle {
            get {
                return ResourceManager.GetString("RemoteFirstConnectWarningTitle", resourceCulture);
            }
        }
        
        internal static string RemoteServerQueriedByInstMessage {
            get {
                return ResourceManager.GetString("RemoteServerQueriedByInstMessage", resourceCulture);
            }
        }
        
        internal static string RemoteServerQueriedByInstTitle {
            get {
                return ResourceManager.GetString("RemoteServerQueriedByInstTitle", resourceCulture);
            }
        }
        
        internal static string RemoteStatusConnected {
            get {
                return ResourceManager.GetString("RemoteStatusConnected", resourceCulture);
            }
        }
        
        internal static string RemoteStatusError {
            get {
                return ResourceManager.GetString("RemoteStatusError", resourceCulture);
            }
        }
        
        internal static string RemoteStatusUnknown {
            get {
                return ResourceManager.GetString("RemoteStatusUnknown", resourceCulture);
            }
        }
        
        internal static string RemoteStatusWaiting {
            get {
                return ResourceManager.GetString("RemoteStatusWaiting", resourceCulture);
            }
        }
        
        internal static string RepairRecordCmdRescaleSignalsInfo {
            get {
                return ResourceManager.GetString("RepairRecordCmdRescaleSignalsInfo", resourceCulture);
            }
        }
        
        internal static string RepairRecordCmdRescaleSignalsTxt {
            get {
                return ResourceManager.GetString("RepairRecordCmdRescaleSignalsTxt", resourceCulture);
            }
        }
        
        internal static string RepairRecordCmdShiftTimeInfo {
            get {
                return ResourceManager.GetString("RepairRecordCmdShiftTimeInfo", resourceCulture);
            }
        }
        
        internal static string RepairRecordCmdShiftTimeTxt {
            get {
                return ResourceManager.GetString("RepairRecordCmdShiftTimeTxt", resourceCulture);
            }
        }
        
        internal static string RepairRecordCmdSwapPhasesInfo {
            get {
                return ResourceManager.GetString("RepairRecordCmdSwapPhasesInfo", resourceCulture);
            }
        }
        
        internal static string RepairRecordCmdSwapPhasesTxt {
            get {
                return ResourceManager.GetString("RepairRecordCmdSwapPhasesTxt", resourceCulture);
            }
        }
        
        internal static string RepairRecordFormTxt {
            get {
                return ResourceManager.GetString("RepairRecordFormTxt", resourceCulture);
            }
        }
        
        internal static string RepairRecordLabel1Txt {
            get {
                return ResourceManager.GetString("RepairRecordLabel1Txt", resourceCulture);
            }
        }
        
        internal static string RepairRecordLblHelpTxt {
            get {
                return ResourceManager.GetString("RepairRecordLblHelpTxt", resourceCulture);
            }
        }
        
        internal static string RepairRecordLblRecordNameTxt {
            get {
                return ResourceManager.GetString("RepairRecordLblRecordNameTxt", resourceCulture);
            }
        }
        
        internal static string ReportContainsUnsavedChanges {
            get {
                return ResourceManager.GetString("ReportContainsUnsavedChanges", resourceCulture);
            }
        }
        
        internal static string ReportFailed {
            get {
                return ResourceManager.GetString("ReportFailed", resourceCulture);
            }
        }
        
        internal static string ReportNotMeasured {
            get {
                return ResourceManager.GetString("ReportNotMeasured", resourceCulture);
            }
        }
        
        internal static string ReportPassed {
            get {
                return ResourceManager.GetString("ReportPassed", resourceCulture);
            }
        }
        
        internal static string ReportTabName {
            get {
                return ResourceManager.GetString("ReportTabName", resourceCulture);
            }
        }
        
        internal static string ReportValueNotAvailable {
            get {
                return ResourceManager.GetString("ReportValueNotAvailable", resourceCulture);
            }
        }
        
        internal static string RepresentationActualValues {
            get {
                return ResourceManager.GetString("RepresentationActualValues", resourceCulture);
            }
        }
        
        internal static string RepresentationEquallySpacedArray {
            get {
                return ResourceManager.GetString("RepresentationEquallySpacedArray", resourceCulture);
            }
        }
        
        internal static string RepresentationUndefined {
            get {
                return ResourceManager.GetString("RepresentationUndefined", resourceCulture);
            }
        }
        
        internal static string RetrievingDataSize {
            get {
                return ResourceManager.GetString("RetrievingDataSize", resourceCulture);
            }
        }
        
        internal static string RetryingInNSeconds {
            get {
                return ResourceManager.GetString("RetryingInNSeconds", resourceCulture);
            }
        }
        
        internal static string RichReportChartTrend {
            get {
                return ResourceManager.GetString("RichReportChartTrend", resourceCulture);
            }
        }
        
        internal static string RichReportRecordInfo {
            get {
                return ResourceManager.GetString("RichReportRecordInfo", resourceCulture);
            }
        }
        
        internal static string RichReportTable {
            get {
                return ResourceManager.GetString("RichReportTable", resourceCulture);
            }
        }
        
        internal static string RichTbImageInsertErrMsg {
            get {
                return ResourceManager.GetString("RichTbImageInsertErrMsg", resourceCulture);
            }
        }
        
        internal static string RichTbImageInsertErrTitle {
            get {
                return ResourceManager.GetString("RichTbImageInsertErrTitle", resourceCulture);
            }
        }
        
        internal static string RichTextFileTypeDescription {
            get {
                return ResourceManager.GetString("RichTextFileTypeDescription", resourceCulture);
            }
        }
        
        internal static string RmsTableL1 {
            get {
                return ResourceManager.GetString("RmsTableL1", resourceCulture);
            }
        }
        
        internal static string RmsTableL12 {
            get {
                return ResourceManager.GetString("RmsTableL12", resourceCulture);
            }
        }
        
        internal static string RmsTableL2 {
            get {
                return ResourceManager.GetString("RmsTableL2", resourceCulture);
            }
        }
        
        internal static string RmsTableL23 {
            get {
                return ResourceManager.GetString("RmsTableL23", resourceCulture);
            }
        }
        
        internal static string RmsTableL3 {
            get {
                return ResourceManager.GetString("RmsTableL3", resourceCulture);
            }
        }
        
        internal static string RmsTableL31 {
            get {
                return ResourceManager.GetString("RmsTableL31", resourceCulture);
            }
        }
        
        internal static string RmsTableLineHeader {
            get {
                return ResourceManager.GetString("RmsTableLineHeader", resourceCulture);
            }
        }
    }
}
