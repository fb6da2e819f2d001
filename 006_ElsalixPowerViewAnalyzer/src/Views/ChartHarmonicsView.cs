/*
 * Shows harmonics of waveform snapshot records as a bar chart. PrepareForMultipleData sizes the X
 * axis from the array length of the first cached interval. AppendMultipleData then filters the
 * node's cached intervals by the display options and can rescale them to percent of the
 * fundamental. It splits them into same-axis groups and adds one Y-axis channel per group.
 * InitInternal sets the axis title and tooltip provider before the base initialization and
 * switches the gallery to bars after it, and Dispose releases the tooltip provider.
 */
using System; 
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using ChartFX.WinForms;
using Elsalix.PowerView.Common;
using Elsalix.PowerView.Controls;
using Elsalix.PowerView.Presentation;
using Elsalix.PowerView.PQ;

namespace Elsalix.PowerView.Analyzer.Views
{
    /// <summary>
    /// Bar chart of harmonics for waveform snapshot records; one bar series per channel and axis group.
    /// </summary>
    internal class ChartHarmonicsView : ChartMultipleView
    {
        private TextTipProvider _tooltipProvider;

        public override bool IsRecordSupported(IDataNodeView recordDataNode)
        {
            return recordDataNode.DataNodeType == DataNodeType.RecordWaveform;
        }

        protected override void InitInternal()
        {
            chartData.XAxisTitle = Localization.XAxisHarmonics;
            // The provider is created here rather than at construction, so Dispose may find it
            // null if InitInternal never ran; that is why Dispose checks it first.
            _tooltipProvider = new HarmonicsChartTextTipProvider(chartData);

            base.InitInternal();
            // This is set after base.InitInternal, so whatever the base call configures, the
            // gallery ends up as bars.
            chart.AxChart.Gallery = Gallery.Bar;
        }

        protected override void Dispose(bool disposing)
        {
            if (_tooltipProvider != null)
            {
                _tooltipProvider.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Multiple Data Control
        protected override void PrepareForMultipleData(IDataNodeView dataNode)
        {
            List<ValueMeasurement> allIntervals = dataNode.MultipleIntervalsCache.GetAllIntervals();
            // Both checks throw instead of building an empty axis: an empty cache or a zero-length
            // first interval aborts the preparation.
            if (allIntervals.Count == 0)
            {
                throw new ArgumentException("No intervals found");
            }

            // Only the first interval is inspected, so every interval is taken to have the same
            // length; for example, a first array of 51 entries gives a 51-slot HarmonicThdAxis.
            int numberOfHarmonics = allIntervals[0].AsSafeArray.Length;
            
            if (numberOfHarmonics == 0)
            {
                throw new ArgumentException("Zero harmonics");
            }

            chartData.AddToXAxis(new HarmonicThdAxis(numberOfHarmonics));
        }
        
        protected override void AppendMultipleData(IDataNodeView dataNode)
        {
            MultipleIntervals multipleIntervals = new HarmonicMultipleIntervals(
                dataNode.MultipleIntervalsCache.FilterByIntervalType(ViewOptions.Current.Display.IntervalTypesToFilterExtended)
            );

            if (ViewOptions.Current.Display.ShowHarmonicIntervalTypesInPercent)
            {
                var qCat = multipleIntervals.QuantityInfo.QuantityCategory;
                int phaseNo = multipleIntervals.QuantityInfo.PhaseNumber;
                PQ.PhaseType phaseType = multipleIntervals.QuantityInfo.PhaseType;

                // The fundamental is looked up among the parent record's vectors by matching the
                // quantity category, phase number and phase type of the harmonic quantity.
                var parent = dataNode.GetParentRecordView();
                PQ.VectorValue fundamental =
                    new SmartQUList<VectorValue>(parent.GetVectors(true)).Find(
                        v => v.QuantityInfo.QuantityCategory == qCat && v.QuantityInfo.PhaseNumber == phaseNo && v.QuantityInfo.PhaseType == phaseType);

                double fundamentalAmplitude = Double.NaN;

                if (fundamental != null)
                {
                    fundamentalAmplitude = fundamental.AbsoluteValue;
                }
                else //try for basic ones
                {
                    // As a fallback, element 1 of an arbitrary interval's data is parsed as the
                    // fundamental amplitude.
                    ValueMeasurement anyInterval = multipleIntervals.GetAnyInterval();

                    if (anyInterval != null)
                    {
                        if (!Double.TryParse(anyInterval.Data[1].ToString(), out fundamentalAmplitude))
                        {
                            // Double.TryParse writes 0 on failure, so NaN is restored here to keep
                            // the "no fundamental" signal.
                            fundamentalAmplitude = Double.NaN;
                        }
                    }
                }

                // With no usable fundamental, the data stays in absolute units instead of being
                // divided by NaN.
                if (!double.IsNaN(fundamentalAmplitude))
                    multipleIntervals = new HarmonicPercentMultipleIntervals(multipleIntervals, fundamentalAmplitude);
            }
            
            List<SameAxisMultipleIntervals> sortedIntervals = SameAxisMultipleIntervals.GetListOfSameAxisMultipleIntervals(multipleIntervals);
            ChannelAxis channelAxis = null;
            
            foreach (SameAxisMultipleIntervals mul in sortedIntervals)
            {
                // Every group from one node gets the node's display color.
                channelAxis = new ChannelAxis(mul, dataNode.DisplayColor);
                chartData.AddToYAxis(channelAxis);
            }
        }

        #endregion

        public override Control GetDefaultGuiControl()
        {
            ChartPanel panel = new ChartPanel("Harmonics");
            panel.AxChart.Gallery = Gallery.Bar;
            SetSupportedGuiControl(panel);

            return panel;
        }

        public override bool IsDataSupported(DataNodeType dataNodeType)
        {
            return dataNodeType == DataNodeType.HarmonicsData;
        }

        public override string Text
        {
            get { return Localization.GetString("ViewNameChartHarmonics"); }
        }

        public override string Name
        {
            get { return Localization.GetInvariantString("ViewNameChartHarmonics"); }
        }

        public override int SortOrder
        {
            get { return 600; }
        }

        public override int FocusPriority
        {
            get { return 1000; }
        }
    }
}
