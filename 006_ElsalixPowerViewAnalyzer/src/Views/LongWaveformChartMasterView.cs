/*
 * Overview chart for long-waveform records that plots RMS values against their own time axis as a
 * scatter chart and highlights one window of the record. PrepareForMultipleData sets the RMS time
 * axis, works out the length of one waveform window and adds a dashed inrush-trigger marker.
 * AppendMultipleData adds the RMS series, and FinishUpdating then shades the window chosen by
 * SelectedWindow before handing over to the base. The window length stored during preparation is
 * read back in FinishUpdating, so preparation must run first.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using Elsalix.PowerView.Common;
using Elsalix.PowerView.Controls;
using Elsalix.PowerView.Presentation;

namespace Elsalix.PowerView.Analyzer.Views
{
    internal class LongWaveformChartMasterView : ChartWaveformView
    {
        #region Overrides
        
        public override bool IsDataSupported(DataNodeType dataNodeType)
        {
            return (dataNodeType == DataNodeType.LongWaveformData);
        }

        /// <summary>
        /// The selected window.
        /// </summary>
        public int SelectedWindow
        {
            get { return _selectedWindow;  }
            // Negative values are ignored and the previous window is kept. There is no upper bound
            // here, so the value must be a valid index into the x-axis arrays by the time
            // FinishUpdating runs.
            set
            {
                if (value >= 0)
                    _selectedWindow = value;
            }
        }

        protected override ChartData CreateChartData(ChartPanel chart)
        {
            return new MasterViewChartData(this, chart.AxChart);
        }

        protected override ChartFX.WinForms.Gallery DefaultChartGallery
        {
            get
            {
                return ChartFX.WinForms.Gallery.Scatter;
            }
        }

        protected override void AppendMultipleData(IDataNodeView dataNode)
        {
            SetValueAxis(dataNode.LongWaveformRms, dataNode.DisplayColor);
        }

        protected override void PrepareForMultipleData(Presentation.IDataNodeView dataNode)
        {
            TimeMeasurement timeMs = dataNode.LongWaveformRmsTimeMeasurement;

            // Next, one window's length is the full TimeData span divided by
            // NumberOfConsecutiveWf: a 1000 ms span over 5 windows gives 200 ms. FinishUpdating
            // reads this back for the last window.
            SetTimeAxis(timeMs);

            // calculate the major length in ms
            // single length of a single wf
            _singleWindowLengthInMs = ((TimeSpan)(dataNode.TimeData.Max - dataNode.TimeData.Min)).TotalMilliseconds / dataNode.RecordProperties.NumberOfConsecutiveWf;

            DateTime inrushTriggerTime = dataNode.RecordProperties.InrushTriggerTime;
            
            if (timeMs.Contains(inrushTriggerTime))
                chartData.AddVerticalLine(
                    timeMs.ToFraction(inrushTriggerTime), Color.Salmon, 
                    Localization.GetMarkerText(dataNode.RecordProperties),
                    1, DashStyle.Dash);
        }

        /// <summary>
        /// Highlights the selected window.
        /// </summary>
        protected override void FinishUpdating()
        {
            AxisProperties axisProperties = new AxisProperties();

            int selectedWindow = SelectedWindow;
            TimeMeasurement tm = chartData.GetXAxisData();

            if (tm != null)
            {
                double start = 0D, stop = 0D;
                if (tm.ShouldDisplayFractions)
                {
                    // Start is the selected window's boundary and stop is the next one. The last
                    // window has no next boundary, so its width is the stored single-window
                    // length: boundaries 0, 200, 400 with window 2 give a region from 400 to 600.
                    start = tm.AsIntervalsInMilliseconds[selectedWindow];
                    selectedWindow++;

                    if (selectedWindow < tm.AsIntervalsInMilliseconds.Length) 
                        stop = tm.AsIntervalsInMilliseconds[selectedWindow];
                    else
                        stop = start + _singleWindowLengthInMs;
                }
                else
                {
                    // Here the axis values are dates converted to OLE automation values. The next
                    // index is clamped to the last element, so for the last window start and stop
                    // are the same value.
                    start = tm.AsSafeArray[selectedWindow].ToOADate();

                    selectedWindow++;
                    if (selectedWindow >= tm.AsSafeArray.Length)
                        selectedWindow = tm.AsSafeArray.Length - 1;
                    stop = tm.AsSafeArray[selectedWindow].ToOADate();
                    
                }
                chartData.AddVerticalRegion(new ChartData.AxisRegionDefinition(axisProperties, start, stop));
            }

           

            base.FinishUpdating();
        }

        #endregion

        #region View Members

        /// <summary>
        /// Returns a <see cref="String"/> that represents the localized name of the view.
        /// </summary>
        public override string Text
        {
            get
            {
                return "LongWaveformChartMasterView";
            }
        }

        #endregion       

        private int _selectedWindow;
        private double _singleWindowLengthInMs;
    }
}
