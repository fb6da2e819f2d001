/*
 * Turns one power-quality recording into a Stimulsoft report for the GOST P 54149-2010 standard.
 * CreateReportFor picks the criteria, wraps them in a GOST-specific intervals provider, runs the
 * quality calculator and loads the embedded template. FillReport then adds named variables and row
 * data sources to that template. While the placeholder sequences are enumerated, each result also
 * updates the shared _passed table. The conclusion text is built from that table last, so it
 * reflects only the results enumerated before GetConclusions runs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Text;
using Elsalix.PowerView.Common;
using Elsalix.PowerView.Presentation;
using Elsalix.PowerView.PQ;
using Stimulsoft.Base.Localization;
using Stimulsoft.Base.Drawing;
using Stimulsoft.Report;
using Stimulsoft.Report.Dictionary;

namespace Elsalix.PowerView.Reporting {
  /// <summary>
  /// One instance holds per-report state in _passed, so two FillReport calls must not overlap on
  /// the same instance.
  /// </summary>
  class GostR54149ReportGenerator : IReportGenerator {
    /// <summary>
    /// Verdict for each quantity type, recreated by every FillReport call. Once an entry is Failed,
    /// later passing results cannot change it back.
    /// </summary>
    private IOrderedDictionary<QuantityType, ResultType> _passed;

    /// <summary>
    /// The steps run in a fixed order. The criteria are chosen first, then the results are
    /// calculated, which may replace criteriaProvider. The template is loaded next, and only then
    /// are values filled in.
    /// </summary>
    public StiReport CreateReportFor(PQDataSingleRecord rec, object settings) {
      Log.WriteLine(this, "Loading criteria list");
      var criteriaProvider = GetCriteriaProvider(rec);

      // The same provider instance feeds both the quality calculation and the event-table
      // counting, so both see the same intervals and events.
      var intervalProviderForCountingEvents = new GostSpecificIntervalsProvider(rec, new FullIntervalsProvider(rec, criteriaProvider), criteriaProvider);

      Log.WriteLine(this, "Calculating quality results");
      // criteriaProvider is passed by ref and comes back rebuilt from the intervals provider's
      // criteria. This keeps the limits printed in the report the same ones the calculation used.
      var results = GetAnalysisResults(rec, intervalProviderForCountingEvents, ref criteriaProvider);

      Log.WriteLine(this, "Loading template");
      EmbeddedHelper.GlobalMakeReportEditable(true);
      var gostGlobalizationManager = new GOSTGlobalizationManager(GOSTResources.ResourceManager.BaseName,
        Localization.CurrentCulture);
      // The template is the embedded GOST.mrt, localized through the GOST resource set for the
      // current culture.
      StiReport report = EmbeddedHelper.LoadReportFrom("GOST.mrt", gostGlobalizationManager);

      Log.WriteLine(this, "Inserting values into placeholders");
      FillReport(report, rec, intervalProviderForCountingEvents, criteriaProvider.List, results);

      return report;
    }

    /// <summary>
    /// Returns the same report instance it was given, after adding variables and data sources to
    /// it.
    /// </summary>
    private StiReport FillReport(StiReport report, PQDataSingleRecord rec, IIntervalsProvider intervalsProvider, IList<PQCriteria> criteria, IPQAnalysisResults results) {
      // Criteria and results are both keyed by QuantityDef, so a result and its limit can each be
      // found by building an equal key.
      IDictionary<QuantityDef, PQCriteria> criteriaDict = GetQDefDictionary(criteria, c => GetCriteriaQuantityDef(c));
      IDictionary<QuantityDef, PQCriteriaResult> resultsDict = GetQDefDictionary(results.Results, r => GetResultsQuantityDef(r));
      // Resetting here starts every quantity at NotMeasured. The insertion order of these seven
      // types fixes the order of the conclusion paragraphs. Quantity types not listed here never
      // affect the conclusion.
      _passed = new OrderedDictionary<QuantityType, ResultType> {
        { QuantityType.Voltage, ResultType.NotMeasured },
        { QuantityType.Frequency, ResultType.NotMeasured },
        { QuantityType.VoltageUnsymmetryNegative, ResultType.NotMeasured },
        { QuantityType.VoltageTHD, ResultType.NotMeasured },
        { QuantityType.VoltageHarmonic, ResultType.NotMeasured },
        { QuantityType.FlickerPST, ResultType.NotMeasured },
        { QuantityType.FlickerPLT, ResultType.NotMeasured },
      };

      // The sequences are lazy, so their UpdateConclusion calls take effect only as
      // AddReportVariables walks them.
      AddReportVariables(report, GetPlaceholderValues(rec, resultsDict, criteriaDict));
      AddReportVariables(report, GetEventPlaceholderValues(rec, intervalsProvider, resultsDict, criteriaDict));
      AddReportVariables(report, GetAccuracies(rec));
      AddReportVariables(report, GetTableNames(rec));

      // Registers the row collections under the names HarmonicRow, InterHarmonicRow and
      // UnbalanceRow.
      report.RegData("HarmonicRow", new HarmonicRowCollection(GetHarmonics(rec, resultsDict, criteriaDict)));
      report.RegData("InterHarmonicRow", new HarmonicRowCollection(GetInterharmonics(rec, resultsDict, criteriaDict)));
      report.RegData("UnbalanceRow", new UnbalanceRowCollection(GetUnbalance(rec, resultsDict, criteriaDict)));

      // Must come after the sequences above, because it reads the _passed state they fill.
      AddReportVariables(report, EnumerableHelper.Yield(GetConclusions()));

      bool notesVisible = IntervalsShouldBeFlagged(rec);
      // Sets the value of a variable the template already defines, through the indexer rather than
      // Add.
      report.Dictionary.Variables["NotesVisible"].ValueObject = notesVisible;

      return report;
    }

    /// <summary>
    /// Yields T1Title to T11Title. Each value comes from a resource named after the table number
    /// and the phase wording, for example T3Line or T3Phase.
    /// </summary>
    private IEnumerable<StiVariable> GetTableNames(PQDataSingleRecord rec) {
      // Only PhaseType.Phase selects the Phase wording. Every other value, including Undefined,
      // selects Line.
      string phasetype = rec.PQRecordProperties.ActualSettingsUsed.PhaseType == PhaseType.Phase ? "Phase" : "Line";
      for (int i = 1; i <= 11; i++) {
        string placeholder = String.Format("T{0}Title", i);
        string value = GOSTResourcesByPhaseType.ResourceManager.GetString(String.Format("T{0}{1}", i, phasetype));
        yield return new StiVariable("", placeholder, value);
      }
    }

    /// <summary>
    /// Returns true when any non-system sub-event starts or ends inside a stretch of the time axis
    /// whose consecutive timestamps are closer than 1.5 interval durations.
    /// </summary>
    private bool IntervalsShouldBeFlagged(PQDataSingleRecord rec) {
      var systemEvents = rec.PQRecord.GetAllSubEvents();
      var realEvents = systemEvents.Where(e => !e.IsEventTypeSystem).ToList();

      // Without non-system events, nothing can be flagged, so the time axis is not scanned.
      if (realEvents.Count == 0) return false;

      // IntervalDuration is compared against seconds. For 600 s the threshold is 900 s, so 600 s
      // steps stay in one group while a 1200 s gap starts a new group.
      double intervalW = rec.PQRecordProperties.ActualSettingsUsed.IntervalDuration * 1.5;
      var orderedTimes = rec.PQTimeAxis.ActualDateTime.OrderBy(i => i);
      var adjacentValues = EnumerableHelper.GroupAdjacentValues(orderedTimes, (a, b) => (b - a).TotalSeconds < intervalW);
      foreach (var group in adjacentValues) {
        foreach (var ev in realEvents) {
          // Only the start and end points are tested. An event that begins before a group and ends
          // after it does not match that group.
          bool eventIsInGroup =
            (ev.StartTime >= @group.From && ev.StartTime <= @group.To) ||
            (ev.EndTime >= @group.From && ev.EndTime <= @group.To)
            ;
          if (eventIsInGroup) return true;
        }
      }
      return false;
    }

    /// <summary>
    /// Enumerating the sequence here runs any conclusion updates inside it. Each variable is logged
    /// before it is added.
    /// </summary>
    private void AddReportVariables(StiReport report, IEnumerable<StiVariable> variables) {
      foreach (var variable in variables) {
        Log.WriteLine(this, "- placeholder [", variable.Name, "], value: [", variable.Value, "]");
        report.Dictionary.Variables.Add(variable);
      }
    }

    private StiVariable GetConclusions() {
      // Skips NotMeasured entries and joins the rest with HTML line breaks. If every entry is
      // NotMeasured, the conclusion is an empty string.
      string conclusion = string.Join("<br><br>", _passed.Where(kvp => !(kvp.Value==ResultType.NotMeasured)).Select(kvp => FormatConclusion(kvp)));

      return new StiVariable("", "Conclusion", conclusion);
    }

    private string FormatConclusion(KeyValuePair<QuantityType, ResultType> kvp) {
      string kvp_sResultType = kvp.Value == ResultType.Passed ? "Passed" : "Failed";
      // Builds keys such as GostConclusionFrequencyPassed or GostConclusionVoltageTHDFailed. A
      // missing resource falls back to Localization.NotAvailable.
      string resourceKey = "GostConclusion" + kvp.Key + kvp_sResultType;
      string conclusionDescription = Localization.GetString(resourceKey) ?? Localization.NotAvailable;
      return "- " + conclusionDescription + ";";
    }

    /// <summary>
    /// Items that map to an equal QuantityDef overwrite one another, so the last one enumerated
    /// wins.
    /// </summary>
    private static IDictionary<QuantityDef, T> GetQDefDictionary<T>(IEnumerable<T> items, Func<T, QuantityDef> projection) {
      var dict = new Dictionary<QuantityDef, T>();
      foreach (var item in items) {
        dict[projection(item)] = item;
      }
      return dict;
    }

    private static QuantityDef GetResultsQuantityDef(PQCriteriaResult r) {
      // Includes the criterion's interval percentage in the key, so 95% and 100% results for the
      // same quantity stay separate entries.
      var def = QuantityDef.FromQuantityInfo(r.QuantityInfo, r.PQCriteria.PercentOfIntervalsToConsider);
      Log.WriteLine("Result: ", r.ToString(), ", QuantityDef: ", def.ToString());
      return def;
    }

    private static QuantityDef GetCriteriaQuantityDef(PQCriteria c) {
      var def = QuantityDef.FromQuantityInfo(c.QuantityInfo, c.PercentOfIntervalsToConsider);
      Log.WriteLine("Criteria: ", c.ToString(), ", QuantityDef: ", def.ToString());
      return def;
    }

    /// <summary>
    /// Every value is a constant formatted with a ± sign and a fixed decimal count; for example,
    /// 0.15 with 0.00 gives ±0.15. The output is the same for every record.
    /// </summary>
    private IEnumerable<StiVariable> GetAccuracies(PQDataSingleRecord rec) {
      var instrument = rec.PQRecordProperties.ActualInstrumentUsed;
      var family = instrument.Family;

      // voltage
      yield return new StiVariable("","T1AccuracyActual", "±{0:0.0}".FormatWith(0.1));

      // frequency
      yield return new StiVariable("","T2AccuracyActual", "±{0:0.00}".FormatWith(0.01));

      yield return new StiVariable("","T3AccuracyActual", "±{0:0.00}".FormatWith(0.15));

      // Tables T4 to T6 each get the same four accuracy entries.
      yield return new StiVariable("","T4KuLT", "±{0:0}".FormatWith(1));
      yield return new StiVariable("","T4KuGT", "±{0:0}".FormatWith(1));
      yield return new StiVariable("","T4UdinLT", "±{0:0.00}".FormatWith(0.05));
      yield return new StiVariable("","T4UdinGT", "±{0:0}".FormatWith(5));
      yield return new StiVariable("","T5KuLT", "±{0:0}".FormatWith(1));
      yield return new StiVariable("","T5KuGT", "±{0:0}".FormatWith(1));
      yield return new StiVariable("","T5UdinLT", "±{0:0.00}".FormatWith(0.05));
      yield return new StiVariable("","T5UdinGT", "±{0:0}".FormatWith(5));
      yield return new StiVariable("","T6KuLT", "±{0:0}".FormatWith(1));
      yield return new StiVariable("","T6KuGT", "±{0:0}".FormatWith(1));
      yield return new StiVariable("","T6UdinLT", "±{0:0.00}".FormatWith(0.05));
      yield return new StiVariable("","T6UdinGT", "±{0:0}".FormatWith(5));

      yield return new StiVariable("","T7AccuracyActual", "±{0:0}".FormatWith(5));
      yield return new StiVariable("","T8AccuracyActual", "±{0:0}".FormatWith(5));

      yield return new StiVariable("","T9UAccuracyActual", "±{0:0.0}".FormatWith(0.2));
      yield return new StiVariable("","T9PeriodAccuracyActual", "±{0:0}".FormatWith(1));
      yield return new StiVariable("","T10UAccuracyActual", "±{0:0.0}".FormatWith(0.2));
      yield return new StiVariable("","T10PeriodAccuracyActual", "±{0:0}".FormatWith(1));

      yield return new StiVariable("","T11UAccuracyActual", "±{0:0.0}".FormatWith(0.2));
      yield return new StiVariable("","T11PeriodAccuracyActual", "±{0:0}".FormatWith(1));
    }

    /// <summary>
    /// Emits the swell, dip and interruption count tables, then the longest interruption. The
    /// patterns take the 1-based row and column numbers.
    /// </summary>
    private IEnumerable<StiVariable> GetEventPlaceholderValues(PQDataSingleRecord rec, IIntervalsProvider intervalsProvider, IDictionary<QuantityDef, PQCriteriaResult> resultsDict, IDictionary<QuantityDef, PQCriteria> criteriaDict) {
      var tableInfo = new[] {
        Tuple.Create(EventType.Swell, "T9SwellDur{0}{1}"),
        Tuple.Create(EventType.Dip, "T10DipDur{0}{1}"),
        Tuple.Create(EventType.Interruption, "T11IntDur{0}{1}")
      };
      foreach (var kvp in tableInfo) {
        EventType type = kvp.Item1;
        string tableName = kvp.Item2;
        foreach (var svh in GetSingleEventTypeTableValues(rec, type, tableName, intervalsProvider, resultsDict,
          criteriaDict))
          yield return svh;
      }

      // max interruption
      var events = rec.PQRecord.GetAllSubEvents();
      var interruptions = events.Where(e => e.Type == EventType.Interruption);
      // Takes the largest duration in milliseconds and divides by 1000. With no interruptions,
      // DefaultIfEmpty supplies zero, so the placeholder reads 0.0.
      double maxDurInSec = interruptions.Select(e => e.DurationMs).DefaultIfEmpty().Max() / 1000;
      yield return new StiVariable("","T11IntDurMax", maxDurInSec.ToString("0.0"));
    }

    private IEnumerable<StiVariable> GetSingleEventTypeTableValues(PQDataSingleRecord rec, EventType type, string tableName, IIntervalsProvider intervalsProvider, IDictionary<QuantityDef, PQCriteriaResult> resultsDict, IDictionary<QuantityDef, PQCriteria> criteriaDict) {
      // The duration and residual-voltage classes always come from the default GOST provider, not
      // from the criteria actually used.
      var durations = GOSTP54149DefaultCriteriaProvider.GetEventDurationClassesInMs(type);
      var voltages = GOSTP54149DefaultCriteriaProvider.GetEventResidualVoltageClassesInPercent(type);
      var eventCounter = new VoltageQualityEventCounter(rec.PQRecordProperties.ActualSettingsUsed.NominalVoltage, durations, voltages);
      var events = intervalsProvider.GetEvents();
      // Events come from the GOST-specific intervals provider and are counted into a
      // two-dimensional table of classes for this event type.
      var table = eventCounter.GetEventCountsForType(events, type);
      // GetUpperBound is inclusive, so the loops use <= to reach the last row and column.
      for (int row = 0; row <= table.GetUpperBound(0); row++) {
        for (int col = 0; col <= table.GetUpperBound(1); col++) {
          // Cell row 0, column 2 of the dip table becomes variable T10DipDur13.
          yield return new StiVariable("","{0}".FormatWith(tableName.FormatWith(row+1, col+1)), table[row, col]);
        }
      }
    }

    /// <summary>
    /// Yields phase labels, voltage deviation (T1), flicker (T7, T8), frequency (T2) and THD (T4)
    /// values. Each yielded result also updates its quantity's conclusion.
    /// </summary>
    private IEnumerable<StiVariable> GetPlaceholderValues(PQDataSingleRecord rec, IDictionary<QuantityDef, PQCriteriaResult> results, IDictionary<QuantityDef, PQCriteria> criteria) {
      int[] percResults = {95, 100};
      // Index 0 is never reached because the phase loops start at 1, so phases 1 to 3 map to A, B
      // and C.
      char[] phaseNames = {'N', 'A', 'B', 'C'};
      PhaseType phaseType = rec.PQRecordProperties.ActualSettingsUsed.PhaseType;
      // Any phase type other than Line is treated as Phase, both for resource keys and for result
      // lookups.
      if (phaseType != PhaseType.Line) phaseType = PhaseType.Phase;

      for(int phaseNo=1;phaseNo<=3;phaseNo++) {
        string freqPhaseType = String.Format("{0}Voltage{1}", phaseType, phaseNo);
        // Looks up keys such as PhaseVoltage2 or LineVoltage2 and stores the text under
        // PhaseVoltageB.
        string localizedPhaseTypeFreq = Localization.GetString(freqPhaseType);
        yield return new StiVariable("", String.Format("PhaseVoltage{0}", phaseNames[phaseNo]), localizedPhaseTypeFreq);

        string phaseKey = String.Format("{0}{1}", phaseType, phaseNo);
        string localizedPhase = Localization.GetString(phaseKey);
        yield return new StiVariable("", String.Format("Phase{0}", phaseNames[phaseNo]), localizedPhase);

        //#1
        var posQDef = new QuantityDef {QuantityType = QuantityType.VoltagePositiveDeviationPerc, PhaseType = phaseType, PhaseNo = phaseNo, PercentIntervals = 100};
        var posResult = results.GetOrDefault(posQDef);
        var negQDef = new QuantityDef {QuantityType = QuantityType.VoltageNegativeDeviationPerc, PhaseType = phaseType, PhaseNo = phaseNo, PercentIntervals = 100};
        var negResult = results.GetOrDefault(negQDef);

        var posCrit = criteria.GetOrDefault(new QuantityDef { QuantityType = QuantityType.VoltagePositiveDeviationPerc, PercentIntervals = 100 });
        var negCrit = criteria.GetOrDefault(new QuantityDef { QuantityType = QuantityType.VoltageNegativeDeviationPerc, PercentIntervals = 100 });

        // Null unless both deviation results exist.
        double? t2 = GetVoltageTotalT2(posResult, negResult);

        yield return new StiVariable("", "T1U{0}DeltaPosPerc".FormatWith(phaseNo), CoalesceValue(posResult, r => r.MaxPositiveError));
        // The negative deviation shows the negative-deviation result's MaxPositiveError with its
        // sign flipped. Its limit is negated the same way.
        yield return new StiVariable("", "T1U{0}DeltaNegPerc".FormatWith(phaseNo), CoalesceValue(negResult, r => -r.MaxPositiveError));
        yield return new StiVariable("", "T1U{0}DeltaPosLimit".FormatWith(phaseNo), CoalesceValue(posCrit, r => r.MaxThreshold));
        yield return new StiVariable("", "T1U{0}DeltaNegLimit".FormatWith(phaseNo), CoalesceValue(negCrit, r => -r.MaxThreshold));
        yield return new StiVariable("", "T1U{0}T2Perc".FormatWith(phaseNo), CoalesceValue(t2, v => v.Value));
        // Both deviations feed the single Voltage verdict, so either one failing on any phase
        // marks Voltage as Failed.
        UpdateConclusion(QuantityType.Voltage, posResult);
        UpdateConclusion(QuantityType.Voltage, negResult);

        //#2 (7,8)
        foreach (var kvp in new[] { Tuple.Create("T7Pst{0}", QuantityType.FlickerPST), Tuple.Create("T8Plt{0}", QuantityType.FlickerPLT) }) {
          string placeholder = kvp.Item1;
          QuantityType type = kvp.Item2;

          // Flicker results are keyed without a phase type, unlike the voltage deviations.
          var result = results.GetOrDefault(new QuantityDef { QuantityType = type, PhaseNo = phaseNo, PercentIntervals = 100 });
          yield return new StiVariable("", placeholder.FormatWith(phaseNo), CoalesceValue(result, r => r.MaxPositiveError));

          UpdateConclusion(type, result);
        }
      }

      // Flicker limits do not depend on phase, so they are emitted once, outside the phase loop.
      foreach (var kvp in new[] { Tuple.Create("T7PstLimit", QuantityType.FlickerPST), Tuple.Create("T8PltLimit", QuantityType.FlickerPLT) }) {
        string placeholder = kvp.Item1;
        QuantityType type = kvp.Item2;

        var limit = criteria.GetOrDefault(new QuantityDef { QuantityType = type, PercentIntervals = 100 });
        yield return new StiVariable("", placeholder, CoalesceValue(limit, r => r.MaxThreshold));
      }

      // percNo 1 stands for 95% and 2 for 100%. T placeholders use percNo, for example T2FT1,
      // while the others use the percentage, for example T2FPos95.
      for (int percNo = 1; percNo <= 2; percNo++) {
        int perc = percResults[percNo - 1];

        var freqCrit = criteria.GetOrDefault(new QuantityDef { QuantityType = QuantityType.Frequency, PercentIntervals = perc });
        PQCriteriaResult freqResult = null;
        // Takes the first frequency result found. Isolated and synchronized systems are both
        // measured as Frequency; only their criteria differ.
        foreach (var freqType in new[] { QuantityType.Frequency }) {
          freqResult = results.GetOrDefault(new QuantityDef { QuantityType = freqType, PercentIntervals = perc });
          if (freqResult != null) break;
        }

        double? freqT = CalculateT(freqResult);
        yield return new StiVariable("", "T2FT{0}".FormatWith(percNo), CoalesceValue(freqT, v => v.Value));
        yield return new StiVariable("", "T2FPos{0}".FormatWith(perc), CoalesceValue(freqResult, r => r.MaxPositiveError));
        yield return new StiVariable("", "T2FNeg{0}".FormatWith(perc), CoalesceValue(freqResult, r => r.MaxNegativeError));
        yield return new StiVariable("", "T2FPos{0}Limit".FormatWith(perc), CoalesceValue(freqCrit, r => r.MaxThreshold));
        // The negative frequency limit is the criterion's MinThreshold, while the shown result is
        // MaxNegativeError.
        yield return new StiVariable("", "T2FNeg{0}Limit".FormatWith(perc), CoalesceValue(freqCrit, r => r.MinThreshold));
        UpdateConclusion(QuantityType.Frequency, freqResult);

        var thdCrit = criteria.GetOrDefault(new QuantityDef { QuantityType = QuantityType.VoltageTHD, PercentIntervals = perc });
        yield return new StiVariable("", "T4K{0}Limit".FormatWith(perc), CoalesceValue(thdCrit, r => r.MaxThreshold));

        for (int phaseNo = 1; phaseNo <= 3; phaseNo++) {
          char phaseName = phaseNames[phaseNo];
          var thdResult = results.GetOrDefault(new QuantityDef { QuantityType = QuantityType.VoltageTHD, PhaseType = phaseType, PhaseNo = phaseNo, PercentIntervals = perc });
          double? thdT = CalculateT(thdResult);

          // Produces names such as T4KU95AT1 for the share of phase A intervals outside limits at
          // 95%.
          yield return new StiVariable("", "T4KU{0}{1}T{2}".FormatWith(perc, phaseName, percNo), CoalesceValue(thdT, v => v.Value));
          yield return new StiVariable("", "T4KU{0}{1}".FormatWith(perc, phaseName), CoalesceValue(thdResult, r => r.MaxPositiveError));
          UpdateConclusion(QuantityType.VoltageTHD, thdResult);
        }
      }
    }

    /// <summary>
    /// Yields rows for negative sequence (2) and, unless the phase type is Line, zero sequence (0),
    /// each at 95% and 100%. That gives two or four rows in total.
    /// </summary>
    private IEnumerable<UnbalanceRow> GetUnbalance(PQDataSingleRecord rec, IDictionary<QuantityDef, PQCriteriaResult> results, IDictionary<QuantityDef, PQCriteria> criteria) {
      int[] percResults = {95, 100};

      PhaseType phase = rec.PQRecordProperties.ActualSettingsUsed.PhaseType;
      if (phase != PhaseType.Line) phase = PhaseType.Phase;

      var infos = EnumerableHelper.Yield(Tuple.Create(2, QuantityType.VoltageUnsymmetryNegative));
      const QuantityType unr0 = QuantityType.VoltageUnsymmetryZero;
      if (phase != PhaseType.Line) infos = infos.Concat(EnumerableHelper.Yield(Tuple.Create(0, unr0)));

      foreach (var info in infos) {
        for (int percNo = 1; percNo <= 2; percNo++) {
          int perc = percResults[percNo - 1];

          int sequence = info.Item1;
          QuantityType type = info.Item2;


          var criteriaOfType = criteria.GetOrDefault(new QuantityDef() { QuantityType = type, PercentIntervals = perc});
          // Unbalance results are looked up under PhaseType.Undefined, whatever the recording's
          // own phase type.
          var result = results.GetOrDefault(new QuantityDef() { QuantityType = type, PhaseType = PhaseType.Undefined, PercentIntervals = perc } );

          double? t = CalculateT(result);
          // The row name is HTML, for example K<sub>2U, (95%)</sub>, % for the negative sequence
          // at 95%.
          var row = new UnbalanceRow() { Name = "K<sub>{0}U, ({1}%)</sub>, %".FormatWith(sequence, perc), Result = CoalesceValue(result, r => r.MaxPositiveError),
            Limit = CoalesceValue(criteriaOfType, r => r.MaxThreshold) };
          string tText = CoalesceValue(t, v => v.Value);
          // A row fills only the T column for its own percentage; the other column is left unset.
          if (percNo == 1) row.T1perc = tText;
          else row.T2perc = tText;

          yield return row;
          // Runs after the yield, so it happens only when the consumer asks for the next row.
          // Zero-sequence results are ignored because that type is not in _passed.
          UpdateConclusion(type, result);
        }
      }
    }

    private void UpdateConclusion(QuantityType quantityType, PQCriteriaResult result) {
      // A missing result leaves the verdict unchanged, so a quantity with no results stays
      // NotMeasured.
      if (result == null) return;
      UpdateConclusion(quantityType, result.Passed);
    }

    /// <summary>
    /// Ignores types absent from _passed and keeps Failed once set. For example, Passed, Failed,
    /// Passed ends as Failed.
    /// </summary>
    private void UpdateConclusion(QuantityType quantityType, bool passed) {
      ResultType resultType;
      if (!_passed.TryGetValue(quantityType, out resultType)) return;
      if(resultType == ResultType.Failed) return;
      _passed[quantityType] = passed ? ResultType.Passed : ResultType.Failed;
    }

    private IEnumerable<HarmonicRow> GetHarmonics(PQDataSingleRecord rec, IDictionary<QuantityDef, PQCriteriaResult> resultsDict, IDictionary<QuantityDef, PQCriteria> criteriaDict) {
      return GetHarmonicsOrInterharmonics(rec, resultsDict, criteriaDict, QuantityType.VoltageHarmonic, new []{95, 100});
    }

    private IEnumerable<HarmonicRow> GetInterharmonics(PQDataSingleRecord rec, IDictionary<QuantityDef, PQCriteriaResult> resultsDict, IDictionary<QuantityDef, PQCriteria> criteriaDict) {
      return GetHarmonicsOrInterharmonics(rec, resultsDict, criteriaDict, QuantityType.VoltageInterHarmonic, new[] {100});
    }

    /// <summary>
    /// Builds one row per distinct harmonic number that has phase results of the given type. Each
    /// row gets, for every percentage, a limit plus the value and out-of-limits share for phases 1
    /// to 3.
    /// </summary>
    private IEnumerable<HarmonicRow> GetHarmonicsOrInterharmonics(PQDataSingleRecord rec, IDictionary<QuantityDef, PQCriteriaResult> resultsDict, IDictionary<QuantityDef, PQCriteria> criteriaDict, QuantityType harmType, int[] percentsToConsider) {
      HarmonicRow row;
      int count = 3;


      // Results with phase number 0 are left out, so only phases 1 to 3 decide which harmonics get
      // rows.
      var resultsOfType = resultsDict.Values.Where(v => v.QuantityInfo.QuantityType == harmType && v.QuantityInfo.PhaseNumber != 0);
      int[] harmNumbers = resultsOfType.Select(v => v.QuantityInfo.HarmonicNumber).Distinct().ToArray();

      // harmNumbers is sorted before the loop, so rows follow harmonic number order.
      Introsort.Sort(harmNumbers);
      foreach (var harmonicNo in harmNumbers) {
        row = new HarmonicRow(harmonicNo);
        foreach (var percAmount in percentsToConsider) {
          var limitQDef = new QuantityDef { QuantityType = harmType, HarmNo = harmonicNo, PercentIntervals = percAmount };
          var limit = criteriaDict.GetOrDefault(limitQDef);
          // Limits are looked up by harmonic number and percentage only, so all phases share one
          // limit.
          row.SetLimit(percAmount, CoalesceValue(limit, v => v.MaxThreshold));

          for (int phaseNo = 1; phaseNo <= count; phaseNo++) {
            var qDef = new QuantityDef { QuantityType = harmType,
                PhaseNo = phaseNo, PhaseType = rec.PQRecordProperties.ActualSettingsUsed.PhaseType,
                HarmNo = harmonicNo,
                PercentIntervals = percAmount
            };

            var result = resultsDict.GetOrDefault(qDef);
            double? t = CalculateT(result);

            row.SetResult(phaseNo, percAmount, CoalesceValue(result, v => v.MaxPositiveError));
            row.SetT(phaseNo, percAmount, CoalesceValue(t, v => v.Value));
            UpdateConclusion(harmType, result);
          }
        }
        yield return row;
      }
    }

    /// <summary>
    /// Returns the percentage of considered intervals that were outside limits; for example, 3 of
    /// 1008 gives about 0.30. With zero intervals considered, the floating-point division yields
    /// NaN or infinity instead of throwing.
    /// </summary>
    private static double? CalculateT(PQCriteriaResult result) {
      if (result == null) return null;
      int actual = result.NumberOfIntervalsOutsideLimits;
      int num = result.NumberOfIntervalsConsidered;
      return 100d * actual / num;
    }

    /// <summary>
    /// Adds both out-of-limits counts and divides by the positive result's considered count. For
    /// example, (5 + 3) / 1008 × 100 ≈ 0.79%.
    /// </summary>
    private static double? GetVoltageTotalT2(PQCriteriaResult voltagePosResult, PQCriteriaResult voltageNegResult) {
      if (voltagePosResult == null || voltageNegResult == null) return null;

      int num = voltagePosResult.NumberOfIntervalsConsidered;
      double t = (voltagePosResult.NumberOfIntervalsOutsideLimits + (double) voltageNegResult.NumberOfIntervalsOutsideLimits) / num;
      return t * 100;
    }


    /// <summary>
    /// A null item, including a null double?, becomes the localized not-available text. Otherwise
    /// the projected number is formatted by DoubleToString.
    /// </summary>
    public static string CoalesceValue<T>(T item, Func<T, double> projection) {
      if (item == null) return Localization.GetString("ReportValueNotAvailable");
      return DoubleToString(projection(item));
    }



    public static string DoubleToString(double value) {
      // Two decimals with digit grouping, for example 1234.567 becomes 1,234.57. The separators
      // follow the current culture.
      return value.ToString("#,##0.00");
    }


    /// <summary>
    /// The calculator uses the intervals provider's own criteria. The caller's provider is then
    /// replaced by a list provider holding those same criteria and thresholds, under the original
    /// standard.
    /// </summary>
    private IPQAnalysisResults GetAnalysisResults(PQDataSingleRecord rec, IIntervalsProvider gostIntervalsProvider, ref IPQCriteriaProvider criteriaProvider) {
      var calculator = new VoltageQualityCalculator(gostIntervalsProvider, gostIntervalsProvider.CriteriaProvider);
      var results = calculator.CalculateResults();

      criteriaProvider = new ListCriteriaProvider(criteriaProvider.Standard, gostIntervalsProvider.CriteriaProvider.List, gostIntervalsProvider.CriteriaProvider.LongInterruptionTimeThreshold) {
        ShouldIgnoreFlaggedIntervals = gostIntervalsProvider.CriteriaProvider.ShouldIgnoreFlaggedIntervals
      };

      return results;
    }


    private static IPQCriteriaProvider GetCriteriaProvider(PQDataSingleRecord rec) {
      var data = rec.PQRecord.PQVoltageQualityData;
      var criteriaList = data.CriteriaList;
      bool notSpecified = criteriaList.Count == 0;
      // Falls back to the default GOST criteria when the record stores none or stores them for
      // another standard. The defaults use the record's nominal voltage and frequency, with a
      // non-isolated frequency system.
      if(notSpecified || data.PQStandard != PQStandard.GOST_P_54149_2010)
        return GOSTP54149DefaultCriteriaProvider.GetDefault(new AnalysisSettings {
          NominalVoltage = rec.PQRecordProperties.ActualSettingsUsed.NominalVoltage,
          NominalFrequency = rec.PQRecordProperties.ActualSettingsUsed.NominalFrequency,
          IsFrequencyIsolated = false
        });
      // Otherwise the record's own criteria list is used, together with its stored interruption
      // threshold and flagged-interval setting.
      return new ListCriteriaProvider(PQStandard.GOST_P_54149_2010, criteriaList) {
        LongInterruptionTimeThreshold = data.LongInterruptionThreshold,
        ShouldIgnoreFlaggedIntervals = data.ShouldIgnoreFlaggedIntervals
      };
    }

    /// <summary>
    /// NotMeasured entries are left out of the conclusion, and Failed is never overwritten once
    /// reached.
    /// </summary>
    private enum ResultType {
      NotMeasured = 0,
      Passed = 1,
      Failed = 2
    }
  }
}
