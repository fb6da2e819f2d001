/*
 * For the hovered point of a chart, gathers the harmonic channels of the same family and phase
 * under the record node and plots one bar per harmonic order at that point. Update finds sibling
 * nodes whose cached quantity type matches, keeps those of the hovered phase, sorts them by
 * harmonic number and reads each one's value at the hovered point index from a single interval
 * type. The values become one measurement keyed by harmonic number, which is split into same-axis
 * groups that are added as Y-axis channels. Once the try block is entered, DisplayGatheredData
 * runs even on early return or error. The caption and title are set only on success.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Elsalix.PowerView.Analyzer.Properties;
using Elsalix.PowerView.Common;
using Elsalix.PowerView.PQ;
using Elsalix.PowerView.Presentation;

namespace Elsalix.PowerView.Analyzer
{
    /// <summary>
    /// Renders tooltip for Harmonics and Inter-harmonics charts
    /// </summary>
    class HarmonicsTooltipRenderer : ITooltipRenderer
    {
        private readonly IChartTooltip _toolTip;

        public HarmonicsTooltipRenderer(IChartTooltip toolTip) {
            _toolTip = toolTip;
        }

        #region ITooltipRenderer

        public void HideTooltip() {
            _toolTip.Hide();
        }

        public void ShowTooltip(Point location) {
            _toolTip.Show(location);
        }

        public bool Update(ITooltipContext ctx) {
            var info = ctx.ChartTipInfo;
            // The hovered channel's Intervals is cast to MultipleIntervals below, so a hovered
            // series of any other kind throws before the try block.
            var hoveredChannel = ctx.HoveredChartData.GetChannelBySeriesNo(info.Series);

            // This is actually a harmonic channel
            var quantityType = ((MultipleIntervals)hoveredChannel.Intervals).QuantityInfo.QuantityType;
            var phaseType = ((MultipleIntervals)hoveredChannel.Intervals).QuantityInfo.PhaseType;
            var phaseNumber = ((MultipleIntervals)hoveredChannel.Intervals).QuantityInfo.PhaseNumber;
            var rootQuantityType = quantityType;
            // A quantity that is not itself a single harmonic is mapped to its harmonic family. If
            // that yields None, plain Harmonic is used.
            if (!PQConversion.IsSingleHarmonic(rootQuantityType)) {
                rootQuantityType = PQConversion.GetHarmonicType(rootQuantityType);
            }
            if (rootQuantityType == QuantityType.None) {
                rootQuantityType = QuantityType.Harmonic;
            }

            // Only nodes with a non-null cache whose quantity type equals the harmonic family are
            // kept. For example, a quantity that is not itself a single harmonic gets its harmonic
            // type from PQConversion, or Harmonic if that lookup returns None.
            var allHarmNodes = GetHarmonicNodes(ctx.RecordNode, rootQuantityType);
            if (!allHarmNodes.Any())
                return false;

            // Extract whole list of harmonic intervals for later usage
            var unfilteredHarmonicIntervals = GetMultipleIntervals(allHarmNodes);

            try {
                // Get only the harmonics relevant to us
                var filteredHarmonicIntervals = FilterByPhase(unfilteredHarmonicIntervals, phaseNumber);
                // If no harmonic matches the hovered phase, the method returns false, but the
                // finally block still calls DisplayGatheredData.
                if (filteredHarmonicIntervals.Count == 0)
                    return false;

                // Previous tooltip data is cleared before the new axes are added.
                _toolTip.ChartData.PrepareForNewData();
                // Distinct harmonic numbers in ascending order; for example, channels for
                // harmonics 7, 3 and 5 give the axis 3, 5, 7.
                _toolTip.ChartData.AddToXAxis(new HarmonicAxis(GetHarmonicNumbers(filteredHarmonicIntervals).OrderBy(n => n)));

                // Translate multiple intervals to a "master" multi-multiple intervals
                // where each value in the interval buffer represents one hamronic
                // in "ascending" order, kind of like this:
                // "DATA": {Harmonic1_Interval1, Harmonic1_Interval2, Harmonic1_Interval3}, 
                //  { Harmonic2_Interval1, Harmonic2_Interval2, Harmonic2_Interval3}
                //  {HarmonicX_Interval1, HarmonicX_Interval2, HarmonicX_Interval3}
                // ... Where each pair of {DATA} belongs to the same interval measurement, for example,
                // it can be the one represented by the cell pointed by the cursor.

                // 1. Sort all intervals by harmonic number
                SortByHarmonicNumber(filteredHarmonicIntervals);

                // Available interval types are taken from the lowest harmonic after sorting, and
                // the other harmonics are assumed to offer the same types.
                var filterThis = filteredHarmonicIntervals[0].GetAllIntervals();

                var allIntervalTypes = filterThis.ConvertAll(m => m.IntervalType);

                var frameData = new List<ValueMeasurement>();
                
                ValueMeasurement.IMeasurementDetailedInfo harmInfo = null;

                // The first type that IsAvgOn accepts wins, and otherwise the first type in the
                // list. If the list is A, B, C and only B passes the filter, B is used; if none
                // pass, A is used.
                IntervalType intervalType = allIntervalTypes[0];
                var listIntervalType = allIntervalTypes.FindAll(i => IntervalTypeFilters.IsAvgOn(i));
                if (listIntervalType.Count>0)
                {
                    intervalType = listIntervalType[0];
                }
                // Describes the combined measurement as a harmonic-list snapshot for the same
                // family, phase type and phase number.
                var fullInfo = new QuantityInfo(rootQuantityType, phaseType, phaseNumber).SetIsHarmonicListSnapshot(true);

                List<double> harmValues = new List<double>();
                foreach (var filteredHarmMultInterval in filteredHarmonicIntervals)
                {
                    ValueMeasurement realMeasForSeries = filteredHarmMultInterval.GetInterval(intervalType);
                    // One harmonic lacking the chosen interval type aborts the whole tooltip.
                    if (realMeasForSeries == null)
                        return false;
                    // Uses the hovered point index for every harmonic, which relies on each
                    // harmonic series being indexed like the hovered series.
                    harmValues.Add(realMeasForSeries.AsSafeArray[info.Point]);

                    // The lowest harmonic's detailed info becomes the template for the combined
                    // measurement.
                    if(harmInfo == null)
                        harmInfo = realMeasForSeries.Info;
                }

                var conInfo = new ValueMeasurement.MeasurementDetailedInfo(harmInfo) { QuantityInfo = fullInfo, Name = Localization.GetSymbolUnit(harmInfo) };
                // Values are paired with harmonic numbers as X. For example, harmonics 3, 5 and 7
                // reading 1.2, 0.8 and 0.4 at the point give values [1.2, 0.8, 0.4] and X [3, 5,
                // 7].
                if (harmValues.Count > 0)
                    frameData.Add(new ValueMeasurement(harmValues.ConvertAll(d => (float) d).ToArray(), filteredHarmonicIntervals.ConvertAll(m => (float) m.QuantityInfo.HarmonicNumber).ToArray(), conInfo));

                var filtWithAllIntTypes = new MultipleIntervals(fullInfo, frameData, intervalType);
                // Each same-axis group becomes its own Y-axis channel, coloured by the hovered
                // phase.
                foreach (var sameAxisIntervals in SameAxisMultipleIntervals.GetListOfSameAxisMultipleIntervals(filtWithAllIntTypes))
                {
                    var channel = new ChannelAxis(sameAxisIntervals, SettingsHelper<ViewOptions>.Current.Display.TextColorScheme.GetPhaseColor(phaseNumber));
                    _toolTip.ChartData.AddToYAxis(channel);
                }
            }
            catch (Exception ex) {
                // Any failure while building the data is logged and reported as false. The finally
                // block still redraws whatever was gathered.
                Log.WriteException(this, ex);
                return false;
            }
            finally {
                _toolTip.ChartData.DisplayGatheredData();
            }

            // The caption describes the hovered channel itself, not the harmonic list, and is set
            // only after a successful build.
            _toolTip.TipText = Localization.GetChartTooltip((MultipleIntervals) hoveredChannel.Intervals, ctx.HoveredChartData.GetXAxisData(), info.Point, false);

            // The title reads the hovered chart's X value at the point and formats it as a date
            // and time with milliseconds.
            _toolTip.ChartData.Chart.MainPane.Title.Text = "Harmonic analysis at " + Localization.GetLongDateTimeWithMs(ctx.HoveredChartData.GetXAxisData().AsSafeArray[info.Point]);
            
            return true;
        }

        #endregion

        private List<int> GetHarmonicNumbers(IEnumerable<MultipleIntervals> allHarmIntervals) {
            return allHarmIntervals.Select(i => i.QuantityInfo.HarmonicNumber).Distinct().ToList();
        }

        private IEnumerable<MultipleIntervals> FilterByIntervalType(List<MultipleIntervals> phaseIntervals, IntervalType intervalType) {
            return phaseIntervals.FindAll(i => i.QuantityInfo.IntervalType == intervalType);
        }

        private static void SortByHarmonicNumber(List<MultipleIntervals> phaseIntervals) {
            // Sorts the list in place, in ascending harmonic number; the caller relies on this for
            // the template info and the value order.
            phaseIntervals.Sort((a, b) => a.QuantityInfo.HarmonicNumber - b.QuantityInfo.HarmonicNumber);
        }

        private static List<MultipleIntervals> FilterByPhase(IEnumerable<MultipleIntervals> allHarmIntervals, int phaseNo) {
            return allHarmIntervals.Where(i => i.QuantityInfo.PhaseNumber == phaseNo).ToList();
        }

        private static IEnumerable<MultipleIntervals> GetMultipleIntervals(IEnumerable<IDataNodeView> harmNodes) {
            // The caches are non-null here because GetHarmonicNodes filters out nodes without one.
            return harmNodes.Select(view => view.MultipleIntervalsCache);
        }

        private IEnumerable<IDataNodeView> GetHarmonicNodes(IDataNodeView recNode, QuantityType qType) {
            // ToArray materialises the result, so the Any check and later enumeration do not walk
            // the child views again.
            return recNode.GetAllChildViews().Where(view => view.MultipleIntervalsCache != null && view.MultipleIntervalsCache.QuantityInfo.QuantityType == qType).ToArray();
        }
    }


}
