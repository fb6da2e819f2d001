/*
 * Checks that the EN 50160 and GOST report menu items build a report from a record that carries
 * its standard's default criteria. CreateRecord builds that record, and Report reads the item's
 * private ReportStandard and calls its private GetReport through reflection. The test then checks
 * each report's name, and for EN 50160 the serial-number variable.
 */
using System;
using System.Reflection;
using Elsalix.PowerView.Analyzer.Views;
using Elsalix.PowerView.Presentation;
using Elsalix.PowerView.PQ;
using Elsalix.PowerView.Reporting;
using PowerView.Tests.PQ;
using Stimulsoft.Report;
using Xunit;

namespace PowerView.Tests.Analyzer
{
    /// <summary>
    /// The EN 50160 and GOST report items on a record holding its standard's criteria, as the
    /// criteria editor leaves them.
    /// </summary>
    public class ReportMenuItemTests
    {
        /// <summary>
        /// Every value is 231 for each phase and index, against a nominal of 230. The serial number
        /// SN42 is what the EN 50160 report later shows in its SerialNumber variable.
        /// </summary>
        private static PQDataSingleRecord CreateRecord(RecordMainType type)
        {
            var record = PQRecordFactory.CreateRecord(new DateTime(2021, 3, 1), 20, QuantityType.Voltage, Unit.Volts, (phase, i) => 231f);
            record.PQRecordProperties.MainType = type;
            record.PQRecordProperties.ActualSettingsUsed = new PQRecordSetting { NominalVoltage = 230, NominalFrequency = 50, IntervalDuration = 600 };
            record.PQRecordProperties.ActualInstrumentUsed = new PQInstrument { Name = "Analyser", SerialNumber = "SN42" };
            // The default provider is given the record after its main type is set. Copying its
            // criteria list and standard into the voltage quality data is what lets ReportStandard
            // match in Report.
            IPQCriteriaProvider criteria = CriteriaProviderFactory.CreateDefaultCriteriaProvider(record);
            record.PQRecord.PQVoltageQualityData.CriteriaList.AddRange(criteria.List);
            record.PQRecord.PQVoltageQualityData.PQStandard = criteria.Standard;
            return record;
        }

        /// <summary>
        /// Both members are non-public, so they are looked up by reflection. If either is renamed,
        /// the lookup returns null and the test fails at the call that uses it.
        /// </summary>
        private static StiReport Report(CreateReportMenuItem item, PQDataSingleRecord record, object settings)
        {
            // The item's standard is the record's: the click goes on to the report with no warning.
            var standard = typeof(CreateReportMenuItem).GetProperty("ReportStandard", BindingFlags.NonPublic | BindingFlags.Instance);
            Assert.Equal(record.PQRecord.PQVoltageQualityData.PQStandard, standard.GetValue(item, null));
            var getReport = typeof(CreateReportMenuItem).GetMethod("GetReport", BindingFlags.NonPublic | BindingFlags.Instance);
            return (StiReport)getReport.Invoke(item, new[] { record, settings });
        }

        [Fact]
        public void En50160AndGostItemsReportOnTheirStandardsRecords()
        {
            StiReport en50160 = Report(new CreateEN50160ReportMenuItem(null), CreateRecord(RecordMainType.PowerQualityEN50160), new EN50160ReportSettings());
            Assert.Equal("EN 50160 Report", en50160.ReportName);
            Assert.Equal("SN42", en50160.Dictionary.Variables["SerialNumber"].Value);

            // The GOST item gets a plain object as its settings, and only its report name is
            // checked.
            StiReport gost = Report(new CreateGOSTReportMenuItem(null), CreateRecord(RecordMainType.PowerQualityGOST), new object());
            Assert.Equal("POWER QUALITY TEST PROTOCOL", gost.ReportName);
        }
    }
}
