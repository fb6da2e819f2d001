namespace Elsalix.PowerView.Presentation.Properties {
    internal partial class Resources {

        internal static string PropertyNameDescription {
            get {
                return ResourceManager.GetString("PropertyNameDescription", resourceCulture);
            }
        }
        
        internal static string PropertyNoiseCorrection {
            get {
                return ResourceManager.GetString("PropertyNoiseCorrection", resourceCulture);
            }
        }
        
        internal static string PropertyNoiseCorrectionDescription {
            get {
                return ResourceManager.GetString("PropertyNoiseCorrectionDescription", resourceCulture);
            }
        }
        
        internal static string PropertyOffset {
            get {
                return ResourceManager.GetString("PropertyOffset", resourceCulture);
            }
        }
        
        internal static string PropertyOffsetDescription {
            get {
                return ResourceManager.GetString("PropertyOffsetDescription", resourceCulture);
            }
        }
        
        internal static string PropertyPhaseType {
            get {
                return ResourceManager.GetString("PropertyPhaseType", resourceCulture);
            }
        }
        
        internal static string PropertyPhaseTypeDescription {
            get {
                return ResourceManager.GetString("PropertyPhaseTypeDescription", resourceCulture);
            }
        }
        
        internal static string PropertyQuantityCategory {
            get {
                return ResourceManager.GetString("PropertyQuantityCategory", resourceCulture);
            }
        }
        
        internal static string PropertyQuantityCategoryDescription {
            get {
                return ResourceManager.GetString("PropertyQuantityCategoryDescription", resourceCulture);
            }
        }
        
        internal static string PropertyQuantityType {
            get {
                return ResourceManager.GetString("PropertyQuantityType", resourceCulture);
            }
        }
        
        internal static string PropertyQuantityTypeDescription {
            get {
                return ResourceManager.GetString("PropertyQuantityTypeDescription", resourceCulture);
            }
        }
        
        internal static string PropertyUnit {
            get {
                return ResourceManager.GetString("PropertyUnit", resourceCulture);
            }
        }
        
        internal static string PropertyUnitDescription {
            get {
                return ResourceManager.GetString("PropertyUnitDescription", resourceCulture);
            }
        }
        
        internal static string PropertyUnitPrefix {
            get {
                return ResourceManager.GetString("PropertyUnitPrefix", resourceCulture);
            }
        }
        
        internal static string PropertyUnitPrefixDescription {
            get {
                return ResourceManager.GetString("PropertyUnitPrefixDescription", resourceCulture);
            }
        }
        
        internal static string ProxyTypeAutomatic {
            get {
                return ResourceManager.GetString("ProxyTypeAutomatic", resourceCulture);
            }
        }
        
        internal static string ProxyTypeHTTPS {
            get {
                return ResourceManager.GetString("ProxyTypeHTTPS", resourceCulture);
            }
        }
        
        internal static string ProxyTypeNoProxy {
            get {
                return ResourceManager.GetString("ProxyTypeNoProxy", resourceCulture);
            }
        }
        
        internal static string ProxyTypeSOCKS4 {
            get {
                return ResourceManager.GetString("ProxyTypeSOCKS4", resourceCulture);
            }
        }
        
        internal static string ProxyTypeSOCKS5 {
            get {
                return ResourceManager.GetString("ProxyTypeSOCKS5", resourceCulture);
            }
        }
        
        internal static string QCategoryCrestFactor {
            get {
                return ResourceManager.GetString("QCategoryCrestFactor", resourceCulture);
            }
        }
        
        internal static string QCategoryCurrent {
            get {
                return ResourceManager.GetString("QCategoryCurrent", resourceCulture);
            }
        }
        
        internal static string QCategoryDateTime {
            get {
                return ResourceManager.GetString("QCategoryDateTime", resourceCulture);
            }
        }
        
        internal static string QCategoryDisplacementFactor {
            get {
                return ResourceManager.GetString("QCategoryDisplacementFactor", resourceCulture);
            }
        }
        
        internal static string QCategoryEnergy {
            get {
                return ResourceManager.GetString("QCategoryEnergy", resourceCulture);
            }
        }
        
        internal static string QCategoryFlicker {
            get {
                return ResourceManager.GetString("QCategoryFlicker", resourceCulture);
            }
        }
        
        internal static string QCategoryFrequency {
            get {
                return ResourceManager.GetString("QCategoryFrequency", resourceCulture);
            }
        }
        
        internal static string QCategoryNone {
            get {
                return ResourceManager.GetString("QCategoryNone", resourceCulture);
            }
        }
        
        internal static string QCategoryPower {
            get {
                return ResourceManager.GetString("QCategoryPower", resourceCulture);
            }
        }
        
        internal static string QCategoryPowerFactor {
            get {
                return ResourceManager.GetString("QCategoryPowerFactor", resourceCulture);
            }
        }
        
        internal static string QCategorySystem {
            get {
                return ResourceManager.GetString("QCategorySystem", resourceCulture);
            }
        }
        
        internal static string QCategoryTHD {
            get {
                return ResourceManager.GetString("QCategoryTHD", resourceCulture);
            }
        }
        
        internal static string QCategoryUnsymmetry {
            get {
                return ResourceManager.GetString("QCategoryUnsymmetry", resourceCulture);
            }
        }
        
        internal static string QCategoryVoltage {
            get {
                return ResourceManager.GetString("QCategoryVoltage", resourceCulture);
            }
        }

        internal static string QSignNegative {
            get {
                return ResourceManager.GetString("QSignNegative", resourceCulture);
            }
        }
        
        internal static string QSignNone {
            get {
                return ResourceManager.GetString("QSignNone", resourceCulture);
            }
        }
        
        internal static string QSignPositive {
            get {
                return ResourceManager.GetString("QSignPositive", resourceCulture);
            }
        }
        
        internal static string QTypeActiveEnergy {
            get {
                return ResourceManager.GetString("QTypeActiveEnergy", resourceCulture);
            }
        }
        
        internal static string QTypeActiveEnergyNegative {
            get {
                return ResourceManager.GetString("QTypeActiveEnergyNegative", resourceCulture);
            }
        }
        
        internal static string QTypeActiveEnergyPositive {
            get {
                return ResourceManager.GetString("QTypeActiveEnergyPositive", resourceCulture);
            }
        }
        
        internal static string QTypeActivePower {
            get {
                return ResourceManager.GetString("QTypeActivePower", resourceCulture);
            }
        }
        
        internal static string QTypeActivePowerNegative {
            get {
                return ResourceManager.GetString("QTypeActivePowerNegative", resourceCulture);
            }
        }
        
        internal static string QTypeActivePowerPositive {
            get {
                return ResourceManager.GetString("QTypeActivePowerPositive", resourceCulture);
            }
        }
        
        internal static string QTypeAlarms {
            get {
                return ResourceManager.GetString("QTypeAlarms", resourceCulture);
            }
        }
        
        internal static string QTypeApparentEnergy {
            get {
                return ResourceManager.GetString("QTypeApparentEnergy", resourceCulture);
            }
        }
        
        internal static string QTypeApparentEnergyNegative {
            get {
                return ResourceManager.GetString("QTypeApparentEnergyNegative", resourceCulture);
            }
        }
        
        internal static string QTypeApparentEnergyPositive {
            get {
                return ResourceManager.GetString("QTypeApparentEnergyPositive", resourceCulture);
            }
        }
        
        internal static string QTypeApparentPower {
            get {
                return ResourceManager.GetString("QTypeApparentPower", resourceCulture);
            }
        }
        
        internal static string QTypeApparentPowerNegative {
            get {
                return ResourceManager.GetString("QTypeApparentPowerNegative", resourceCulture);
            }
        }
        
        internal static string QTypeApparentPowerPositive {
            get {
                return ResourceManager.GetString("QTypeApparentPowerPositive", resourceCulture);
            }
        }
        
        internal static string QTypeBatteryVoltage {
            get {
                return ResourceManager.GetString("QTypeBatteryVoltage", resourceCulture);
            }
        }
        
        internal static string QTypeCapacitance {
            get {
                return ResourceManager.GetString("QTypeCapacitance", resourceCulture);
            }
        }
        
        internal static string QTypeCurrent {
            get {
                return ResourceManager.GetString("QTypeCurrent", resourceCulture);
            }
        }
        
        internal static string QTypeCurrentCrestFactor {
            get {
                return ResourceManager.GetString("QTypeCurrentCrestFactor", resourceCulture);
            }
        }
        
        internal static string QTypeCurrentHarmonic {
            get {
                return ResourceManager.GetString("QTypeCurrentHarmonic", resourceCulture);
            }
        }
        
        internal static string QTypeCurrentInterHarmonic {
            get {
                return ResourceManager.GetString("QTypeCurrentInterHarmonic", resourceCulture);
            }
        }
        
        internal static string QTypeCurrentMaxPeak {
            get {
                return ResourceManager.GetString("QTypeCurrentMaxPeak", resourceCulture);
            }
        }
        
        internal static string QTypeCurrentMaxPeakRmsSincePeakReset {
            get {
                return ResourceManager.GetString("QTypeCurrentMaxPeakRmsSincePeakReset", resourceCulture);
            }
        }
        
        internal static string QTypeCurrentMaxRmsSincePeakReset {
            get {
                return ResourceManager.GetString("QTypeCurrentMaxRmsSincePeakReset", resourceCulture);
            }
        }
        
        internal static string QTypeCurrentMinPeak {
            get {
                return ResourceManager.GetString("QTypeCurrentMinPeak", resourceCulture);
            }
        }
        
        internal static string QTypeCurrentMinRmsSincePeakReset {
            get {
                return ResourceManager.GetString("QTypeCurrentMinRmsSincePeakReset", resourceCulture);
            }
        }
        
        internal static string QTypeCurrentRelatedCustomQuantity {
            get {
                return ResourceManager.GetString("QTypeCurrentRelatedCustomQuantity", resourceCulture);
            }
        }
        
        internal static string QTypeCurrentSymmetry {
            get {
                return ResourceManager.GetString("QTypeCurrentSymmetry", resourceCulture);
            }
        }
        
        internal static string QTypeCurrentSymmetryNegative {
            get {
                return ResourceManager.GetString("QTypeCurrentSymmetryNegative", resourceCulture);
            }
        }
        
        internal static string QTypeCurrentSymmetryPositive {
            get {
                return ResourceManager.GetString("QTypeCurrentSymmetryPositive", resourceCulture);
            }
        }
        
        internal static string QTypeCurrentSymmetryZero {
            get {
                return ResourceManager.GetString("QTypeCurrentSymmetryZero", resourceCulture);
            }
        }
        
        internal static string QTypeCurrentTDD {
            get {
                return ResourceManager.GetString("QTypeCurrentTDD", resourceCulture);
            }
        }
        
        internal static string QTypeCurrentTHD {
            get {
                return ResourceManager.GetString("QTypeCurrentTHD", resourceCulture);
            }
        }
        
        internal static string QTypeCurrentUnsymmetry {
            get {
                return ResourceManager.GetString("QTypeCurrentUnsymmetry", resourceCulture);
            }
        }
        
        internal static string QTypeCurrentUnsymmetryNegative {
            get {
                return ResourceManager.GetString("QTypeCurrentUnsymmetryNegative", resourceCulture);
            }
        }
        
        internal static string QTypeCurrentUnsymmetryPositive {
            get {
                return ResourceManager.GetString("QTypeCurrentUnsymmetryPositive", resourceCulture);
            }
        }
        
        internal static string QTypeCurrentUnsymmetryZero {
            get {
                return ResourceManager.GetString("QTypeCurrentUnsymmetryZero", resourceCulture);
            }
        }
        
        internal static string QTypeDateTime {
            get {
                return ResourceManager.GetString("QTypeDateTime", resourceCulture);
            }
        }
        
        internal static string QTypeDisplacementFactor {
            get {
                return ResourceManager.GetString("QTypeDisplacementFactor", resourceCulture);
            }
        }
        
        internal static string QTypeDisplacementFactorCapacitive {
            get {
                return ResourceManager.GetString("QTypeDisplacementFactorCapacitive", resourceCulture);
            }
        }
        
        internal static string QTypeDisplacementFactorCapacitiveNegative {
            get {
                return ResourceManager.GetString("QTypeDisplacementFactorCapacitiveNegative", resourceCulture);
            }
        }
        
        internal static string QTypeDisplacementFactorCapacitivePositive {
            get {
                return ResourceManager.GetString("QTypeDisplacementFactorCapacitivePositive", resourceCulture);
            }
        }
        
        internal static string QTypeDisplacementFactorInductive {
            get {
                return ResourceManager.GetString("QTypeDisplacementFactorInductive", resourceCulture);
            }
        }
        
        internal static string QTypeDisplacementFactorInductiveNegative {
            get {
                return ResourceManager.GetString("QTypeDisplacementFactorInductiveNegative", resourceCulture);
            }
        }
        
        internal static string QTypeDisplacementFactorInductivePositive {
            get {
                return ResourceManager.GetString("QTypeDisplacementFactorInductivePositive", resourceCulture);
            }
        }
        
        internal static string QTypeEvents {
            get {
                return ResourceManager.GetString("QTypeEvents", resourceCulture);
            }
        }
        
        internal static string QTypeFlickerFlags {
            get {
                return ResourceManager.GetString("QTypeFlickerFlags", resourceCulture);
            }
        }
        
        internal static string QTypeFlickerPLT {
            get {
                return ResourceManager.GetString("QTypeFlickerPLT", resourceCulture);
            }
        }
        
        internal static string QTypeFlickerPST {
            get {
                return ResourceManager.GetString("QTypeFlickerPST", resourceCulture);
            }
        }
        
        internal static string QTypeFlickerPST1min {
            get {
                return ResourceManager.GetString("QTypeFlickerPST1min", resourceCulture);
            }
        }
        
        internal static string QTypeFrequency {
            get {
                return ResourceManager.GetString("QTypeFrequency", resourceCulture);
            }
        }
        
        internal static string QTypeFrequency10s {
            get {
                return ResourceManager.GetString("QTypeFrequency10s", resourceCulture);
            }
        }
        
        internal static string QTypeFrequency10sDetailed {
            get {
                return ResourceManager.GetString("QTypeFrequency10sDetailed", resourceCulture);
            }
        }
        
        internal static string QTypeIpFlags {
            get {
                return ResourceManager.GetString("QTypeIpFlags", resourceCulture);
            }
        }
        
        internal static string QTypeMultipleHarmonicsAnalysis {
            get {
                return ResourceManager.GetString("QTypeMultipleHarmonicsAnalysis", resourceCulture);
            }
        }
        
        internal static string QTypeNone {
            get {
                return ResourceManager.GetString("QTypeNone", resourceCulture);
            }
        }
        
        internal static string QTypePowerFactor {
            get {
                return ResourceManager.GetString("QTypePowerFactor", resourceCulture);
            }
        }
        
        internal static string QTypePowerFactorCapacitive {
            get {
                return ResourceManager.GetString("QTypePowerFactorCapacitive", resourceCulture);
            }
        }
        
        internal static string QTypePowerFactorCapacitiveNegative {
            get {
                return ResourceManager.GetString("QTypePowerFactorCapacitiveNegative", resourceCulture);
            }
        }
        
        internal static string QTypePowerFactorCapacitivePositive {
            get {
                return ResourceManager.GetString("QTypePowerFactorCapacitivePositive", resourceCulture);
            }
        }
        
        internal static string QTypePowerFactorInductive {
            get {
                return ResourceManager.GetString("QTypePowerFactorInductive", resourceCulture);
            }
        }
        
        internal static string QTypePowerFactorInductiveNegative {
            get {
                return ResourceManager.GetString("QTypePowerFactorInductiveNegative", resourceCulture);
            }
        }
        
        internal static string QTypePowerFactorInductivePositive {
            get {
                return ResourceManager.GetString("QTypePowerFactorInductivePositive", resourceCulture);
            }
        }
        
        internal static string QTypeReactiveEnergy {
            get {
                return ResourceManager.GetString("QTypeReactiveEnergy", resourceCulture);
            }
        }
        
        internal static string QTypeReactiveEnergyCapacitiveNegative {
            get {
                return ResourceManager.GetString("QTypeReactiveEnergyCapacitiveNegative", resourceCulture);
            }
        }
        
        internal static string QTypeReactiveEnergyCapacitivePositive {
            get {
                return ResourceManager.GetString("QTypeReactiveEnergyCapacitivePositive", resourceCulture);
            }
        }
        
        internal static string QTypeReactiveEnergyInductiveNegative {
            get {
                return ResourceManager.GetString("QTypeReactiveEnergyInductiveNegative", resourceCulture);
            }
        }
        
        internal static string QTypeReactiveEnergyInductivePositive {
            get {
                return ResourceManager.GetString("QTypeReactiveEnergyInductivePositive", resourceCulture);
            }
        }
        
        internal static string QTypeReactivePower {
            get {
                return ResourceManager.GetString("QTypeReactivePower", resourceCulture);
            }
        }
        
        internal static string QTypeReactivePowerCapacitiveNegative {
            get {
                return ResourceManager.GetString("QTypeReactivePowerCapacitiveNegative", resourceCulture);
            }
        }
        
        internal static string QTypeReactivePowerCapacitivePositive {
            get {
                return ResourceManager.GetString("QTypeReactivePowerCapacitivePositive", resourceCulture);
            }
        }
        
        internal static string QTypeReactivePowerInductiveNegative {
            get {
                return ResourceManager.GetString("QTypeReactivePowerInductiveNegative", resourceCulture);
            }
        }
        
        internal static string QTypeReactivePowerInductivePositive {
            get {
                return ResourceManager.GetString("QTypeReactivePowerInductivePositive", resourceCulture);
            }
        }
        
        internal static string QTypeSignaling {
            get {
                return ResourceManager.GetString("QTypeSignaling", resourceCulture);
            }
        }
        
        internal static string QTypeSymbolActiveEnergy {
            get {
                return ResourceManager.GetString("QTypeSymbolActiveEnergy", resourceCulture);
            }
        }
        
        internal static string QTypeSymbolActiveEnergyNegative {
            get {
                return ResourceManager.GetString("QTypeSymbolActiveEnergyNegative", resourceCulture);
            }
        }
        
        internal static string QTypeSymbolActiveEnergyPositive {
            get {
                return ResourceManager.GetString("QTypeSymbolActiveEnergyPositive", resourceCulture);
            }
        }
        
        internal static string QTypeSymbolActivePower {
            get {
                return ResourceManager.GetString("QTypeSymbolActivePower", resourceCulture);
            }
        }
        
        internal static string QTypeSymbolActivePowerNegative {
            get {
                return ResourceManager.GetString("QTypeSymbolActivePowerNegative", resourceCulture);
            }
        }
        
        internal static string QTypeSymbolActivePowerPositive {
            get {
                return ResourceManager.GetString("QTypeSymbolActivePowerPositive", resourceCulture);
            }
        }
        
        internal static string QTypeSymbolAlarms {
            get {
                return ResourceManager.GetString("QTypeSymbolAlarms", resourceCulture);
            }
        }
        
        internal static string QTypeSymbolApparentEnergy {
            get {
                return ResourceManager.GetString("QTypeSymbolApparentEnergy", resourceCulture);
            }
        }
        
        internal static string QTypeSymbolApparentEnergyNegative {
            get {
                return ResourceManager.GetString("QTypeSymbolApparentEnergyNegative", resourceCulture);
            }
        }
        
        internal static string QTypeSymbolApparentEnergyPositive {
            get {
                return ResourceManager.GetString("QTypeSymbolApparentEnergyPositive", resourceCulture);
            }
        }
        
        internal static string QTypeSymbolApparentPower {
            get {
                return ResourceManager.GetString("QTypeSymbolApparentPower", resourceCulture);
            }
        }
        
        internal static string QTypeSymbolApparentPowerNegative {
            get {
                return ResourceManager.GetString("QTypeSymbolApparentPowerNegative", resourceCulture);
            }
        }
        
        internal static string QTypeSymbolApparentPowerPositive {
            get {
                return ResourceManager.GetString("QTypeSymbolApparentPowerPositive", resourceCulture);
            }
        }
        
        internal static string QTypeSymbolBatteryVoltage {
            get {
                return ResourceManager.GetString("QTypeSymbolBatteryVoltage", resourceCulture);
            }
        }
        
        internal static string QTypeSymbolCapacitance {
            get {
                return ResourceManager.GetString("QTypeSymbolCapacitance", resourceCulture);
            }
        }
        
        internal static string QTypeSymbolCurrent {
            get {
                return ResourceManager.GetString("QTypeSymbolCurrent", resourceCulture);
            }
        }
        
        internal static string QTypeSymbolCurrentCrestFactor {
            get {
                return ResourceManager.GetString("QTypeSymbolCurrentCrestFactor", resourceCulture);
            }
        }
        
        internal static string QTypeSymbolCurrentHarmonic {
            get {
                return ResourceManager.GetString("QTypeSymbolCurrentHarmonic", resourceCulture);
            }
        }
        
        internal static string QTypeSymbolCurrentInterHarmonic {
            get {
                return ResourceManager.GetString("QTypeSymbolCurrentInterHarmonic", resourceCulture);
            }
        }
        
        internal static string QTypeSymbolCurrentMaxPeak {
            get {
                return ResourceManager.GetString("QTypeSymbolCurrentMaxPeak", resourceCulture);
            }
        }
        
        internal static string QTypeSymbolCurrentMaxPeakRmsSincePeakReset {
            get {
                return ResourceManager.GetString("QTypeSymbolCurrentMaxPeakRmsSincePeakReset", resourceCulture);
            }
        }
        
        internal static string QTypeSymbolCurrentMaxRmsSincePeakReset {
            get {
                return ResourceManager.GetString("QTypeSymbolCurrentMaxRmsSincePeakReset", resourceCulture);
            }
        }
        
        internal static string QTypeSymbolCurrentMinPeak {
            get {
                return ResourceManager.GetString("QTypeSymbolCurrentMinPeak", resourceCulture);
            }
        }
        
        internal static string QTypeSymbolCurrentMinRmsSincePeakReset {
            get {
                return ResourceManager.GetString("QTypeSymbolCurrentMinRmsSincePeakReset", resourceCulture);
            }
        }
        
        internal static string QTypeSymbolCurrentRelatedCustomQuantity {
            get {
                return ResourceManager.GetString("QTypeSymbolCurrentRelatedCustomQuantity", resourceCulture);
            }
        }
        
        internal static string QTypeSymbolCurrentSymmetry {
            get {
                return ResourceManager.GetString("QTypeSymbolCurrentSymmetry", resourceCulture);
            }
        }
        
        internal static string QTypeSymbolCurrentSymmetryNegative {
            get {
                return ResourceManager.GetString("QTypeSymbolCurrentSymmetryNegative", resourceCulture);
            }
        }
        
        internal static string QTypeSymbolCurrentSymmetryPositive {
            get {
                return ResourceManager.GetString("QTypeSymbolCurrentSymmetryPositive", resourceCulture);
            }
        }
        
        internal static string QTypeSymbolCurrentSymmetryZero {
            get {
                return ResourceManager.GetString("QTypeSymbolCurrentSymmetryZero", resourceCulture);
            }
        }
        
        internal static string QTypeSymbolCurrentTDD {
            get {
                return ResourceManager.GetString("QTypeSymbolCurrentTDD", resourceCulture);
            }
        }
        
        internal static string QTypeSymbolCurrentTHD {
            get {
                return ResourceManager.GetString("QTypeSymbolCurrentTHD", resourceCulture);
            }
        }
        
        internal static string QTypeSymbolCurrentUnsymmetry {
            get {
                return ResourceManager.GetString("QTypeSymbolCurrentUnsymmetry", resourceCulture);
            }
        }
        
        internal static string QTypeSymbolCurrentUnsymmetryNegative {
            get {
                return ResourceManager.GetString("QTypeSymbolCurrentUnsymmetryNegative", resourceCulture);
            }
        }
        
        internal static string QTypeSymbolCurrentUnsymmetryPositive {
            get {
                return ResourceManager.GetString("QTypeSymbolCurrentUnsymmetryPositive", resourceCulture);
            }
        }
        
        internal static string QTypeSymbolCurrentUnsymmetryZero {
            get {
                return ResourceManager.GetString("QTypeSymbolCurrentUnsymmetryZero", resourceCulture);
            }
        }
        
        internal static string QTypeSymbolDateTime {
            get {
                return ResourceManager.GetString("QTypeSymbolDateTime", resourceCulture);
            }
        }
        
        internal static string QTypeSymbolDisplacementFactor {
            get {
                return ResourceManager.GetString("QTypeSymbolDisplacementFactor", resourceCulture);
            }
        }
        
        internal static string QTypeSymbolDisplacementFactorCapacitive {
            get {
                return ResourceManager.GetString("QTypeSymbolDisplacementFactorCapacitive", resourceCulture);
            }
        }
        
        internal static string QTypeSymbolDisplacementFactorCapacitiveNegative {
            get {
                return ResourceManager.GetString("QTypeSymbolDisplacementFactorCapacitiveNegative", resourceCulture);
            }
        }
        
        internal static string QTypeSymbolDisplacementFactorCapacitivePositive {
            get {
                return ResourceManager.GetString("QTypeSymbolDisplacementFactorCapacitivePositive", resourceCulture);
            }
        }
        
        internal static string QTypeSymbolDisplacementFactorInductive {
            get {
                return ResourceManager.GetString("QTypeSymbolDisplacementFactorInductive", resourceCulture);
            }
        }
        
        internal static string QTypeSymbolDisplacementFactorInductiveNegative {
            get {
                return ResourceManager.GetString("QTypeSymbolDisplacementFactorInductiveNegative", resourceCulture);
            }
        }
        
        internal static string QTypeSymbolDisplacementFactorInductivePositive {
            get {
                return ResourceManager.GetString("QTypeSymbolDisplacementFactorInductivePositive", resourceCulture);
            }
        }
        
        internal static string QTypeSymbolEvents {
            get {
                return ResourceManager.GetString("QTypeSymbolEvents", resourceCulture);
            }
        }
        
        internal static string QTypeSymbolFlickerFlags {
            get {
                return ResourceManager.GetString("QTypeSymbolFlickerFlags", resourceCulture);
            }
        }
        
        internal static string QTypeSymbolFlickerPLT {
            get {
                return ResourceManager.GetString("QTypeSymbolFlickerPLT", resourceCulture);
            }
        }
        
        internal static string QTypeSymbolFlickerPST {
            get {
                return ResourceManager.GetString("QTypeSymbolFlickerPST", resourceCulture);
            }
        }
        
        internal static string QTypeSymbolFlickerPST1min {
            get {
                return ResourceManager.GetString("QTypeSymbolFlickerPST1min", resourceCulture);
            }
        }
        
        internal static string QTypeSymbolFrequency {
            get {
                return ResourceManager.GetString("QTypeSymbolFrequency", resourceCulture);
            }
        }
        
        internal static string QTypeSymbolFrequency10s {
            get {
                return ResourceManager.GetString("QTypeSymbolFrequency10s", resourceCulture);
            }
        }
        
        internal static string QTypeSymbolFrequency10sDetailed {
            get {
                return ResourceManager.GetString("QTypeSymbolFrequency10sDetailed", resourceCulture);
            }
        }
        
        internal static string QTypeSymbolIpFlags {
            get {
                return ResourceManager.GetString("QTypeSymbolIpFlags", resourceCulture);
            }
        }
        
        internal static string QTypeSymbolLineVoltage {
            get {
                return ResourceManager.GetString("QTypeSymbolLineVoltage", resourceCulture);
            }
        }
        
        internal static string QTypeSymbolLineVoltageCrestFactor {
            get {
                return ResourceManager.GetString("QTypeSymbolLineVoltageCrestFactor", resourceCulture);
            }
        }
        
        internal static string QTypeSymbolLineVoltageHarmonic {
            get {
                return ResourceManager.GetString("QTypeSymbolLineVoltageHarmonic", resourceCulture);
            }
        }
        
        internal static string QTypeSymbolLineVoltageMaxPeak {
            get {
                return ResourceManager.GetString("QTypeSymbolLineVoltageMaxPeak", resourceCulture);
            }
        }
        
        internal static string QTypeSymbolLineVoltageMinPeak {
            get {
                return ResourceManager.GetString("QTypeSymbolLineVoltageMinPeak", resourceCulture);
            }
        }
        
        internal static string QTypeSymbolLineVoltageTHD {
            get {
                return ResourceManager.GetString("QTypeSymbolLineVoltageTHD", resourceCulture);
            }
        }
        
        internal static string QTypeSymbolMultipleHarmonicsAnalysis {
            get {
                return ResourceManager.GetString("QTypeSymbolMultipleHarmonicsAnalysis", resourceCulture);
            }
        }
        
        internal static string QTypeSymbolNone {
            get {
                return ResourceManager.GetString("QTypeSymbolNone", resourceCulture);
            }
        }
        
        internal static string QTypeSymbolPowerFactor {
            get {
                return ResourceManager.GetString("QTypeSymbolPowerFactor", resourceCulture);
            }
        }
        
        internal static string QTypeSymbolPowerFactorCapacitive {
            get {
                return ResourceManager.GetString("QTypeSymbolPowerFactorCapacitive", resourceCulture);
            }
        }
        
        internal static string QTypeSymbolPowerFactorCapacitiveNegative {
            get {
                return ResourceManager.GetString("QTypeSymbolPowerFactorCapacitiveNegative", resourceCulture);
            }
        }
        
        internal static string QTypeSymbolPowerFactorCapacitivePositive {
            get {
                return ResourceManager.GetString("QTypeSymbolPowerFactorCapacitivePositive", resourceCulture);
            }
        }
        
        internal static string QTypeSymbolPowerFactorInductive {
            get {
                return ResourceManager.GetString("QTypeSymbolPowerFactorInductive", resourceCulture);
            }
        }
        
        internal static string QTypeSymbolPowerFactorInductiveNegative {
            get {
                return ResourceManager.GetString("QTypeSymbolPowerFactorInductiveNegative", resourceCulture);
            }
        }
        
        internal static string QTypeSymbolPowerFactorInductivePositive {
            get {
                return ResourceManager.GetString("QTypeSymbolPowerFactorInductivePositive", resourceCulture);
            }
        }
        
        internal static string QTypeSymbolReactiveEnergy {
            get {
                return ResourceManager.GetString("QTypeSymbolReactiveEnergy", resourceCulture);
            }
        }
        
        internal static string QTypeSymbolReactiveEnergyCapacitiveNegative {
            get {
                return ResourceManager.GetString("QTypeSymbolReactiveEnergyCapacitiveNegative", resourceCulture);
            }
        }
        
        internal static string QTypeSymbolReactiveEnergyCapacitivePositive {
            get {
                return ResourceManager.GetString("QTypeSymbolReactiveEnergyCapacitivePositive", resourceCulture);
            }
        }
        
        internal static string QTypeSymbolReactiveEnergyInductiveNegative {
            get {
                return ResourceManager.GetString("QTypeSymbolReactiveEnergyInductiveNegative", resourceCulture);
            }
        }
        
        internal static string QTypeSymbolReactiveEnergyInductivePositive {
            get {
                return ResourceManager.GetString("QTypeSymbolReactiveEnergyInductivePositive", resourceCulture);
            }
        }
        
        internal static string QTypeSymbolReactivePower {
            get {
                return ResourceManager.GetString("QTypeSymbolReactivePower", resourceCulture);
            }
        }
        
        internal static string QTypeSymbolReactivePowerCapacitiveNegative {
            get {
                return ResourceManager.GetString("QTypeSymbolReactivePowerCapacitiveNegative", resourceCulture);
            }
        }
        
        internal static string QTypeSymbolReactivePowerCapacitivePositive {
            get {
                return ResourceManager.GetString("QTypeSymbolReactivePowerCapacitivePositive", resourceCulture);
            }
        }
        
        internal static string QTypeSymbolReactivePowerInductiveNegative {
            get {
                return ResourceManager.GetString("QTypeSymbolReactivePowerInductiveNegative", resourceCulture);
            }
        }
        
        internal static string QTypeSymbolReactivePowerInductivePositive {
            get {
                return ResourceManager.GetString("QTypeSymbolReactivePowerInductivePositive", resourceCulture);
            }
        }
        
        internal static string QTypeSymbolSignaling {
            get {
                return ResourceManager.GetString("QTypeSymbolSignaling", resourceCulture);
            }
        }
        
        internal static string QTypeSymbolTemperature {
            get {
                return ResourceManager.GetString("QTypeSymbolTemperature", resourceCulture);
            }
        }
        
        internal static string QTypeSymbolUnknown {
            get {
                return ResourceManager.GetString("QTypeSymbolUnknown", resourceCulture);
            }
        }
        
        internal static string QTypeSymbolVoltage {
            get {
                return ResourceManager.GetString("QTypeSymbolVoltage", resourceCulture);
            }
        }
    }
}
