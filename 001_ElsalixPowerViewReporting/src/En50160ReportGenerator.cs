using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Elsalix.PowerView.Common;
using Elsalix.PowerView.Presentation;
using Elsalix.PowerView.PQ;
using Stimulsoft.Report;
using Stimulsoft.Report.Dictionary;

namespace Elsalix.PowerView.Reporting
{
	/// <summary>
	/// Fills the EN50160.mrt template from one record: the record's details, the compliance summary,
	/// the harmonic and interharmonic rows, the event tables, the trend charts and, when the settings
	/// ask for it, the ITIC or CBEMA event graph.
	/// </summary>
	class En50160ReportGenerator : IReportGenerator
	{
		private static readonly Size EventGraphSize = new Size(800, 500);

		public StiReport CreateReportFor(PQDataSingleRecord rec, object settings)
		{
			// Anything that is not EN 50160 settings gets the defaults of the settings dialog.
			var reportSettings = settings as EN50160ReportSettings ?? new EN50160ReportSettings();

			Log.WriteLine(this, "Loading criteria list");
			var criteriaProvider = GetCriteriaProvider(rec, reportSettings);
			var intervalsProvider = new FullIntervalsProvider(rec, criteriaProvider);

			Log.WriteLine(this, "Calculating quality results");
			var results = new VoltageQualityCalculator(intervalsProvider, criteriaProvider).CalculateResults();

			Log.WriteLine(this, "Loading template");
			EmbeddedHelper.GlobalMakeReportEditable(true);
			var globalizationManager = new EN50160GlobalizationManager(EN50160Resources.ResourceManager.BaseName,
				Localization.CurrentCulture);
			StiReport report = EmbeddedHelper.LoadReportFrom("EN50160.mrt", globalizationManager);

			Log.WriteLine(this, "Inserting values into placeholders");
			FillReport(report, rec, reportSettings, intervalsProvider, results);

			return report;
		}

		private void FillReport(StiReport report, PQDataSingleRecord rec, EN50160ReportSettings settings, IIntervalsProvider intervalsProvider, IPQAnalysisResults results)
		{
			AddReportVariables(report, GetRecordValues(rec, settings));
			AddReportVariables(report, GetEventTableValues(rec, intervalsProvider));
			AddReportVariables(report, EnumerableHelper.Yield(new StiVariable("", "Result", GetPassFail(results.Passed))));

			report.RegData("SummaryRow", new EN50160HarmonicRowCollection(GetSummary(results)));
			report.RegData("HarmonicRow", new EN50160HarmonicRowCollection(GetHarmonics(results, QuantityType.VoltageHarmonic)));
			report.RegData("InterHarmonicRow", new EN50160HarmonicRowCollection(GetHarmonics(results, QuantityType.VoltageInterHarmonic)));

			report.RegData("FrequencyChart", new ChartDataCollection(rec, FindMeasurement(rec, QuantityType.Frequency, 0)));
			for (int phaseNo = 1; phaseNo <= 3; phaseNo++)
			{
				report.RegData("VoltageL{0}Chart".FormatWith(phaseNo), new ChartDataCollection(rec, FindMeasurement(rec, QuantityType.Voltage, phaseNo)));
			}
			report.RegData("UnbalanceChart", new ChartDataCollection(rec, FindMeasurement(rec, QuantityType.VoltageUnsymmetryNegative, 0)));

			bool eventGraphVisible = settings.IncludeEventGraph != EN50160ReportSettings.EventGraphType.None;
			if (eventGraphVisible)
			{
				AddReportVariables(report, EnumerableHelper.Yield(new StiVariable("", "EventGraph", RenderEventGraph(rec, settings.IncludeEventGraph))));
			}
			report.Dictionary.Variables["EventGraphVisible"].ValueObject = eventGraphVisible;
		}

		private void AddReportVariables(StiReport report, IEnumerable<StiVariable> variables)
		{
			foreach (var variable in variables)
			{
				Log.WriteLine(this, "- placeholder [", variable.Name, "], value: [", variable.Value, "]");
				report.Dictionary.Variables.Add(variable);
			}
		}

		/// <summary>
		/// The record's own criteria are used when they were set up for EN 50160. Otherwise the
		/// default EN 50160 criteria apply, with the frequency limits of a system with no synchronous
		/// connection when the settings say so: ±2 % in 95 % and ±15 % in all intervals, instead of
		/// ±1 % in 99.5 % and -6/+4 % in all intervals.
		/// </summary>
		private static ListCriteriaProvider GetCriteriaProvider(PQDataSingleRecord rec, EN50160ReportSettings settings)
		{
			var data = rec.PQRecord.PQVoltageQualityData;
			ListCriteriaProvider provider;
			if (data != null && data.CriteriaList.Count > 0 && data.PQStandard == PQStandard.EN_50160)
			{
				provider = new ListCriteriaProvider(PQStandard.EN_50160, data.CriteriaList, data.LongInterruptionThreshold);
			}
			else
			{
				provider = EN50160DefaultCriteriaProvider.Default;
				if (settings.ConnectionType == EN50160ReportSettings.ConnType.NoSync)
				{
					var list = provider.List.Where(c => c.QuantityInfo.QuantityType != QuantityType.Frequency).ToList();
					var frequency = new QuantityInfo(QuantityType.Frequency, PhaseType.Undefined, 0,
						EN50160DefaultCriteriaProvider.GetDefaultIntervalType(QuantityType.Frequency));
					list.Add(new PQCriteria(frequency, new UnitInfo(Unit.Hertz), 50, -2, 2, 95));
					list.Add(new PQCriteria(frequency, new UnitInfo(Unit.Hertz), 50, -15, 15, 100));
					provider = new ListCriteriaProvider(PQStandard.EN_50160, list, provider.LongInterruptionTimeThreshold);
				}
			}

			provider.ShouldIgnoreFlaggedIntervals = settings.ShouldIgnoreFlaggedEvents;
			return provider;
		}

		private static IEnumerable<StiVariable> GetRecordValues(PQDataSingleRecord rec, EN50160ReportSettings settings)
		{
			var properties = rec.PQRecordProperties;
			var instrument = properties.ActualInstrumentUsed;
			var recordSettings = properties.ActualSettingsUsed;

			yield return new StiVariable("", "RecordName", rec.Name);
			yield return new StiVariable("", "InstrumentName", instrument.Name);
			yield return new StiVariable("", "InstrumentModel", instrument.Model);
			yield return new StiVariable("", "SerialNumber", instrument.SerialNumber);
			yield return new StiVariable("", "FirmwareVersion", instrument.FirmwareVersionExtended);
			yield return new StiVariable("", "StartTime", Localization.GetLongDateTimeWithoutMs(properties.ActualStartTime));
			yield return new StiVariable("", "StopTime", Localization.GetLongDateTimeWithoutMs(properties.ActualStopTime));
			yield return new StiVariable("", "NominalVoltage", Localization.GetValueWithUnit(recordSettings.NominalVoltage, Unit.Volts));
			yield return new StiVariable("", "NominalFrequency", Localization.GetValueWithUnit(recordSettings.NominalFrequency, Unit.Hertz));
			yield return new StiVariable("", "NormalConditions", settings.NormalConditions);
			// The description is shown only for conditions other than the normal ones.
			yield return new StiVariable("", "ConditionsDescription", settings.NormalConditions ? "" : settings.CustomConditionsDescription);
		}

		/// <summary>
		/// One row per measured quantity and share of intervals, for example "Voltage (95 %)", with
		/// the requirement and the value and verdict of each phase. A quantity without phases fills
		/// the L1 columns.
		/// </summary>
		private static IEnumerable<EN50160HarmonicRow> GetSummary(IPQAnalysisResults results)
		{
			var groups = results.Results
				.Where(r => r.QuantityInfo.QuantityType != QuantityType.VoltageHarmonic && r.QuantityInfo.QuantityType != QuantityType.VoltageInterHarmonic)
				.GroupBy(r => Tuple.Create(r.QuantityInfo.QuantityType, r.EventType, r.PQCriteria.PercentOfIntervalsToConsider));
			foreach (var group in groups)
			{
				var first = group.First();
				string name = first.QuantityInfo.QuantityType == QuantityType.Events
					? Localization.GetEventType(first.EventType)
					: Localization.GetQuantityType(first.QuantityInfo.QuantityType);
				var row = new EN50160HarmonicRow
				{
					HarmNo = "{0} ({1} %)".FormatWith(name, first.PQCriteria.PercentOfIntervalsToConsider),
					Requirement = FormatRequirement(first.PQCriteria)
				};
				foreach (var result in group)
				{
					int phaseNo = Math.Max(1, result.QuantityInfo.PhaseNumber);
					row.SetValue(phaseNo, FormatValue(result));
					row.SetPassFail(phaseNo, GetPassFail(result.Passed));
				}
				yield return row;
			}
		}

		/// <summary>
		/// One row per harmonic (or interharmonic) number, in ascending order.
		/// </summary>
		private static IEnumerable<EN50160HarmonicRow> GetHarmonics(IPQAnalysisResults results, QuantityType harmType)
		{
			var harmonics = results.Results
				.Where(r => r.QuantityInfo.QuantityType == harmType)
				.GroupBy(r => r.QuantityInfo.HarmonicNumber)
				.OrderBy(g => g.Key);
			foreach (var harmonic in harmonics)
			{
				var row = new EN50160HarmonicRow(harmonic.Key) { Requirement = FormatRequirement(harmonic.First().PQCriteria) };
				foreach (var result in harmonic)
				{
					int phaseNo = Math.Max(1, result.QuantityInfo.PhaseNumber);
					row.SetValue(phaseNo, FormatValue(result));
					row.SetPassFail(phaseNo, GetPassFail(result.Passed));
				}
				yield return row;
			}
		}

		/// <summary>
		/// A criterion around a reference value gives its band in percent, for example
		/// "-10 … +10 %"; one without a reference gives its upper limit, for example "≤ 8".
		/// </summary>
		private static string FormatRequirement(PQCriteria criteria)
		{
			if (criteria.ReferenceValue != 0)
				return "{0:+0.##;-0.##;0} … {1:+0.##;-0.##;0} %".FormatWith(criteria.MinThreshold, criteria.MaxThreshold);
			return "≤ {0}".FormatWith(GostR54149ReportGenerator.DoubleToString(criteria.MaxThreshold));
		}

		/// <summary>
		/// Deviations around a reference value show both extremes, the lowest first.
		/// </summary>
		private static string FormatValue(PQCriteriaResult result)
		{
			if (result.PQCriteria.ReferenceValue != 0)
				return "{0} / {1}".FormatWith(GostR54149ReportGenerator.DoubleToString(result.MaxNegativeError), GostR54149ReportGenerator.DoubleToString(result.MaxPositiveError));
			return GostR54149ReportGenerator.DoubleToString(result.MaxPositiveError);
		}

		private static string GetPassFail(bool passed)
		{
			return Localization.GetString(passed ? "ReportPassed" : "ReportFailed");
		}

		/// <summary>
		/// Counts of dips, swells and interruptions by residual voltage (rows) and duration
		/// (columns), in the classes of EN 50160. Placeholders are numbered from 1, for example
		/// the dips of the second voltage class and first duration class go to "DipsR2C1".
		/// </summary>
		private static IEnumerable<StiVariable> GetEventTableValues(PQDataSingleRecord rec, IIntervalsProvider intervalsProvider)
		{
			var tableInfo = new[] {
				Tuple.Create(EventType.Dip, "DipsR{0}C{1}"),
				Tuple.Create(EventType.Swell, "SwellsR{0}C{1}"),
				Tuple.Create(EventType.Interruption, "InterruptsR{0}C{1}")
			};
			var events = intervalsProvider.GetEvents().ToList();
			foreach (var info in tableInfo)
			{
				var counter = new VoltageQualityEventCounter(rec.PQRecordProperties.ActualSettingsUsed.NominalVoltage,
					EN50160DefaultCriteriaProvider.GetEventDurationClassesInMs(info.Item1),
					EN50160DefaultCriteriaProvider.GetEventResidualVoltageClassesInPercent(info.Item1));
				var table = counter.GetEventCountsForType(events, info.Item1);
				for (int row = 0; row <= table.GetUpperBound(0); row++)
				{
					for (int col = 0; col <= table.GetUpperBound(1); col++)
					{
						yield return new StiVariable("", info.Item2.FormatWith(row + 1, col + 1), table[row, col]);
					}
				}
			}
		}

		/// <summary>
		/// The average measurement of the quantity on the phase; phase 0 takes the first channel of
		/// the quantity. Null when the record has none.
		/// </summary>
		private static PQMeasurement FindMeasurement(PQDataSingleRecord rec, QuantityType type, int phaseNo)
		{
			return rec.PQRecord.GetMeasurements(q => q.QuantityType == type && (phaseNo == 0 || q.PhaseNumber == phaseNo),
				i => i == IntervalType.RmsAvg).FirstOrDefault();
		}

		/// <summary>
		/// Draws the record's voltage events, one marker per phase, over the ITIC or CBEMA limits.
		/// </summary>
		private static Bitmap RenderEventGraph(PQDataSingleRecord rec, EN50160ReportSettings.EventGraphType graphType)
		{
			IEventCurveLimits limits = graphType == EN50160ReportSettings.EventGraphType.ITIC
				? (IEventCurveLimits)new ITICCurveLimits()
				: new CBEMACurveLimits();
			var recordSettings = rec.PQRecordProperties.ActualSettingsUsed;

			var renderer = new EventCurveRenderer((int)recordSettings.NominalFrequency, limits.Overvoltage, limits.Undervoltage);
			renderer.PhaseType = recordSettings.PhaseType;
			// The renderer has markers for phases 0 to 3 only.
			renderer.PQEvents = rec.PQRecord.GetAllSubEvents()
				.Where(e => !e.IsEventTypeSystem && e.PhaseNo <= 3)
				.Select(e => EventInfo.FromPQEvent(e, recordSettings.NominalVoltage, recordSettings.NominalFrequency))
				.ToArray();

			var bitmap = new Bitmap(EventGraphSize.Width, EventGraphSize.Height);
			using (var g = Graphics.FromImage(bitmap))
			{
				renderer.RenderControl(g, new Rectangle(Point.Empty, EventGraphSize));
			}
			return bitmap;
		}
	}
}
