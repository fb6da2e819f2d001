namespace Elsalix.PowerView.Presentation.Properties {
    internal partial class Resources {
        internal static string RmsTableLN {
            get {
                return ResourceManager.GetString("RmsTableLN", resourceCulture);
            }
        }
        internal static string RmsTableName {
            get {
                return ResourceManager.GetString("RmsTableName", resourceCulture);
            }
        }
        internal static string RmsTablePeakHeader {
            get {
                return ResourceManager.GetString("RmsTablePeakHeader", resourceCulture);
            }
        }
        internal static string RmsTablePhaseHeader {
            get {
                return ResourceManager.GetString("RmsTablePhaseHeader", resourceCulture);
            }
        }
        internal static string RmsTableSymbol {
            get {
                return ResourceManager.GetString("RmsTableSymbol", resourceCulture);
            }
        }
        internal static string RmsTableTotal {
            get {
                return ResourceManager.GetString("RmsTableTotal", resourceCulture);
            }
        }
        internal static string RmsTableUnit {
            get {
                return ResourceManager.GetString("RmsTableUnit", resourceCulture);
            }
        }
        internal static string RouterUpnpNotSupported {
            get {
                return ResourceManager.GetString("RouterUpnpNotSupported", resourceCulture);
            }
        }
        internal static string RouterUpnpSupported {
            get {
                return ResourceManager.GetString("RouterUpnpSupported", resourceCulture);
            }
        }
        internal static string RssNewPowerViewVersionMsg {
            get {
                return ResourceManager.GetString("RssNewPowerViewVersionMsg", resourceCulture);
            }
        }
        internal static string RssNewPowerViewVersionTitle {
            get {
                return ResourceManager.GetString("RssNewPowerViewVersionTitle", resourceCulture);
            }
        }
        internal static string SearchNotFoundMsg {
            get {
                return ResourceManager.GetString("SearchNotFoundMsg", resourceCulture);
            }
        }
        internal static string SearchNotFoundTitle {
            get {
                return ResourceManager.GetString("SearchNotFoundTitle", resourceCulture);
            }
        }
        internal static string Seconds {
            get {
                return ResourceManager.GetString("Seconds", resourceCulture);
            }
        }
        internal static string SecretKey {
            get {
                return ResourceManager.GetString("SecretKey", resourceCulture);
            }
        }
        internal static string SerialNumber {
            get {
                return ResourceManager.GetString("SerialNumber", resourceCulture);
            }
        }
        internal static string SerialPortParameters {
            get {
                return ResourceManager.GetString("SerialPortParameters", resourceCulture);
            }
        }
        internal static string ServerIdle {
            get {
                return ResourceManager.GetString("ServerIdle", resourceCulture);
            }
        }
        internal static string ServerNotified {
            get {
                return ResourceManager.GetString("ServerNotified", resourceCulture);
            }
        }
        internal static string ServerNotifying {
            get {
                return ResourceManager.GetString("ServerNotifying", resourceCulture);
            }
        }
        internal static string ServerStatusAnotherInstanceActive {
            get {
                return ResourceManager.GetString("ServerStatusAnotherInstanceActive", resourceCulture);
            }
        }
        internal static string ServerStatusClientNotRegistered {
            get {
                return ResourceManager.GetString("ServerStatusClientNotRegistered", resourceCulture);
            }
        }
        internal static string ServerStatusIdle {
            get {
                return ResourceManager.GetString("ServerStatusIdle", resourceCulture);
            }
        }
        internal static string ServerStatusInputValidationError {
            get {
                return ResourceManager.GetString("ServerStatusInputValidationError", resourceCulture);
            }
        }
        internal static string ServerStatusIpBlacklisted {
            get {
                return ResourceManager.GetString("ServerStatusIpBlacklisted", resourceCulture);
            }
        }
        internal static string ServerStatusNoDataReceived {
            get {
                return ResourceManager.GetString("ServerStatusNoDataReceived", resourceCulture);
            }
        }
        internal static string ServerStatusPortUnavailable {
            get {
                return ResourceManager.GetString("ServerStatusPortUnavailable", resourceCulture);
            }
        }
        internal static string ServerStatusServerOffline {
            get {
                return ResourceManager.GetString("ServerStatusServerOffline", resourceCulture);
            }
        }
        internal static string ServerStatusSuccess {
            get {
                return ResourceManager.GetString("ServerStatusSuccess", resourceCulture);
            }
        }
        internal static string ServerStatusTimeout {
            get {
                return ResourceManager.GetString("ServerStatusTimeout", resourceCulture);
            }
        }
        internal static string ServerStatusUnknown {
            get {
                return ResourceManager.GetString("ServerStatusUnknown", resourceCulture);
            }
        }
        internal static string ServerStatusWaiting {
            get {
                return ResourceManager.GetString("ServerStatusWaiting", resourceCulture);
            }
        }
        internal static string ServerStatusXmlError {
            get {
                return ResourceManager.GetString("ServerStatusXmlError", resourceCulture);
            }
        }
        internal static string ShowMeHow {
            get {
                return ResourceManager.GetString("ShowMeHow", resourceCulture);
            }
        }
        internal static string SiteCreateNew {
            get {
                return ResourceManager.GetString("SiteCreateNew", resourceCulture);
            }
        }
        internal static string SiteInDifferentFile {
            get {
                return ResourceManager.GetString("SiteInDifferentFile", resourceCulture);
            }
        }
        internal static string SitePropertiesAddress {
            get {
                return ResourceManager.GetString("SitePropertiesAddress", resourceCulture);
            }
        }
        internal static string SitePropertiesAddressDescription {
            get {
                return ResourceManager.GetString("SitePropertiesAddressDescription", resourceCulture);
            }
        }
        internal static string SitePropertiesCity {
            get {
                return ResourceManager.GetString("SitePropertiesCity", resourceCulture);
            }
        }
        internal static string SitePropertiesCityDescription {
            get {
                return ResourceManager.GetString("SitePropertiesCityDescription", resourceCulture);
            }
        }
        internal static string SitePropertiesCompanyName {
            get {
                return ResourceManager.GetString("SitePropertiesCompanyName", resourceCulture);
            }
        }
        internal static string SitePropertiesCompanyNameDescription {
            get {
                return ResourceManager.GetString("SitePropertiesCompanyNameDescription", resourceCulture);
            }
        }
        internal static string SitePropertiesCountry {
            get {
                return ResourceManager.GetString("SitePropertiesCountry", resourceCulture);
            }
        }
        internal static string SitePropertiesCountryDescription {
            get {
                return ResourceManager.GetString("SitePropertiesCountryDescription", resourceCulture);
            }
        }
        internal static string SitePropertiesCustomer {
            get {
                return ResourceManager.GetString("SitePropertiesCustomer", resourceCulture);
            }
        }
        internal static string SitePropertiesCustomerDescription {
            get {
                return ResourceManager.GetString("SitePropertiesCustomerDescription", resourceCulture);
            }
        }
        internal static string SitePropertiesDescription {
            get {
                return ResourceManager.GetString("SitePropertiesDescription", resourceCulture);
            }
        }
        internal static string SitePropertiesDescriptionDescription {
            get {
                return ResourceManager.GetString("SitePropertiesDescriptionDescription", resourceCulture);
            }
        }
        internal static string SitePropertiesID {
            get {
                return ResourceManager.GetString("SitePropertiesID", resourceCulture);
            }
        }
        internal static string SitePropertiesIDDescription {
            get {
                return ResourceManager.GetString("SitePropertiesIDDescription", resourceCulture);
            }
        }
        internal static string SitePropertiesName {
            get {
                return ResourceManager.GetString("SitePropertiesName", resourceCulture);
            }
        }
        internal static string SitePropertiesNameDescription {
            get {
                return ResourceManager.GetString("SitePropertiesNameDescription", resourceCulture);
            }
        }
        internal static string SiteUnknown {
            get {
                return ResourceManager.GetString("SiteUnknown", resourceCulture);
            }
        }
        internal static string SiteUnknownDescription {
            get {
                return ResourceManager.GetString("SiteUnknownDescription", resourceCulture);
            }
        }
        internal static string SiteUnknownSuggestion {
            get {
                return ResourceManager.GetString("SiteUnknownSuggestion", resourceCulture);
            }
        }
        internal static string SocketActive {
            get {
                return ResourceManager.GetString("SocketActive", resourceCulture);
            }
        }
        internal static string SocketClientConnected {
            get {
                return ResourceManager.GetString("SocketClientConnected", resourceCulture);
            }
        }
        internal static string SocketDisconnected {
            get {
                return ResourceManager.GetString("SocketDisconnected", resourceCulture);
            }
        }
        internal static string SocketInfoMinimizedToTray {
            get {
                return ResourceManager.GetString("SocketInfoMinimizedToTray", resourceCulture);
            }
        }
        internal static string SocketOpen {
            get {
                return ResourceManager.GetString("SocketOpen", resourceCulture);
            }
        }
        internal static string SocketOpenTitle {
            get {
                return ResourceManager.GetString("SocketOpenTitle", resourceCulture);
            }
        }
        internal static string SocketPortCouldNotOpen {
            get {
                return ResourceManager.GetString("SocketPortCouldNotOpen", resourceCulture);
            }
        }
        internal static string SocketPortCouldNotOpenTitle {
            get {
                return ResourceManager.GetString("SocketPortCouldNotOpenTitle", resourceCulture);
            }
        }
        internal static string SocketStandby {
            get {
                return ResourceManager.GetString("SocketStandby", resourceCulture);
            }
        }
        internal static string SocketWaitingForClients {
            get {
                return ResourceManager.GetString("SocketWaitingForClients", resourceCulture);
            }
        }
        internal static string StartTime {
            get {
                return ResourceManager.GetString("StartTime", resourceCulture);
            }
        }
        internal static string StatusBarCheckingForUpdates {
            get {
                return ResourceManager.GetString("StatusBarCheckingForUpdates", resourceCulture);
            }
        }
        internal static string StatusBarDetectingInstrument {
            get {
                return ResourceManager.GetString("StatusBarDetectingInstrument", resourceCulture);
            }
        }
        internal static string StatusBarDownloadingSettings {
            get {
                return ResourceManager.GetString("StatusBarDownloadingSettings", resourceCulture);
            }
        }
        internal static string StatusBarDownloadingWaveform {
            get {
                return ResourceManager.GetString("StatusBarDownloadingWaveform", resourceCulture);
            }
        }
        internal static string StatusBarFetchingRssFeed {
            get {
                return ResourceManager.GetString("StatusBarFetchingRssFeed", resourceCulture);
            }
        }
        internal static string StatusBarInitializing {
            get {
                return ResourceManager.GetString("StatusBarInitializing", resourceCulture);
            }
        }
        internal static string StatusBarReady {
            get {
                return ResourceManager.GetString("StatusBarReady", resourceCulture);
            }
        }
        internal static string StatusBarStopping {
            get {
                return ResourceManager.GetString("StatusBarStopping", resourceCulture);
            }
        }
        internal static string StatusBarUpdating {
            get {
                return ResourceManager.GetString("StatusBarUpdating", resourceCulture);
            }
        }
        internal static string String1 {
            get {
                return ResourceManager.GetString("String1", resourceCulture);
            }
        }
        internal static string SubSiteUnknown {
            get {
                return ResourceManager.GetString("SubSiteUnknown", resourceCulture);
            }
        }
        internal static string Sum {
            get {
                return ResourceManager.GetString("Sum", resourceCulture);
            }
        }
        internal static string SyncConnectionSystems {
            get {
                return ResourceManager.GetString("SyncConnectionSystems", resourceCulture);
            }
        }
        internal static string Synchronized {
            get {
                return ResourceManager.GetString("Synchronized", resourceCulture);
            }
        }
        internal static string Synchronizing {
            get {
                return ResourceManager.GetString("Synchronizing", resourceCulture);
            }
        }
        internal static string SystemRecordTag {
            get {
                return ResourceManager.GetString("SystemRecordTag", resourceCulture);
            }
        }
        internal static string TableCopyCellMenu {
            get {
                return ResourceManager.GetString("TableCopyCellMenu", resourceCulture);
            }
        }
        internal static string TableCopyEntireTableMenu {
            get {
                return ResourceManager.GetString("TableCopyEntireTableMenu", resourceCulture);
            }
        }
        internal static string TabularData {
            get {
                return ResourceManager.GetString("TabularData", resourceCulture);
            }
        }
        internal static string TDD {
            get {
                return ResourceManager.GetString("TDD", resourceCulture);
            }
        }
        internal static string TemplateChartToolTipPointIntervalType {
            get {
                return ResourceManager.GetString("TemplateChartToolTipPointIntervalType", resourceCulture);
            }
        }
        internal static string TemplateChartToolTipQuantity {
            get {
                return ResourceManager.GetString("TemplateChartToolTipQuantity", resourceCulture);
            }
        }
        internal static string TemplateChartToolTipTime {
            get {
                return ResourceManager.GetString("TemplateChartToolTipTime", resourceCulture);
            }
        }
        internal static string TemplateChartToolTipTimeWaveform {
            get {
                return ResourceManager.GetString("TemplateChartToolTipTimeWaveform", resourceCulture);
            }
        }
        internal static string TemplateChartWfToolTipQuantity {
            get {
                return ResourceManager.GetString("TemplateChartWfToolTipQuantity", resourceCulture);
            }
        }
        internal static string TemplateClampDescription {
            get {
                return ResourceManager.GetString("TemplateClampDescription", resourceCulture);
            }
        }
        internal static string TemplateClampSecondary5ADescription {
            get {
                return ResourceManager.GetString("TemplateClampSecondary5ADescription", resourceCulture);
            }
        }
        internal static string TemplateDownloadedBytes {
            get {
                return ResourceManager.GetString("TemplateDownloadedBytes", resourceCulture);
            }
        }
        internal static string TemplateDownloadSpeed {
            get {
                return ResourceManager.GetString("TemplateDownloadSpeed", resourceCulture);
            }
        }
        internal static string TemplateEventDescription {
            get {
                return ResourceManager.GetString("TemplateEventDescription", resourceCulture);
            }
        }
        internal static string TemplateEventGroupDescription {
            get {
                return ResourceManager.GetString("TemplateEventGroupDescription", resourceCulture);
            }
        }
        internal static string TemplateGroupByQuantityLogging {
            get {
                return ResourceManager.GetString("TemplateGroupByQuantityLogging", resourceCulture);
            }
        }
        internal static string TemplateGroupByQuantityWaveform {
            get {
                return ResourceManager.GetString("TemplateGroupByQuantityWaveform", resourceCulture);
            }
        }
        internal static string TemplateHarmonicNumber {
            get {
                return ResourceManager.GetString("TemplateHarmonicNumber", resourceCulture);
            }
        }
        internal static string TemplateInrushStartMarkerText {
            get {
                return ResourceManager.GetString("TemplateInrushStartMarkerText", resourceCulture);
            }
        }
        internal static string TemplateIpTimeAxis {
            get {
                return ResourceManager.GetString("TemplateIpTimeAxis", resourceCulture);
            }
        }
        internal static string TemplateLoggingDuration {
            get {
                return ResourceManager.GetString("TemplateLoggingDuration", resourceCulture);
            }
        }
        internal static string TemplatePercentOfNominal {
            get {
                return ResourceManager.GetString("TemplatePercentOfNominal", resourceCulture);
            }
        }
        internal static string TemplatePhase {
            get {
                return ResourceManager.GetString("TemplatePhase", resourceCulture);
            }
        }
        internal static string TemplatePhaseNeutral {
            get {
                return ResourceManager.GetString("TemplatePhaseNeutral", resourceCulture);
            }
        }
        internal static string TemplateRecordChannelDetails {
            get {
                return ResourceManager.GetString("TemplateRecordChannelDetails", resourceCulture);
            }
        }
        internal static string TemplateRecordDefaultIpNameFormat {
            get {
                return ResourceManager.GetString("TemplateRecordDefaultIpNameFormat", resourceCulture);
            }
        }
        internal static string TemplateRecordDefaultNameFormat {
            get {
                return ResourceManager.GetString("TemplateRecordDefaultNameFormat", resourceCulture);
            }
        }
        internal static string TemplateRecordDefaultTreeEntryFormat {
            get {
                return ResourceManager.GetString("TemplateRecordDefaultTreeEntryFormat", resourceCulture);
            }
        }
        internal static string TemplateRecordDuration {
            get {
                return ResourceManager.GetString("TemplateRecordDuration", resourceCulture);
            }
        }
        internal static string TemplateRecordStartDetails {
            get {
                return ResourceManager.GetString("TemplateRecordStartDetails", resourceCulture);
            }
        }
        internal static string TemplateRecordStartStopDetails {
            get {
                return ResourceManager.GetString("TemplateRecordStartStopDetails", resourceCulture);
            }
        }
        internal static string TemplateRecordVETableDetails {
            get {
                return ResourceManager.GetString("TemplateRecordVETableDetails", resourceCulture);
            }
        }
        internal static string TemplateReportAutoGenerated {
            get {
                return ResourceManager.GetString("TemplateReportAutoGenerated", resourceCulture);
            }
        }
        internal static string TemplateReportFigureCaption {
            get {
                return ResourceManager.GetString("TemplateReportFigureCaption", resourceCulture);
            }
        }
        internal static string TemplateReportTableCaption {
            get {
                return ResourceManager.GetString("TemplateReportTableCaption", resourceCulture);
            }
        }
        internal static string TemplateSignalingSymbolPhase {
            get {
                return ResourceManager.GetString("TemplateSignalingSymbolPhase", resourceCulture);
            }
        }
        internal static string TemplateSnapshotDuration {
            get {
                return ResourceManager.GetString("TemplateSnapshotDuration", resourceCulture);
            }
        }
        internal static string TemplateSymbolAndPhase {
            get {
                return ResourceManager.GetString("TemplateSymbolAndPhase", resourceCulture);
            }
        }
        internal static string templateSymbolAndPhaseNeutral {
            get {
                return ResourceManager.GetString("templateSymbolAndPhaseNeutral", resourceCulture);
            }
        }
        internal static string TemplateSymbolAndUnit {
            get {
                return ResourceManager.GetString("TemplateSymbolAndUnit", resourceCulture);
            }
        }
        internal static string TemplateSymbolHarmonic {
            get {
                return ResourceManager.GetString("TemplateSymbolHarmonic", resourceCulture);
            }
        }
        internal static string TemplateSymbolHarmonicList {
            get {
                return ResourceManager.GetString("TemplateSymbolHarmonicList", resourceCulture);
            }
        }
        internal static string TemplateSymbolInterHarmonic {
            get {
                return ResourceManager.GetString("TemplateSymbolInterHarmonic", resourceCulture);
            }
        }
        internal static string TemplateSymbolInterHarmonicList {
            get {
                return ResourceManager.GetString("TemplateSymbolInterHarmonicList", resourceCulture);
            }
        }
        internal static string TemplateSymbolTotals {
            get {
                return ResourceManager.GetString("TemplateSymbolTotals", resourceCulture);
            }
        }
        internal static string TemplateTriggerMarkerText {
            get {
                return ResourceManager.GetString("TemplateTriggerMarkerText", resourceCulture);
            }
        }
        internal static string TemplateVoltageQualityDescription {
            get {
                return ResourceManager.GetString("TemplateVoltageQualityDescription", resourceCulture);
            }
        }
        internal static string TemplateVoltageQualityEventsDescription {
            get {
                return ResourceManager.GetString("TemplateVoltageQualityEventsDescription", resourceCulture);
            }
        }
        internal static string TemplateVoltageQualityHarmonicWorstCase {
            get {
                return ResourceManager.GetString("TemplateVoltageQualityHarmonicWorstCase", resourceCulture);
            }
        }
        internal static string TemplateWaveformTimeAxis {
            get {
                return ResourceManager.GetString("TemplateWaveformTimeAxis", resourceCulture);
            }
        }
        internal static string TextBoxCopyCommand {
            get {
                return ResourceManager.GetString("TextBoxCopyCommand", resourceCulture);
            }
        }
        internal static string TextBoxCutCommand {
            get {
                return ResourceManager.GetString("TextBoxCutCommand", resourceCulture);
            }
        }
        internal static string TextBoxDeleteCommand {
            get {
                return ResourceManager.GetString("TextBoxDeleteCommand", resourceCulture);
            }
        }
        internal static string TextBoxEditCommand {
            get {
                return ResourceManager.GetString("TextBoxEditCommand", resourceCulture);
            }
        }
        internal static string TextBoxPasteCommand {
            get {
                return ResourceManager.GetString("TextBoxPasteCommand", resourceCulture);
            }
        }
        internal static string TextFiles {
            get {
                return ResourceManager.GetString("TextFiles", resourceCulture);
            }
        }
        internal static string THD {
            get {
                return ResourceManager.GetString("THD", resourceCulture);
            }
        }
        internal static string TimeOffsetUnitDays {
            get {
                return ResourceManager.GetString("TimeOffsetUnitDays", resourceCulture);
            }
        }
        internal static string TimeOffsetUnitHours {
            get {
                return ResourceManager.GetString("TimeOffsetUnitHours", resourceCulture);
            }
        }
        internal static string TimeOffsetUnitMilliseconds {
            get {
                return ResourceManager.GetString("TimeOffsetUnitMilliseconds", resourceCulture);
            }
        }
        internal static string TimeOffsetUnitMinutes {
            get {
                return ResourceManager.GetString("TimeOffsetUnitMinutes", resourceCulture);
            }
        }
        internal static string TimeOffsetUnitMonths {
            get {
                return ResourceManager.GetString("TimeOffsetUnitMonths", resourceCulture);
            }
        }
        internal static string TimeOffsetUnitSeconds {
            get {
                return ResourceManager.GetString("TimeOffsetUnitSeconds", resourceCulture);
            }
        }
        internal static string TimeOffsetUnitWeeks {
            get {
                return ResourceManager.GetString("TimeOffsetUnitWeeks", resourceCulture);
            }
        }
        internal static string TimeOffsetUnitYears {
            get {
                return ResourceManager.GetString("TimeOffsetUnitYears", resourceCulture);
            }
        }
        internal static string TimeShiftLblHelpTxt {
            get {
                return ResourceManager.GetString("TimeShiftLblHelpTxt", resourceCulture);
            }
        }
        internal static string ToolTipClickDownloadBarToSelect {
            get {
                return ResourceManager.GetString("ToolTipClickDownloadBarToSelect", resourceCulture);
            }
        }
        internal static string ToolTipClickToChangeDescription {
            get {
                return ResourceManager.GetString("ToolTipClickToChangeDescription", resourceCulture);
            }
        }
        internal static string TooltipValue {
            get {
                return ResourceManager.GetString("TooltipValue", resourceCulture);
            }
        }
        internal static string TotalEnergy {
            get {
                return ResourceManager.GetString("TotalEnergy", resourceCulture);
            }
        }
        internal static string TotalsDescription {
            get {
                return ResourceManager.GetString("TotalsDescription", resourceCulture);
            }
        }
        internal static string TotalsShort {
            get {
                return ResourceManager.GetString("TotalsShort", resourceCulture);
            }
        }
        internal static string TransientSourceDiffVoltage {
            get {
                return ResourceManager.GetString("TransientSourceDiffVoltage", resourceCulture);
            }
        }
        internal static string TriggerSourceAlarms {
            get {
                return ResourceManager.GetString("TriggerSourceAlarms", resourceCulture);
            }
        }
        internal static string TriggerSourceDiffVoltage {
            get {
                return ResourceManager.GetString("TriggerSourceDiffVoltage", resourceCulture);
            }
        }
        internal static string TriggerSourceEvents {
            get {
                return ResourceManager.GetString("TriggerSourceEvents", resourceCulture);
            }
        }
        internal static string TriggerSourceManual {
            get {
                return ResourceManager.GetString("TriggerSourceManual", resourceCulture);
            }
        }
        internal static string TrimmedRecord {
            get {
                return ResourceManager.GetString("TrimmedRecord", resourceCulture);
            }
        }
        internal static string Troubleshooting {
            get {
                return ResourceManager.GetString("Troubleshooting", resourceCulture);
            }
        }
        internal static string UndoMenuTemplate {
            get {
                return ResourceManager.GetString("UndoMenuTemplate", resourceCulture);
            }
        }
        internal static string UnhandledExceptionMessage {
            get {
                return ResourceManager.GetString("UnhandledExceptionMessage", resourceCulture);
            }
        }
        internal static string UnhandledExceptionSubtitle {
            get {
                return ResourceManager.GetString("UnhandledExceptionSubtitle", resourceCulture);
            }
        }
        internal static string UnhandledExceptionTitle {
            get {
                return ResourceManager.GetString("UnhandledExceptionTitle", resourceCulture);
            }
        }
        internal static string Unit {
            get {
                return ResourceManager.GetString("Unit", resourceCulture);
            }
        }
        internal static string UnitAmps {
            get {
                return ResourceManager.GetString("UnitAmps", resourceCulture);
            }
        }
        internal static string UnitBytes {
            get {
                return ResourceManager.GetString("UnitBytes", resourceCulture);
            }
        }
        internal static string UnitCelsius {
            get {
                return ResourceManager.GetString("UnitCelsius", resourceCulture);
            }
        }
        internal static string UnitCycles {
            get {
                return ResourceManager.GetString("UnitCycles", resourceCulture);
            }
        }
        internal static string UnitDecibels {
            get {
                return ResourceManager.GetString("UnitDecibels", resourceCulture);
            }
        }
        internal static string UnitDegrees {
            get {
                return ResourceManager.GetString("UnitDegrees", resourceCulture);
            }
        }
        internal static string UnitFarad {
            get {
                return ResourceManager.GetString("UnitFarad", resourceCulture);
            }
        }
        internal static string UnitHertz {
            get {
                return ResourceManager.GetString("UnitHertz", resourceCulture);
            }
        }
        internal static string UnitJoules {
            get {
                return ResourceManager.GetString("UnitJoules", resourceCulture);
            }
        }
        internal static string UnitNone {
            get {
                return ResourceManager.GetString("UnitNone", resourceCulture);
            }
        }
        internal static string UnitOhms {
            get {
                return ResourceManager.GetString("UnitOhms", resourceCulture);
            }
        }
        internal static string UnitPercent {
            get {
                return ResourceManager.GetString("UnitPercent", resourceCulture);
            }
        }
        internal static string UnitPrefixAtto {
            get {
                return ResourceManager.GetString("UnitPrefixAtto", resourceCulture);
            }
        }
        internal static string UnitPrefixExa {
            get {
                return ResourceManager.GetString("UnitPrefixExa", resourceCulture);
            }
        }
        internal static string UnitPrefixFemto {
            get {
                return ResourceManager.GetString("UnitPrefixFemto", resourceCulture);
            }
        }
        internal static string UnitPrefixGiga {
            get {
                return ResourceManager.GetString("UnitPrefixGiga", resourceCulture);
            }
        }
        internal static string UnitPrefixKilo {
            get {
                return ResourceManager.GetString("UnitPrefixKilo", resourceCulture);
            }
        }
        internal static string UnitPrefixMega {
            get {
                return ResourceManager.GetString("UnitPrefixMega", resourceCulture);
            }
        }
        internal static string UnitPrefixMicro {
            get {
                return ResourceManager.GetString("UnitPrefixMicro", resourceCulture);
            }
        }
        internal static string UnitPrefixMilli {
            get {
                return ResourceManager.GetString("UnitPrefixMilli", resourceCulture);
            }
        }
        internal static string UnitPrefixNano {
            get {
                return ResourceManager.GetString("UnitPrefixNano", resourceCulture);
            }
        }
        internal static string UnitPrefixPeta {
            get {
                return ResourceManager.GetString("UnitPrefixPeta", resourceCulture);
            }
        }
        internal static string UnitPrefixPico {
            get {
                return ResourceManager.GetString("UnitPrefixPico", resourceCulture);
            }
        }
        internal static string UnitPrefixSymbolAtto {
            get {
                return ResourceManager.GetString("UnitPrefixSymbolAtto", resourceCulture);
            }
        }
        internal static string UnitPrefixSymbolExa {
            get {
                return ResourceManager.GetString("UnitPrefixSymbolExa", resourceCulture);
            }
        }
        internal static string UnitPrefixSymbolFemto {
            get {
                return ResourceManager.GetString("UnitPrefixSymbolFemto", resourceCulture);
            }
        }
        internal static string UnitPrefixSymbolGiga {
            get {
                return ResourceManager.GetString("UnitPrefixSymbolGiga", resourceCulture);
            }
        }
        internal static string UnitPrefixSymbolKilo {
            get {
                return ResourceManager.GetString("UnitPrefixSymbolKilo", resourceCulture);
            }
        }
        internal static string UnitPrefixSymbolMega {
            get {
                return ResourceManager.GetString("UnitPrefixSymbolMega", resourceCulture);
            }
        }
        internal static string UnitPrefixSymbolMicro {
            get {
                return ResourceManager.GetString("UnitPrefixSymbolMicro", resourceCulture);
            }
        }
        internal static string UnitPrefixSymbolMilli {
            get {
                return ResourceManager.GetString("UnitPrefixSymbolMilli", resourceCulture);
            }
        }
        internal static string UnitPrefixSymbolNano {
            get {
                return ResourceManager.GetString("UnitPrefixSymbolNano", resourceCulture);
            }
        }
        internal static string UnitPrefixSymbolNone {
            get {
                return ResourceManager.GetString("UnitPrefixSymbolNone", resourceCulture);
            }
        }
        internal static string UnitPrefixSymbolPeta {
            get {
                return ResourceManager.GetString("UnitPrefixSymbolPeta", resourceCulture);
            }
        }
        internal static string UnitPrefixSymbolPico {
            get {
                return ResourceManager.GetString("UnitPrefixSymbolPico", resourceCulture);
            }
        }
        internal static string UnitPrefixSymbolTera {
            get {
                return ResourceManager.GetString("UnitPrefixSymbolTera", resourceCulture);
            }
        }
        internal static string UnitPrefixSymbolYocto {
            get {
                return ResourceManager.GetString("UnitPrefixSymbolYocto", resourceCulture);
            }
        }
        internal static string UnitPrefixSymbolYotta {
            get {
                return ResourceManager.GetString("UnitPrefixSymbolYotta", resourceCulture);
            }
        }
        internal static string UnitPrefixSymbolZepto {
            get {
                return ResourceManager.GetString("UnitPrefixSymbolZepto", resourceCulture);
            }
        }
        internal static string UnitPrefixSymbolZetta {
            get {
                return ResourceManager.GetString("UnitPrefixSymbolZetta", resourceCulture);
            }
        }
        internal static string UnitPrefixTera {
            get {
                return ResourceManager.GetString("UnitPrefixTera", resourceCulture);
            }
        }
        internal static string UnitPrefixUnknown {
            get {
                return ResourceManager.GetString("UnitPrefixUnknown", resourceCulture);
            }
        }
        internal static string UnitPrefixYocto {
            get {
                return ResourceManager.GetString("UnitPrefixYocto", resourceCulture);
            }
        }
        internal static string UnitPrefixYotta {
            get {
                return ResourceManager.GetString("UnitPrefixYotta", resourceCulture);
            }
        }
        internal static string UnitPrefixZepto {
            get {
                return ResourceManager.GetString("UnitPrefixZepto", resourceCulture);
            }
        }
        internal static string UnitPrefixZetta {
            get {
                return ResourceManager.GetString("UnitPrefixZetta", resourceCulture);
            }
        }
        internal static string UnitSeconds {
            get {
                return ResourceManager.GetString("UnitSeconds", resourceCulture);
            }
        }
        internal static string UnitSiemens {
            get {
                return ResourceManager.GetString("UnitSiemens", resourceCulture);
            }
        }
        internal static string UnitSymbolAmps {
            get {
                return ResourceManager.GetString("UnitSymbolAmps", resourceCulture);
            }
        }
        internal static string UnitSymbolBytes {
            get {
                return ResourceManager.GetString("UnitSymbolBytes", resourceCulture);
            }
        }
        internal static string UnitSymbolCelsius {
            get {
                return ResourceManager.GetString("UnitSymbolCelsius", resourceCulture);
            }
        }
    }
}
