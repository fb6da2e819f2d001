/*
 * Builds reports from one synthetic record and reads back the report's variables and data sources.
 * CreateRecord makes the data, Create picks the generator for a standard through
 * ReportGeneratorFactory and passes the settings object through, and Variable reads a dictionary
 * variable's string value. The GOST test passes a plain object as settings, and the EN 50160 test
 * passes EN50160ReportSettings with the CBEMA event graph selected.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Linq;
using Elsalix.PowerView.Presentation;
using Elsalix.PowerView.PQ;
using Elsalix.PowerView.Reporting;
using PowerView.Tests.PQ;
using Stimulsoft.Report;
using Xunit;

namespace PowerView.Tests.Reporting
{
    public class ReportGeneratorTests
    {
        /// <summary>
        /// Twenty 10-minute intervals of the phase voltages at 231 V, 230 V nominal.
        /// </summary>
        private static PQDataSingleRecord CreateRecord()
        {
            // The record has twenty intervals with every phase voltage at 231 V, so every derived
            // statistic is constant.
            var record = PQRecordFactory.CreateRecord(new DateTime(2021, 3, 1), 20, QuantityType.Voltage, Unit.Volts, (phase, i) => 231f);
            // 600 s intervals and 230 V nominal. Against 230 V, 231 V is about 0.43 % high.
            record.PQRecordProperties.ActualSettingsUsed = new PQRecordSetting { NominalVoltage = 230, NominalFrequency = 50, IntervalDuration = 600 };
            // SerialNumber SN42 is the value the EN 50160 test finds in the report.
            record.PQRecordProperties.ActualInstrumentUsed = new PQInstrument { Name = "Analyser", SerialNumber = "SN42" };
            return record;
        }

        private static StiReport Create(PQStandard standard, object settings)
        {
            // Each call builds a fresh record, so no report shares data with another.
            return ReportGeneratorFactory.GetReportGenerator(standard).CreateReportFor(CreateRecord(), settings);
        }

        private static string Variable(StiReport report, string name)
        {
            return report.Dictionary.Variables[name].Value;
        }

        [Fact]
        public void GostReportHoldsDeviationsLimitsAndConclusion()
        {
            // The GOST generator is given a plain object as its settings.
            var report = Create(PQStandard.GOST_P_54149_2010, new object());

            Assert.Equal("POWER QUALITY TEST PROTOCOL", report.ReportName);
            // 231 V is 5 % above the 220 V that GOST uses when no voltage criterion gives one.
            Assert.Equal(5.0.ToString("#,##0.00"), Variable(report, "T1U2DeltaPosPerc"));
            // The positive deviation limit is formatted with the same pattern as the measured
            // value.
            Assert.Equal(10.0.ToString("#,##0.00"), Variable(report, "T1U2DeltaPosLimit"));
            Assert.Equal("Table 1. Steady-state deviation of the phase voltage", Variable(report, "T1Title"));
            Assert.Equal("0", Variable(report, "T10DipDur11"));
            Assert.Contains(Localization.GetString("GostConclusionVoltagePassed"), Variable(report, "Conclusion"));
            // NotesVisible holds a boolean, so ValueObject is compared instead of the string
            // Value.
            Assert.Equal(false, report.Dictionary.Variables["NotesVisible"].ValueObject);

            // Negative and zero sequence unbalance at 95 and 100 %, with no data to judge.
            var unbalance = ((IEnumerable)report.DataStore["UnbalanceRow"]).Cast<UnbalanceRow>().ToList();
            // Four unbalance rows are expected, although the record has no unbalance channels. The
            // first row's result reads as not available.
            Assert.Equal(4, unbalance.Count);
            Assert.Equal(Localization.GetString("ReportValueNotAvailable"), unbalance[0].Result);
        }

        [Fact]
        public void En50160ReportHoldsRecordSummaryChartsAndEventGraph()
        {
            // Selecting CBEMA is what makes the report render an event graph image.
            var settings = new EN50160ReportSettings { IncludeEventGraph = EN50160ReportSettings.EventGraphType.CBEMA };
            var report = Create(PQStandard.EN_50160, settings);

            Assert.Equal("EN 50160 Report", report.ReportName);
            Assert.Equal("SN42", Variable(report, "SerialNumber"));
            // 231 V lies within the requirements, so the overall result is passed.
            Assert.Equal(Localization.GetString("ReportPassed"), Variable(report, "Result"));

            var summary = ((IEnumerable)report.DataStore["SummaryRow"]).Cast<EN50160HarmonicRow>().ToList();
            // The voltage row is found by its requirement text, which uses the ellipsis character
            // between the limits.
            var voltage = summary.First(r => r.Requirement == "-10 … +10 %");
            Assert.Equal(Localization.GetString("ReportPassed"), voltage.L3Passed);

            var chart = (ChartDataCollection)report.DataStore["VoltageL1Chart"];
            // The chart has one point per interval, 20 in all. Its maximum is the constant 231 V.
            Assert.Equal(20, chart.Count);
            Assert.Equal(231f, chart.Max);

            Assert.Equal(true, report.Dictionary.Variables["EventGraphVisible"].ValueObject);
            // The event graph is stored in the dictionary as a Bitmap object rather than as text.
            Assert.IsType<Bitmap>(report.Dictionary.Variables["EventGraph"].ValueObject);
        }

        [Fact]
        public void OnlyEn50160AndGostHaveGenerators()
        {
            // Asking for the Customized standard throws NotImplementedException instead of
            // returning a generator.
            Assert.Throws<NotImplementedException>(() => ReportGeneratorFactory.GetReportGenerator(PQStandard.Customized));
        }
    }
}
