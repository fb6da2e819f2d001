/*
 * Supplies localized report strings to the Stimulsoft report engine through its globalization
 * interfaces. The constructor binds a ResourceManager to the given base name in this assembly and
 * stores a culture. GetString and GetObject then look up names in that resource set for the
 * current Culture. GetTextGlobalizedNames lists the names offered for text globalization, and
 * GetImageGlobalizedNames offers none.
 */
using System;
using System.Globalization;
using System.Reflection;
using System.Resources;
using Stimulsoft.Report;

namespace Elsalix.PowerView.Reporting
{
    public class GOSTGlobalizationManager : IStiGlobalizationManager,
                                            IStiGlobalizationManagerList
    {
        /// <summary>
        /// Passed to every lookup; while it is null, ResourceManager uses the current UI culture.
        /// </summary>
        private CultureInfo culture = null;
        private ResourceManager nativeManager;

        /// <summary>
        /// Each name is passed unchanged to GetString; a name missing from the resource set yields
        /// null rather than an exception. A new array is built on every call.
        /// </summary>
        public string[] GetTextGlobalizedNames()
        {
            return new string[] {
                "_1Clie",
                "_1EQPParaMeas",
                "_2Obje",
                "_2VTLoadCapa",
                "_3IdenDataOf",
                "_4MeasAndCalc",
                "_4PeriOfTest",
                "_5Conc",
                "_5ElecPoweQual",
                "_6ListOfMeas",
                "_7TestCondFor",
                "_8Summ",
                "ActiPoweSubiW",
                "ActuValu",
                "Address",
                "AddrPhonFaxEmai",
                "AlloLimi",
                "AlloLoadCapaValu",
                "AmbiTempC",
                "ANNE",
                "Anne1",
                "Anne2",
                "APPRBY",
                "AtmoPresPaMm",
                "ClasOfAccu",
                "CompName",
                "CompNameOrIts",
                "CompNameOrIts1",
                "ContItemIdenData",
                "CurrA",
                "dated",
                "DateOfTheNext",
                "DateOfVeri",
                "Designation",
                "DeteOfTheLoad",
                "DuraOfVoltDip",
                "DuraOfVoltInte",
                "DuraOfVoltSwel",
                "ElecPoweQualAs",
                "ElecPoweTestProt",
                "from",
                "FullPoweSsubVA",
                "HeadOf",
                "InitFamiName",
                "MainFreqHz",
                "Max",
                "MaxDuraS",
                "MeasAccu",
                "MeasResu",
                "MeasResu1",
                "MeasResuOfElec",
                "MeasResuOfElec1",
                "MeasTimeSpan",
                "Measurement",
                "Min",
                "MIName",
                "MIType",
                "n",
                "NameOfThePowe",
                "Note",
                "ParaToBeMeas",
                "PoinDesiInThe",
                "PoweFact",
                "PoweSuppCent",
                "PoweSuppVoltV",
                "PROTPoweTest",
                "PsubLTsub",
                "PsubLTsub1",
                "PsubSTsub",
                "PsubSTsub1",
                "RateVoltOfThe",
                "RateVoltOfThe1",
                "ReacPoweQsubVA",
                "RelaHumi",
                "ResiPlac",
                "ResiVoltUOf",
                "ResiVoltUOf1",
                "SeriNoYearOf",
                "SerNo",
                "SHFullPoweFor",
                "Signature",
                "Standardvalue",
                "StanValu",
                "T1",
                "T2",
                "T3",
                "T4",
                "TestCompDateAnd",
                "TestEngi",
                "TestLaunDateAnd",
                "TestTech",
                "TheAccrCertName",
                "TheCurrTestProt",
                "ThesTestWereCarr",
                "TheVoltTranVT",
                "ThreFullPoweSsub",
                "to",
                "ToTheElecPowe",
                "Type",
                "UUsubPeri",
                "UUsubPeri1",
                "VeriCertNoAnd",
                "VoltV",
                "VTPassData",
                "WindConnElecDiag",
                "YearOfManu"};
        }

        /// <summary>
        /// The empty array exposes no images for globalization.
        /// </summary>
        public string[] GetImageGlobalizedNames()
        {
            return new string[0];
        }

        /// <summary>
        /// Can be changed after construction. Later lookups use the new value and fall back through
        /// parent cultures to the neutral resources.
        /// </summary>
        public CultureInfo Culture
        {
            get
            {
                return culture;
            }
            set
            {
                culture = value;
            }
        }

        /// <summary>
        /// Throws MissingManifestResourceException if no resources at all exist for the base name.
        /// </summary>
        public string GetString(string name)
        {
            return nativeManager.GetString(name, Culture);
        }

        public object GetObject(string name)
        {
            return nativeManager.GetObject(name, Culture);
        }

        /// <summary>
        /// Resources are searched in the assembly that contains this class, so basename must name a
        /// resource embedded in it.
        /// </summary>
        public GOSTGlobalizationManager(string basename, CultureInfo culture)
        {
            nativeManager = new ResourceManager(basename, Assembly.GetExecutingAssembly());
            this.culture = culture;
        }
    }
}
