namespace Elsalix.PowerView.Presentation.Properties {
    using System;
    
    
    internal partial class Resources {

        /// <summary>
        ///   Looks up a localized string similar to Mar.
        /// </summary>
        internal static string UnitSymbolCycles {
            get {
                return ResourceManager.GetString("UnitSymbolCycles", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to dB.
        /// </summary>
        internal static string UnitSymbolDecibels {
            get {
                return ResourceManager.GetString("UnitSymbolDecibels", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to °.
        /// </summary>
        internal static string UnitSymbolDegrees {
            get {
                return ResourceManager.GetString("UnitSymbolDegrees", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to F.
        /// </summary>
        internal static string UnitSymbolFarad {
            get {
                return ResourceManager.GetString("UnitSymbolFarad", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Hz.
        /// </summary>
        internal static string UnitSymbolHertz {
            get {
                return ResourceManager.GetString("UnitSymbolHertz", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to J.
        /// </summary>
        internal static string UnitSymbolJoules {
            get {
                return ResourceManager.GetString("UnitSymbolJoules", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to None.
        /// </summary>
        internal static string UnitSymbolNone {
            get {
                return ResourceManager.GetString("UnitSymbolNone", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ω.
        /// </summary>
        internal static string UnitSymbolOhms {
            get {
                return ResourceManager.GetString("UnitSymbolOhms", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to %.
        /// </summary>
        internal static string UnitSymbolPercent {
            get {
                return ResourceManager.GetString("UnitSymbolPercent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to s.
        /// </summary>
        internal static string UnitSymbolSeconds {
            get {
                return ResourceManager.GetString("UnitSymbolSeconds", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to S.
        /// </summary>
        internal static string UnitSymbolSiemens {
            get {
                return ResourceManager.GetString("UnitSymbolSiemens", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unknown.
        /// </summary>
        internal static string UnitSymbolUnknown {
            get {
                return ResourceManager.GetString("UnitSymbolUnknown", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Clock date and time.
        /// </summary>
        internal static string UnitSymbolUTCDateTime {
            get {
                return ResourceManager.GetString("UnitSymbolUTCDateTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to VAh.
        /// </summary>
        internal static string UnitSymbolVAHours {
            get {
                return ResourceManager.GetString("UnitSymbolVAHours", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to varh.
        /// </summary>
        internal static string UnitSymbolVArHours {
            get {
                return ResourceManager.GetString("UnitSymbolVArHours", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to VA.
        /// </summary>
        internal static string UnitSymbolVoltAmps {
            get {
                return ResourceManager.GetString("UnitSymbolVoltAmps", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to var.
        /// </summary>
        internal static string UnitSymbolVoltAmpsReactive {
            get {
                return ResourceManager.GetString("UnitSymbolVoltAmpsReactive", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to V.
        /// </summary>
        internal static string UnitSymbolVolts {
            get {
                return ResourceManager.GetString("UnitSymbolVolts", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to V/A.
        /// </summary>
        internal static string UnitSymbolVoltsPerAmp {
            get {
                return ResourceManager.GetString("UnitSymbolVoltsPerAmp", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Wh.
        /// </summary>
        internal static string UnitSymbolWattHours {
            get {
                return ResourceManager.GetString("UnitSymbolWattHours", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to W.
        /// </summary>
        internal static string UnitSymbolWatts {
            get {
                return ResourceManager.GetString("UnitSymbolWatts", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unknown.
        /// </summary>
        internal static string UnitUnknown {
            get {
                return ResourceManager.GetString("UnitUnknown", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Clock Date &amp; Time.
        /// </summary>
        internal static string UnitUTCDateTime {
            get {
                return ResourceManager.GetString("UnitUTCDateTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Volt Amps Hours.
        /// </summary>
        internal static string UnitVAHours {
            get {
                return ResourceManager.GetString("UnitVAHours", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Volt Amps Reactive Hours.
        /// </summary>
        internal static string UnitVArHours {
            get {
                return ResourceManager.GetString("UnitVArHours", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Volt Amps.
        /// </summary>
        internal static string UnitVoltAmps {
            get {
                return ResourceManager.GetString("UnitVoltAmps", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Volt Amps Reactive.
        /// </summary>
        internal static string UnitVoltAmpsReactive {
            get {
                return ResourceManager.GetString("UnitVoltAmpsReactive", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Volts.
        /// </summary>
        internal static string UnitVolts {
            get {
                return ResourceManager.GetString("UnitVolts", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Volt/Amp.
        /// </summary>
        internal static string UnitVoltsPerAmp {
            get {
                return ResourceManager.GetString("UnitVoltsPerAmp", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Watt Hours.
        /// </summary>
        internal static string UnitWattHours {
            get {
                return ResourceManager.GetString("UnitWattHours", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Watts.
        /// </summary>
        internal static string UnitWatts {
            get {
                return ResourceManager.GetString("UnitWatts", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unknown.
        /// </summary>
        internal static string UnknownGroupName {
            get {
                return ResourceManager.GetString("UnknownGroupName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unsaved Annotations.
        /// </summary>
        internal static string UnsavedAnnotations {
            get {
                return ResourceManager.GetString("UnsavedAnnotations", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unspecified.
        /// </summary>
        internal static string Unspecified {
            get {
                return ResourceManager.GetString("Unspecified", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Untitled Window.
        /// </summary>
        internal static string UntitledWindow {
            get {
                return ResourceManager.GetString("UntitledWindow", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Closing the Connection....
        /// </summary>
        internal static string UpdaterClosingConnection {
            get {
                return ResourceManager.GetString("UpdaterClosingConnection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Connecting to instrument....
        /// </summary>
        internal static string UpdaterConnecting {
            get {
                return ResourceManager.GetString("UpdaterConnecting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Can not connect to the instrument.
        /// </summary>
        internal static string UpdaterConnectingError {
            get {
                return ResourceManager.GetString("UpdaterConnectingError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to For firmware upgrade, all other Power View windows have to be closed.
        ///Should those windows be closed now?.
        /// </summary>
        internal static string UpdaterCouldNotClosePowerViewMessage {
            get {
                return ResourceManager.GetString("UpdaterCouldNotClosePowerViewMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Closing windows cancelled.
        /// </summary>
        internal static string UpdaterCouldNotClosePowerViewTitle {
            get {
                return ResourceManager.GetString("UpdaterCouldNotClosePowerViewTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Done.
        /// </summary>
        internal static string UpdaterDone {
            get {
                return ResourceManager.GetString("UpdaterDone", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Downloading....
        /// </summary>
        internal static string UpdaterDownloadingData {
            get {
                return ResourceManager.GetString("UpdaterDownloadingData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Downloading failed.
        /// </summary>
        internal static string UpdaterDownloadingFailedException {
            get {
                return ResourceManager.GetString("UpdaterDownloadingFailedException", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Downloading failed - received file size is different than expecrted.
        /// </summary>
        internal static string UpdaterDownloadingFailedSizeDifferent {
            get {
                return ResourceManager.GetString("UpdaterDownloadingFailedSizeDifferent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Downloading successfull, starting to extract the archive content....
        /// </summary>
        internal static string UpdaterDownloadingFinished {
            get {
                return ResourceManager.GetString("UpdaterDownloadingFinished", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Downloading interrupted.
        /// </summary>
        internal static string UpdaterDownloadingInterrupted {
            get {
                return ResourceManager.GetString("UpdaterDownloadingInterrupted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Downloading of new firmware version %s from the server was interrupted. You can try to continue the update procedure later..
        /// </summary>
        internal static string UpdaterDownloadingInterruptedMessage {
            get {
                return ResourceManager.GetString("UpdaterDownloadingInterruptedMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to There is an invalid url in the error section of the xml document.
        /// </summary>
        internal static string UpdaterDownloadingInvalidUrl {
            get {
                return ResourceManager.GetString("UpdaterDownloadingInvalidUrl", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No valid versions found that can be downloaded for this instrument connected.
        /// </summary>
        internal static string UpdaterDownloadingNoReleasesFound {
            get {
                return ResourceManager.GetString("UpdaterDownloadingNoReleasesFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Downloading file %s  - %s.
        /// </summary>
        internal static string UpdaterDownloadingStatus {
            get {
                return ResourceManager.GetString("UpdaterDownloadingStatus", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Downloading successful.
        /// </summary>
        internal static string UpdaterDownloadingSuccess {
            get {
                return ResourceManager.GetString("UpdaterDownloadingSuccess", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Internet connection not available.
        /// </summary>
        internal static string UpdaterDownloadingUndefined {
            get {
                return ResourceManager.GetString("UpdaterDownloadingUndefined", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Downloading interrupted by user.
        /// </summary>
        internal static string UpdaterDownloadingUserInterrupt {
            get {
                return ResourceManager.GetString("UpdaterDownloadingUserInterrupt", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New version of %s (%s) is available for downloading..
        /// </summary>
        internal static string UpdaterDownloadingVersion {
            get {
                return ResourceManager.GetString("UpdaterDownloadingVersion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to There is a problem with unarchiving the downloaded zip file.
        ///The archive is probably corrupted.
        /// </summary>
        internal static string UpdaterExtractingError {
            get {
                return ResourceManager.GetString("UpdaterExtractingError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Your instrument firmware version %s (%s) is up to date. No new firmware version is available for download..
        /// </summary>
        internal static string UpdaterFirmwareUpToDateDetails {
            get {
                return ResourceManager.GetString("UpdaterFirmwareUpToDateDetails", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Your instrument firmware is up to date..
        /// </summary>
        internal static string UpdaterFirmwareUpToDateMessage {
            get {
                return ResourceManager.GetString("UpdaterFirmwareUpToDateMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This version of software does not contain any firmware downloads for the instrument connected..
        /// </summary>
        internal static string UpdaterInstrumentNotSupportedMessage {
            get {
                return ResourceManager.GetString("UpdaterInstrumentNotSupportedMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Instrument not supported in downloading.
        /// </summary>
        internal static string UpdaterInstrumentNotSupportedTitle {
            get {
                return ResourceManager.GetString("UpdaterInstrumentNotSupportedTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Manual setup can be performed after the downloading procedure is completed. You can press No and open MIT Cloud installation manual for instructions for setting up the firmware..
        /// </summary>
        internal static string UpdaterManualSetupLocation {
            get {
                return ResourceManager.GetString("UpdaterManualSetupLocation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New version of %s (%s) is available for downloading..
        /// </summary>
        internal static string UpdaterNewVersionFound {
            get {
                return ResourceManager.GetString("UpdaterNewVersionFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New version is available for downloading.
        /// </summary>
        internal static string UpdaterNewVersionFoundTitle {
            get {
                return ResourceManager.GetString("UpdaterNewVersionFoundTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to There is no valid Hex file in the zip archive received from the server.
        /// </summary>
        internal static string UpdaterNoHexFileFoundInArchiveMessage {
            get {
                return ResourceManager.GetString("UpdaterNoHexFileFoundInArchiveMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Can not extract necessary Hex file from the downloaded archive.
        /// </summary>
        internal static string UpdaterNoHexFileFoundInArchiveTitle {
            get {
                return ResourceManager.GetString("UpdaterNoHexFileFoundInArchiveTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to All windows have been closed. Setup in currently running software can not be performed. Please close the software and open the setup.exe from the folder where the downloading was performed..
        /// </summary>
        internal static string UpdaterSetupProblemMessage {
            get {
                return ResourceManager.GetString("UpdaterSetupProblemMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Problem with setup.
        /// </summary>
        internal static string UpdaterSetupProblemTitle {
            get {
                return ResourceManager.GetString("UpdaterSetupProblemTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Your instrument software version %s (%s) is up to date. No new software version is available for download..
        /// </summary>
        internal static string UpdaterSoftwareUpToDateDetails {
            get {
                return ResourceManager.GetString("UpdaterSoftwareUpToDateDetails", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Your software is up to date..
        /// </summary>
        internal static string UpdaterSoftwareUpToDateMessage {
            get {
                return ResourceManager.GetString("UpdaterSoftwareUpToDateMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Trying to close previous instances.
        /// </summary>
        internal static string UpdaterTryingToClosePowerView {
            get {
                return ResourceManager.GetString("UpdaterTryingToClosePowerView", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to System software/firmware is up to date.
        /// </summary>
        internal static string UpdaterUpToDateTitle {
            get {
                return ResourceManager.GetString("UpdaterUpToDateTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to All other windows will now be closed. Please save your work before closing..
        /// </summary>
        internal static string UpdaterWillClosePowerViewMessage {
            get {
                return ResourceManager.GetString("UpdaterWillClosePowerViewMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Close all windows..
        /// </summary>
        internal static string UpdaterWillClosePowerViewTitle {
            get {
                return ResourceManager.GetString("UpdaterWillClosePowerViewTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failed to configure port-forwarding! Check if UPnP is enabled in your router and try again..
        /// </summary>
        internal static string UPnPConfigFailedMsg {
            get {
                return ResourceManager.GetString("UPnPConfigFailedMsg", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Success.
        /// </summary>
        internal static string UPnPConfigFailedTitle {
            get {
                return ResourceManager.GetString("UPnPConfigFailedTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Successfully configured port-forwarding!.
        /// </summary>
        internal static string UPnPConfigOkMsg {
            get {
                return ResourceManager.GetString("UPnPConfigOkMsg", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Success.
        /// </summary>
        internal static string UPnPConfigOkTitle {
            get {
                return ResourceManager.GetString("UPnPConfigOkTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to USB Port Parameters.
        /// </summary>
        internal static string UsbPortParameters {
            get {
                return ResourceManager.GetString("UsbPortParameters", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to UTC.
        /// </summary>
        internal static string UTCTime {
            get {
                return ResourceManager.GetString("UTCTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Build.
        /// </summary>
        internal static string VersionBuild {
            get {
                return ResourceManager.GetString("VersionBuild", resourceCulture);
            }
        }
        
        internal static string VersionCheckerConnectingToInstrument {
            get {
                return ResourceManager.GetString("VersionCheckerConnectingToInstrument", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Software/firmware update.
        /// </summary>
        internal static string VersionCheckerFormName {
            get {
                return ResourceManager.GetString("VersionCheckerFormName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to To restart the software and firmware update procedure click the Refresh or Retry button..
        /// </summary>
        internal static string VersionCheckerHelpInfo {
            get {
                return ResourceManager.GetString("VersionCheckerHelpInfo", resourceCulture);
            }
        }
        
        internal static string VersionShort {
            get {
                return ResourceManager.GetString("VersionShort", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Alarms.
        /// </summary>
        internal static string ViewNameAlarms {
            get {
                return ResourceManager.GetString("ViewNameAlarms", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to CBEMA Curve.
        /// </summary>
        internal static string ViewNameChartCBEMACurve {
            get {
                return ResourceManager.GetString("ViewNameChartCBEMACurve", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Harmonics.
        /// </summary>
        internal static string ViewNameChartHarmonics {
            get {
                return ResourceManager.GetString("ViewNameChartHarmonics", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to IEC 61000 Class 2 Curve.
        /// </summary>
        internal static string ViewNameChartIEC61000Class2Curve {
            get {
                return ResourceManager.GetString("ViewNameChartIEC61000Class2Curve", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to IEC 61000 Class 3 Curve.
        /// </summary>
        internal static string ViewNameChartIEC61000Class3Curve {
            get {
                return ResourceManager.GetString("ViewNameChartIEC61000Class3Curve", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Inrush.
        /// </summary>
        internal static string ViewNameChartInrush {
            get {
                return ResourceManager.GetString("ViewNameChartInrush", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Interharmonics.
        /// </summary>
        internal static string ViewNameChartInterHarmonics {
            get {
                return ResourceManager.GetString("ViewNameChartInterHarmonics", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ITI (CBEMA) Curve.
        /// </summary>
        internal static string ViewNameChartITICCurve {
            get {
                return ResourceManager.GetString("ViewNameChartITICCurve", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Logging.
        /// </summary>
        internal static string ViewNameChartLogging {
            get {
                return ResourceManager.GetString("ViewNameChartLogging", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Power Quality.
        /// </summary>
        internal static string ViewNameChartVoltageQuality {
            get {
                return ResourceManager.GetString("ViewNameChartVoltageQuality", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to PQ Harmonics.
        /// </summary>
        internal static string ViewNameChartVoltageQualityHarmonics {
            get {
                return ResourceManager.GetString("ViewNameChartVoltageQualityHarmonics", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to PQ Harmonics (in %).
        /// </summary>
        internal static string ViewNameChartVoltageQualityHarmonicsPercent {
            get {
                return ResourceManager.GetString("ViewNameChartVoltageQualityHarmonicsPercent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Waveform Trends.
        /// </summary>
        internal static string ViewNameChartWaveform {
            get {
                return ResourceManager.GetString("ViewNameChartWaveform", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Events.
        /// </summary>
        internal static string ViewNameEvents {
            get {
                return ResourceManager.GetString("ViewNameEvents", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Long Waveform.
        /// </summary>
        internal static string ViewNameLongWaveform {
            get {
                return ResourceManager.GetString("ViewNameLongWaveform", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Instrument Events.
        /// </summary>
        internal static string ViewNameNativeVEvents {
            get {
                return ResourceManager.GetString("ViewNameNativeVEvents", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Properties.
        /// </summary>
        internal static string ViewNameProperties {
            get {
                return ResourceManager.GetString("ViewNameProperties", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to RMS.
        /// </summary>
        internal static string ViewNameRmsValues {
            get {
                return ResourceManager.GetString("ViewNameRmsValues", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tabular Data.
        /// </summary>
        internal static string ViewNameTabularData {
            get {
                return ResourceManager.GetString("ViewNameTabularData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Transient.
        /// </summary>
        internal static string ViewNameTransient {
            get {
                return ResourceManager.GetString("ViewNameTransient", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Instantaneous Phasor Diagram.
        /// </summary>
        internal static string ViewNameVectorDiagram {
            get {
                return ResourceManager.GetString("ViewNameVectorDiagram", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Voltage Events.
        /// </summary>
        internal static string VoltageEvents {
            get {
                return ResourceManager.GetString("VoltageEvents", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Interruptions.
        /// </summary>
        internal static string VoltageInterruptions {
            get {
                return ResourceManager.GetString("VoltageInterruptions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to L.
        /// </summary>
        internal static string VoltagePhaseLL {
            get {
                return ResourceManager.GetString("VoltagePhaseLL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ln.
        /// </summary>
        internal static string VoltagePhaseLN {
            get {
                return ResourceManager.GetString("VoltagePhaseLN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to VoltScanner Analyzer Configuration.
        /// </summary>
        internal static string VoltScannerConfigFileDescription {
            get {
                return ResourceManager.GetString("VoltScannerConfigFileDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to dst.
        /// </summary>
        internal static string VoltScannerConfigFileExtension {
            get {
                return ResourceManager.GetString("VoltScannerConfigFileExtension", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Circular.
        /// </summary>
        internal static string VSMemoryCircular {
            get {
                return ResourceManager.GetString("VSMemoryCircular", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Linear.
        /// </summary>
        internal static string VSMemoryLinear {
            get {
                return ResourceManager.GetString("VSMemoryLinear", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Waiting for connection....
        /// </summary>
        internal static string WaitingForConnection {
            get {
                return ResourceManager.GetString("WaitingForConnection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to It is recommended that only up to 2h of data is merged at once.  Merging more can take a very long time and result in insufficient memory exceptions..
        /// </summary>
        internal static string WarningMergeRecordsTooLongText {
            get {
                return ResourceManager.GetString("WarningMergeRecordsTooLongText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Time Span Too Long.
        /// </summary>
        internal static string WarningMergeRecordsTooLongTitle {
            get {
                return ResourceManager.GetString("WarningMergeRecordsTooLongTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sample and demo Power Quality records can be downloaded from the website..
        /// </summary>
        internal static string WebBrowserFormTxt {
            get {
                return ResourceManager.GetString("WebBrowserFormTxt", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Find links to helpful videos, manuals and others;.
        /// </summary>
        internal static string WebSupportInfo {
            get {
                return ResourceManager.GetString("WebSupportInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to For analyzing Power Quality on the tablet, transfer records from Power View Mobile.
        /// </summary>
        internal static string WelcomeFormAnalyzerHint {
            get {
                return ResourceManager.GetString("WelcomeFormAnalyzerHint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to With Power View, users can display and analyze Power Quality readings and logged data from any of the supported technologies.  The system is made up of two parts: the Instrument and the Analyzer.
        ///
        ///The analyzer shows live readings or analyzes data recorded by the instrument.  When a measurement has been captured by the instrument, the data can be transferred to the analyzer for analysis..
        /// </summary>
        internal static string WelcomeFormBasicText {
            get {
                return ResourceManager.GetString("WelcomeFormBasicText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No documents found.
        /// </summary>
        internal static string WelcomeFormNoDocumentsFound {
            get {
                return ResourceManager.GetString("WelcomeFormNoDocumentsFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Quick Start.
        /// </summary>
        internal static string WelcomeFormQuickStart {
            get {
                return ResourceManager.GetString("WelcomeFormQuickStart", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please see the instrument manual for instructions on how to connect the instrument.  To connect the instrument, select either USB or Bluetooth from the Quick Start section..
        /// </summary>
        internal static string WelcomeFormQuickStartDescription {
            get {
                return ResourceManager.GetString("WelcomeFormQuickStartDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Recent Data.
        /// </summary>
        internal static string WelcomeFormRecentDocuments {
            get {
                return ResourceManager.GetString("WelcomeFormRecentDocuments", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sample Data.
        /// </summary>
        internal static string WelcomeFormSampleDocuments {
            get {
                return ResourceManager.GetString("WelcomeFormSampleDocuments", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Four-wire.
        /// </summary>
        internal static string WiringConfigurationFourWire {
            get {
                return ResourceManager.GetString("WiringConfigurationFourWire", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Three-wire.
        /// </summary>
        internal static string WiringConfigurationThreeWire {
            get {
                return ResourceManager.GetString("WiringConfigurationThreeWire", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Time.
        /// </summary>
        internal static string XAxisEN50160 {
            get {
                return ResourceManager.GetString("XAxisEN50160", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Time (s).
        /// </summary>
        internal static string XAxisHarmonics {
            get {
                return ResourceManager.GetString("XAxisHarmonics", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Time.
        /// </summary>
        internal static string XAxisTrend {
            get {
                return ResourceManager.GetString("XAxisTrend", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sample.
        /// </summary>
        internal static string XAxisWaveform {
            get {
                return ResourceManager.GetString("XAxisWaveform", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to XML Files.
        /// </summary>
        internal static string XmlFiles {
            get {
                return ResourceManager.GetString("XmlFiles", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ZIP Files.
        /// </summary>
        internal static string ZipFiles {
            get {
                return ResourceManager.GetString("ZipFiles", resourceCulture);
            }
        }
    }
}
