namespace Elsalix.PowerView.Presentation.Properties {
    internal partial class Resources {

        internal static string En50160QuantitiesWithinLimits {
            get {
                return ResourceManager.GetString("En50160QuantitiesWithinLimits", resourceCulture);
            }
        }
        
        internal static string EN50160QuantityType {
            get {
                return ResourceManager.GetString("EN50160QuantityType", resourceCulture);
            }
        }

        internal static string EN50160ReferenceValue {
            get {
                return ResourceManager.GetString("EN50160ReferenceValue", resourceCulture);
            }
        }
        
        internal static string En50160Summary {
            get {
                return ResourceManager.GetString("En50160Summary", resourceCulture);
            }
        }
        
        internal static string En50160ViewCalculating {
            get {
                return ResourceManager.GetString("En50160ViewCalculating", resourceCulture);
            }
        }
        
        internal static string En50160ViewCalculatingDetails {
            get {
                return ResourceManager.GetString("En50160ViewCalculatingDetails", resourceCulture);
            }
        }
        
        internal static string En50160ViewHelpHint {
            get {
                return ResourceManager.GetString("En50160ViewHelpHint", resourceCulture);
            }
        }
        
        internal static string EndTime {
            get {
                return ResourceManager.GetString("EndTime", resourceCulture);
            }
        }
        
        internal static string EndTimeEstimated {
            get {
                return ResourceManager.GetString("EndTimeEstimated", resourceCulture);
            }
        }
        
        internal static string EnergyData {
            get {
                return ResourceManager.GetString("EnergyData", resourceCulture);
            }
        }

        internal static string EnergyDirectionGenerator {
            get {
                return ResourceManager.GetString("EnergyDirectionGenerator", resourceCulture);
            }
        }
        
        internal static string EnergyDirectionMotor {
            get {
                return ResourceManager.GetString("EnergyDirectionMotor", resourceCulture);
            }
        }
        
        internal static string Error {
            get {
                return ResourceManager.GetString("Error", resourceCulture);
            }
        }
        
        internal static string ErrorDetailsUnknown {
            get {
                return ResourceManager.GetString("ErrorDetailsUnknown", resourceCulture);
            }
        }

        internal static string ErrorDriverNotInstalledProperly {
            get {
                return ResourceManager.GetString("ErrorDriverNotInstalledProperly", resourceCulture);
            }
        }

        internal static string ErrorInvalidAssemblyVersionText {
            get {
                return ResourceManager.GetString("ErrorInvalidAssemblyVersionText", resourceCulture);
            }
        }
        
        internal static string ErrorInvalidAssemblyVersionTitle {
            get {
                return ResourceManager.GetString("ErrorInvalidAssemblyVersionTitle", resourceCulture);
            }
        }

        internal static string ErrorInvalidPQDataFailedText {
            get {
                return ResourceManager.GetString("ErrorInvalidPQDataFailedText", resourceCulture);
            }
        }
        
        internal static string ErrorInvalidPQDataFileText {
            get {
                return ResourceManager.GetString("ErrorInvalidPQDataFileText", resourceCulture);
            }
        }
        
        internal static string ErrorInvalidPQDataFileTitle {
            get {
                return ResourceManager.GetString("ErrorInvalidPQDataFileTitle", resourceCulture);
            }
        }
        
        internal static string ErrorInvalidPQDataSuccessText {
            get {
                return ResourceManager.GetString("ErrorInvalidPQDataSuccessText", resourceCulture);
            }
        }
        
        internal static string ErrorInvalidPQDataSuccessTitle {
            get {
                return ResourceManager.GetString("ErrorInvalidPQDataSuccessTitle", resourceCulture);
            }
        }
        
        internal static string ErrorMergeRecordsChannelsNotEqualText {
            get {
                return ResourceManager.GetString("ErrorMergeRecordsChannelsNotEqualText", resourceCulture);
            }
        }

        internal static string ErrorMergeRecordsLoggingText {
            get {
                return ResourceManager.GetString("ErrorMergeRecordsLoggingText", resourceCulture);
            }
        }
        
        internal static string ErrorMergeRecordsLoggingTitle {
            get {
                return ResourceManager.GetString("ErrorMergeRecordsLoggingTitle", resourceCulture);
            }
        }
        
        internal static string ErrorMergeRecordsOverlapText {
            get {
                return ResourceManager.GetString("ErrorMergeRecordsOverlapText", resourceCulture);
            }
        }
        
        internal static string ErrorMergeRecordsSettingsNotEqualText {
            get {
                return ResourceManager.GetString("ErrorMergeRecordsSettingsNotEqualText", resourceCulture);
            }
        }

        internal static string ErrorOpeningConfigMessage {
            get {
                return ResourceManager.GetString("ErrorOpeningConfigMessage", resourceCulture);
            }
        }
        
        internal static string ErrorOpeningConfigTitle {
            get {
                return ResourceManager.GetString("ErrorOpeningConfigTitle", resourceCulture);
            }
        }
        
        internal static string ErrorSavingConfigMessage {
            get {
                return ResourceManager.GetString("ErrorSavingConfigMessage", resourceCulture);
            }
        }
        
        internal static string ErrorSavingConfigTitle {
            get {
                return ResourceManager.GetString("ErrorSavingConfigTitle", resourceCulture);
            }
        }

        internal static string ErrorSavingPqDataMsg {
            get {
                return ResourceManager.GetString("ErrorSavingPqDataMsg", resourceCulture);
            }
        }
        
        internal static string ErrorSavingPqDataTitle {
            get {
                return ResourceManager.GetString("ErrorSavingPqDataTitle", resourceCulture);
            }
        }
        
        internal static string ErrorWritingFile {
            get {
                return ResourceManager.GetString("ErrorWritingFile", resourceCulture);
            }
        }
        
        internal static string Etc {
            get {
                return ResourceManager.GetString("Etc", resourceCulture);
            }
        }
        
        internal static string EventActualCode {
            get {
                return ResourceManager.GetString("EventActualCode", resourceCulture);
            }
        }
        
        internal static string EventDidNotEnd {
            get {
                return ResourceManager.GetString("EventDidNotEnd", resourceCulture);
            }
        }
        
        internal static string EventDurationInCycles {
            get {
                return ResourceManager.GetString("EventDurationInCycles", resourceCulture);
            }
        }

        internal static string EventGroupPropertiesDescription {
            get {
                return ResourceManager.GetString("EventGroupPropertiesDescription", resourceCulture);
            }
        }
        
        internal static string EventGroupPropertiesDescriptionDescription {
            get {
                return ResourceManager.GetString("EventGroupPropertiesDescriptionDescription", resourceCulture);
            }
        }
        
        internal static string EventGroupPropertiesEventType {
            get {
                return ResourceManager.GetString("EventGroupPropertiesEventType", resourceCulture);
            }
        }
        
        internal static string EventGroupPropertiesEventTypeDescription {
            get {
                return ResourceManager.GetString("EventGroupPropertiesEventTypeDescription", resourceCulture);
            }
        }
        
        internal static string EventGroupPropertiesID {
            get {
                return ResourceManager.GetString("EventGroupPropertiesID", resourceCulture);
            }
        }
        
        internal static string EventGroupPropertiesIDDescription {
            get {
                return ResourceManager.GetString("EventGroupPropertiesIDDescription", resourceCulture);
            }
        }
        
        internal static string EventGroupPropertiesNumberOfSubEvents {
            get {
                return ResourceManager.GetString("EventGroupPropertiesNumberOfSubEvents", resourceCulture); 
            }
        }
        
        internal static string EventGroupPropertiesNumberOfSubEventsDescription {
            get {
                return ResourceManager.GetString("EventGroupPropertiesNumberOfSubEventsDescription", resourceCulture);
            }
        }
        
        internal static string EventGroupPropertiesStartTime {
            get {
                return ResourceManager.GetString("EventGroupPropertiesStartTime", resourceCulture);
            }
        }
        
        internal static string EventGroupPropertiesStartTimeDescription {
            get {
                return ResourceManager.GetString("EventGroupPropertiesStartTimeDescription", resourceCulture);
            }
        }
        
        internal static string EventGroupPropertiesStopTime {
            get {
                return ResourceManager.GetString("EventGroupPropertiesStopTime", resourceCulture);
            }
        }
        
        internal static string EventGroupPropertiesStopTimeDescription {
            get {
                return ResourceManager.GetString("EventGroupPropertiesStopTimeDescription", resourceCulture);
            }
        }
        
        internal static string EventNativeThreshold {
            get {
                return ResourceManager.GetString("EventNativeThreshold", resourceCulture);
            }
        }
        
        internal static string EventNativeVal {
            get {
                return ResourceManager.GetString("EventNativeVal", resourceCulture);
            }
        }
        
        internal static string EventNativeVEGroup {
            get {
                return ResourceManager.GetString("EventNativeVEGroup", resourceCulture);
            }
        }
        
        internal static string EventNativeVt {
            get {
                return ResourceManager.GetString("EventNativeVt", resourceCulture);
            }
        }
        
        internal static string EventRecordedValue {
            get {
                return ResourceManager.GetString("EventRecordedValue", resourceCulture);
            }
        }

        internal static string Events {
            get {
                return ResourceManager.GetString("Events", resourceCulture);
            }
        }

        internal static string EventType {
            get {
                return ResourceManager.GetString("EventType", resourceCulture);
            }
        }
        
        internal static string EventTypeBriefDip {
            get {
                return ResourceManager.GetString("EventTypeBriefDip", resourceCulture);
            }
        }
        
        internal static string EventTypeBriefInterruption {
            get {
                return ResourceManager.GetString("EventTypeBriefInterruption", resourceCulture);
            }
        }
        
        internal static string EventTypeBriefLongInterruption {
            get {
                return ResourceManager.GetString("EventTypeBriefLongInterruption", resourceCulture);
            }
        }
        
        internal static string EventTypeBriefShortInterruption {
            get {
                return ResourceManager.GetString("EventTypeBriefShortInterruption", resourceCulture);
            }
        }
        
        internal static string EventTypeBriefSwell {
            get {
                return ResourceManager.GetString("EventTypeBriefSwell", resourceCulture);
            }
        }
        
        internal static string EventTypeDip {
            get {
                return ResourceManager.GetString("EventTypeDip", resourceCulture);
            }
        }

        internal static string EventTypeDipLimitChanged {
            get {
                return ResourceManager.GetString("EventTypeDipLimitChanged", resourceCulture);
            }
        }
        
        internal static string EventTypeErrorFlag {
            get {
                return ResourceManager.GetString("EventTypeErrorFlag", resourceCulture);
            }
        }
        
        internal static string EventTypeEventGroup {
            get {
                return ResourceManager.GetString("EventTypeEventGroup", resourceCulture);
            }
        }
        
        internal static string EventTypeEventRecordingDisabled {
            get {
                return ResourceManager.GetString("EventTypeEventRecordingDisabled", resourceCulture);
            }
        }
        
        internal static string EventTypeEventRecordingEnabled {
            get {
                return ResourceManager.GetString("EventTypeEventRecordingEnabled", resourceCulture);
            }
        }
        
        internal static string EventTypeFreeEntry {
            get {
                return ResourceManager.GetString("EventTypeFreeEntry", resourceCulture);
            }
        }
        
        internal static string EventTypeFrequencyHigh {
            get {
                return ResourceManager.GetString("EventTypeFrequencyHigh", resourceCulture);
            }
        }
        
        internal static string EventTypeFrequencyLow {
            get {
                return ResourceManager.GetString("EventTypeFrequencyLow", resourceCulture);
            }
        }
        
        internal static string EventTypeGprsInitError {
            get {
                return ResourceManager.GetString("EventTypeGprsInitError", resourceCulture);
            }
        }
        
        internal static string EventTypeInstrumentTurnedOff {
            get {
                return ResourceManager.GetString("EventTypeInstrumentTurnedOff", resourceCulture);
            }
        }
        
        internal static string EventTypeInstrumentTurnedOn {
            get {
                return ResourceManager.GetString("EventTypeInstrumentTurnedOn", resourceCulture);
            }
        }
        
        internal static string EventTypeInterruption {
            get {
                return ResourceManager.GetString("EventTypeInterruption", resourceCulture);
            }
        }
        
        internal static string EventTypeInterruptLimitChanged {
            get {
                return ResourceManager.GetString("EventTypeInterruptLimitChanged", resourceCulture);
            }
        }
        
        internal static string EventTypeLastVoltageEventEntry {
            get {
                return ResourceManager.GetString("EventTypeLastVoltageEventEntry", resourceCulture);
            }
        }
        
        internal static string EventTypeLongInterruption {
            get {
                return ResourceManager.GetString("EventTypeLongInterruption", resourceCulture);
            }
        }
        
        internal static string EventTypeMemoryReset {
            get {
                return ResourceManager.GetString("EventTypeMemoryReset", resourceCulture);
            }
        }
        
        internal static string EventTypeMissedEvents {
            get {
                return ResourceManager.GetString("EventTypeMissedEvents", resourceCulture);
            }
        }
        
        internal static string EventTypeNone {
            get {
                return ResourceManager.GetString("EventTypeNone", resourceCulture);
            }
        }
        
        internal static string EventTypeReferenceValueChanged {
            get {
                return ResourceManager.GetString("EventTypeReferenceValueChanged", resourceCulture); 
            }
        }
        
        internal static string EventTypeShortInterruption {
            get {
                return ResourceManager.GetString("EventTypeShortInterruption", resourceCulture);
            }
        }
        
        internal static string EventTypeSwell {
            get {
                return ResourceManager.GetString("EventTypeSwell", resourceCulture);
            }
        }
        
        internal static string EventTypeSwellLimitChanged {
            get {
                return ResourceManager.GetString("EventTypeSwellLimitChanged", resourceCulture);
            }
        }
        
        internal static string EventTypeSystemClockChanged {
            get {
                return ResourceManager.GetString("EventTypeSystemClockChanged", resourceCulture);
            }
        }
        
        internal static string EventTypeSystemEventGroup {
            get {
                return ResourceManager.GetString("EventTypeSystemEventGroup", resourceCulture);
            }
        }

        internal static string EventTypeSystemEvents {
            get {
                return ResourceManager.GetString("EventTypeSystemEvents", resourceCulture);
            }
        }

        internal static string EventTypeTotalDipsRecord {
            get {
                return ResourceManager.GetString("EventTypeTotalDipsRecord", resourceCulture);
            }
        }
        
        internal static string EventTypeTotalInterruptsRecord {
            get {
                return ResourceManager.GetString("EventTypeTotalInterruptsRecord", resourceCulture);
            }
        }
        
        internal static string EventTypeTotalSwellsRecord {
            get {
                return ResourceManager.GetString("EventTypeTotalSwellsRecord", resourceCulture);
            }
        }
        
        internal static string EventTypeTotalVEGroupRecord {
            get {
                return ResourceManager.GetString("EventTypeTotalVEGroupRecord", resourceCulture);
            }
        }
        
        internal static string EventTypeTransientMinus {
            get {
                return ResourceManager.GetString("EventTypeTransientMinus", resourceCulture);
            }
        }
        
        internal static string EventTypeTransientPlus {
            get {
                return ResourceManager.GetString("EventTypeTransientPlus", resourceCulture);
            }
        }
        
        internal static string EventTypeUnknown {
            get {
                return ResourceManager.GetString("EventTypeUnknown", resourceCulture);
            }
        }
        
        internal static string EventTypeUnknownGroup {
            get {
                return ResourceManager.GetString("EventTypeUnknownGroup", resourceCulture);
            }
        }
        
        internal static string ExactDurationDays {
            get {
                return ResourceManager.GetString("ExactDurationDays", resourceCulture);
            }
        }
        
        internal static string ExactDurationHours {
            get {
                return ResourceManager.GetString("ExactDurationHours", resourceCulture);
            }
        }
        
        internal static string ExactDurationMilliseconds {
            get {
                return ResourceManager.GetString("ExactDurationMilliseconds", resourceCulture);
            }
        }
        
        internal static string ExactDurationMinutes {
            get {
                return ResourceManager.GetString("ExactDurationMinutes", resourceCulture);
            }
        }
        
        internal static string ExactDurationSeconds {
            get {
                return ResourceManager.GetString("ExactDurationSeconds", resourceCulture);
            }
        }
        
        internal static string ExcelFiles {
            get {
                return ResourceManager.GetString("ExcelFiles", resourceCulture);
            }
        }
        
        internal static string ExceptionDetails {
            get {
                return ResourceManager.GetString("ExceptionDetails", resourceCulture);
            }
        }
        
        internal static string ExceptionDisclaimer {
            get {
                return ResourceManager.GetString("ExceptionDisclaimer", resourceCulture);
            }
        }
        
        internal static string ExceptionIgnoreAllButton {
            get {
                return ResourceManager.GetString("ExceptionIgnoreAllButton", resourceCulture);
            }
        }
        
        internal static string ExceptionIgnoreAllDescription {
            get {
                return ResourceManager.GetString("ExceptionIgnoreAllDescription", resourceCulture);
            }
        }
        
        internal static string ExceptionIgnoreButton {
            get {
                return ResourceManager.GetString("ExceptionIgnoreButton", resourceCulture);
            }
        }
        
        internal static string ExceptionIgnoreDescription {
            get {
                return ResourceManager.GetString("ExceptionIgnoreDescription", resourceCulture);
            }
        }
        
        internal static string ExceptionQuitNowButton {
            get {
                return ResourceManager.GetString("ExceptionQuitNowButton", resourceCulture);
            }
        }
        
        internal static string ExceptionQuitNowDescription {
            get {
                return ResourceManager.GetString("ExceptionQuitNowDescription", resourceCulture);
            }
        }
        
        internal static string Excluded {
            get {
                return ResourceManager.GetString("Excluded", resourceCulture);
            }
        }
        
        internal static string ExportDialogCsvDescription {
            get {
                return ResourceManager.GetString("ExportDialogCsvDescription", resourceCulture);
            }
        }
        
        internal static string ExportDialogCsvTitle {
            get {
                return ResourceManager.GetString("ExportDialogCsvTitle", resourceCulture);
            }
        }
        
        internal static string ExportDialogDescription {
            get {
                return ResourceManager.GetString("ExportDialogDescription", resourceCulture);
            }
        }
        
        internal static string ExportDialogExcelXmlDescription {
            get {
                return ResourceManager.GetString("ExportDialogExcelXmlDescription", resourceCulture);
            }
        }
        
        internal static string ExportDialogExcelXmlTitle {
            get {
                return ResourceManager.GetString("ExportDialogExcelXmlTitle", resourceCulture);
            }
        }
        
        internal static string ExportDialogMultipleSheetsNotSupported {
            get {
                return ResourceManager.GetString("ExportDialogMultipleSheetsNotSupported", resourceCulture);
            }
        }
        
        internal static string ExportDialogMultipleSheetsSupported {
            get {
                return ResourceManager.GetString("ExportDialogMultipleSheetsSupported", resourceCulture);
            }
        }
        
        internal static string ExportDialogTabDelimitedDescription {
            get {
                return ResourceManager.GetString("ExportDialogTabDelimitedDescription", resourceCulture);
            }
        }
        
        internal static string ExportDialogTabDelimitedTitle {
            get {
                return ResourceManager.GetString("ExportDialogTabDelimitedTitle", resourceCulture);
            }
        }
        
        internal static string ExportDialogTitle {
            get {
                return ResourceManager.GetString("ExportDialogTitle", resourceCulture);
            }
        }
        
        internal static string ExportDialogWindowTitle {
            get {
                return ResourceManager.GetString("ExportDialogWindowTitle", resourceCulture);
            }
        }
        
        internal static string ExportErrorOnlySingleRecordMessage {
            get {
                return ResourceManager.GetString("ExportErrorOnlySingleRecordMessage", resourceCulture);
            }
        }
        
        internal static string ExportErrorOnlySingleRecordTitle {
            get {
                return ResourceManager.GetString("ExportErrorOnlySingleRecordTitle", resourceCulture);
            }
        }

        internal static string ExportSingleRecOnlyMsg {
            get {
                return ResourceManager.GetString("ExportSingleRecOnlyMsg", resourceCulture);
            }
        }
        
        internal static string ExportSingleRecOnlyTitle {
            get {
                return ResourceManager.GetString("ExportSingleRecOnlyTitle", resourceCulture);
            }
        }

        internal static string ExportTableAlarms {
            get {
                return ResourceManager.GetString("ExportTableAlarms", resourceCulture);
            }
        }
        
        internal static string ExportTableEvents {
            get {
                return ResourceManager.GetString("ExportTableEvents", resourceCulture);
            }
        }
        
        internal static string ExportTableMeasurements {
            get {
                return ResourceManager.GetString("ExportTableMeasurements", resourceCulture);
            }
        }
        
        internal static string FileSaveErrorMessage {
            get {
                return ResourceManager.GetString("FileSaveErrorMessage", resourceCulture);
            }
        }
        
        internal static string FileSaveErrorTitle {
            get {
                return ResourceManager.GetString("FileSaveErrorTitle", resourceCulture);
            }
        }
        
        internal static string FilterAll {
            get {
                return ResourceManager.GetString("FilterAll", resourceCulture);
            }
        }

        internal static string FilterBlanks {
            get {
                return ResourceManager.GetString("FilterBlanks", resourceCulture);
            }
        }
        
        internal static string FilterNonBlanks {
            get {
                return ResourceManager.GetString("FilterNonBlanks", resourceCulture);
            }
        }
        
        internal static string FirmwareUpdater {
            get {
                return ResourceManager.GetString("FirmwareUpdater", resourceCulture);
            }
        }
        
        internal static string FirmwareVersion {
            get {
                return ResourceManager.GetString("FirmwareVersion", resourceCulture);
            }
        }

        internal static string FlashDownloadFailed {
            get {
                return ResourceManager.GetString("FlashDownloadFailed", resourceCulture);
            }
        }
        
        internal static string FwUpdtUnableToConnectMsg {
            get {
                return ResourceManager.GetString("FwUpdtUnableToConnectMsg", resourceCulture);
            }
        }
        
        internal static string GifFiles {
            get {
                return ResourceManager.GetString("GifFiles", resourceCulture);
            }
        }
        
        internal static string GostConclusionEventsFailed {
            get {
                return ResourceManager.GetString("GostConclusionEventsFailed", resourceCulture);
            }
        }
        
        internal static string GostConclusionEventsPassed {
            get {
                return ResourceManager.GetString("GostConclusionEventsPassed", resourceCulture);
            }
        }
        
        internal static string GostConclusionFlickerPLTFailed {
            get {
                return ResourceManager.GetString("GostConclusionFlickerPLTFailed", resourceCulture);
            }
        }
        
        internal static string GostConclusionFlickerPLTPassed {
            get {
                return ResourceManager.GetString("GostConclusionFlickerPLTPassed", resourceCulture);
            }
        }
        
        internal static string GostConclusionFlickerPSTFailed {
            get {
                return ResourceManager.GetString("GostConclusionFlickerPSTFailed", resourceCulture);
            }
        }
        
        internal static string GostConclusionFlickerPSTPassed {
            get {
                return ResourceManager.GetString("GostConclusionFlickerPSTPassed", resourceCulture);
            }
        }
        
        internal static string GostConclusionFrequencyFailed {
            get {
                return ResourceManager.GetString("GostConclusionFrequencyFailed", resourceCulture);
            }
        }
        
        internal static string GostConclusionFrequencyPassed {
            get {
                return ResourceManager.GetString("GostConclusionFrequencyPassed", resourceCulture);
            }
        }
        
        internal static string GostConclusionVoltageFailed {
            get {
                return ResourceManager.GetString("GostConclusionVoltageFailed", resourceCulture);
            }
        }
        
        internal static string GostConclusionVoltageHarmonicFailed {
            get {
                return ResourceManager.GetString("GostConclusionVoltageHarmonicFailed", resourceCulture);
            }
        }
        
        internal static string GostConclusionVoltageHarmonicPassed {
            get {
                return ResourceManager.GetString("GostConclusionVoltageHarmonicPassed", resourceCulture);
            }
        }
        
        internal static string GostConclusionVoltagePassed {
            get {
                return ResourceManager.GetString("GostConclusionVoltagePassed", resourceCulture);
            }
        }
        
        internal static string GostConclusionVoltageTHDFailed {
            get {
                return ResourceManager.GetString("GostConclusionVoltageTHDFailed", resourceCulture);
            }
        }
        
        internal static string GostConclusionVoltageTHDPassed {
            get {
                return ResourceManager.GetString("GostConclusionVoltageTHDPassed", resourceCulture);
            }
        }
        
        internal static string GostConclusionVoltageUnsymmetryFailed {
            get {
                return ResourceManager.GetString("GostConclusionVoltageUnsymmetryFailed", resourceCulture);
            }
        }
        
        internal static string GostConclusionVoltageUnsymmetryNegativeFailed {
            get {
                return ResourceManager.GetString("GostConclusionVoltageUnsymmetryNegativeFailed", resourceCulture);
            }
        }
        
        internal static string GostConclusionVoltageUnsymmetryNegativePassed {
            get {
                return ResourceManager.GetString("GostConclusionVoltageUnsymmetryNegativePassed", resourceCulture);
            }
        }
        
        internal static string GostConclusionVoltageUnsymmetryPassed {
            get {
                return ResourceManager.GetString("GostConclusionVoltageUnsymmetryPassed", resourceCulture);
            }
        }
        
        internal static string GostConclusionVoltageUnsymmetryPositiveFailed {
            get {
                return ResourceManager.GetString("GostConclusionVoltageUnsymmetryPositiveFailed", resourceCulture);
            }
        }
        
        internal static string GostConclusionVoltageUnsymmetryPositivePassed {
            get {
                return ResourceManager.GetString("GostConclusionVoltageUnsymmetryPositivePassed", resourceCulture);
            }
        }
        
        internal static string GroupByPhase {
            get {
                return ResourceManager.GetString("GroupByPhase", resourceCulture);
            }
        }
        
        internal static string GroupByQuantity {
            get {
                return ResourceManager.GetString("GroupByQuantity", resourceCulture);
            }
        }
        
        internal static string HarmNo {
            get {
                return ResourceManager.GetString("HarmNo", resourceCulture);
            }
        }
        
        internal static string HarmonicRangeTypeAll {
            get {
                return ResourceManager.GetString("HarmonicRangeTypeAll", resourceCulture);
            }
        }
        
        internal static string HarmonicRangeTypeNone {
            get {
                return ResourceManager.GetString("HarmonicRangeTypeNone", resourceCulture);
            }
        }
        
        internal static string HarmonicRangeTypeOdd {
            get {
                return ResourceManager.GetString("HarmonicRangeTypeOdd", resourceCulture);
            }
        }
        
        internal static string HiddenNodesHint {
            get {
                return ResourceManager.GetString("HiddenNodesHint", resourceCulture);
            }
        }
        
        internal static string HiddenNodesWarning {
            get {
                return ResourceManager.GetString("HiddenNodesWarning", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap IconAlarmsGroupLarge {
            get {
                object obj = ResourceManager.GetObject("IconAlarmsGroupLarge", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap IconAlarmsGroupSmall {
            get {
                object obj = ResourceManager.GetObject("IconAlarmsGroupSmall", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap IconAlarmsSmall {
            get {
                object obj = ResourceManager.GetObject("IconAlarmsSmall", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap IconEN50160Report {
            get {
                object obj = ResourceManager.GetObject("IconEN50160Report", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap IconEnergyDataLarge {
            get {
                object obj = ResourceManager.GetObject("IconEnergyDataLarge", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap IconEnergyDataSmall {
            get {
                object obj = ResourceManager.GetObject("IconEnergyDataSmall", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap IconGOSTReport {
            get {
                object obj = ResourceManager.GetObject("IconGOSTReport", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap IconGroupLarge {
            get {
                object obj = ResourceManager.GetObject("IconGroupLarge", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap IconGroupSmall {
            get {
                object obj = ResourceManager.GetObject("IconGroupSmall", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap IconHarmonicsDataLarge {
            get {
                object obj = ResourceManager.GetObject("IconHarmonicsDataLarge", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap IconHarmonicsDataSmall {
            get {
                object obj = ResourceManager.GetObject("IconHarmonicsDataSmall", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap IconHarmPhase0Small {
            get {
                object obj = ResourceManager.GetObject("IconHarmPhase0Small", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap IconHarmPhase1Small {
            get {
                object obj = ResourceManager.GetObject("IconHarmPhase1Small", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap IconHarmPhase2Small {
            get {
                object obj = ResourceManager.GetObject("IconHarmPhase2Small", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap IconHarmPhase3Small {
            get {
                object obj = ResourceManager.GetObject("IconHarmPhase3Small", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap IconInstrumentSmall {
            get {
                object obj = ResourceManager.GetObject("IconInstrumentSmall", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap IconLoggingDataLarge {
            get {
                object obj = ResourceManager.GetObject("IconLoggingDataLarge", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap IconLoggingDataSmall {
            get {
                object obj = ResourceManager.GetObject("IconLoggingDataSmall", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap IconPhase0Small {
            get {
                object obj = ResourceManager.GetObject("IconPhase0Small", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap IconPhase1Small {
            get {
                object obj = ResourceManager.GetObject("IconPhase1Small", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap IconPhase2Small {
            get {
                object obj = ResourceManager.GetObject("IconPhase2Small", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap IconPhase3Small {
            get {
                object obj = ResourceManager.GetObject("IconPhase3Small", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap IconPhaseDiagramLarge {
            get {
                object obj = ResourceManager.GetObject("IconPhaseDiagramLarge", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap IconPhaseDiagramSmall {
            get {
                object obj = ResourceManager.GetObject("IconPhaseDiagramSmall", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap IconQuantityActivePowerIpSmall {
            get {
                object obj = ResourceManager.GetObject("IconQuantityActivePowerIpSmall", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
    }
}
