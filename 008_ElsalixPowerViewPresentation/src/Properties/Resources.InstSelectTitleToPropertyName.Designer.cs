namespace Elsalix.PowerView.Presentation.Properties {
    internal partial class Resources {
        
        internal static string InstSelectTitle {
            get {
                return ResourceManager.GetString("InstSelectTitle", resourceCulture);
            }
        }
        
        internal static string InternalErrorMessage {
            get {
                return ResourceManager.GetString("InternalErrorMessage", resourceCulture);
            }
        }
        
        internal static string IntervalTypeHarmAvgOn {
            get {
                return ResourceManager.GetString("IntervalTypeHarmAvgOn", resourceCulture);
            }
        }
        
        internal static string IntervalTypeHarmAvgOnDescription {
            get {
                return ResourceManager.GetString("IntervalTypeHarmAvgOnDescription", resourceCulture);
            }
        }
        
        internal static string IntervalTypeHarmAvgOnLong {
            get {
                return ResourceManager.GetString("IntervalTypeHarmAvgOnLong", resourceCulture);
            }
        }
        
        internal static string IntervalTypeHarmAvgPerc {
            get {
                return ResourceManager.GetString("IntervalTypeHarmAvgPerc", resourceCulture);
            }
        }
        
        internal static string IntervalTypeHarmAvgPercDescription {
            get {
                return ResourceManager.GetString("IntervalTypeHarmAvgPercDescription", resourceCulture);
            }
        }
        
        internal static string IntervalTypeHarmAvgPercLong {
            get {
                return ResourceManager.GetString("IntervalTypeHarmAvgPercLong", resourceCulture);
            }
        }
        
        internal static string IntervalTypeHarmMax {
            get {
                return ResourceManager.GetString("IntervalTypeHarmMax", resourceCulture);
            }
        }
        
        internal static string IntervalTypeHarmMaxDescription {
            get {
                return ResourceManager.GetString("IntervalTypeHarmMaxDescription", resourceCulture);
            }
        }
        
        internal static string IntervalTypeHarmMaxLong {
            get {
                return ResourceManager.GetString("IntervalTypeHarmMaxLong", resourceCulture);
            }
        }
        
        internal static string IntervalTypeHarmMaxPerc {
            get {
                return ResourceManager.GetString("IntervalTypeHarmMaxPerc", resourceCulture);
            }
        }
        
        internal static string IntervalTypeHarmMaxPercDescription {
            get {
                return ResourceManager.GetString("IntervalTypeHarmMaxPercDescription", resourceCulture);
            }
        }
        
        internal static string IntervalTypeHarmMaxPercLong {
            get {
                return ResourceManager.GetString("IntervalTypeHarmMaxPercLong", resourceCulture);
            }
        }
        
        internal static string IntervalTypeHarmMaxTHDrms {
            get {
                return ResourceManager.GetString("IntervalTypeHarmMaxTHDrms", resourceCulture);
            }
        }
        
        internal static string IntervalTypeHarmMaxTHDrmsDescription {
            get {
                return ResourceManager.GetString("IntervalTypeHarmMaxTHDrmsDescription", resourceCulture);
            }
        }
        
        internal static string IntervalTypeHarmMaxTHDrmsLong {
            get {
                return ResourceManager.GetString("IntervalTypeHarmMaxTHDrmsLong", resourceCulture);
            }
        }
        
        internal static string IntervalTypeHarmPercMaxTHDrms {
            get {
                return ResourceManager.GetString("IntervalTypeHarmPercMaxTHDrms", resourceCulture);
            }
        }
        
        internal static string IntervalTypeHarmPercMaxTHDrmsDescription {
            get {
                return ResourceManager.GetString("IntervalTypeHarmPercMaxTHDrmsDescription", resourceCulture);
            }
        }
        
        internal static string IntervalTypeHarmPercMaxTHDrmsLong {
            get {
                return ResourceManager.GetString("IntervalTypeHarmPercMaxTHDrmsLong", resourceCulture);
            }
        }
        
        internal static string IntervalTypeRmsAvg {
            get {
                return ResourceManager.GetString("IntervalTypeRmsAvg", resourceCulture);
            }
        }
        
        internal static string IntervalTypeRmsAvgDescription {
            get {
                return ResourceManager.GetString("IntervalTypeRmsAvgDescription", resourceCulture);
            }
        }
        
        internal static string IntervalTypeRmsAvgLong {
            get {
                return ResourceManager.GetString("IntervalTypeRmsAvgLong", resourceCulture);
            }
        }
        
        internal static string IntervalTypeRmsAvgOn {
            get {
                return ResourceManager.GetString("IntervalTypeRmsAvgOn", resourceCulture);
            }
        }
        
        internal static string IntervalTypeRmsAvgOnDescription {
            get {
                return ResourceManager.GetString("IntervalTypeRmsAvgOnDescription", resourceCulture);
            }
        }
        
        internal static string IntervalTypeRmsAvgOnLong {
            get {
                return ResourceManager.GetString("IntervalTypeRmsAvgOnLong", resourceCulture);
            }
        }
        
        internal static string IntervalTypeRmsMax {
            get {
                return ResourceManager.GetString("IntervalTypeRmsMax", resourceCulture);
            }
        }
        
        internal static string IntervalTypeRmsMaxDescription {
            get {
                return ResourceManager.GetString("IntervalTypeRmsMaxDescription", resourceCulture);
            }
        }
        
        internal static string IntervalTypeRmsMaxLong {
            get {
                return ResourceManager.GetString("IntervalTypeRmsMaxLong", resourceCulture);
            }
        }
        
        internal static string IntervalTypeRmsMin {
            get {
                return ResourceManager.GetString("IntervalTypeRmsMin", resourceCulture);
            }
        }
        
        internal static string IntervalTypeRmsMinDescription {
            get {
                return ResourceManager.GetString("IntervalTypeRmsMinDescription", resourceCulture);
            }
        }
        
        internal static string IntervalTypeRmsMinLong {
            get {
                return ResourceManager.GetString("IntervalTypeRmsMinLong", resourceCulture);
            }
        }
        
        internal static string IntervalTypeTHDabsAvg {
            get {
                return ResourceManager.GetString("IntervalTypeTHDabsAvg", resourceCulture);
            }
        }
        
        internal static string IntervalTypeTHDabsAvgDescription {
            get {
                return ResourceManager.GetString("IntervalTypeTHDabsAvgDescription", resourceCulture);
            }
        }
        
        internal static string IntervalTypeTHDabsAvgLong {
            get {
                return ResourceManager.GetString("IntervalTypeTHDabsAvgLong", resourceCulture);
            }
        }
        
        internal static string IntervalTypeTHDabsMax {
            get {
                return ResourceManager.GetString("IntervalTypeTHDabsMax", resourceCulture);
            }
        }
        
        internal static string IntervalTypeTHDabsMaxDescription {
            get {
                return ResourceManager.GetString("IntervalTypeTHDabsMaxDescription", resourceCulture);
            }
        }
        
        internal static string IntervalTypeTHDabsMaxLong {
            get {
                return ResourceManager.GetString("IntervalTypeTHDabsMaxLong", resourceCulture);
            }
        }
        
        internal static string IntervalTypeTHDpercAvg {
            get {
                return ResourceManager.GetString("IntervalTypeTHDpercAvg", resourceCulture);
            }
        }
        
        internal static string IntervalTypeTHDpercAvgDescription {
            get {
                return ResourceManager.GetString("IntervalTypeTHDpercAvgDescription", resourceCulture);
            }
        }
        
        internal static string IntervalTypeTHDpercAvgLong {
            get {
                return ResourceManager.GetString("IntervalTypeTHDpercAvgLong", resourceCulture);
            }
        }
        
        internal static string IntervalTypeTHDpercMax {
            get {
                return ResourceManager.GetString("IntervalTypeTHDpercMax", resourceCulture);
            }
        }
        
        internal static string IntervalTypeTHDpercMaxDescription {
            get {
                return ResourceManager.GetString("IntervalTypeTHDpercMaxDescription", resourceCulture);
            }
        }
        
        internal static string IntervalTypeTHDpercMaxLong {
            get {
                return ResourceManager.GetString("IntervalTypeTHDpercMaxLong", resourceCulture);
            }
        }
        
        internal static string IntervalTypeUndefined {
            get {
                return ResourceManager.GetString("IntervalTypeUndefined", resourceCulture);
            }
        }
        
        internal static string IntervalTypeUndefinedLong {
            get {
                return ResourceManager.GetString("IntervalTypeUndefinedLong", resourceCulture);
            }
        }
        
        internal static string InvalidNumberInput {
            get {
                return ResourceManager.GetString("InvalidNumberInput", resourceCulture);
            }
        }
        
        internal static string IpAddress {
            get {
                return ResourceManager.GetString("IpAddress", resourceCulture);
            }
        }
        
        internal static string JpegFiles {
            get {
                return ResourceManager.GetString("JpegFiles", resourceCulture);
            }
        }
        
        internal static string LanguageChangeRestartNeeded {
            get {
                return ResourceManager.GetString("LanguageChangeRestartNeeded", resourceCulture);
            }
        }
        
        internal static string LanguageChangeRestartNeededTitle {
            get {
                return ResourceManager.GetString("LanguageChangeRestartNeededTitle", resourceCulture);
            }
        }
        
        internal static string LastSeen {
            get {
                return ResourceManager.GetString("LastSeen", resourceCulture);
            }
        }
        
        internal static string LastSeenRemote {
            get {
                return ResourceManager.GetString("LastSeenRemote", resourceCulture);
            }
        }
        
        internal static string Line1 {
            get {
                return ResourceManager.GetString("Line1", resourceCulture);
            }
        }
        
        internal static string Line2 {
            get {
                return ResourceManager.GetString("Line2", resourceCulture);
            }
        }
        
        internal static string Line3 {
            get {
                return ResourceManager.GetString("Line3", resourceCulture);
            }
        }
        
        internal static string LineDescription {
            get {
                return ResourceManager.GetString("LineDescription", resourceCulture);
            }
        }
        
        internal static string LineVoltage1 {
            get {
                return ResourceManager.GetString("LineVoltage1", resourceCulture);
            }
        }
        
        internal static string LineVoltage2 {
            get {
                return ResourceManager.GetString("LineVoltage2", resourceCulture);
            }
        }
        
        internal static string LineVoltage3 {
            get {
                return ResourceManager.GetString("LineVoltage3", resourceCulture);
            }
        }
        
        internal static string LoggerRevertSettingsMsg {
            get {
                return ResourceManager.GetString("LoggerRevertSettingsMsg", resourceCulture);
            }
        }
        
        internal static string LoggerRevertSettingsTitle {
            get {
                return ResourceManager.GetString("LoggerRevertSettingsTitle", resourceCulture);
            }
        }
        
        internal static string LoggerStartNewCsvFileMsg {
            get {
                return ResourceManager.GetString("LoggerStartNewCsvFileMsg", resourceCulture);
            }
        }
        
        internal static string LoggerStartNewCsvFileTitle {
            get {
                return ResourceManager.GetString("LoggerStartNewCsvFileTitle", resourceCulture);
            }
        }
        
        internal static string LongWaveformChartDetailView {
            get {
                return ResourceManager.GetString("LongWaveformChartDetailView", resourceCulture);
            }
        }
        
        internal static string MainSettingsBtnApplyTxt {
            get {
                return ResourceManager.GetString("MainSettingsBtnApplyTxt", resourceCulture);
            }
        }
        
        internal static string MainSettingsBtnCancelTxt {
            get {
                return ResourceManager.GetString("MainSettingsBtnCancelTxt", resourceCulture);
            }
        }
        
        internal static string MainSettingsBtnFileSelectTxt {
            get {
                return ResourceManager.GetString("MainSettingsBtnFileSelectTxt", resourceCulture);
            }
        }
        
        internal static string MainSettingsBtnOkTxt {
            get {
                return ResourceManager.GetString("MainSettingsBtnOkTxt", resourceCulture);
            }
        }
        
        internal static string MainSettingsCbIntTypeRmsAvgOnTxt {
            get {
                return ResourceManager.GetString("MainSettingsCbIntTypeRmsAvgOnTxt", resourceCulture);
            }
        }
        
        internal static string MainSettingsCbIntTypeRmsAvgTxt {
            get {
                return ResourceManager.GetString("MainSettingsCbIntTypeRmsAvgTxt", resourceCulture);
            }
        }
        
        internal static string MainSettingsCbIntTypeRmsMaxTxt {
            get {
                return ResourceManager.GetString("MainSettingsCbIntTypeRmsMaxTxt", resourceCulture);
            }
        }
        
        internal static string MainSettingsCbIntTypeRmsMinTxt {
            get {
                return ResourceManager.GetString("MainSettingsCbIntTypeRmsMinTxt", resourceCulture);
            }
        }
        
        internal static string MasterChartSelectedRangeTooltip {
            get {
                return ResourceManager.GetString("MasterChartSelectedRangeTooltip", resourceCulture);
            }
        }
        
        internal static string MemoryTypeCircular {
            get {
                return ResourceManager.GetString("MemoryTypeCircular", resourceCulture);
            }
        }
        
        internal static string MemoryTypeContinuous {
            get {
                return ResourceManager.GetString("MemoryTypeContinuous", resourceCulture);
            }
        }
        
        internal static string MemoryTypeLinear {
            get {
                return ResourceManager.GetString("MemoryTypeLinear", resourceCulture);
            }
        }
        
        internal static string MemoryTypeSingle {
            get {
                return ResourceManager.GetString("MemoryTypeSingle", resourceCulture);
            }
        }
        
        internal static string MenuClose {
            get {
                return ResourceManager.GetString("MenuClose", resourceCulture);
            }
        }
        
        internal static string MenuItemCreateEN50160Report {
            get {
                return ResourceManager.GetString("MenuItemCreateEN50160Report", resourceCulture);
            }
        }
        
        internal static string MenuItemCreateGOSTReport {
            get {
                return ResourceManager.GetString("MenuItemCreateGOSTReport", resourceCulture);
            }
        }
        
        internal static string MenuItemTDDCalculationSettings {
            get {
                return ResourceManager.GetString("MenuItemTDDCalculationSettings", resourceCulture);
            }
        }
        
        internal static string MessageDriverNotInstalledProperly {
            get {
                return ResourceManager.GetString("MessageDriverNotInstalledProperly", resourceCulture);
            }
        }
        
        internal static string MessageFileShouldBeSaved {
            get {
                return ResourceManager.GetString("MessageFileShouldBeSaved", resourceCulture);
            }
        }
        
        internal static string MessageFileShouldBeSavedTitle {
            get {
                return ResourceManager.GetString("MessageFileShouldBeSavedTitle", resourceCulture);
            }
        }
        
        internal static string Minutes {
            get {
                return ResourceManager.GetString("Minutes", resourceCulture);
            }
        }
        
        internal static string MsgEnterValidNumber {
            get {
                return ResourceManager.GetString("MsgEnterValidNumber", resourceCulture);
            }
        }
        
        internal static string MsgEnterValidZoom {
            get {
                return ResourceManager.GetString("MsgEnterValidZoom", resourceCulture);
            }
        }
        
        internal static string MyDocs {
            get {
                return ResourceManager.GetString("MyDocs", resourceCulture);
            }
        }
        
        internal static string Never {
            get {
                return ResourceManager.GetString("Never", resourceCulture);
            }
        }
        
        internal static string NewDocument {
            get {
                return ResourceManager.GetString("NewDocument", resourceCulture);
            }
        }
        
        internal static string NewTabularAnnotation {
            get {
                return ResourceManager.GetString("NewTabularAnnotation", resourceCulture);
            }
        }
        
        internal static string NoAdditionalInfo {
            get {
                return ResourceManager.GetString("NoAdditionalInfo", resourceCulture);
            }
        }
        
        internal static string NoChannelsInRecord {
            get {
                return ResourceManager.GetString("NoChannelsInRecord", resourceCulture);
            }
        }
        
        internal static string NodeGroupActivePE {
            get {
                return ResourceManager.GetString("NodeGroupActivePE", resourceCulture);
            }
        }
        
        internal static string NodeGroupApparentPE {
            get {
                return ResourceManager.GetString("NodeGroupApparentPE", resourceCulture);
            }
        }
        
        internal static string NodeGroupHarmTHD {
            get {
                return ResourceManager.GetString("NodeGroupHarmTHD", resourceCulture);
            }
        }
        
        internal static string NodeGroupInterHarmTHD {
            get {
                return ResourceManager.GetString("NodeGroupInterHarmTHD", resourceCulture);
            }
        }
        
        internal static string NodeGroupOther {
            get {
                return ResourceManager.GetString("NodeGroupOther", resourceCulture);
            }
        }
        
        internal static string NodeGroupPowerEnergy {
            get {
                return ResourceManager.GetString("NodeGroupPowerEnergy", resourceCulture);
            }
        }
        
        internal static string NodeGroupReactivePE {
            get {
                return ResourceManager.GetString("NodeGroupReactivePE", resourceCulture);
            }
        }
        
        internal static string NodeGroupSignaling {
            get {
                return ResourceManager.GetString("NodeGroupSignaling", resourceCulture);
            }
        }
        
        internal static string NodeGroupSymmetry {
            get {
                return ResourceManager.GetString("NodeGroupSymmetry", resourceCulture);
            }
        }
        
        internal static string NodeGroupUIf {
            get {
                return ResourceManager.GetString("NodeGroupUIf", resourceCulture);
            }
        }
        
        internal static string NodeGroupViewSnapshots {
            get {
                return ResourceManager.GetString("NodeGroupViewSnapshots", resourceCulture);
            }
        }
        
        internal static string NoPortsFound {
            get {
                return ResourceManager.GetString("NoPortsFound", resourceCulture);
            }
        }
        
        internal static string Normal {
            get {
                return ResourceManager.GetString("Normal", resourceCulture);
            }
        }
        
        internal static string NormalizedThreshold {
            get {
                return ResourceManager.GetString("NormalizedThreshold", resourceCulture);
            }
        }
        
        internal static string NoRssNews {
            get {
                return ResourceManager.GetString("NoRssNews", resourceCulture);
            }
        }
        
        internal static string NoRssNewsDescription {
            get {
                return ResourceManager.GetString("NoRssNewsDescription", resourceCulture);
            }
        }
        
        internal static string NoSyncConnectionSystems {
            get {
                return ResourceManager.GetString("NoSyncConnectionSystems", resourceCulture);
            }
        }
        
        internal static string NotApplicable {
            get {
                return ResourceManager.GetString("NotApplicable", resourceCulture);
            }
        }
        
        internal static string NotAvailable {
            get {
                return ResourceManager.GetString("NotAvailable", resourceCulture);
            }
        }
        
        internal static string NotifyWrongConnTypeMessage {
            get {
                return ResourceManager.GetString("NotifyWrongConnTypeMessage", resourceCulture);
            }
        }
        
        internal static string NotifyWrongConnTypeTitle {
            get {
                return ResourceManager.GetString("NotifyWrongConnTypeTitle", resourceCulture);
            }
        }
        
        internal static string NotImplemented {
            get {
                return ResourceManager.GetString("NotImplemented", resourceCulture);
            }
        }
        
        internal static string NotMeasured {
            get {
                return ResourceManager.GetString("NotMeasured", resourceCulture);
            }
        }
        
        internal static string NotSynchronized {
            get {
                return ResourceManager.GetString("NotSynchronized", resourceCulture);
            }
        }
        
        internal static string Number {
            get {
                return ResourceManager.GetString("Number", resourceCulture);
            }
        }
        
        internal static string NumberOfEvents {
            get {
                return ResourceManager.GetString("NumberOfEvents", resourceCulture);
            }
        }
        
        internal static string NumberOfRecordsInSite {
            get {
                return ResourceManager.GetString("NumberOfRecordsInSite", resourceCulture);
            }
        }
        
        internal static string ParserStateBeforeError {
            get {
                return ResourceManager.GetString("ParserStateBeforeError", resourceCulture);
            }
        }
        
        internal static string ParsingErrorCrcFailedDescription {
            get {
                return ResourceManager.GetString("ParsingErrorCrcFailedDescription", resourceCulture);
            }
        }
        
        internal static string ParsingErrorCrcFailedTroubleshooting {
            get {
                return ResourceManager.GetString("ParsingErrorCrcFailedTroubleshooting", resourceCulture);
            }
        }
        
        internal static string ParsingErrorDeserializationFailedDescription {
            get {
                return ResourceManager.GetString("ParsingErrorDeserializationFailedDescription", resourceCulture);
            }
        }
        
        internal static string ParsingErrorInstrumentBusyDescription {
            get {
                return ResourceManager.GetString("ParsingErrorInstrumentBusyDescription", resourceCulture);
            }
        }
        
        internal static string ParsingErrorInstrumentBusyMessage {
            get {
                return ResourceManager.GetString("ParsingErrorInstrumentBusyMessage", resourceCulture);
            }
        }
        
        internal static string ParsingErrorInstrumentBusyTroubleshooting {
            get {
                return ResourceManager.GetString("ParsingErrorInstrumentBusyTroubleshooting", resourceCulture);
            }
        }
        
        internal static string ParsingErrorInstrumentDidNotStopOnRequestDescription {
            get {
                return ResourceManager.GetString("ParsingErrorInstrumentDidNotStopOnRequestDescription", resourceCulture);
            }
        }
        
        internal static string ParsingErrorInstrumentDidNotStopOnRequestTroubleshooting {
            get {
                return ResourceManager.GetString("ParsingErrorInstrumentDidNotStopOnRequestTroubleshooting", resourceCulture);
            }
        }
        
        internal static string ParsingErrorInstrumentEmptyDescription {
            get {
                return ResourceManager.GetString("ParsingErrorInstrumentEmptyDescription", resourceCulture);
            }
        }
        
        internal static string ParsingErrorInstrumentEmptyTroubleshooting {
            get {
                return ResourceManager.GetString("ParsingErrorInstrumentEmptyTroubleshooting", resourceCulture);
            }
        }
        
        internal static string ParsingErrorInstrumentErrDescription {
            get {
                return ResourceManager.GetString("ParsingErrorInstrumentErrDescription", resourceCulture);
            }
        }
        
        internal static string ParsingErrorInstrumentNotSupportedDescription {
            get {
                return ResourceManager.GetString("ParsingErrorInstrumentNotSupportedDescription", resourceCulture);
            }
        }
        
        internal static string ParsingErrorInstrumentNotSupportedTroubleshooting {
            get {
                return ResourceManager.GetString("ParsingErrorInstrumentNotSupportedTroubleshooting", resourceCulture);
            }
        }
        
        internal static string ParsingErrorInvalidDataLengthDescription {
            get {
                return ResourceManager.GetString("ParsingErrorInvalidDataLengthDescription", resourceCulture);
            }
        }
        
        internal static string ParsingErrorLinkNotEstablishedDescription {
            get {
                return ResourceManager.GetString("ParsingErrorLinkNotEstablishedDescription", resourceCulture);
            }
        }
        
        internal static string ParsingErrorLinkNotEstablishedTroubleshooting {
            get {
                return ResourceManager.GetString("ParsingErrorLinkNotEstablishedTroubleshooting", resourceCulture);
            }
        }
        
        internal static string ParsingErrorPortBusyDescription {
            get {
                return ResourceManager.GetString("ParsingErrorPortBusyDescription", resourceCulture);
            }
        }
        
        internal static string ParsingErrorPortBusyTroubleshooting {
            get {
                return ResourceManager.GetString("ParsingErrorPortBusyTroubleshooting", resourceCulture);
            }
        }
        
        internal static string ParsingErrorTimeoutDescription {
            get {
                return ResourceManager.GetString("ParsingErrorTimeoutDescription", resourceCulture);
            }
        }
        
        internal static string ParsingErrorTimeoutTroubleshooting {
            get {
                return ResourceManager.GetString("ParsingErrorTimeoutTroubleshooting", resourceCulture);
            }
        }
        
        internal static string ParsingErrorUnknownDescription {
            get {
                return ResourceManager.GetString("ParsingErrorUnknownDescription", resourceCulture);
            }
        }
        
        internal static string ParsingErrorUnknownTroubleshooting {
            get {
                return ResourceManager.GetString("ParsingErrorUnknownTroubleshooting", resourceCulture);
            }
        }
        
        internal static string ParsingErrorUnsupportedRecordTypeDescription {
            get {
                return ResourceManager.GetString("ParsingErrorUnsupportedRecordTypeDescription", resourceCulture);
            }
        }
        
        internal static string PercentConsidered {
            get {
                return ResourceManager.GetString("PercentConsidered", resourceCulture);
            }
        }
        
        internal static string PercentOfNominal {
            get {
                return ResourceManager.GetString("PercentOfNominal", resourceCulture);
            }
        }
        
        internal static string Periodics {
            get {
                return ResourceManager.GetString("Periodics", resourceCulture);
            }
        }
        
        internal static string Phase {
            get {
                return ResourceManager.GetString("Phase", resourceCulture);
            }
        }
        
        internal static string Phase1 {
            get {
                return ResourceManager.GetString("Phase1", resourceCulture);
            }
        }
        
        internal static string Phase2 {
            get {
                return ResourceManager.GetString("Phase2", resourceCulture);
            }
        }
        
        internal static string Phase3 {
            get {
                return ResourceManager.GetString("Phase3", resourceCulture);
            }
        }
        
        internal static string PhaseDescription {
            get {
                return ResourceManager.GetString("PhaseDescription", resourceCulture);
            }
        }
        
        internal static string PhaseDiagram {
            get {
                return ResourceManager.GetString("PhaseDiagram", resourceCulture);
            }
        }
        
        internal static string PhaseNeutralDescription {
            get {
                return ResourceManager.GetString("PhaseNeutralDescription", resourceCulture);
            }
        }
        
        internal static string PhaseNo {
            get {
                return ResourceManager.GetString("PhaseNo", resourceCulture);
            }
        }
        
        internal static string PhaseType {
            get {
                return ResourceManager.GetString("PhaseType", resourceCulture);
            }
        }
        
        internal static string PhaseTypeLine {
            get {
                return ResourceManager.GetString("PhaseTypeLine", resourceCulture);
            }
        }
        
        internal static string PhaseTypePhase {
            get {
                return ResourceManager.GetString("PhaseTypePhase", resourceCulture);
            }
        }
        
        internal static string PhaseTypeTotals {
            get {
                return ResourceManager.GetString("PhaseTypeTotals", resourceCulture);
            }
        }
        
        internal static string PhaseVoltage1 {
            get {
                return ResourceManager.GetString("PhaseVoltage1", resourceCulture);
            }
        }
        
        internal static string PhaseVoltage2 {
            get {
                return ResourceManager.GetString("PhaseVoltage2", resourceCulture);
            }
        }
        
        internal static string PhaseVoltage3 {
            get {
                return ResourceManager.GetString("PhaseVoltage3", resourceCulture);
            }
        }
        
        internal static string PhaseWiringAron {
            get {
                return ResourceManager.GetString("PhaseWiringAron", resourceCulture);
            }
        }
        
        internal static string PhaseWiringFourWire {
            get {
                return ResourceManager.GetString("PhaseWiringFourWire", resourceCulture);
            }
        }
        
        internal static string PhaseWiringOneWire {
            get {
                return ResourceManager.GetString("PhaseWiringOneWire", resourceCulture);
            }
        }
        
        internal static string PhaseWiringThreeWire {
            get {
                return ResourceManager.GetString("PhaseWiringThreeWire", resourceCulture);
            }
        }
        
        internal static string PhaseWiringTwoWire {
            get {
                return ResourceManager.GetString("PhaseWiringTwoWire", resourceCulture);
            }
        }
        
        internal static string PhaseWiringUnknown {
            get {
                return ResourceManager.GetString("PhaseWiringUnknown", resourceCulture);
            }
        }
        
        internal static string PhoneNumber {
            get {
                return ResourceManager.GetString("PhoneNumber", resourceCulture);
            }
        }
        
        internal static string PleaseWait {
            get {
                return ResourceManager.GetString("PleaseWait", resourceCulture);
            }
        }
        
        internal static string PortForwardedSuccessfully {
            get {
                return ResourceManager.GetString("PortForwardedSuccessfully", resourceCulture);
            }
        }
        
        internal static string PortIsOpen {
            get {
                return ResourceManager.GetString("PortIsOpen", resourceCulture);
            }
        }
        
        internal static string PortNotForwardedSuccessfully {
            get {
                return ResourceManager.GetString("PortNotForwardedSuccessfully", resourceCulture);
            }
        }
        
        internal static string PQStandardCustomized {
            get {
                return ResourceManager.GetString("PQStandardCustomized", resourceCulture);
            }
        }
        
        internal static string PQStandardEN_50160 {
            get {
                return ResourceManager.GetString("PQStandardEN_50160", resourceCulture);
            }
        }
        
        internal static string PQStandardGOST_P_54149_2010 {
            get {
                return ResourceManager.GetString("PQStandardGOST_P_54149_2010", resourceCulture);
            }
        }
        
        internal static string PQStandardUnknown {
            get {
                return ResourceManager.GetString("PQStandardUnknown", resourceCulture);
            }
        }
        
        internal static string PrintSelectSomeDataMsg {
            get {
                return ResourceManager.GetString("PrintSelectSomeDataMsg", resourceCulture);
            }
        }
        
        internal static string PrintSelectSomeDataTitle {
            get {
                return ResourceManager.GetString("PrintSelectSomeDataTitle", resourceCulture);
            }
        }
        
        internal static string PropertyActualMeasurementData {
            get {
                return ResourceManager.GetString("PropertyActualMeasurementData", resourceCulture);
            }
        }
        
        internal static string PropertyActualMeasurementDataDescription {
            get {
                return ResourceManager.GetString("PropertyActualMeasurementDataDescription", resourceCulture);
            }
        }
        
        internal static string PropertyCategoryBasicInfo {
            get {
                return ResourceManager.GetString("PropertyCategoryBasicInfo", resourceCulture);
            }
        }
        
        internal static string PropertyCategoryBasicTypeInfo {
            get {
                return ResourceManager.GetString("PropertyCategoryBasicTypeInfo", resourceCulture);
            }
        }
        
        internal static string PropertyCategoryConversionConstants {
            get {
                return ResourceManager.GetString("PropertyCategoryConversionConstants", resourceCulture);
            }
        }
        
        internal static string PropertyCategoryCustomer {
            get {
                return ResourceManager.GetString("PropertyCategoryCustomer", resourceCulture);
            }
        }
        
        internal static string PropertyCategoryDetailedInfo {
            get {
                return ResourceManager.GetString("PropertyCategoryDetailedInfo", resourceCulture);
            }
        }
        
        internal static string PropertyCategoryEventDetails {
            get {
                return ResourceManager.GetString("PropertyCategoryEventDetails", resourceCulture);
            }
        }
        
        internal static string PropertyCategoryEventSettings {
            get {
                return ResourceManager.GetString("PropertyCategoryEventSettings", resourceCulture);
            }
        }
        
        internal static string PropertyCategoryEventTimes {
            get {
                return ResourceManager.GetString("PropertyCategoryEventTimes", resourceCulture);
            }
        }
        
        internal static string PropertyCategoryInstrumentDefinition {
            get {
                return ResourceManager.GetString("PropertyCategoryInstrumentDefinition", resourceCulture);
            }
        }
        
        internal static string PropertyCategoryMeasurementSettings {
            get {
                return ResourceManager.GetString("PropertyCategoryMeasurementSettings", resourceCulture);
            }
        }
        
        internal static string PropertyCategoryMisc {
            get {
                return ResourceManager.GetString("PropertyCategoryMisc", resourceCulture);
            }
        }
        
        internal static string PropertyCategoryQuantityInfo {
            get {
                return ResourceManager.GetString("PropertyCategoryQuantityInfo", resourceCulture);
            }
        }
        
        internal static string PropertyCategoryRecordTimes {
            get {
                return ResourceManager.GetString("PropertyCategoryRecordTimes", resourceCulture);
            }
        }
        
        internal static string PropertyCategoryTimeAxisData {
            get {
                return ResourceManager.GetString("PropertyCategoryTimeAxisData", resourceCulture);
            }
        }
        
        internal static string PropertyGain {
            get {
                return ResourceManager.GetString("PropertyGain", resourceCulture);
            }
        }
        
        internal static string PropertyGainDescription {
            get {
                return ResourceManager.GetString("PropertyGainDescription", resourceCulture);
            }
        }
        
        internal static string PropertyID {
            get {
                return ResourceManager.GetString("PropertyID", resourceCulture);
            }
        }
        
        internal static string PropertyIDDescription {
            get {
                return ResourceManager.GetString("PropertyIDDescription", resourceCulture);
            }
        }
        
        internal static string PropertyIsSingleHarmonic {
            get {
                return ResourceManager.GetString("PropertyIsSingleHarmonic", resourceCulture);
            }
        }
        
        internal static string PropertyIsSingleHarmonicDescription {
            get {
                return ResourceManager.GetString("PropertyIsSingleHarmonicDescription", resourceCulture);
            }
        }
        
        internal static string PropertyName {
            get {
                return ResourceManager.GetString("PropertyName", resourceCulture);
            }
        }
    }
}
