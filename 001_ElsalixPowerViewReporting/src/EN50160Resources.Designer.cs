namespace Elsalix.PowerView.Reporting {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class EN50160Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal EN50160Resources() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Elsalix.PowerView.Reporting.EN50160Resources", typeof(EN50160Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string _100OfInteWeek {
            get {
                return ResourceManager.GetString("_100OfInteWeek", resourceCulture);
            }
        }
        
        internal static string _100T5000 {
            get {
                return ResourceManager.GetString("_100T5000", resourceCulture);
            }
        }
        
        internal static string _10T200 {
            get {
                return ResourceManager.GetString("_10T200", resourceCulture);
            }
        }
        
        internal static string _10T500 {
            get {
                return ResourceManager.GetString("_10T500", resourceCulture);
            }
        }
        
        internal static string _120U110 {
            get {
                return ResourceManager.GetString("_120U110", resourceCulture);
            }
        }
        
        internal static string _15V {
            get {
                return ResourceManager.GetString("_15V", resourceCulture);
            }
        }
        
        internal static string _1952530VLN {
            get {
                return ResourceManager.GetString("_1952530VLN", resourceCulture);
            }
        }
        
        internal static string _200T500 {
            get {
                return ResourceManager.GetString("_200T500", resourceCulture);
            }
        }
        
        internal static string _2072530VLN {
            get {
                return ResourceManager.GetString("_2072530VLN", resourceCulture);
            }
        }
        
        internal static string _25V {
            get {
                return ResourceManager.GetString("_25V", resourceCulture);
            }
        }
        
        internal static string _40U4 {
            get {
                return ResourceManager.GetString("_40U4", resourceCulture);
            }
        }
        
        internal static string _470520Hz {
            get {
                return ResourceManager.GetString("_470520Hz", resourceCulture);
            }
        }
        
        internal static string _495505Hz {
            get {
                return ResourceManager.GetString("_495505Hz", resourceCulture);
            }
        }
        
        internal static string _500T1000 {
            get {
                return ResourceManager.GetString("_500T1000", resourceCulture);
            }
        }
        
        internal static string _500T5000 {
            get {
                return ResourceManager.GetString("_500T5000", resourceCulture);
            }
        }
        
        internal static string _500T6000 {
            get {
                return ResourceManager.GetString("_500T6000", resourceCulture);
            }
        }
        
        internal static string _70U40 {
            get {
                return ResourceManager.GetString("_70U40", resourceCulture);
            }
        }
        
        internal static string _80U70 {
            get {
                return ResourceManager.GetString("_80U70", resourceCulture);
            }
        }
        
        internal static string _90U80 {
            get {
                return ResourceManager.GetString("_90U80", resourceCulture);
            }
        }
        
        internal static string _995OfInteWeek {
            get {
                return ResourceManager.GetString("_995OfInteWeek", resourceCulture);
            }
        }
        
        internal static string _99OfEachDay {
            get {
                return ResourceManager.GetString("_99OfEachDay", resourceCulture);
            }
        }
        
        internal static string AddiEqui {
            get {
                return ResourceManager.GetString("AddiEqui", resourceCulture);
            }
        }
        
        internal static string Address {
            get {
                return ResourceManager.GetString("Address", resourceCulture);
            }
        }
        
        internal static string Aggregation {
            get {
                return ResourceManager.GetString("Aggregation", resourceCulture);
            }
        }
        
        internal static string Client {
            get {
                return ResourceManager.GetString("Client", resourceCulture);
            }
        }
        
        internal static string Company {
            get {
                return ResourceManager.GetString("Company", resourceCulture);
            }
        }
        
        internal static string Connection {
            get {
                return ResourceManager.GetString("Connection", resourceCulture);
            }
        }
        
        internal static string Criteria {
            get {
                return ResourceManager.GetString("Criteria", resourceCulture);
            }
        }
        
        internal static string CurrClam {
            get {
                return ResourceManager.GetString("CurrClam", resourceCulture);
            }
        }
        
        internal static string Dips {
            get {
                return ResourceManager.GetString("Dips", resourceCulture);
            }
        }
        
        internal static string DipThre {
            get {
                return ResourceManager.GetString("DipThre", resourceCulture);
            }
        }
        
        internal static string DuraMs {
            get {
                return ResourceManager.GetString("DuraMs", resourceCulture);
            }
        }
        
        internal static string DuraS {
            get {
                return ResourceManager.GetString("DuraS", resourceCulture);
            }
        }
        
        internal static string Duration {
            get {
                return ResourceManager.GetString("Duration", resourceCulture);
            }
        }
        
        internal static string EffeMeasPeri {
            get {
                return ResourceManager.GetString("EffeMeasPeri", resourceCulture);
            }
        }
        
        internal static string Email {
            get {
                return ResourceManager.GetString("Email", resourceCulture);
            }
        }
        
        internal static string EN5016Limi {
            get {
                return ResourceManager.GetString("EN5016Limi", resourceCulture);
            }
        }
        
        internal static string EN5016Repo {
            get {
                return ResourceManager.GetString("EN5016Repo", resourceCulture);
            }
        }
        
        internal static string EN5016Stan {
            get {
                return ResourceManager.GetString("EN5016Stan", resourceCulture);
            }
        }
        
        internal static string EN50CompSumm {
            get {
                return ResourceManager.GetString("EN50CompSumm", resourceCulture);
            }
        }
        
        internal static string FirmVers {
            get {
                return ResourceManager.GetString("FirmVers", resourceCulture);
            }
        }
        
        internal static string FlagData {
            get {
                return ResourceManager.GetString("FlagData", resourceCulture);
            }
        }
        
        internal static string FlicForAllChan {
            get {
                return ResourceManager.GetString("FlicForAllChan", resourceCulture);
            }
        }
        
        internal static string FlicSeve {
            get {
                return ResourceManager.GetString("FlicSeve", resourceCulture);
            }
        }
        
        internal static string FlicSeve1 {
            get {
                return ResourceManager.GetString("FlicSeve1", resourceCulture);
            }
        }
        
        internal static string FreqGrap {
            get {
                return ResourceManager.GetString("FreqGrap", resourceCulture);
            }
        }
        
        internal static string Harmonic {
            get {
                return ResourceManager.GetString("Harmonic", resourceCulture);
            }
        }
        
        internal static string HarmVolt {
            get {
                return ResourceManager.GetString("HarmVolt", resourceCulture);
            }
        }
        
        internal static string HarmVolt1 {
            get {
                return ResourceManager.GetString("HarmVolt1", resourceCulture);
            }
        }
        
        internal static string HystVolt {
            get {
                return ResourceManager.GetString("HystVolt", resourceCulture);
            }
        }
        
        internal static string InstName {
            get {
                return ResourceManager.GetString("InstName", resourceCulture);
            }
        }
        
        internal static string Instrument {
            get {
                return ResourceManager.GetString("Instrument", resourceCulture);
            }
        }
        
        internal static string Interharmonic {
            get {
                return ResourceManager.GetString("Interharmonic", resourceCulture);
            }
        }
        
        internal static string Interrupts {
            get {
                return ResourceManager.GetString("Interrupts", resourceCulture);
            }
        }
        
        internal static string InterruptsMeasQuantity {
            get {
                return ResourceManager.GetString("InterruptsMeasQuantity", resourceCulture);
            }
        }
        
        internal static string Interval {
            get {
                return ResourceManager.GetString("Interval", resourceCulture);
            }
        }
        
        internal static string InteThre {
            get {
                return ResourceManager.GetString("InteThre", resourceCulture);
            }
        }
        
        internal static string InteVolt {
            get {
                return ResourceManager.GetString("InteVolt", resourceCulture);
            }
        }
        
        internal static string InteVolt1 {
            get {
                return ResourceManager.GetString("InteVolt1", resourceCulture);
            }
        }
        
        internal static string ITICOrCBMEGrap {
            get {
                return ResourceManager.GetString("ITICOrCBMEGrap", resourceCulture);
            }
        }
        
        internal static string L1 {
            get {
                return ResourceManager.GetString("L1", resourceCulture);
            }
        }
        
        internal static string L2 {
            get {
                return ResourceManager.GetString("L2", resourceCulture);
            }
        }
        
        internal static string L3 {
            get {
                return ResourceManager.GetString("L3", resourceCulture);
            }
        }
        
        internal static string LInterHarmonicRowL2Value {
            get {
                return ResourceManager.GetString("LInterHarmonicRowL2Value", resourceCulture);
            }
        }
        
        internal static string LInterHarmonicRowL3Value {
            get {
                return ResourceManager.GetString("LInterHarmonicRowL3Value", resourceCulture);
            }
        }
        
        internal static string LLVoltGrapWith {
            get {
                return ResourceManager.GetString("LLVoltGrapWith", resourceCulture);
            }
        }
        
        internal static string LNVoltGrapWith {
            get {
                return ResourceManager.GetString("LNVoltGrapWith", resourceCulture);
            }
        }
        
        internal static string Manufacturer {
            get {
                return ResourceManager.GetString("Manufacturer", resourceCulture);
            }
        }
        
        internal static string MeasMeth {
            get {
                return ResourceManager.GetString("MeasMeth", resourceCulture);
            }
        }
        
        internal static string MeasQuan {
            get {
                return ResourceManager.GetString("MeasQuan", resourceCulture);
            }
        }
        
        internal static string Measured {
            get {
                return ResourceManager.GetString("Measured", resourceCulture);
            }
        }
        
        internal static string Measurement {
            get {
                return ResourceManager.GetString("Measurement", resourceCulture);
            }
        }
        
        internal static string Name {
            get {
                return ResourceManager.GetString("Name", resourceCulture);
            }
        }
        
        internal static string NomiFreq {
            get {
                return ResourceManager.GetString("NomiFreq", resourceCulture);
            }
        }
        
        internal static string NomiVolt {
            get {
                return ResourceManager.GetString("NomiVolt", resourceCulture);
            }
        }
        
        internal static string NomiVoltFreq {
            get {
                return ResourceManager.GetString("NomiVoltFreq", resourceCulture);
            }
        }
        
        internal static string Objective {
            get {
                return ResourceManager.GetString("Objective", resourceCulture);
            }
        }
        
        internal static string OperCond {
            get {
                return ResourceManager.GetString("OperCond", resourceCulture);
            }
        }
        
        internal static string OperName {
            get {
                return ResourceManager.GetString("OperName", resourceCulture);
            }
        }
        
        internal static string Phone {
            get {
                return ResourceManager.GetString("Phone", resourceCulture);
            }
        }
        
        internal static string PoweFreq {
            get {
                return ResourceManager.GetString("PoweFreq", resourceCulture);
            }
        }
        
        internal static string Requirement {
            get {
                return ResourceManager.GetString("Requirement", resourceCulture);
            }
        }
        
        internal static string Requirements {
            get {
                return ResourceManager.GetString("Requirements", resourceCulture);
            }
        }
        
        internal static string ResiVolt {
            get {
                return ResourceManager.GetString("ResiVolt", resourceCulture);
            }
        }
        
        internal static string Sect421 {
            get {
                return ResourceManager.GetString("Sect421", resourceCulture);
            }
        }
        
        internal static string Sect422 {
            get {
                return ResourceManager.GetString("Sect422", resourceCulture);
            }
        }
        
        internal static string Sect4232 {
            get {
                return ResourceManager.GetString("Sect4232", resourceCulture);
            }
        }
        
        internal static string Sect424 {
            get {
                return ResourceManager.GetString("Sect424", resourceCulture);
            }
        }
        
        internal static string Sect425 {
            get {
                return ResourceManager.GetString("Sect425", resourceCulture);
            }
        }
        
        internal static string Sect426Info {
            get {
                return ResourceManager.GetString("Sect426Info", resourceCulture);
            }
        }
        
        internal static string Sect427 {
            get {
                return ResourceManager.GetString("Sect427", resourceCulture);
            }
        }
        
        internal static string Sect4324 {
            get {
                return ResourceManager.GetString("Sect4324", resourceCulture);
            }
        }
        
        internal static string Sect4325 {
            get {
                return ResourceManager.GetString("Sect4325", resourceCulture);
            }
        }
        
        internal static string SeriNumb {
            get {
                return ResourceManager.GetString("SeriNumb", resourceCulture);
            }
        }
        
        internal static string Signalling {
            get {
                return ResourceManager.GetString("Signalling", resourceCulture);
            }
        }
        
        internal static string SiteDesc {
            get {
                return ResourceManager.GetString("SiteDesc", resourceCulture);
            }
        }
        
        internal static string SitePict {
            get {
                return ResourceManager.GetString("SitePict", resourceCulture);
            }
        }
        
        internal static string StarTime {
            get {
                return ResourceManager.GetString("StarTime", resourceCulture);
            }
        }
        
        internal static string Status {
            get {
                return ResourceManager.GetString("Status", resourceCulture);
            }
        }
        
        internal static string StopTime {
            get {
                return ResourceManager.GetString("StopTime", resourceCulture);
            }
        }
        
        internal static string SuppVoltVari {
            get {
                return ResourceManager.GetString("SuppVoltVari", resourceCulture);
            }
        }
        
        internal static string Swells {
            get {
                return ResourceManager.GetString("Swells", resourceCulture);
            }
        }
        
        internal static string SwelVolt {
            get {
                return ResourceManager.GetString("SwelVolt", resourceCulture);
            }
        }
        
        internal static string T2 {
            get {
                return ResourceManager.GetString("T2", resourceCulture);
            }
        }
        
        internal static string T3 {
            get {
                return ResourceManager.GetString("T3", resourceCulture);
            }
        }
        
        internal static string TuNestTrebDa {
            get {
                return ResourceManager.GetString("TuNestTrebDa", resourceCulture);
            }
        }
        
        internal static string U2 {
            get {
                return ResourceManager.GetString("U2", resourceCulture);
            }
        }
        
        internal static string U5 {
            get {
                return ResourceManager.GetString("U5", resourceCulture);
            }
        }
        
        internal static string UnblUGrap {
            get {
                return ResourceManager.GetString("UnblUGrap", resourceCulture);
            }
        }
        
        internal static string UU120 {
            get {
                return ResourceManager.GetString("UU120", resourceCulture);
            }
        }
        
        internal static string VoltSignAt224 {
            get {
                return ResourceManager.GetString("VoltSignAt224", resourceCulture);
            }
        }
        
        internal static string VoltSignAt256 {
            get {
                return ResourceManager.GetString("VoltSignAt256", resourceCulture);
            }
        }
        
        internal static string VoltUnba {
            get {
                return ResourceManager.GetString("VoltUnba", resourceCulture);
            }
        }
    }
}
