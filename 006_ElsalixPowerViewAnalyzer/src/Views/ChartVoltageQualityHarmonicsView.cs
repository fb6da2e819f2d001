/*
 * Charts the voltage harmonic results of a power-quality analysis for one percent-of-intervals
 * level and links the chart to a grid. CreateChartBars keeps the voltage harmonic criteria results
 * whose percentage matches the one given to the constructor. It counts their failures, sorts them
 * by phase and then harmonic number, and hands them to HarmonicsBarsManager. The manager groups
 * the results by phase to form one value series per phase, and by harmonic number to form the
 * categories and the per-column result lists. HarmonicsHierarchicalTable reads that same manager
 * to show a grid with a phase column followed by one column per harmonic.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using ChartFX.WinForms;
using ChartFX.WinForms.Adornments;
using Elsalix.PowerView.Common;
using Elsalix.PowerView.Controls;
using Elsalix.PowerView.Presentation;
using Elsalix.PowerView.PQ;


namespace Elsalix.PowerView.Analyzer.Views
{
    internal class ChartVoltageQualityHarmonicsView : ChartVoltageQualityView
    {
        #region Data Members
        /// <summary>
        /// Holds the percentage of intervals a criterion is set to consider; it is fixed at
        /// construction and compared only after truncation to int.
        /// </summary>
        private readonly double _percentIntervalsToDisplay;
        #endregion

        #region Properties

        public double PercentOfIntervalsToDisplay
        {
            get { return _percentIntervalsToDisplay; }
        }
        #endregion

        #region constructor
        public ChartVoltageQualityHarmonicsView(double percentIntervals)
        {
            this._percentIntervalsToDisplay = percentIntervals;
        }
        #endregion

        public override string Text
        {
            // The percentage is cast to int for display, so 95.0 appears as 95, and 95.9 would as
            // well.
            get { return Localization.GetAndFormat("ViewNameChartVoltageQualityHarmonicsPercent", (int)_percentIntervalsToDisplay); }
        }

        public override int SortOrder
        {
            get
            {
                //so that this tab shows up after the voltage quality tab
                return 250;
            }
        }

        #region Protected Helper Methods
        protected virtual List<PQCriteriaResult> GetHarmonicsToDisplay(IPQAnalysisResults en50160Results)
        {
            // Both sides are truncated before comparing, so a view built with 95.7 selects
            // criteria set to 95 and to 95.4 alike.
            int percentOfIntervalsToDisplay = (int)_percentIntervalsToDisplay;
            List<PQCriteriaResult> criteria = en50160Results.Results.FilterByQuantity(PQ.QuantityType.VoltageHarmonic).
                Where(r => (int)r.PQCriteria.PercentOfIntervalsToConsider == percentOfIntervalsToDisplay).ToList();

            return criteria;
        }

        protected override void CreateChartBars(IPQAnalysisResults en50160Results)
        {
            var harmCriteria = GetHarmonicsToDisplay(en50160Results);

            // The failures are counted on the whole filtered list before the disposed check, so
            // the fail count is updated even when no bars are built.
            NumberOfEn50160Fails = harmCriteria.Count(r => !r.Passed);

            // Results are sorted by phase first and harmonic number second, for example phase 1
            // H2, phase 1 H3, then phase 2 H2.
            harmCriteria.Sort(
                ExtendedComparer<PQCriteriaResult>.CompareBy(a => a.QuantityInfo.PhaseNumber).ThenBy(a => a.QuantityInfo.HarmonicNumber));

            // If the view was disposed while results were being computed, no new bars manager is
            // created and the previous one stays in place.
            if (disposed)
            {
                return;
            }

            chartBarsManager = new HarmonicsBarsManager(new SmartQUList<PQCriteriaResult>(harmCriteria));
        }
        #endregion

        protected override string GetDetailsTextMessage(int numberOfQuantitiesOutsideLimits)
        {
            return Localization.GetTextNumberOfHarmonicsOutsideLimits(numberOfQuantitiesOutsideLimits);
        }


        #region HarmonicsTable type
        /// <summary>
        /// Table view of HarmonicsBarsManager: column 0 holds the phase, data column n holds
        /// harmonic category n-1, and row r holds phase r+1.
        /// </summary>
        protected class HarmonicsHierarchicalTable : IHierarchicalTable
        {
            private readonly HarmonicsBarsManager _harmonicsBarsManager;
            public HarmonicsHierarchicalTable(HarmonicsBarsManager harmonicsBarsManager)
            {
                _harmonicsBarsManager = harmonicsBarsManager;
            }
            public int NumberOfDataColumns
            {
                // This is one column per harmonic category plus the leading phase column; with
                // three harmonics it is 4.
                get { return _harmonicsBarsManager.CategoryAxis.Count+1; }
            }
            public int NumberOfRows
            {
                // There is one row per phase group produced by the bars manager.
                get { return _harmonicsBarsManager.ValueAxis.Count; }
            }
            public int NumberOfColumnHeaderLevels
            {
                get { return 2; }
            }
            public int NumberOfLeftmostColumnsToUseAsRowHeaders
            {
                // The phase column acts as a row header only when at least one harmonic column
                // follows it.
                get { return (NumberOfDataColumns > 1) ? 1 : 0; }
            }
            public int GetColumnHeaderColumnSpan(int level, int dataColumnNumber)
            {
                return 1;
            }
            public int GetColumnHeaderRowSpan(int level, int dataColumnNumber)
            {
                return 1;
            }
            public string GetColumnHeaderText(int level, int dataColumnNumber)
            {
                // Header level 0 shows the harmonic label and level 1 shows the limit range;
                // column 0 gets its own caption at every level.
                if (dataColumnNumber > 0)
                    switch (level)
                    {
                        case 0:
                            return _harmonicsBarsManager.CategoryAxis[dataColumnNumber-1];
                        case 1:
                            // Limits are taken from the first non-null result of that harmonic, so
                            // every phase of one harmonic is shown with those limits.
                            PQCriteria pqc = _harmonicsBarsManager.Results[dataColumnNumber-1].FindFirstNonNull().PQCriteria;
                            string lowLimit = Localization.GetValueWithUnit(pqc.GetAbsoluteMinThreshold(), pqc.UnitInfo);
                            string highLimit = Localization.GetValueWithUnit(pqc.GetAbsoluteMaxThreshold(), pqc.UnitInfo);
                            return lowLimit + " ... " + highLimit;
                        default:
                            return string.Empty;
                    }
                else
                    return Localization.GetString("PercentConsidered");
            }
            public string GetTableValue(int dataColumnNumber, int row)
            {
                // Rows map to phases by position, with row 0 as phase 1, which matches the
                // numbering used in the bars manager tooltip.
                if (dataColumnNumber == 0) return Localization.GetPhase(row+1);

                SmartQUList<PQCriteriaResult> harmResults = _harmonicsBarsManager.Results[dataColumnNumber-1];
                // The result is looked up by phase number rather than by position, so a harmonic
                // missing on one phase leaves only that cell without a value.
                PQCriteriaResult result = harmResults.FindByPhase(row + 1);

                if (result == null)
                {
                    // no info for some particular line
                    return Localization.NotAvailable;
                }

                // A display option chooses between showing the full error range and showing the
                // maximum error only.
                return ViewOptions.Current.Display.ShowEN50160ResultsAsRange
                           ? Localization.GetRangeError(result)
                           : Localization.GetMaximumErrorOnly(result);
            }

            public bool ShouldRenderCellAsHeader(int dataColumnNumber, int row)
            {
                //we have no headers as data
                return false;
            }

            public List<TitleRow> GetTitleRows()
            {
                return null;
            }

            public List<TitleRow> GetHeaderTitleRows()
            {
                return null;
            }
        }
        #endregion


        #region HarmonicsBarsManager nested type
        /// <summary>
        /// Builds the chart series and categories from the harmonic results, and through
        /// IChartToTableRelation also supplies the grid and the cell formatter.
        /// </summary>
        protected class HarmonicsBarsManager : IChartBarsManager, VoltageQualityChartWithDataGrid.IChartToTableRelation
        {
            private readonly Dictionary<int, SmartQUList<PQCriteriaResult>> _resultsByPhaseNumber;
            public Dictionary<int, SmartQUList<PQCriteriaResult>> ResultsByPhaseNumber
            {
                get { return _resultsByPhaseNumber; }
            }

            private readonly Dictionary<int, SmartQUList<PQCriteriaResult>> _resultsByHarmonicNumber;
            public Dictionary<int, SmartQUList<PQCriteriaResult>> ResultsByHarmonicNumber
            {
                get { return _resultsByHarmonicNumber; }
            }

            private readonly List<SmartQUList<PQCriteriaResult>> _results;
            public List<SmartQUList<PQCriteriaResult>> Results
            {
                get { return _results; }
            }

            private readonly List<string> _categoryAxis = new List<string>();
            private readonly List<List<float>> _valueAxis = new List<List<float>>();

            public HarmonicsBarsManager(SmartQUList<PQCriteriaResult> harmonics)
            {
                // Each phase's group becomes one float series of MaxRelativeError values, so
                // ValueAxis holds one list per phase.
                _resultsByPhaseNumber = harmonics.GroupBy(result => result.QuantityInfo.PhaseNumber);
                foreach (var phase in _resultsByPhaseNumber.Values)
                {
                    _valueAxis.Add(phase.CreateList(result => (float)result.MaxRelativeError));
                }

                // The same results are grouped again by harmonic number. The loop below fills
                // CategoryAxis and Results in one pass, so index i of each refers to the same
                // harmonic.
                _resultsByHarmonicNumber = harmonics.GroupBy(result => result.QuantityInfo.HarmonicNumber);
                _results = new List<SmartQUList<PQCriteriaResult>>();

                foreach (var kvp in _resultsByHarmonicNumber)
                {
                    _categoryAxis.Add(Localization.GetHarmonicNumber(kvp.Key));
                    _results.Add(kvp.Value);
                }
            }

            #region IChartBarsManager Members
            public List<string> CategoryAxis
            {
                get { return _categoryAxis; }
            }

            public List<List<float>> ValueAxis
            {
                get { return _valueAxis; }
            }

            public string GetTooltip(int point, int series)
            {
                // The point picks the harmonic column and the series picks the phase, with series
                // 0 as phase 1.
                PQCriteriaResult result = Results[point].FindByPhase(series+1);
                
                return Localization.GetEn50160Tooltip(result, Localization.EN50160ToolTipHarmonicInfo.DisplayWithQuantity);
            }

            #endregion

            #region IChartToTableRelation Members
            public IHierarchicalTable Table
            {
                // A new table and a new formatter are created on every access, each reading this
                // manager's current lists.
                get { return new HarmonicsHierarchicalTable(this); }
            }

            public DataGridViewHierarchicalTableManager.ICellFormatter CellFormatter
            {
                get { return new VoltageQualityCellFormatter(this); }
            }

            public VoltageQualityChartWithDataGrid.ColumnRange GetTableIndex(int chartIndex)
            {
                // Chart point index is offset by one to skip the phase column at table column 0.
                return (VoltageQualityChartWithDataGrid.ColumnRange)(chartIndex + 1);
            }

            public PQCriteriaResult GetEn50160Result(int bar, int row)
            {
                // Indexes Results by bar and then by position inside that harmonic's list.
                return Results[bar][row];
            }

            #endregion

        }
        #endregion
    }
}
